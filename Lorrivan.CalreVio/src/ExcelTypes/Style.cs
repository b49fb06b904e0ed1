/*
 * Reads cell formatting descriptions from XML elements into Style objects and applies them to
 * Aspose.Cells styles, cells and ranges. DetermineStyle builds a Style from an element. WriteStyle
 * then creates a fresh style in the current workbook and copies the fill, font (through SetFont),
 * number format, rotation, wrapping and alignment onto it. For a Cell or Range target, WriteStyle
 * also writes the style to the current worksheet and draws borders through CellSetBorders or
 * RangeSetBorders, which both map sides with ConvertBorderSide. WriteStyle reads
 * Common.CurrentWorkbook and Common.CurrentWorksheet, so they must point at the target before it
 * is called. Equality and hashing compare the descriptive members, so styles can be matched by
 * value.
 */
namespace Lorrivan.CalreVio.ExcelTypes
{
    using Aspose.Cells;
    using Lorrivan.Core;
    using Lorrivan.Core.AsposeExtensions.Excel;
    using System;
    using System.Collections.Generic;
    using System.Drawing;
    using System.Linq;
    using System.Reflection;
    using System.Xml.Linq;

    /// <summary>
    /// A null nullable member means the setting was not given: WriteStyle and SetFont touch the
    /// matching Aspose setting only when a value is present, and Color.Empty plays that role for
    /// the two colours.
    /// </summary>
    public class Style : IEquatable<Style>
    {
        public Style()
        {
            // Starts with an empty list, so callers can add worksheet names without a null check.
            this.Worksheets = new List<string>();
        }

        public List<string> Worksheets { get; set; }
        public string Name { get; set; }
        public bool? Bold { get; set; }
        public bool? Italic { get; set; }
        /// <summary>
        /// SetFont recognises Single, Double, DoubleAccounting and Accounting here; any other
        /// non-null text turns the underline off.
        /// </summary>
        public string Underline { get; set; }
        public bool? WrapText { get; set; }
        public Color CellColor { get; set; } // cell background color
        public string Font { get; set; }
        public Color FontColor { get; set; } // font color
        public int? FontSize { get; set; }
        public string NumberFormat { get; set; }
        public Border[] Borders { get; set; }
        /// <summary>
        /// Zero means no rotation is written; WriteStyle passes any other value straight to
        /// RotationAngle.
        /// </summary>
        public int Rotation { get; set; }

        public TextAlignmentType? HorizontalAlignment { get; set; }
        public TextAlignmentType? VerticalAlignment { get; set; }

        #region private methods

        /// <summary>
        /// Returns null for a null element, and also when reading any child throws, for example a
        /// Bold element whose text is not a boolean; the error is logged, not passed on. The
        /// explicit XElement casts give null for a missing child, so an absent Bold, Italic,
        /// WrapText, Font or FontSize stays unset. Underline is read with "None" passed as its
        /// fallback value, and borders are read from the whole element rather than from one child.
        /// </summary>
        internal static Style DetermineStyle(XElement p)
        {
            if (p == null)
            {
                return null;
            }

            try
            {
                var retVal = new Style
                {
                    Name = Basic.GetStringValue(p.Attribute("name")),
                    CellColor = Basic.GetColorFromHtml(p.Element("CellColor")),
                    Bold = (bool?)p.Element("Bold"),
                    WrapText = (bool?)p.Element("WrapText"),
                    Font = (string)p.Element("Font"),
                    FontSize = (int?)p.Element("FontSize"),
                    FontColor = Basic.GetColorFromHtml(p.Element("FontColor")),
                    Italic = (bool?)p.Element("Italic"),
                    Underline = Basic.GetStringValue(p.Element("Underline"), "None"),
                    NumberFormat = Basic.GetStringValue(p.Element("NumberFormat")),
                    Borders = Border.DetermineBorders(p),
                    Rotation = Integers.GetIntValue(p.Element("Rotation")),
                    HorizontalAlignment = Basic.As<TextAlignmentType>(Basic.GetStringValue(p.Element("HorizontalAlignment"))),
                    VerticalAlignment = Basic.As<TextAlignmentType>(Basic.GetStringValue(p.Element("VerticalAlignment"))),
                };
                return retVal;
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex);

                return null;
            }
        }

        /// <summary>
        /// Copies each font setting that is present onto s.Font and leaves the others as the Aspose
        /// style already has them. If a setting throws, the error is logged and the settings
        /// applied before it stay in place.
        /// </summary>
        internal static void SetFont(Aspose.Cells.Style s, Style scStyle, IWritable sc)
        {
            try
            {
                if (scStyle.Font != null)
                {
                    s.Font.Name = scStyle.Font;
                }

                if (scStyle.FontSize.HasValue)
                {
                    s.Font.Size = scStyle.FontSize.Value;
                }

                if (scStyle.Italic.HasValue)
                {
                    s.Font.IsItalic = scStyle.Italic.Value;
                }

                if (scStyle.Underline != null)
                {
                    // Matching is exact and case-sensitive, so "single" falls to the default and
                    // clears any underline, just as "None" does.
                    switch (scStyle.Underline)
                    {
                        case "Single":
                            s.Font.Underline = FontUnderlineType.Single;

                            break;
                        case "Double":
                            s.Font.Underline = FontUnderlineType.Double;

                            break;
                        case "DoubleAccounting":
                            s.Font.Underline = FontUnderlineType.DoubleAccounting;

                            break;
                        case "Accounting":
                            s.Font.Underline = FontUnderlineType.Accounting;

                            break;
                        default:
                            s.Font.Underline = FontUnderlineType.None;

                            break;
                    }
                }

                if (scStyle.Bold.HasValue)
                {
                    s.Font.IsBold = scStyle.Bold.Value;
                }

                // An unset font colour leaves the Aspose default font colour untouched.
                if (scStyle.FontColor != Color.Empty)
                {
                    s.Font.Color = scStyle.FontColor;
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex);
            }
        }

        #endregion private methods

        #region public methods

        /// <summary>
        /// Each call adds a new entry to the workbook's Styles collection, so repeated calls for
        /// the same Style produce separate Aspose styles. With no current workbook, the style comes
        /// from a workbook created here that nothing else holds, so the returned object is a
        /// detached template. When o or its Style is null, the fresh style is returned unchanged.
        /// </summary>
        public static Aspose.Cells.Style WriteStyle(IWritable o)
        {
            Aspose.Cells.Style s = null;

            if (Common.CurrentWorkbook != null)
            {
                int styleIndex = Common.CurrentWorkbook.Styles.Add();
                
                s = Common.CurrentWorkbook.Styles[styleIndex];
            }
            else
            {
                // try a new workbook
                Aspose.Cells.Workbook workbook = new Aspose.Cells.Workbook();
                int styleIndex = workbook.Styles.Add();

                s = workbook.Styles[styleIndex];
            }

            try
            {
                if (o != null && o.Style != null)
                {
                    if (o.Style.CellColor != Color.Empty)
                    {
                        s.ForegroundColor = o.Style.CellColor;

                        // The solid pattern is what makes ForegroundColor show as the cell fill.
                        s.Pattern = BackgroundType.Solid;
                    }

                    SetFont(s, o.Style, o);

                    // A given number format is trimmed first; with none, the cell keeps the general
                    // format, so decimals and zero show as they are.
                    if (o.Style.NumberFormat != null)
                    {
                        s.Custom = o.Style.NumberFormat.Trim();
                    }
                    if (o.Style.Rotation != 0)
                    {
                        s.RotationAngle = o.Style.Rotation;
                    }

                    if (o.Style.WrapText.HasValue)
                    {
                        s.IsTextWrapped = o.Style.WrapText.Value;
                    }

                    if (o.Style.HorizontalAlignment.HasValue)
                    {
                        s.HorizontalAlignment = o.Style.HorizontalAlignment.Value;
                    }

                    if (o.Style.VerticalAlignment.HasValue)
                    {
                        s.VerticalAlignment = o.Style.VerticalAlignment.Value;
                    }

                    // Only Cell and Range targets are written to the worksheet here; for any other
                    // IWritable, the caller receives the style to apply itself.
                    if (o is Cell)
                    {
                        Cell c = (Cell)o;

                        // A cell with no RC position is left unwritten. Inside the borders check,
                        // SetStyle puts s on the cell at RC.Row, RC.Column before CellSetBorders
                        // runs, so the borders are drawn onto that style rather than being
                        // replaced by it.
                        if (c.RC != null)
                        {
                            Aspose.Cells.Cell ascell = Common.CurrentWorksheet.Cells[c.RC.Row, c.RC.Column];
                            if (c.Style.Borders != null)
                            {
                                ascell.SetStyle(s);

                               CellSetBorders(ascell, o.Style, o);
                            }
                        }
                    }
                    else if (o is Range)
                    {
                        Range r = (Range)o;

                        // r.Index selects a range already registered in the worksheet's Ranges
                        // collection. An existing range style is kept; s is assigned only when the
                        // range has none.
                        Aspose.Cells.Range ar = Common.CurrentWorksheet.Cells.Ranges[r.Index];

                        if (ar.Style == null)
                        {
                            ar.Style = s;
                        }

                        if (r.Style.Borders != null)
                        {
                            RangeSetBorders(ar, r);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                // A failure partway leaves the settings made before it in place, and s is still
                // returned.
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex);
            }

            return s;
        }

        /// <summary>
        /// Draws every listed border whose LineStyle is not None on the single cell, using the side
        /// from ConvertBorderSide and the border's colour. Returns the cell's style after drawing,
        /// also when a failure was logged partway through the list.
        /// </summary>
        internal static Aspose.Cells.Style CellSetBorders(Aspose.Cells.Cell c, Style scStyle, IWritable o)
        {
            // border types include OutsideLines = Canonical = False,
            // types are Bottom, Top, Left, Right, DiagonalDown, DiagonalUp
            try
            {
                foreach (Border b in scStyle.Borders)
                {
                    BorderSide bs = ConvertBorderSide(b.Side);

                    if (b.LineStyle != CellBorderType.None)
                    {
                         c.SurroundWithBorder(bs, b.LineStyle, b.LineColor);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex);
            }

            return c.GetStyle();
        }

        /// <summary>
        /// Only the four straight sides map to a side; diagonals and any other BorderType give
        /// BorderSide.None. Example: BorderType.DiagonalDown returns BorderSide.None.
        /// </summary>
        internal static BorderSide ConvertBorderSide(BorderType borderType)
        {
            switch(borderType)
            {
                case BorderType.BottomBorder:

                    return BorderSide.Bottom;
                case BorderType.TopBorder:

                    return BorderSide.Top;
                case BorderType.LeftBorder:

                    return BorderSide.Left;
                case BorderType.RightBorder:

                    return BorderSide.Right;
                default:

                    return BorderSide.None;
            }
        }

        /// <summary>
        /// Draws each border either around the outer edge of the whole range, when OutsideLines is
        /// set or the range is merged, or on every cell inside it. Example: a Bottom border on
        /// A1:B2 with OutsideLines false puts a line under A1, B1, A2 and B2; with OutsideLines
        /// true, the line goes only under A2 and B2. Unlike CellSetBorders, a None line style is
        /// still passed to Aspose.
        /// </summary>
        internal static Aspose.Cells.Style RangeSetBorders(Aspose.Cells.Range ar, Range r)
        {
            // border types include OutsideLines = Canonical = False,
            // types are Bottom, Top, Left, Right, DiagonalDown, DiagonalUp
            try
            {
                foreach (Border b in r.Style.Borders)
                {
                    BorderSide bs = ConvertBorderSide(b.Side);

                    if (b.OutsideLines || (r.Merge.Value))
                    {
                        ar.SurroundWithOutsideBorder(bs, b.LineStyle, b.LineColor);
                    }
                    else
                    {
                        foreach (Aspose.Cells.Cell c in ar.GetCells())
                        {
                            c.SurroundWithBorder(bs, b.LineStyle, b.LineColor);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex);
            }

            return ar.Style;
        }

        public override bool Equals(object obj)
        {
            return this.Equals(obj as Style);
        }

        /// <summary>
        /// Compares every descriptive member except Rotation and Worksheets. A nullable member
        /// matches only when both sides are unset or both hold the same value, so Bold null differs
        /// from Bold false. Border arrays match when both are null or are the same array. Otherwise
        /// both must be non-null with equal length and the same side, line style, colour and
        /// outside flag at each position. Order counts: Top then Bottom differs from Bottom then
        /// Top.
        /// </summary>
        public bool Equals(Style p)
        {
            // If parameter is null, return false.
            if (Object.ReferenceEquals(p, null))
            {
                return false;
            }

            // Optimization for a common success case.
            if (Object.ReferenceEquals(this, p))
            {
                return true;
            }

            // If run-time types are not exactly the same, return false.
            if (this.GetType() != p.GetType())
            {
                return false;
            }

            // Return true if the fields match.
            // Note that the base class is not invoked because it is
            // System.Object, which defines Equals as reference equality.
            return (this.Name == p.Name)
                && (this.Bold == p.Bold)
                && (this.Italic == p.Italic)
                && (this.Underline == p.Underline)
                && (this.WrapText == p.WrapText)
                && (this.CellColor == p.CellColor)
                && (this.Font == p.Font)
                && (this.FontColor == p.FontColor)
                && (this.FontSize == p.FontSize)
                && (this.NumberFormat == p.NumberFormat)
                && (this.Borders == p.Borders || (this.Borders != null && p.Borders != null && this.Borders.Length == p.Borders.Length
                    && this.Borders.Zip(p.Borders, (a, b) => a.Side == b.Side && a.LineStyle == b.LineStyle && a.LineColor == b.LineColor && a.OutsideLines == b.OutsideLines).All(x => x)))
                && (this.HorizontalAlignment == p.HorizontalAlignment)
                && (this.VerticalAlignment == p.VerticalAlignment);
        }

        /// <summary>
        /// Border contents do not change the hash, so two styles that differ only in a border
        /// colour share a hash but still compare unequal.
        /// </summary>
        public override int GetHashCode()
        {
            // A null member adds 0, and the borders add only their count, so equal styles hash
            // alike; Rotation and Worksheets take no part in the hash.
            return (this.Bold.HasValue ? this.Bold.GetHashCode() : 0)
                ^ (this.Name != null ? this.Name.GetHashCode() : 0)
                ^ (this.Italic.HasValue ? this.Italic.GetHashCode() : 0)
                ^ (this.Underline != null ? this.Underline.GetHashCode() : 0)
                ^ (this.WrapText.HasValue ? this.WrapText.GetHashCode() : 0)
                ^ this.CellColor.GetHashCode()
                ^ (this.Font != null ? this.Font.GetHashCode() : 0)
                ^ this.FontColor.GetHashCode()
                ^ (this.FontSize.HasValue ? this.FontSize.GetHashCode() : 0)
                ^ (this.NumberFormat != null ? this.NumberFormat.GetHashCode() : 0)
                ^ (this.Borders != null ? this.Borders.Length : 0)
                ^ (this.HorizontalAlignment.HasValue ? this.HorizontalAlignment.GetHashCode() : 0)
                ^ (this.VerticalAlignment.HasValue ? this.VerticalAlignment.GetHashCode() : 0);
        }

        public static bool operator ==(Style lhs, Style rhs)
        {
            // Check for null on left side.
            if (Object.ReferenceEquals(lhs, null))
            {
                if (Object.ReferenceEquals(rhs, null))
                {
                    // null == null = true.
                    return true;
                }

                // Only the left side is null.
                return false;
            }

            // Equals handles case of null on right side.
            return lhs.Equals(rhs);
        }

        /// <summary>
        /// Defined through ==, so the two operators can never disagree.
        /// </summary>
        public static bool operator !=(Style lhs, Style rhs)
        {
            return !(lhs == rhs);
        }

        #endregion public methods
    }
}
