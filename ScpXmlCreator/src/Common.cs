/*
 * Holds the program's shared state in static properties, along with the setup steps that fill it.
 * Initialize must run first: it reads the data-range setting, creates CurrentWorkbook, applies the
 * Aspose.Cells license and reads the sizing setting. It also creates an empty StylesWorkbook.
 * After CurrentWorkbook is set, SetInitialWorkbookValues builds NamedRanges, which the cell
 * exporter reads in user-defined mode. Each WriteStylesForWorksheet call adds one sheet listing
 * the Styles entries tagged with that sheet name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Aspose.Cells;
using System.Xml.Linq;
using Lorrivan.CalreVio.ExcelTypes;
using Lorrivan.Core.AsposeExtensions.Excel;
using ScpXmlCreator.HelperClasses;
using Style = Lorrivan.CalreVio.ExcelTypes.Style;
using Border = Lorrivan.CalreVio.ExcelTypes.Border;
using Color = System.Drawing.Color;

namespace ScpXmlCreator
{
    static class Common
    {
        #region Initialize

        internal static string StyleSheetFile { get; set; }
        internal static List<Style> Styles { get; set; }
        internal static string OutputScpFile { get; set; }
        internal static string FileNameBase { get; set; }
        internal static List<ScpXmlCreator.ExcelTypes.CellStyle> CellStyles { get; set; }
        internal static DataHandling DataHandling { get; set; }
        internal static Workbook CurrentWorkbook { get; set; }
        internal static Workbook StylesWorkbook { get; set; }
        internal static List<NamedRange> NamedRanges { get; set; }
        internal static RowColumnSizeHandling RowColumnHandling { get; set; }

        /// <summary>
        /// Builds a banner comment: the text with an equal run of '=' on each side, sized to center
        /// it on a 100-character line, with never fewer than 5 per side. A 20-character text gives
        /// (100-20)/2 = 40 per side, 102 characters in all. A text of 90 or more characters gets
        /// the 5-character minimum.
        /// </summary>
        internal static XComment AddComment(string p)
        {
            int textLength = p.Length;
            int totalWidth = 100;  //Width of  line
            int dashes = Math.Max(((totalWidth - textLength) / 2), 5);

            return new XComment(new StringBuilder().Append(new string('=', dashes)).Append(" ").Append(p).Append(" ").Append(new string('=', dashes)).ToString());
        }

        /// <summary>
        /// Converts zero-based Aspose indexes to the one-based R1C1 text used in rc attributes; row
        /// 0, column 2 gives "R1C3".
        /// </summary>
        internal static string GetRCLocation(int row, int col)
        {
            string rc;
            row++;//Starts one less than actual excel value
            col++;

            rc = ("R" + row + "C" + col);
            return rc;
        }

        internal static void Initialize()
        {
            SetDataRangeHandling(ScpXmlCreator.Properties.Settings.Default.DataRangeHandling);
            CurrentWorkbook = new Workbook();

            License licenseExcel = new License();
            System.Reflection.Assembly executingAssembly = System.Reflection.Assembly.GetExecutingAssembly();
            // The license is read from a resource embedded in this assembly; if that name matches
            // no resource, the stream is null and building the StreamReader throws.
            licenseExcel.SetLicense(new System.IO.StreamReader(executingAssembly.GetManifestResourceStream("ScpXmlCreator.Aspose.Cells.lic")).BaseStream);                        

            SetRowColumnHandling();

            StylesWorkbook = new Workbook();
            // Removes the sheet a new Workbook starts with, so only sheets added by
            // WriteStylesForWorksheet remain.
            StylesWorkbook.Worksheets.Clear();
        }

        /// <summary>
        /// A setting text that matches none of the three cases leaves RowColumnHandling as it was.
        /// </summary>
        internal static void SetRowColumnHandling()
        {
            switch (ScpXmlCreator.Properties.Settings.Default.RowColumnSizeHandling)
            {
                case "No adjustments":
                    RowColumnHandling = RowColumnSizeHandling.DoNotAdjust;
                    break;
                case "Auto adjust":
                    RowColumnHandling = RowColumnSizeHandling.AutoAdjust;
                    break;
                case "Write actual sizes":
                    RowColumnHandling = RowColumnSizeHandling.WriteActualSizes;
                    break;
            }
        }

        /// <summary>
        /// Any other text, null included, selects ActualValues, so an unknown setting falls back to
        /// writing cell values unchanged.
        /// </summary>
        internal static void SetDataRangeHandling(string value)
        {
            switch (value)
            {
                case "User-defined data ranges":
                    Common.DataHandling = global::ScpXmlCreator.DataHandling.UserDefined;
                    break;
                case "Create system data ranges":
                    Common.DataHandling = global::ScpXmlCreator.DataHandling.SystemDefined;
                    break;
                case "Skip data values":
                    Common.DataHandling = global::ScpXmlCreator.DataHandling.SkipLabels;
                    break;
                default:
                    Common.DataHandling = global::ScpXmlCreator.DataHandling.ActualValues;
                    break;
            }
        }

        internal static void SetInitialWorkbookValues()
        {
            GetWorksheetNamedRanges();
        }

        /// <summary>
        /// Replaces NamedRanges with every named range in CurrentWorkbook; a null result counts as
        /// none. With none, the user is warned and the list stays empty, so user-defined mode
        /// writes every value as is.
        /// </summary>
        internal static void GetWorksheetNamedRanges()
        {
            Range[] allWorksheetRanges = CurrentWorkbook.Worksheets.GetNamedRanges() ?? new Aspose.Cells.Range[0];
            NamedRanges = new List<NamedRange>();

            if (allWorksheetRanges.Length == 0)
            {
                System.Windows.MessageBox.Show("No ranges were found in the workbook. This program will not be able to embed name tags.");
            }

            foreach (Range r in allWorksheetRanges)
            {
                NamedRanges.Add(new NamedRange(r));
            }

        }

        /// <summary>
        /// The sheet name must match entries in a style's Worksheets list for any style row to
        /// appear.
        /// </summary>
        internal static void WriteStylesForWorksheet(string wsName)
        {
            Worksheet ws = StylesWorkbook.Worksheets.Add(wsName);
            AddStylesToWorksheet(ws);

            System.IO.FileInfo fi = new System.IO.FileInfo(System.IO.Path.Combine(ScpXmlCreator.Properties.Settings.Default.ScpDirectory, FileNameBase));
        }

        /// <summary>
        /// Writes a 14-column header in white on royal blue, then one row per style from row 1.
        /// Every column is reached by post-incrementing col, so each value must advance col once to
        /// stay under its header. Default or empty properties are left blank.
        /// </summary>
        private static void AddStylesToWorksheet(Worksheet ws)
        {
            int col = 0;
            ws.Cells[0, col++].SetValue("Sample").SetColorStyle(Color.White, Color.RoyalBlue);
            ws.Cells[0, col++].SetValue("Style Name").SetColorStyle(Color.White, Color.RoyalBlue);
            ws.Cells[0, col++].SetValue("Bold").SetColorStyle(Color.White, Color.RoyalBlue);
            ws.Cells[0, col++].SetValue("Underline").SetColorStyle(Color.White, Color.RoyalBlue);
            ws.Cells[0, col++].SetValue("Italic").SetColorStyle(Color.White, Color.RoyalBlue);
            ws.Cells[0, col++].SetValue("WrapText").SetColorStyle(Color.White, Color.RoyalBlue);
            ws.Cells[0, col++].SetValue("Borders").SetColorStyle(Color.White, Color.RoyalBlue);
            ws.Cells[0, col++].SetValue("Cell Color").SetColorStyle(Color.White, Color.RoyalBlue);
            ws.Cells[0, col++].SetValue("Font").SetColorStyle(Color.White, Color.RoyalBlue);
            ws.Cells[0, col++].SetValue("Font Color").SetColorStyle(Color.White, Color.RoyalBlue);
            ws.Cells[0, col++].SetValue("Font Size").SetColorStyle(Color.White, Color.RoyalBlue);
            ws.Cells[0, col++].SetValue("Number Format").SetColorStyle(Color.White, Color.RoyalBlue);
            ws.Cells[0, col++].SetValue("Horizontal Align.").SetColorStyle(Color.White, Color.RoyalBlue);
            ws.Cells[0, col++].SetValue("Vertical Align.").SetColorStyle(Color.White, Color.RoyalBlue);

            int row = 1;
            // Keeps the order of Styles; a style listed for several sheets appears on each of
            // them.
            var wsStyles = Styles.Where(p => p.Worksheets.Contains(ws.Name));

            if (wsStyles != null)
            {
                foreach (Style s in wsStyles)
                {
                    col = 0;
                    HelperClasses.CellClone cellClone = new HelperClasses.CellClone();
                    cellClone.Style = s;

                    // The sample cell carries the style itself: text when there is no number
                    // format, otherwise 9999 so the format shows. A null format counts as set.
                    if (s.NumberFormat == string.Empty)
                        ws.Cells[row, col++].SetValue("Sample").SetStyle(Style.WriteStyle(cellClone));
                    else
                        ws.Cells[row, col++].SetValue(9999).SetStyle(Style.WriteStyle(cellClone));

                    ws.Cells[row, col++].SetValue(s.Name);
                    // Flags show "True" when set and stay blank otherwise; an underline of "None"
                    // is blanked too.
                    ws.Cells[row, col++].SetValue(s.Bold == true ? "True" : string.Empty);
                    ws.Cells[row, col++].SetValue(s.Underline == "None" ? string.Empty : s.Underline);
                    ws.Cells[row, col++].SetValue(s.Italic == true ? "True" : string.Empty);
                    ws.Cells[row, col++].SetValue(s.WrapText == true ? "True" : string.Empty);
                    // Non-null border sides are joined by their BorderType names, each followed by
                    // a semicolon, so two sides give "name1;name2;".
                    StringBuilder borders = new StringBuilder();
                    if (s.Borders != null)
                    {
                        foreach (Border b in s.Borders)
                        {
                            if (b != null)
                            {
                                borders.Append(Enum.GetName(typeof(BorderType), b.Side) + ";");
                            }
                        }
                    }
                    ws.Cells[row, col++].SetValue(borders.ToString());
                    ws.Cells[row, col++].SetValue(System.Drawing.ColorTranslator.ToHtml(s.CellColor));
                    ws.Cells[row, col++].SetValue(s.Font);
                    ws.Cells[row, col++].SetValue(System.Drawing.ColorTranslator.ToHtml(s.FontColor));
                    ws.Cells[row, col++].SetValue(s.FontSize);
                    ws.Cells[row, col++].SetValue(s.NumberFormat);
                    
                    // General horizontal and Bottom vertical alignment are written blank.
                    if (s.HorizontalAlignment != null)
                    {
                        ws.Cells[row, col++].SetValue(Enum.GetName(typeof(TextAlignmentType), s.HorizontalAlignment) == "General" ? string.Empty : Enum.GetName(typeof(TextAlignmentType), s.HorizontalAlignment));
                    }
                    else
                    {
                        // The column is still passed, so the vertical alignment stays under its header.
                        col++;
                    }
                    
                    if (s.VerticalAlignment != null)
                        ws.Cells[row, col++].SetValue(Enum.GetName(typeof(TextAlignmentType), s.VerticalAlignment) == "Bottom" ? string.Empty : Enum.GetName(typeof(TextAlignmentType), s.VerticalAlignment));

                    row++;
                }
            
            }

            // Sizes are fitted only after every row is written, so they account for all values.
            ws.AutoFitColumns();
            ws.AutoFitRows();
        }

        #endregion
    }
}
