/*
 * Exports each workbook defined in an XML parameter document to an Excel file, and optionally to
 * PDF and HTML. The constructor reads the Workbook definitions and converts each one in turn. For
 * each workbook it builds an Aspose workbook, either empty or opened from a template, then writes
 * the worksheets, inserts charts and saves the outputs. The Aspose workbook and its matching
 * definition are published through Common.CurrentWorkbook and Common.CurrentInternalWorkbook, and
 * the worksheet, chart and save steps read them from there. So those two values must be set before
 * those steps run, and workbooks are processed one at a time.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Xml.Linq;

using Lorrivan.Core;
using Lorrivan.CalreVio.ExcelTypes;
using Lorrivan.CalreVio.ExcelTypes.Charts;


using Aspose.Cells;
using System.IO;

using Workbook = Lorrivan.CalreVio.ExcelTypes.Workbook;
using Worksheet = Lorrivan.CalreVio.ExcelTypes.Worksheet;

namespace Lorrivan.CalreVio
{
    class ExcelExport : IConverter
    {
        /// <summary>
        /// All work happens during construction. Any exception is logged and swallowed, so the
        /// caller always receives an instance, whether or not anything was exported.
        /// </summary>
        public ExcelExport(LicenseType license, XDocument parms)
        {
            try
            {
                List<Workbook> wbs = Initialize(license, parms);
                ConvertXml(wbs);
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex, "");
            }
        }

        /// <summary>
        /// Returns the parsed Workbook definitions. On any failure it returns an empty list, which
        /// makes ConvertXml loop zero times.
        /// </summary>
        private List<Workbook> Initialize(LicenseType license, XDocument parms)
        {
            try
            {
                // The document's root element must be named Actions, because XDocument.Elements
                // yields only the root. A root with any other name gives an empty sequence.
                IEnumerable<XElement> wbElems = parms.Elements("Actions").Elements("Export").Elements("Workbook");
                List<Workbook> wbs = Workbook.DetermineValues(wbElems);

                return wbs;
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex, "");
                return new List<Workbook>();
            }
        }

        public void ConvertXml(List<Workbook> workbooks)
        {
            // Each workbook has its own try, so an error in one still lets the others be written.
            foreach (Workbook wb in workbooks)
            {
                try
                {
                    // Create an empty Excel Workbook.
                    Common.CurrentWorkbook = new Aspose.Cells.Workbook();

                    // A new Aspose workbook comes with a default sheet named Sheet1. Without a
                    // template, that sheet is dropped so only the defined worksheets remain.
                    if (string.IsNullOrEmpty(wb.Template))
                    {
                        // Remove the first sheet
                        Common.CurrentWorkbook.Worksheets.RemoveAt("Sheet1");
                    }
                    else
                    {
                        FileInfo fi = new FileInfo(wb.Template);
                        if (fi.Exists)
                        {
                            // The template's sheets are loaded into the workbook, replacing the
                            // default one.
                            Common.CurrentWorkbook.Open(wb.Template);
                        } 
                        else
                        {
                            // A missing template is only logged, and export continues with the
                            // fresh workbook, which still holds its default Sheet1.
                            Logging.WriteLogMessage("Excel template file not found.");
                        }
                    }

                    // Set the current internal workbook
                    Common.CurrentInternalWorkbook = wb;

                    // Use1904Dates is always read, false when the attribute is absent.
                    Common.CurrentWorkbook.Settings.Date1904 = (bool)wb.Use1904Dates;
                    // Charts are inserted only after every worksheet is written, and saving comes
                    // last so the outputs contain both.
                    wb.WriteWorksheets();
                    HandleCharting(wb);
                    SaveFile(wb);
                }

                catch (Exception ex)
                {
                    // A failure skips the rest of this workbook, including saving, and the loop
                    // moves on to the next one.
                    Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex, "");
                }
            }
        }

        private void HandleCharting(Workbook wb)
        {
            foreach (Worksheet ws in wb.Worksheets)
            {
                // Runs once for each worksheet definition, in definition order.
                Lorrivan.CalreVio.ExcelTypes.Charts.Chart.InsertCharts(ws);
            }
        }

        /// <summary>
        /// Saves up to three outputs, and each is skipped when its path is empty. The Excel file is
        /// saved straight from Common.CurrentWorkbook with every sheet. PDF and HTML are each built
        /// in a separate workbook holding copies of only the sheets not excluded for that format.
        /// </summary>
        private static void SaveFile(Workbook wb)
        {
            try
            {
                // Save Excel File
                Aspose.Cells.Workbook exportWorkbook = new Aspose.Cells.Workbook();
                // Removing the default sheet keeps the PDF limited to the copied sheets.
                exportWorkbook.Worksheets.RemoveAt("Sheet1");

                // Used only to show the full path in the log and console messages.
                String f = "";

                if (!String.IsNullOrEmpty(wb.ExcelFile))
                {
                    FileInfo fi = new FileInfo(wb.ExcelFile);
                    // Creates the missing output directory so the save does not fail on the path.
                    if (!fi.Directory.Exists)
                        fi.Directory.Create();

                    f = fi.FullName;

                    Logging.WriteLogMessage("Writing workbook to : " + f);
                    // The console echo appears only when running interactively with logging
                    // enabled.
                    if (!Common.BackgroundProcessing && !Common.NoLog)
                        Console.WriteLine("Writing workbook to : " + f);

                    try
                    {
                        // Every sheet of the built workbook is saved, including those excluded
                        // from PDF or HTML.
                        Common.CurrentWorkbook.Save(wb.ExcelFile);
                    }
                    catch (Exception ex)
                    {
                        // Any save exception is reported as the file being open. The colour is
                        // restored afterwards, and the string overload of the logger does not set
                        // Common.Error.
                        if (!Common.BackgroundProcessing)
                        {
                            ConsoleColor cc = Console.ForegroundColor;

                            Console.ForegroundColor = ConsoleColor.Red;
                            Console.Beep();
                            Console.WriteLine("ERROR: The Excel file appears to be open.");
                            Console.WriteLine("Exception seen was: " + ex);
                            Console.ForegroundColor = cc;
                        }

                        Logging.WriteLogMessage("ERROR: The Excel file appears to be open.");
                        Logging.WriteLogMessage("Exception seen was: " + ex);
                    }
                }

                // Save PDF File
                if (!String.IsNullOrEmpty(wb.PdfFile))
                {
                    FileInfo fi = new FileInfo(wb.PdfFile);
                    if (!fi.Directory.Exists)
                        fi.Directory.Create();

                    // Sheets are matched by name. With definitions A and B, where B has ExcludePdf
                    // set, the PDF contains only a copy of A.
                    foreach (Worksheet ws in Common.CurrentInternalWorkbook.Worksheets)
                    {
                        if (!ws.ExcludePdf)
                        {
                            Aspose.Cells.Worksheet exportWorksheet = exportWorkbook.Worksheets.Add(ws.Name);

                            if (Common.CurrentWorkbook.Worksheets != null)
                            {
                                // Looks up the built sheet by the definition's name, so the two
                                // names must match.
                                exportWorksheet.Copy(Common.CurrentWorkbook.Worksheets[ws.Name]);
                            }
                        }
                    }

                    // Recalculates so the copied formulas show computed results in the PDF.
                    exportWorkbook.CalculateFormula(true);

                    Logging.WriteLogMessage("Writing PDF to : " + wb.PdfFile);
                    if (!Common.BackgroundProcessing && !Common.NoLog)
                        Console.WriteLine("Writing PDF to : " + wb.PdfFile);

                    try
                    {
                        exportWorkbook.Save(wb.PdfFile, FileFormatType.Pdf);
                    }
                    catch (Exception ex)
                    {
                        if (!Common.BackgroundProcessing)
                        {
                            ConsoleColor cc = Console.ForegroundColor;

                            Console.ForegroundColor = ConsoleColor.Red;
                            Console.Beep();
                            Console.WriteLine("ERROR: The PDF file appears to be open.");
                            Console.WriteLine("Exception seen was: " + ex);
                            Console.ForegroundColor = cc;
                        }

                        Logging.WriteLogMessage("The PDF file appears to be open.");
                        Logging.WriteLogMessage("Exception seen was: " + ex);
                    }
                }

                // Save HTML File
                if (!String.IsNullOrEmpty(wb.HtmlFile))
                {
                    FileInfo fi = new FileInfo(wb.HtmlFile);
                    if (!fi.Directory.Exists)
                        fi.Directory.Create();

                    // A fresh workbook is used so the HTML sheet set depends only on ExcludeHtml,
                    // independent of the PDF choice.
                    exportWorkbook = new Aspose.Cells.Workbook();
                    exportWorkbook.Worksheets.RemoveAt("Sheet1");

                    foreach (Worksheet ws in Common.CurrentInternalWorkbook.Worksheets)
                    {
                        if (!ws.ExcludeHtml)
                        {
                            Aspose.Cells.Worksheet exportWorksheet = exportWorkbook.Worksheets.Add(ws.Name);

                            if (Common.CurrentWorkbook.Worksheets != null)
                            {
                                exportWorksheet.Copy(Common.CurrentWorkbook.Worksheets[ws.Name]);
                            }
                        }
                    }

                    // Recalculates so formulas show computed values in the HTML.
                    exportWorkbook.CalculateFormula(true);

                    Logging.WriteLogMessage("Writing HTML to : " + wb.HtmlFile);
                    if (!Common.BackgroundProcessing && !Common.NoLog)
                        Console.WriteLine("Writing HTML to : " + wb.HtmlFile);

                    try
                    {
                        exportWorkbook.Save(wb.HtmlFile, FileFormatType.Html);
                    }
                    catch (Exception ex)
                    {
                        if (!Common.BackgroundProcessing)
                        {
                            ConsoleColor cc = Console.ForegroundColor;

                            Console.ForegroundColor = ConsoleColor.Red;
                            Console.Beep();
                            Console.WriteLine("ERROR: There was an error writing the HTML file.");
                            Console.WriteLine(ex.ToString());
                            Console.ForegroundColor = cc;
                        }
                        Logging.WriteLogMessage("ERROR: There was an error writing the HTML file.");
                        Logging.WriteLogMessage(ex.ToString());
                    }
                }
            }
            
            catch (Exception ex)
            {
                // Catches failures outside the per-format save blocks, such as directory creation.
                // It skips any outputs not yet written.
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex, "");
            }
        }
    }
}
