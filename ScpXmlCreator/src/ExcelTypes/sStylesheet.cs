/*
 * Turns the cell formatting of Aspose.Cells worksheets into named styles and XML.
 * DetermineWorksheetStyles runs first for each worksheet: it stores the worksheet in ws and reads
 * each cell's font, border, fill, alignment and number format. Cells that look default are
 * dropped; the rest are merged into the shared Common.Styles list, where each new style is named
 * Style_ plus a four-digit count, and are logged in Common.CellStyles with row, column and
 * worksheet name. CreateStylesheetFile then writes the shared styles as one Styles element, and
 * CreateStyleRanges writes the current worksheet's styled cells as runs of same-style columns.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aspose.Cells;
using Lorrivan.CalreVio.ExcelTypes;
using System.Drawing;
using System.Xml.Linq;
using Lorrivan.Core;
using Style = Lorrivan.CalreVio.ExcelTypes.Style;
using Border = Lorrivan.CalreVio.ExcelTypes.Border;


namespace ScpXmlCreator.ExcelTypes
{
    class sStylesheet
    {
        /// <summary>
        /// Given user defined cell styles, create a stylesheet...
        /// </summary>
        private Worksheet ws;

        /// <summary>
        /// Sets ws, which AddToExistingStyles and CreateStyleRanges read through ws.Name, so
        /// calling AddStyle or CreateStyleRanges before this throws a NullReferenceException.
        /// </summary>
        internal void DetermineWorksheetStyles(Worksheet ws)
        {
            this.ws = ws;
            AddStyles(ws.Cells);
        }

        /// <summary>
        /// Create a style element containing the appropriate set of styles for this dataset.
        /// </summary>
        /// <returns>XElement containing a containter for all the styles used in this dataset.</returns>
        internal XElement CreateStylesheetFile()
        {
            // Emits every style in Common.Styles, including those found on earlier worksheets, not
            // only the ones used by ws.
            return AddStylesToXml();
        }

        /// <summary>
        /// Given some attributes from a worksheet style, add this style to a list
        /// Used for ReportColumnHeaders...
        /// </summary>
        /// <param name="ch"></param>
        internal string AddStyle(Characters ch)
        {
            // Only font traits are copied from the character run, so borders, wrap, fill,
            // alignment and number format stay as a new Style has them; the result is matched or
            // added like a cell style and its name returned.
            Style s = new Style();
            s.Bold = ch.Font.IsBold;
            s.Underline = Enum.GetName(typeof(FontUnderlineType), ch.Font.Underline);
            s.Italic = ch.Font.IsItalic;
            s.Font = ch.Font.Name;
            s.FontColor = ch.Font.Color;
            s.FontSize = ch.Font.Size;
            Style outStyle = AddToExistingStyles(s);
            //Check the new style against the styles we already have...
            return outStyle.Name;
        }
        /// <summary>
        /// Add style information for a cell
        /// </summary>
        /// <param name="cells"></param>
        private void AddStyles(Cells cells)
        {
            foreach (Cell c in cells)
            {
                Style s = new Style();
                s.Bold = c.GetStyle().Font.IsBold;
                s.Underline = Enum.GetName(typeof(FontUnderlineType), c.GetStyle().Font.Underline); 

                // Fills the four border slots before the default check, which treats any filled
                // slot as non-default.
                DetermineBorders(c, s); 
                s.Italic = c.GetStyle().Font.IsItalic;
                s.WrapText = c.GetStyle().IsTextWrapped;
                s.CellColor = c.GetStyle().ForegroundColor;
                s.Font = c.GetStyle().Font.Name;
                s.FontColor = c.GetStyle().Font.Color;
                s.FontSize = c.GetStyle().Font.Size;
                s.NumberFormat = c.GetStyle().Custom;
                s.HorizontalAlignment = c.GetStyle().HorizontalAlignment;
                s.VerticalAlignment = c.GetStyle().VerticalAlignment;
                s.Rotation = c.GetStyle().RotationAngle;

                // Cells matching the default look are dropped here, so they get no Style, no
                // CellStyle record and later no Range.
                bool defaultStyle = CheckForDefaults(s);               
                if (!defaultStyle)
                {                    
                    // outStyle may be an earlier equal style rather than s, so cells that look
                    // alike share one style name.
                    Style outStyle = AddToExistingStyles(s);
                    //Check the new style against the styles we already have...
                    CellStyle cs = new CellStyle() { Row = c.Row, Column = c.Column, Style = outStyle };
                    // Common.CellStyles holds cells from every worksheet; this name tag lets
                    // CreateStyleRanges pick out only the current worksheet's cells.
                    cs.Worksheets.Add(this.ws.Name);
                    Common.CellStyles.Add(cs);
                }
            }
        }

        /// <summary>
        /// Given a border, determine the style, color, etc..
        /// </summary>
        /// <param name="c"></param>
        /// <param name="s"></param>
        private void DetermineBorders(Cell c, Style s)
        {
            // Slots are fixed by index (0 top, 1 bottom, 2 right, 3 left) because
            // StylesContainNewStyle compares borders slot by slot.
            s.Borders = new Border[4];
            //Top
            AssignBorderElement(0, c, BorderType.TopBorder, s);
            AssignBorderElement(1, c, BorderType.BottomBorder, s);
            AssignBorderElement(2, c, BorderType.RightBorder, s);
            AssignBorderElement(3, c, BorderType.LeftBorder, s);
        }

        private void AssignBorderElement(int i, Cell c, BorderType bt, Style s)
        {
            // A side whose line style is None leaves its slot null, which AddBorders skips and
            // CheckForDefaults treats as no border.
            if (c.GetStyle().Borders[bt].LineStyle != CellBorderType.None)
            {
                s.Borders[i] = new Border();
                s.Borders[i].Side = bt;
                s.Borders[i].LineStyle = c.GetStyle().Borders[bt].LineStyle;
                s.Borders[i].LineColor = c.GetStyle().Borders[bt].Color;
            }
        }

        private XElement AddStylesToXml()
        {           
            XElement style = new XElement("Styles");
            // Each child comes from AssignElement, which returns null for values at their default;
            // XElement skips null content, so those children are left out.
            foreach (var x in Common.Styles)
            {
                style.Add(new XElement("Style",
                    new XAttribute("name", x.Name),
                    AssignElement("Bold", x.Bold),
                    AssignElement("Borders", x.Borders),
                    AssignElement("Underline", x.Underline),
                    AssignElement("Italic", x.Italic),
                    AssignElement("WrapText", x.WrapText),
                    AssignElement("CellColor", x.CellColor),
                    AssignElement("FontColor", x.FontColor),
                    AssignElement("Font", x.Font),
                    AssignElement("FontSize", x.FontSize),
                    AssignElement("Rotation", x.Rotation),
                    AssignElement("NumberFormat", x.NumberFormat),
                    AssignElement("HorizontalAlignment", x.HorizontalAlignment),
                    AssignElement("VerticalAlignment", x.VerticalAlignment)
                    ));
            }           
            return style;
        }

        private object AssignElement(string element, object value)
        {
            //If the value is null, return an empty string so that we don't include this value in the Xml output...
            if (value == null) { return string.Empty; }
            // Names not listed in the switch fall through to return null and so are never written.
            switch (element)
            {
                case "Bold":                    
                case "Italic":                   
                case "WrapText":                    
                    // Only true is written, for example <Bold>true</Bold>; false breaks out and
                    // returns null.
                    if ((bool)value) { return new XElement(element, value); }
                    break;
                case "Rotation":
                    // A rotation of zero is omitted; any other angle, such as 45, is written as
                    // given.
                    if (Integers.GetIntValue(value) == 0) { break; }
                    return new XElement(element, value);                   
                case "Borders":
                    if (value == null) { break; }
                    // AddBorders yields a Borders element even when every slot is null, so such a
                    // cell style gets an empty Borders child.
                    return AddBorders((Border[])value);                   
                case "CellColor":
                    if ((Color)value == Color.Empty) { break; }
                    // ColorTranslator.ToHtml writes a color built from RGB values as hex, for
                    // example #FF0000 for pure red.
                    return new XElement(element, ColorTranslator.ToHtml((Color)value));
                case "FontColor":
                    // An ARGB value of zero, transparent black, counts as no font color and is
                    // skipped, matching CheckForDefaults.
                    if (((Color)value).ToArgb() == 0) { break; }
                    return new XElement(element, ColorTranslator.ToHtml((Color)value));                   
                case "Underline":
                case "Font":               
                case "FontSize":
                    // These are written whenever they are not null, for example a size of 11
                    // becomes <FontSize>11</FontSize>.
                    return new XElement(element, value.ToString());                   
                case "NumberFormat":
                    // The format # is treated as no number format and left out, as
                    // CheckForDefaults also does.
                    if (value == null || value.ToString() == "#"  ) { break; }
                    return new XElement(element, value.ToString());                  
                case "HorizontalAlignment": 
                    // General horizontal and Center vertical alignment are the same defaults
                    // CheckForDefaults uses, so only other values are written, as enum names such
                    // as Left.
                    if ((TextAlignmentType)value == TextAlignmentType.General) { break; }
                    return new XElement(element,System.Enum.Parse(typeof(TextAlignmentType), value.ToString()));                    
                case "VerticalAlignment":
                    if ((TextAlignmentType)value == TextAlignmentType.Center) { break; }
                    return new XElement(element, System.Enum.Parse(typeof(TextAlignmentType), value.ToString()));                    
            }
            return null;
        }

        private object AddBorders(Border[] borders)
        {
            // Each non-null slot becomes a Top, Bottom, Right or Left child carrying its line
            // style name and HTML color.
            XElement style = new XElement("Borders");
            foreach (Border x in borders)
            {
                if (x != null)
                {
                    switch (x.Side)
                    {
                        case BorderType.TopBorder:
                            style.Add(new XElement("Top",
                                new XAttribute("lineStyle", x.LineStyle.ToString()),
                                new XAttribute("color", ColorTranslator.ToHtml(x.LineColor))));
                            break;
                        case BorderType.BottomBorder:
                            style.Add(new XElement("Bottom",
                                new XAttribute("lineStyle", x.LineStyle.ToString()),
                                new XAttribute("color", ColorTranslator.ToHtml(x.LineColor))));
                            break;
                        case BorderType.RightBorder:
                            style.Add(new XElement("Right",
                                new XAttribute("lineStyle", x.LineStyle.ToString()),
                                new XAttribute("color", ColorTranslator.ToHtml(x.LineColor))));
                            break;
                        case BorderType.LeftBorder:
                            style.Add(new XElement("Left",
                                new XAttribute("lineStyle", x.LineStyle.ToString()),
                                new XAttribute("color", ColorTranslator.ToHtml(x.LineColor))));
                            break;
                    }
                }
            }
            return style;
        }

        /// <summary>
        /// Check to see if this style has all the defaults...
        /// </summary>
        /// <param name="s"></param>
        /// <returns></returns>
        private bool CheckForDefaults(Style s)
        {
            //Check each of our defaults...
            if (s.Bold.GetValueOrDefault() || s.Bold == null) { return false; }
            // As with Bold, a null or true flag fails the check; only an explicit false passes.
            if (s.Italic.GetValueOrDefault() || s.Italic == null) { return false; }
            // DetermineBorders always gives four slots; a side with a line fills its slot.
            if (s.Borders != null && s.Borders.Any(b => b != null)) { return false; }
            if (s.WrapText.GetValueOrDefault() || s.WrapText == null) { return false; }
            // The underline is read as its enum name, so no underline is "None".
            if (s.Underline != "None") { return false; }
            // Only pure white fill counts as default; any other fill, including Color.Empty, marks
            // the cell as styled.
            if (s.CellColor != Color.FromArgb(255, 255, 255)) { return false; }
            // Arial and Calibri both count as default at size 10 or 11, so a Calibri 12 cell fails
            // the next check and is kept.
            if (s.Font != "Arial" && s.Font != "Calibri") { return false; }
            if (s.FontSize != 10 && s.FontSize != 11) { return false; }
            if (s.FontColor.ToArgb() != 0) { return false; }
            if (s.NumberFormat != string.Empty && s.NumberFormat != "#") { return false; }
            if (s.Rotation != 0) { return false; }
            if (s.HorizontalAlignment != TextAlignmentType.General) { return false; }
            if (s.VerticalAlignment != TextAlignmentType.Center) { return false; }
            // True only when every check above passes; one differing property is enough to keep
            // the cell.
            return true;
        }

        /// <summary>
        /// Check this style against stored styles - if the style is unique, add it with a unique name to the list of styles
        /// </summary>
        /// <param name="s">Style to add</param>
        private Style AddToExistingStyles(Style s)
        {
            //Check each existing style against this new one
            Style outStyle;
            // On a false result outStyle holds the last style compared and must be ignored, so the
            // new style is named and stored instead.
            if (!StylesContainNewStyle(s, out outStyle))
            {
                //We don't have this style - add it.
                s.Name = "Style_" + Common.Styles.Count.ToString("000#");
                // The name uses the list count taken before this add, so with 12 styles stored the
                // new one becomes Style_0012.
                Common.Styles.Add(s);
                // Style.Worksheets records each worksheet the style is seen on without repeats,
                // apart from the per-cell CellStyle lists.
                if (!s.Worksheets.Contains(ws.Name)) { s.Worksheets.Add(ws.Name); }
                return s;
            }
            else
            {
                if (!outStyle.Worksheets.Contains(ws.Name)) { outStyle.Worksheets.Add(ws.Name); }
                return outStyle;
            }
        }

        /// <summary>
        /// Check to see if this worksheet style already exists, return that style
        /// </summary>
        /// <param name="s"></param>
        /// <param name="outStyle"></param>
        /// <returns></returns>
        private bool StylesContainNewStyle(Style s, out Style outStyle)
        {
            //Default value
            outStyle = null;
            // Linear scan that returns the first stored style whose compared properties all agree,
            // so the order of Common.Styles decides which match wins.
            foreach (var x in Common.Styles)
            {
                bool found = true;
                // outStyle is set before the checks, which is why it still points at the last
                // style compared when nothing matches.
                outStyle = x;
                if (s.Bold != x.Bold) { found = false; }
                if (s.Italic != x.Italic) { found = false; } 
                // Borders are compared slot by slot only when both styles have border arrays; if
                // either is null, borders do not affect the match. A top line in s against a null
                // slot 0 in x fails it.
                for (int i = 0; i < 4; i++)
                {
                    if (s.Borders != null)
                    {
                        var b1 = s.Borders[i];
                        if (x.Borders != null)
                        {
                            var b2 = x.Borders[i];
                            if (b1 != null || b2 != null)
                            {
                                if (b1 == null) { found = false; }
                                else if (b2 == null) { found = false; }
                                else
                                {
                                    // Two filled slots must agree in color, side and line style.
                                    if (b1.LineColor != b2.LineColor) { found = false; }
                                    if (b1.Side != b2.Side) { found = false; }
                                    if (b1.LineStyle != b2.LineStyle) { found = false; } 
                                }
                            }
                        }
                    }
                }
                // Underline, Font and NumberFormat are compared only when the new style has a
                // value, so a null in s matches any stored value.
                if (s.Underline != null && s.Underline != x.Underline) { found = false; }                
                if (s.WrapText != x.WrapText) { found = false; }
                if (s.CellColor != x.CellColor) { found = false; }
                if (s.Font != null && s.Font != x.Font) { found = false; }
                if (s.FontSize != x.FontSize) { found = false; }
                if (s.FontColor != x.FontColor) { found = false; }
                if (s.Rotation != x.Rotation) { found = false; }
                if (s.NumberFormat != null && s.NumberFormat != x.NumberFormat) { found = false; }
                if (s.HorizontalAlignment != x.HorizontalAlignment) { found = false; }
                if (s.VerticalAlignment != x.VerticalAlignment) { found = false; }
                if (found) { return true; }
            }
            return false;
        }

        /// <summary>
        /// Create a list of style elements...
        /// </summary> 
        /// <returns></returns>
        internal XElement CreateStyleRanges()
        {
            // Only this worksheet's cell records are used, grouped by row in the order they were
            // added; within a row the columns keep that order and are not sorted.
            var q = Common.CellStyles.Where(c => c.Worksheets.Contains(ws.Name)).GroupBy(c => c.Row).Select(g => new
            {
                Row = g.Key,
                Columns = g.Select(p => p.Column),
                Styles = g.Select(p => p.Style)
            });

            int row = 0;
            int columnStart = 0;
            bool startNewLink = false;

            XElement el = new XElement("Ranges");

            foreach (var x in q)
            {
                XElement link = null;
                row = x.Row;
                // Trace: row 3 with columns 2, 3, 4 styled Style_0001, Style_0001, Style_0002
                // gives one Range covering columns 2 to 3 and one for column 4 alone.
                for (int j = 0; j < x.Columns.Count(); j++)
                {
                    var c = x.Columns.ElementAt(j);
                    //Create a new tag <Range>
                    if (j == 0 || startNewLink)
                    {
                        link = new XElement("Range");
                        columnStart = c;
                        startNewLink = false;
                    }

                    // Past the last column ElementAtOrDefault gives 0 and nextStyle is null, so
                    // the last cell of each row always closes its Range.
                    var nextColumn = x.Columns.ElementAtOrDefault(j + 1);
                    var style = x.Styles.ElementAt(j).Name;
                    var nextStyle = x.Styles.ElementAtOrDefault(j + 1) == null ? null :
                        x.Styles.ElementAtOrDefault(j + 1).Name;

                    //Check to see if are still in a range of cells with the same style
                    if (c + 1 != nextColumn || style != nextStyle)
                    {
                        // A Range closes at a column gap or a style change; its rc attribute joins
                        // the start and end positions from Common.GetRCLocation with a colon.
                        link.SetAttributeValue("rc", Common.GetRCLocation(row, columnStart) +
                            ":" + Common.GetRCLocation(row, c));
                        link.SetAttributeValue("style", x.Styles.ElementAt(j).Name);
                        // The next column then opens a new Range and clears this flag.
                        startNewLink = true;
                        el.Add(link);
                    }
                }
            }

            //Return the whole package...
            return el;
        }
    }
}
