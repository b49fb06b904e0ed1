/*
 * Reads workbook definitions from XML into Workbook objects and drives the writing of their
 * worksheets. DetermineValues builds each workbook's style, stylesheet, print settings, output
 * paths and worksheet list, then derives the PDF and HTML paths from the Excel path.
 * WriteWorksheets then takes each worksheet in turn, points Common.CurrentWorksheet at the
 * matching Aspose sheet and runs the writers in a fixed order. Those steps read
 * Common.CurrentInternalWorkbook and Common.CurrentWorkbook rather than this instance, so the
 * caller must set both to this workbook before calling it.
 */
using Lorrivan.Core;
using Lorrivan.Core.AsposeExtensions.Excel;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Lorrivan.CalreVio.ExcelTypes
{
    class Workbook : IWritable
    {
        public string ExcelFile { get; set; }
        public string ExcelExtension { get; set; }
        public string Template { get; set; }
        public string PdfFile { get; set; }
        public string HtmlFile { get; set; }
        public bool? Use1904Dates { get; set; }
        public List<Worksheet> Worksheets { get; set; }
        public bool Existing { get; set; }
        public PrintSettings PrintSettings { get; set; }
        public Stylesheet Stylesheet { get; set; }
        public Style Style { get; set; }

        /// <summary>
        /// Determines the general values associated with the xml elements from an xml
        /// definition file.
        /// </summary>
        internal static List<Workbook> DetermineValues(IEnumerable<XElement> p)
        {
            try
            {
                // Null input and any exception both give an empty list, never null; the workbooks
                // below default to the xls extension and Existing false when those attributes are
                // absent.
                if (p == null)
                {
                    return new List<Workbook>();
                }

                //loop through each workbook and determine population values
                List<Workbook> myValues = p.Select(s => new Workbook
                {
                    Style = Style.DetermineStyle(s.Element("Style")),
                    Stylesheet = Stylesheet.DetermineValues(s.Element("Stylesheet")),
                    PrintSettings = PrintSettings.DetermineValues(s.Element("PrintSettings")),
                    ExcelFile = CheckFileName(Common.ExcelOverride, s.Attribute("excelFile").GetStringValue()),
                    ExcelExtension = s.Attribute("excelExtension").GetStringValue("xls"),
                    Template = s.Attribute("template").GetStringValue(),
                    PdfFile = CheckFileName(Common.PdfOverride, s.Attribute("pdfFile").GetStringValue()),
                    HtmlFile = CheckFileName(Common.HtmlOverride, s.Attribute("htmlFile").GetStringValue()),
                    Use1904Dates = s.Attribute("use1904Dates").GetBoolValue(),
                    Worksheets = Worksheet.DetermineWorksheets(s),
                    Existing = s.Attribute("existing").GetBoolValue(false)
                }).ToList();

                // Without the Premium license only the first workbook is kept; the rest have
                // already been fully parsed and are discarded.
                if (Common.LicenseType != LicenseType.Premium && myValues.Count() > 1)
                {
                    Logging.WriteLogMessage("Only 1 workbook supported in DalnoVel Basic.");
                    myValues = myValues.Take(1).ToList();
                }

                foreach (Workbook w in myValues)
                {
                    // The PDF and HTML paths come from the Excel file's full path with the
                    // extension changed, so all outputs share one folder and base name. Without an
                    // Excel file they stay as given.
                    FileInfo fi = w.ExcelFile != null ? new FileInfo(w.ExcelFile) : null;
                    if (w.ExcelFile != null)
                    {
                        // For example excelFile out/report with excelExtension xlsx becomes the
                        // full path of out/report.xlsx under the current directory, and a given
                        // pdfFile then becomes out/report.pdf beside it, whatever name it held.
                        w.ExcelFile = Path.ChangeExtension(fi.FullName, w.ExcelExtension);
                    }

                    if (w.PdfFile != null && fi != null)
                    {
                        w.PdfFile = Path.ChangeExtension(fi.FullName, "pdf");
                    }

                    if (w.HtmlFile != null && fi != null)
                    {
                        w.HtmlFile = Path.ChangeExtension(fi.FullName, "html");
                    }
                }

                return myValues;
            }
            catch (Exception exc)
            {
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, exc, "");
                return new List<Workbook>();
            }
        }

        /// <summary>
        /// A non-empty common override wins over the XML attribute; since it is the same for every
        /// workbook, all of them then get the same file name.
        /// </summary>
        private static string CheckFileName(string commonFileName, string elementValue)
        {
            if (!string.IsNullOrEmpty(commonFileName))
            {
                return commonFileName;
            }
            else
            {
                return elementValue;    
            }
        }

        /// <summary>
        /// Each worksheet is selected by WriteSpreadsheet and then filled by Process before the
        /// next one starts, since both work through Common.CurrentWorksheet.
        /// </summary>
        internal void WriteWorksheets()
        {
            foreach (Worksheet ws in this.Worksheets)
            {
                WriteSpreadsheet(ws);
                Process(ws);                
            }
        }

        private void Process(Worksheet ws)
        {
            // The order matters: cell values are written before Char.WriteChars formats parts of
            // their text and before Column.AdjustColumns auto-fits widths to the content.
            Cell.WriteCells(ws);
            ColFill.WriteColFills(ws);
            RowFill.WriteRowFills(ws);
            Range.WriteRange(ws);
            Column.AdjustColumns(ws);
            Row.AdjustRows(ws);
            Image.AddImages(ws);
            Char.WriteChars(ws);
            Worksheet.AdjustSettings(ws);
        }

        private void WriteSpreadsheet(Worksheet ws)
        {
            try
            {
                Logging.WriteStartInfo(ws.Name, Common.CurrentInternalWorkbook.ExcelFile);

                // A new workbook either gains a fresh sheet named after ws or, with a template,
                // uses the template's sheet of that name; Existing ignores Template.
                if (!Common.CurrentInternalWorkbook.Existing)
                {
                    if (string.IsNullOrEmpty(Common.CurrentInternalWorkbook.Template))
                    {
                        Common.CurrentWorksheet = Common.CurrentWorkbook.Worksheets.Add(ws.Name);
                    }
                    else
                    {
                        //using a template
                        Common.CurrentWorksheet = Common.CurrentWorkbook.Worksheets[ws.Name];
                        // A missing template sheet is only logged; Common.CurrentWorksheet stays
                        // null and the writers that follow run against no sheet.
                        if (Common.CurrentWorksheet == null)
                        {
                            Logging.WriteLogMessage("Did not find a worksheet by the name " + ws.Name + " in template.");
                        }
                    }
                }
                else
                {
                    //open an existing workbook
                    if (File.Exists(Common.CurrentInternalWorkbook.ExcelFile))
                    {
                        // The existing file is opened once, for the first worksheet, so later
                        // worksheets keep what the earlier ones wrote.
                        if (ws == Common.CurrentInternalWorkbook.Worksheets[0])
                        {
                            Common.CurrentWorkbook.Open(Common.CurrentInternalWorkbook.ExcelFile);
                        }
                        // The sheet is looked up by name in the opened workbook; no sheet is added
                        // if the name is absent.
                        Common.CurrentWorksheet = Common.CurrentWorkbook.Worksheets[ws.Name];
                    }
                    else
                    {
                        // When the file does not exist, Common.CurrentWorksheet is not reassigned
                        // and keeps whatever sheet it held before.
                        Logging.WriteLogMessage("Did not find existing workbook: " + Common.CurrentInternalWorkbook.ExcelFile);
                        Console.WriteLine("Did not find existing workbook: " + Common.CurrentInternalWorkbook.ExcelFile);
                    }
                }
            }
            catch (Exception exc)
            {
                // Exceptions are logged and swallowed, so WriteWorksheets still runs Process for
                // this worksheet.
                Logging.WriteLogMessage(System.Reflection.MethodBase.GetCurrentMethod().Name, exc, "");
            }
        }
    }
}
