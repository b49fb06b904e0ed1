// Stand-in for Aspose.Cells (not served here): a worksheet with its hyperlinks, page setup,
// page breaks, freeze panes and tab colour, kept in memory. Written from the callers in this
// repository.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using Aspose.Cells.Charts;
using Aspose.Cells.Drawing;

namespace Aspose.Cells
{
    public enum PageOrientationType { Portrait, Landscape }

    /// <summary>Values are the paper codes a spreadsheet file stores; 0 means not set.</summary>
    public enum PaperSizeType { PaperLetter = 1, PaperLegal = 5, PaperA3 = 8, PaperA4 = 9, PaperA5 = 11 }

    public class Hyperlink
    {
        private readonly Worksheet worksheet;
        private string textToDisplay;

        internal Hyperlink(Worksheet worksheet, CellArea area, string address)
        {
            this.worksheet = worksheet;
            Area = area;
            Address = address;
        }

        public CellArea Area { get; private set; }
        public string Address { get; private set; }

        /// <summary>The text shown in the link's first cell; when empty the cell shows its own value.</summary>
        public string TextToDisplay
        {
            get { return textToDisplay; }
            set
            {
                textToDisplay = value;
                if (!string.IsNullOrEmpty(value))
                {
                    worksheet.Cells[Area.StartRow, Area.StartColumn].PutValue(value);
                }
            }
        }
    }

    public class HyperlinkCollection : List<Hyperlink>
    {
        private readonly Worksheet worksheet;

        internal HyperlinkCollection(Worksheet worksheet)
        {
            this.worksheet = worksheet;
        }

        public int Add(int firstRow, int firstColumn, int totalRows, int totalColumns, string address)
        {
            var area = new CellArea { StartRow = firstRow, StartColumn = firstColumn, EndRow = firstRow + totalRows - 1, EndColumn = firstColumn + totalColumns - 1 };
            Add(new Hyperlink(worksheet, area, address));
            return Count - 1;
        }
    }

    public class HPageBreak
    {
        public int Row { get; internal set; }
    }

    public class VPageBreak
    {
        public int Column { get; internal set; }
    }

    public class HPageBreakCollection : List<HPageBreak>
    {
        public int Add(int row, int column)
        {
            Add(new HPageBreak { Row = row });
            return Count - 1;
        }
    }

    public class VPageBreakCollection : List<VPageBreak>
    {
        public int Add(int row, int column)
        {
            Add(new VPageBreak { Column = column });
            return Count - 1;
        }
    }

    /// <summary>Print layout; margins are kept in inches, the plain margin members give centimetres.</summary>
    public class PageSetup
    {
        internal readonly string[] Headers = new string[3];
        internal readonly string[] Footers = new string[3];
        internal readonly byte[][] HeaderPictures = new byte[3][];
        internal readonly byte[][] FooterPictures = new byte[3][];

        internal PageSetup()
        {
            Zoom = 100;
            TopMarginInch = BottomMarginInch = 0.75;
            LeftMarginInch = RightMarginInch = 0.7;
            HeaderMarginInch = FooterMarginInch = 0.3;
        }

        public PageOrientationType Orientation { get; set; }
        public PaperSizeType PaperSize { get; set; }
        public int FitToPagesTall { get; set; }
        public int FitToPagesWide { get; set; }
        public int Zoom { get; set; }
        public bool IsPercentScale { get; set; }
        public string PrintArea { get; set; }
        public string PrintTitleRows { get; set; }
        public string PrintTitleColumns { get; set; }
        public double TopMarginInch { get; set; }
        public double BottomMarginInch { get; set; }
        public double LeftMarginInch { get; set; }
        public double RightMarginInch { get; set; }
        public double HeaderMarginInch { get; set; }
        public double FooterMarginInch { get; set; }

        /// <summary>Section 0 is left, 1 centre, 2 right.</summary>
        public void SetHeader(int section, string text)
        {
            Headers[section] = text;
        }

        public void SetFooter(int section, string text)
        {
            Footers[section] = text;
        }

        public void SetHeaderPicture(int section, byte[] picture)
        {
            HeaderPictures[section] = picture;
        }

        public void SetFooterPicture(int section, byte[] picture)
        {
            FooterPictures[section] = picture;
        }
    }

    public class Worksheet
    {
        internal Worksheet(Workbook workbook, string name)
        {
            Workbook = workbook;
            Name = name;
            Cells = new Cells(this);
            Hyperlinks = new HyperlinkCollection(this);
            Pictures = new PictureCollection();
            Charts = new ChartCollection();
            PageSetup = new PageSetup();
            HPageBreaks = new HPageBreakCollection();
            VPageBreaks = new VPageBreakCollection();
        }

        public Workbook Workbook { get; private set; }
        public string Name { get; set; }
        public Cells Cells { get; private set; }
        public HyperlinkCollection Hyperlinks { get; private set; }
        public PictureCollection Pictures { get; private set; }
        public ChartCollection Charts { get; private set; }
        public PageSetup PageSetup { get; private set; }
        public HPageBreakCollection HPageBreaks { get; private set; }
        public VPageBreakCollection VPageBreaks { get; private set; }
        public Color TabColor { get; set; }

        /// <summary>Frozen panes: the first cell of the lower right pane and the rows and columns frozen.</summary>
        internal int[] Freeze { get; set; }

        public void FreezePanes(int row, int column, int freezedRows, int freezedColumns)
        {
            Freeze = new[] { row, column, freezedRows, freezedColumns };
        }

        /// <summary>Estimated from the shown text and its font size; no font renderer is at hand.</summary>
        public void AutoFitColumn(int column)
        {
            // Aspose.Cells measures the shown text with the font's own glyph widths; this stub
            // counts characters of the longest line, scaled by font size over 10, plus 0.7. For
            // example, "Hello" in size 10 gives 5 × 10 / 10 + 0.7 = 5.7, and in size 20 gives
            // 10.7. Cells that show nothing give 0 and are dropped, so a column with no shown text
            // keeps its width.
            var widths = Cells.All.Where(c => c.Column == column).Select(c => Export.Shown(c).Split('\n').Max(l => l.Length) * c.style.Font.Size / 10.0)
                .Where(w => w > 0).ToList();
            if (widths.Count > 0)
            {
                Cells.SetColumnWidth(column, Math.Round(widths.Max() + 0.7, 2));
            }
        }

        public void AutoFitColumns()
        {
            foreach (int column in Cells.All.Select(c => c.Column).Distinct().ToList())
            {
                AutoFitColumn(column);
            }
        }

        public void AutoFitRow(int row)
        {
            // Aspose.Cells measures the wrapped text; this stub takes font size × 1.275 per text
            // line, so two lines in size 10 give 10 × 1.275 × 2 = 25.5.
            var heights = Cells.All.Where(c => c.Row == row && Export.Shown(c).Length > 0)
                .Select(c => c.style.Font.Size * 1.275 * Export.Shown(c).Split('\n').Length).ToList();
            if (heights.Count > 0)
            {
                Cells.SetRowHeight(row, Math.Round(heights.Max(), 2));
            }
        }

        public void AutoFitRows()
        {
            foreach (int row in Cells.All.Select(c => c.Row).Distinct().ToList())
            {
                AutoFitRow(row);
            }
        }

        /// <summary>Copies the other sheet's cells, styles, merges and row and column sizes.</summary>
        public void Copy(Worksheet other)
        {
            // Aspose.Cells' Copy also brings over hyperlinks, pictures, charts and page setup;
            // this stub copies only cells, merges and row and column sizes, and appends the merges
            // to any already on this sheet.
            foreach (Cell c in other.Cells.All.ToList())
            {
                Cells[c.Row, c.Column].CopyFrom(c);
            }
            Cells.MergedCells.AddRange(other.Cells.MergedCells);
            foreach (Row r in other.Cells.Rows)
            {
                Cells.SetRowHeight(r.Index, r.Height);
                Cells.Rows[r.Index].IsHidden = r.IsHidden;
            }
            foreach (Column c in other.Cells.Columns)
            {
                Cells.SetColumnWidth(c.Index, c.Width);
                Cells.Columns[c.Index].IsHidden = c.IsHidden;
            }
        }
    }
}
