/*
 * Parses a PrintSettings XML element into page-setup values and later applies them to
 * Common.CurrentWorksheet through Aspose.Cells. DetermineValues reads orientation, fit and zoom,
 * paper size, margins, print area, title rows and columns, header and footer sections and page
 * breaks, each through a small private helper. AdjustSettings first lets OverrideSettings fill
 * every null property of the sheet's settings from the current workbook's PrintSettings. It then
 * writes the merged result to the PageSetup and leaves unset nullable values untouched. Headers
 * and footers are split into left, center and right sections 0 to 2, each with text and an
 * optional picture file.
 */
using Aspose.Cells;
using Lorrivan.Core;
using Lorrivan.Core.AsposeExtensions.Excel;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Web;
using System.Xml.Linq;

namespace Lorrivan.CalreVio.ExcelTypes
{
    internal class PrintSettings
    {
        /// <summary>
        /// Nullable settings stay null when absent from the XML, so AdjustSettings and
        /// OverrideSettings can tell unset from set.
        /// </summary>
        public PageOrientationType? Orientation { get; set; }
        public int? PagesWide { get; set; }
        public int? PagesTall { get; set; }
        public int? Zoom { get; set; }
        public Margins Margins { get; set; }
        public string PrintArea { get; set; }
        public string TitleRows { get; set; }
        public string TitleColumns { get; set; }
        public PrintCell HeaderLeft { get; set; }
        public PrintCell HeaderCenter { get; set; }
        public PrintCell HeaderRight { get; set; }
        public PrintCell FooterLeft { get; set; }
        public PrintCell FooterCenter { get; set; }
        public PrintCell FooterRight { get; set; }
        /// <summary>
        /// PaperSize is a value type, so it is always written to the page setup and never filled in
        /// by OverrideSettings.
        /// </summary>
        public PaperSizeType PaperSize { get; set; }
        public List<PageBreak> PageBreaks { get; set; }
        public PrintSettings()
        {
            // PageBreaks is created here so callers can add to it and read Count without a null
            // check; because it is never null, OverrideSettings never copies the workbook's breaks
            // onto a sheet.
            this.PageBreaks = new List<PageBreak>();
        }

        #region Static Methods

        public static PrintSettings DetermineValues(XElement p)
        {
            try
            {
                if (p != null)
                {
                    // Without the Premium license an empty settings object is returned, in which
                    // every nullable property is null.
                    if (Common.LicenseType != LicenseType.Premium)
                    {
                        Logging.WriteLogMessage("Printing not supported in DalnoVel Basic.");
                        return new PrintSettings();
                    }

                    PrintSettings printSettings = new PrintSettings()
                    {
                        Orientation = DetermineOrientation(p.Element("Orientation")),
                        PagesTall = DeterminePages(p.Element("Fit"), "pagesTall"),
                        PagesWide = DeterminePages(p.Element("Fit"), "pagesWide"),
                        Zoom = DeterminePages(p.Element("Fit"), "zoom"),
                        PaperSize = DeterminePaperSize(p.Element("PaperSize")),
                        Margins = GetMargins(p),
                        PrintArea = p.Element("PrintArea").GetStringValue(),
                        TitleRows = p.Element("TitleRows").GetStringValue(),
                        TitleColumns = p.Element("TitleColumns").GetStringValue()
                    };

                    //validate zoom
                    if (printSettings.Zoom < 10 || printSettings.Zoom > 400)
                    {
                        // Out-of-range zoom becomes 100: 5 or 500 are replaced, 250 stays. A null
                        // Zoom is left null, because lifted comparisons with null are false, so no
                        // zoom is written later.
                        printSettings.Zoom = 100;
                    }

                    // Headers, footers and breaks are filled in after construction because they
                    // set several properties or add to the PageBreaks list.
                    DetermineHeaders(printSettings, p);
                    DetermineFooters(printSettings, p);
                    DeterminePageBreaks(printSettings, p.Element("Breaks"));

                    return printSettings;
                }
            }
            catch (Exception exc)
            {
                Logging.WriteLogMessage(System.Reflection.MethodBase.GetCurrentMethod().Name, exc, "");
                return new PrintSettings();
            }

            return new PrintSettings();
        }

        private static PageOrientationType? DetermineOrientation(XElement x)
        {
            // A missing element gives Portrait; otherwise the text goes through
            // UpperCaseFirstLetters and Basic.As to become the enum value.
            if (x != null)
            {
                return Lorrivan.Core.Basic.As<PageOrientationType>(x.GetStringValue().UpperCaseFirstLetters());
            }
            else
            {
                return PageOrientationType.Portrait;
            }
        }

        private static PaperSizeType DeterminePaperSize(XElement xElement)
        {
            // Matching is case-sensitive; only Letter, A4, A5 and Legal are recognised and any
            // other text falls back to Letter.
            switch (xElement.GetStringValue())
            {
                case "Letter":
                    return PaperSizeType.PaperLetter;
                case "A4":
                    return PaperSizeType.PaperA4;
                case "A5":
                    return PaperSizeType.PaperA5;
                case "Legal":
                    return PaperSizeType.PaperLegal;
                default:
                    return PaperSizeType.PaperLetter;
            }
        }

        /// <summary>
        /// Returns null when neither allMargins nor a Margins child is present, and AdjustSettings
        /// then leaves all margins as they were.
        /// </summary>
        private static Margins GetMargins(XElement p)
        {
            Margins myMargins = null;

            if (p != null)
            {
                var myAllMargins = p.Attribute("allMargins").GetDoubleValue();

                // A numeric allMargins attribute on the PrintSettings element wins over any
                // Margins child and gives all six margins the same value, e.g. 0.5 inch each.
                if (!Double.IsNaN(myAllMargins))
                {
                    myMargins = new Margins();
                    myMargins.Top = myAllMargins;
                    myMargins.Bottom = myAllMargins;
                    myMargins.Left = myAllMargins;
                    myMargins.Right = myAllMargins;
                    myMargins.Header = myAllMargins;
                    myMargins.Footer = myAllMargins;
                }
                else
                {
                    var tmpMargins = p.Element("Margins");

                    if (tmpMargins != null)
                    {
                        myMargins = new Margins();
                        // Each child is read separately; a value that comes back NaN is skipped
                        // for that margin alone in AdjustSettings.
                        myMargins.Top = tmpMargins.Element("Top").GetDoubleValue();
                        myMargins.Bottom = tmpMargins.Element("Bottom").GetDoubleValue();
                        myMargins.Left = tmpMargins.Element("Left").GetDoubleValue();
                        myMargins.Right = tmpMargins.Element("Right").GetDoubleValue();
                        myMargins.Header = tmpMargins.Element("Header").GetDoubleValue();
                        myMargins.Footer = tmpMargins.Element("Footer").GetDoubleValue();
                    }
                }
            }

            return myMargins;
        }

        private static void DetermineHeaders(PrintSettings print, XElement p)
        {
            if (p.Element("Header") != null)
            {
                print.HeaderLeft = GetPrintPositionValues(p.Element("Header").Element("Left"));
                print.HeaderCenter = GetPrintPositionValues(p.Element("Header").Element("Center"));
                print.HeaderRight = GetPrintPositionValues(p.Element("Header").Element("Right"));
            }
        }

        /// <summary>
        /// The element's text becomes CellText even when an image attribute names a picture file; a
        /// missing element returns null and that section is skipped when writing.
        /// </summary>
        private static PrintCell GetPrintPositionValues(XElement e)
        {
            if (e != null)
            {
                PrintCell myPrintCell = new PrintCell() { IsImage = false, CellText = e.Value };

                if (e.Attribute("image") != null)
                {
                    myPrintCell.IsImage = true;
                    myPrintCell.ImageFile = e.Attribute("image").Value;
                }

                return myPrintCell;
            }

            return null;
        }

        private static void DeterminePageBreaks(PrintSettings print, XElement p)
        {
            if (p == null)
            {
                return;
            }

            // Only Horizontal elements with a row attribute and Vertical elements with a column
            // attribute are kept; horizontal breaks are listed before vertical ones.
            foreach (XElement e in p.Elements("Horizontal"))
            {
                var mySr = e.Attribute("row");

                if (mySr != null)
                {
                    // The value is stored as read; AdjustSettings passes it to Aspose unchanged,
                    // with none of the 1-based adjustment that Column.AdjustColumns applies.
                    print.PageBreaks.Add(new PageBreak() { PageBreakType = PageBreakType.Horizontal, Value = mySr.Value.GetIntValue() });
                }
            }

            foreach (XElement e in p.Elements("Vertical"))
            {
                var mySc = e.Attribute("column");

                if (mySc != null)
                {
                    print.PageBreaks.Add(new PageBreak() { PageBreakType = PageBreakType.Vertical, Value = mySc.Value.GetIntValue() });
                }
            }
        }

        private static void DetermineFooters(PrintSettings print, XElement p)
        {
            if (p.Element("Footer") != null)
            {
                print.FooterLeft = GetPrintPositionValues(p.Element("Footer").Element("Left"));
                print.FooterCenter = GetPrintPositionValues(p.Element("Footer").Element("Center"));
                print.FooterRight = GetPrintPositionValues(p.Element("Footer").Element("Right"));
            }
        }

        /// <summary>
        /// Returns the named attribute of the Fit element as an int, or null when the element or
        /// the attribute is absent; it serves pagesTall, pagesWide and zoom alike.
        /// </summary>
        private static int? DeterminePages(XElement xElement, string p)
        {
            int? myTmpVal = null;

            if (xElement != null && xElement.Attribute(p) != null)
            {
                myTmpVal = xElement.Attribute(p).GetIntValue();
            }

            return myTmpVal;
        }

        /// <summary>
        /// Writes the merged settings to Common.CurrentWorksheet, which must already be the target
        /// sheet; a worksheet with no PrintSettings gets nothing, not even the workbook-level
        /// values.
        /// </summary>
        internal static void AdjustSettings(Worksheet ws)
        {
            if (ws.PrintSettings != null)
            {
                // OverrideSettings must run first so that the values written below include those
                // inherited from the workbook.
                OverrideSettings(ws);
                Common.CurrentWorksheet.PageSetup.Orientation = ws.PrintSettings.Orientation ?? PageOrientationType.Portrait;

                if (ws.PrintSettings.PagesTall != null)
                {
                    Common.CurrentWorksheet.PageSetup.FitToPagesTall = ws.PrintSettings.PagesTall.Value;
                }

                if (ws.PrintSettings.PagesWide != null)
                {
                    Common.CurrentWorksheet.PageSetup.FitToPagesWide = ws.PrintSettings.PagesWide.Value;
                }

                if (ws.PrintSettings.Zoom != null)
                {
                    Common.CurrentWorksheet.PageSetup.Zoom = ws.PrintSettings.Zoom.Value;
                    // Setting IsPercentScale makes the percentage zoom, rather than the
                    // fit-to-pages counts set just above, control scaling.
                    Common.CurrentWorksheet.PageSetup.IsPercentScale = true;
                }

                if (!string.IsNullOrEmpty(ws.PrintSettings.PrintArea))
                {
                    // PrintArea is taken as R1C1 text and converted to A1 relative to row 0,
                    // column 0; for instance R1C1:R10C5 covers A1:E10.
                    Common.CurrentWorksheet.PageSetup.PrintArea = CellsHelper.ConvertR1C1FormulaToA1(ws.PrintSettings.PrintArea, 0, 0);
                }

                if (ws.PrintSettings.PageBreaks.Count > 0)
                {
                    foreach (PageBreak pb in ws.PrintSettings.PageBreaks)
                    {
                        if (pb.PageBreakType == PageBreakType.Horizontal)
                        {
                            // A horizontal break is added at the stored row index with column 0, a
                            // vertical one at row 0 and the stored column index.
                            Common.CurrentWorksheet.HPageBreaks.Add(pb.Value, 0);
                        }
                        else if (pb.PageBreakType == PageBreakType.Vertical)
                        {
                            Common.CurrentWorksheet.VPageBreaks.Add(0, pb.Value);
                        }
                    }
                }

                Common.CurrentWorksheet.PageSetup.PaperSize = ws.PrintSettings.PaperSize;

                if (ws.PrintSettings.Margins != null)
                {
                    if (!double.IsNaN(ws.PrintSettings.Margins.Top))
                    {
                        // PageSetup takes these margins in inches.
                        Common.CurrentWorksheet.PageSetup.TopMarginInch = ws.PrintSettings.Margins.Top;
                    }

                    if (!double.IsNaN(ws.PrintSettings.Margins.Bottom))
                    {
                        Common.CurrentWorksheet.PageSetup.BottomMarginInch = ws.PrintSettings.Margins.Bottom;
                    }

                    if (!double.IsNaN(ws.PrintSettings.Margins.Left))
                    {
                        Common.CurrentWorksheet.PageSetup.LeftMarginInch = ws.PrintSettings.Margins.Left;
                    }

                    if (!double.IsNaN(ws.PrintSettings.Margins.Right))
                    {
                        Common.CurrentWorksheet.PageSetup.RightMarginInch = ws.PrintSettings.Margins.Right;
                    }

                    if (!double.IsNaN(ws.PrintSettings.Margins.Header))
                    {
                        Common.CurrentWorksheet.PageSetup.HeaderMarginInch = ws.PrintSettings.Margins.Header;
                    }

                    if (!double.IsNaN(ws.PrintSettings.Margins.Footer))
                    {
                        Common.CurrentWorksheet.PageSetup.FooterMarginInch = ws.PrintSettings.Margins.Footer;
                    }
                }

                if (ws.PrintSettings.TitleRows != null)
                {
                    // Title rows and columns are passed through unconverted, unlike PrintArea, so
                    // they must already be in the form PageSetup expects.
                    Common.CurrentWorksheet.PageSetup.PrintTitleRows = ws.PrintSettings.TitleRows;
                }

                if (ws.PrintSettings.TitleColumns != null)
                {
                    Common.CurrentWorksheet.PageSetup.PrintTitleColumns = ws.PrintSettings.TitleColumns;
                }

                // Sections 0, 1 and 2 are the left, center and right parts of the header and
                // footer.
                SetPrintHeaderCells(0, ws.PrintSettings.HeaderLeft);
                SetPrintHeaderCells(1, ws.PrintSettings.HeaderCenter);
                SetPrintHeaderCells(2, ws.PrintSettings.HeaderRight);
                SetPrintFooterCells(0, ws.PrintSettings.FooterLeft);
                SetPrintFooterCells(1, ws.PrintSettings.FooterCenter);
                SetPrintFooterCells(2, ws.PrintSettings.FooterRight);
            }
        }

        /// <summary>
        /// Overrides the print settings on a worksheet based on each property
        /// that was defined. Usually used to set overrides of combined workbooks.
        /// </summary>
        private static void OverrideSettings(Worksheet ws)
        {
            PrintSettings myCombinedPrintSettings = Common.CurrentInternalWorkbook.PrintSettings;
            PrintSettings mySheetPrintSettings = ws.PrintSettings;

            // Every public property is visited by reflection; a workbook value replaces the sheet
            // value only when the sheet's is null, so sheet settings win wherever they are set.
            var myProps = myCombinedPrintSettings.GetType().GetProperties();

            foreach (var prop in myProps)
            {
                var myTrgProp = mySheetPrintSettings.GetType().GetProperty(prop.Name);
                var mySrcValue = prop.GetValue(myCombinedPrintSettings, null);
                if (mySrcValue != null)
                {
                    var myTrgValue = myTrgProp.GetValue(mySheetPrintSettings, null);
                    if (myTrgValue == null)
                    {
                        // Reference values such as Margins or PrintCell objects are assigned, not
                        // cloned, so the sheet and the workbook then share the same object.
                        myTrgProp.SetValue(mySheetPrintSettings, mySrcValue, null);
                    }
                }
            }
        }

        private static void SetPrintHeaderCells(int section, PrintCell printCell)
        {
            if (printCell != null)
            {
                // Text is HTML-decoded first, so for example &amp;P in the element text reaches
                // Aspose as &P.
                Common.CurrentWorksheet.PageSetup.SetHeader(section, HttpUtility.HtmlDecode(printCell.CellText));

                if (printCell.IsImage)
                {
                    // The header text is set even when the picture file is missing; only the
                    // picture is skipped and logged.
                    if (File.Exists(printCell.ImageFile))
                    {
                        byte[] mybytes;
                        // The image is read through System.Drawing and converted to bytes inside
                        // the using block, so the file handle is released before the bytes go to
                        // SetHeaderPicture.
                        using (System.Drawing.Image image = System.Drawing.Image.FromFile(printCell.ImageFile))
                        {
                            mybytes = image.ConvertImageToByteArray();
                        }
                        Common.CurrentWorksheet.PageSetup.SetHeaderPicture(section, mybytes);
                    }
                    else
                    {
                        Logging.WriteLogMessage("Unable to find image: " + printCell.ImageFile);
                    }
                }
            }
        }

        private static void SetPrintFooterCells(int section, PrintCell printCell)
        {
            if (printCell != null)
            {
                // Same steps as SetPrintHeaderCells, writing to the footer sections instead.
                Common.CurrentWorksheet.PageSetup.SetFooter(section, HttpUtility.HtmlDecode(printCell.CellText));

                if (printCell.IsImage)
                {
                    // As for headers, a missing image file is logged and skipped.
                    if (File.Exists(printCell.ImageFile))
                    {
                        byte[] mybytes;
                        using (System.Drawing.Image image = System.Drawing.Image.FromFile(printCell.ImageFile))
                        {
                            mybytes = image.ConvertImageToByteArray();
                        }
                        Common.CurrentWorksheet.PageSetup.SetFooterPicture(section, mybytes);
                    }
                    else
                    {
                        Logging.WriteLogMessage("Unable to find image: " + printCell.ImageFile);
                    }
                }
            }
        }

        #endregion Static Methods
    }
}
