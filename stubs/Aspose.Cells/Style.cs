// Stand-in for Aspose.Cells (not served here): cell styles, fonts and borders, written from the
// callers in this repository. Only the members they use are present.
using System.Drawing;

namespace Aspose.Cells
{
    public enum TextAlignmentType { General, Left, Center, Right, Fill, Justify, CenterAcrossSelection, Distributed, Top, Bottom }

    public enum CellBorderType { None, Thin, Medium, Dashed, Dotted, Thick, Double, Hair, MediumDashed, DashDot, MediumDashDot, DashDotDot, MediumDashDotDot, SlantedDashDot }

    public enum BorderType { TopBorder, BottomBorder, LeftBorder, RightBorder }

    public enum BackgroundType { None, Solid }

    public enum FontUnderlineType { None, Single, Double, Accounting, DoubleAccounting }

    /// <summary>Which parts of a style ApplyStyle copies; All copies the whole style.</summary>
    public class StyleFlag
    {
        public bool All { get; set; }
    }

    public class Font
    {
        internal Font()
        {
            Name = "Arial";
            Size = 10;
        }

        public string Name { get; set; }
        public int Size { get; set; }
        public Color Color { get; set; }
        public bool IsBold { get; set; }
        public bool IsItalic { get; set; }
        public FontUnderlineType Underline { get; set; }

        internal Font Clone()
        {
            return (Font)MemberwiseClone();
        }

        internal string Key
        {
            get { return Name + "|" + Size + "|" + Color.ToArgb() + "|" + IsBold + "|" + IsItalic + "|" + Underline; }
        }
    }

    public class Border
    {
        public CellBorderType LineStyle { get; set; }
        public Color Color { get; set; }
    }

    public class Borders
    {
        internal Border[] Sides = new Border[4];

        internal Borders()
        {
            for (int i = 0; i < Sides.Length; i++)
            {
                Sides[i] = new Border();
            }
        }

        public Border this[BorderType type]
        {
            get { return Sides[(int)type]; }
        }
    }

    public class Style
    {
        internal Style()
        {
            Font = new Font();
            Borders = new Borders();
            Custom = string.Empty;
            VerticalAlignment = TextAlignmentType.Bottom;
        }

        public Font Font { get; internal set; }
        public Borders Borders { get; private set; }
        public BackgroundType Pattern { get; set; }
        public Color ForegroundColor { get; set; }
        public string Custom { get; set; }
        public int RotationAngle { get; set; }
        public bool IsTextWrapped { get; set; }
        public bool ShrinkToFit { get; set; }
        /// <summary>
        /// In Aspose.Cells a new style is locked (IsLocked true, as Excel locks every cell by
        /// default); in this stub a style starts unlocked, so IsLocked stays false until a caller
        /// sets it.
        /// </summary>
        public bool IsLocked { get; set; }
        public TextAlignmentType HorizontalAlignment { get; set; }
        public TextAlignmentType VerticalAlignment { get; set; }

        internal Style Clone()
        {
            Style s = (Style)MemberwiseClone();
            s.Font = Font.Clone();
            s.Borders = new Borders();
            for (int i = 0; i < s.Borders.Sides.Length; i++)
            {
                s.Borders.Sides[i].LineStyle = Borders.Sides[i].LineStyle;
                s.Borders.Sides[i].Color = Borders.Sides[i].Color;
            }
            return s;
        }

        /// <summary>Text that is equal for equal styles, so a saved file shares one cell style between them.</summary>
        internal string Key
        {
            get
            {
                var sb = new System.Text.StringBuilder(Font.Key);
                sb.Append('|').Append(Pattern).Append('|').Append(ForegroundColor.ToArgb()).Append('|').Append(Custom)
                  .Append('|').Append(RotationAngle).Append('|').Append(IsTextWrapped).Append('|').Append(ShrinkToFit)
                  .Append('|').Append(IsLocked).Append('|').Append(HorizontalAlignment).Append('|').Append(VerticalAlignment);
                foreach (Border b in Borders.Sides)
                {
                    sb.Append('|').Append(b.LineStyle).Append(b.Color.ToArgb());
                }
                return sb.ToString();
            }
        }
    }

    /// <summary>A run of characters in a cell's text with a font of its own.</summary>
    public class Characters
    {
        internal Characters(int startIndex, int length, Font font)
        {
            StartIndex = startIndex;
            Length = length;
            Font = font;
        }

        public int StartIndex { get; private set; }
        public int Length { get; private set; }
        public Font Font { get; private set; }
    }
}
