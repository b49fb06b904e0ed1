// Stand-in for Aspose.Cells (not served here): the cells of a worksheet, its rows, columns,
// merged areas and ranges, kept in memory. Written from the callers in this repository.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Aspose.Cells
{
    public enum CellValueType { IsNull, IsNumeric, IsString, IsBool, IsDateTime }

    public struct CellArea
    {
        public int StartRow;
        public int StartColumn;
        public int EndRow;
        public int EndColumn;

        internal bool Contains(int row, int column)
        {
            return row >= StartRow && row <= EndRow && column >= StartColumn && column <= EndColumn;
        }
    }

    public class Cell
    {
        private object value;
        private string formula;
        internal Style style = new Style();
        internal List<Characters> runs = new List<Characters>();

        internal Cell(Worksheet worksheet, int row, int column)
        {
            Worksheet = worksheet;
            Row = row;
            Column = column;
        }

        internal Worksheet Worksheet { get; private set; }
        public int Row { get; private set; }
        public int Column { get; private set; }

        /// <summary>The value; for a formula cell the result of the last CalculateFormula, else null.</summary>
        public object Value
        {
            get { return value; }
        }

        public CellValueType Type
        {
            get
            {
                if (value is string) return CellValueType.IsString;
                if (value is double) return CellValueType.IsNumeric;
                if (value is bool) return CellValueType.IsBool;
                if (value is DateTime) return CellValueType.IsDateTime;
                return CellValueType.IsNull;
            }
        }

        /// <summary>Numbers are kept as double; text, booleans and dates as they come.</summary>
        public void PutValue(object v)
        {
            formula = null;
            runs.Clear();
            if (v is IConvertible && !(v is string) && !(v is bool) && !(v is DateTime) && !(v is char))
            {
                v = Convert.ToDouble(v, System.Globalization.CultureInfo.InvariantCulture);
            }
            value = v is char ? v.ToString() : v;
        }

        internal void SetResult(object v)
        {
            value = v;
        }

        /// <summary>The formula in A1 form with its leading '=', or null.</summary>
        public string Formula
        {
            get { return formula == null ? null : "=" + formula; }
            set
            {
                formula = string.IsNullOrEmpty(value) ? null : value.TrimStart('=');
                this.value = null;
            }
        }

        /// <summary>The formula in R1C1 form, relative to this cell.</summary>
        public string R1C1Formula
        {
            get { return formula == null ? null : "=" + CellsHelper.ConvertA1FormulaToR1C1(formula, Row, Column); }
            set { Formula = value == null ? null : CellsHelper.ConvertR1C1FormulaToA1(value.TrimStart('='), Row, Column); }
        }

        /// <summary>A copy: changing it alters the cell only through SetStyle.</summary>
        public Style GetStyle()
        {
            return style.Clone();
        }

        public void SetStyle(Style s)
        {
            style = s.Clone();
        }

        /// <summary>Starts a run of the cell's text with its own font, starting from the cell's font.</summary>
        public Characters Characters(int startIndex, int length)
        {
            var run = new Characters(startIndex, length, style.Font.Clone());
            runs.Add(run);
            return run;
        }

        /// <summary>The runs of the cell's text, or null when it has none.</summary>
        public Characters[] GetCharacters()
        {
            return runs.Count == 0 ? null : runs.ToArray();
        }

        internal void CopyFrom(Cell other)
        {
            value = other.value;
            formula = other.formula;
            style = other.style.Clone();
            runs = other.runs.Select(r => new Characters(r.StartIndex, r.Length, r.Font.Clone())).ToList();
        }
    }

    public class Row
    {
        internal Row(int index)
        {
            Index = index;
            Height = Cells.DefaultRowHeight;
        }

        public int Index { get; private set; }
        public bool IsHidden { get; internal set; }
        internal double Height { get; set; }
    }

    public class Column
    {
        private Style style;

        internal Column(int index)
        {
            Index = index;
            Width = Cells.DefaultColumnWidth;
        }

        public int Index { get; private set; }
        public bool IsHidden { get; internal set; }
        internal double Width { get; set; }

        /// <summary>The column's own style, changed in place.</summary>
        public Style Style
        {
            get { return style ?? (style = new Style()); }
        }

        /// <summary>Width in 1/256 of a character, the unit a file stores.</summary>
        public void SetWidth(int width)
        {
            Width = width / 256.0;
        }
    }

    /// <summary>Rows or columns by index, made on first use and listed in index order.</summary>
    public class LineCollection<T> : IEnumerable<T>
    {
        private readonly SortedDictionary<int, T> items = new SortedDictionary<int, T>();
        private readonly Func<int, T> create;

        internal LineCollection(Func<int, T> create)
        {
            this.create = create;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public T this[int index]
        {
            get
            {
                T item;
                if (!items.TryGetValue(index, out item))
                {
                    items[index] = item = create(index);
                }
                return item;
            }
        }

        internal bool Has(int index, out T item)
        {
            return items.TryGetValue(index, out item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.Values.ToList().GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }
    }

    /// <summary>The cells of a sheet, made on first touch and listed row by row.</summary>
    public class Cells : IEnumerable
    {
        internal const double DefaultRowHeight = 12.75;
        internal const double DefaultColumnWidth = 8.43;
        private readonly SortedDictionary<long, Cell> cells = new SortedDictionary<long, Cell>();
        private readonly Worksheet worksheet;

        internal Cells(Worksheet worksheet)
        {
            this.worksheet = worksheet;
            Rows = new LineCollection<Row>(i => new Row(i));
            Columns = new LineCollection<Column>(i => new Column(i));
            MergedCells = new List<CellArea>();
            Ranges = new List<Range>();
        }

        public LineCollection<Row> Rows { get; private set; }
        public LineCollection<Column> Columns { get; private set; }
        public List<CellArea> MergedCells { get; private set; }

        /// <summary>Every range made by CreateRange, in the order made.</summary>
        public List<Range> Ranges { get; private set; }

        public Cell this[int row, int column]
        {
            get
            {
                long key = ((long)row << 16) | (uint)column;
                Cell c;
                if (!cells.TryGetValue(key, out c))
                {
                    cells[key] = c = new Cell(worksheet, row, column);
                }
                return c;
            }
        }

        public int Count
        {
            get { return cells.Count; }
        }

        internal IEnumerable<Cell> All
        {
            get { return cells.Values; }
        }

        /// <summary>Index of the last row holding a value or formula, -1 when none.</summary>
        public int MaxDataRow
        {
            get { return Filled.Select(c => c.Row).DefaultIfEmpty(-1).Max(); }
        }

        public int MaxDataColumn
        {
            get { return Filled.Select(c => c.Column).DefaultIfEmpty(-1).Max(); }
        }

        private IEnumerable<Cell> Filled
        {
            get { return cells.Values.Where(c => c.Value != null || c.Formula != null); }
        }

        public IEnumerator GetEnumerator()
        {
            return cells.Values.ToList().GetEnumerator();
        }

        public Range CreateRange(int firstRow, int firstColumn, int totalRows, int totalColumns)
        {
            var r = new Range(worksheet, firstRow, firstColumn, totalRows, totalColumns);
            Ranges.Add(r);
            return r;
        }

        public void Merge(int firstRow, int firstColumn, int totalRows, int totalColumns)
        {
            MergedCells.Add(new CellArea { StartRow = firstRow, StartColumn = firstColumn, EndRow = firstRow + totalRows - 1, EndColumn = firstColumn + totalColumns - 1 });
        }

        public void SetRowHeight(int row, double height)
        {
            Rows[row].Height = height;
        }

        public void SetColumnWidth(int column, double width)
        {
            Columns[column].Width = width;
        }

        public double GetRowHeight(int row)
        {
            Row r;
            return Rows.Has(row, out r) ? r.Height : DefaultRowHeight;
        }

        public double GetColumnWidth(int column)
        {
            Column c;
            return Columns.Has(column, out c) ? c.Width : DefaultColumnWidth;
        }

        public void HideRow(int row)
        {
            Rows[row].IsHidden = true;
        }

        public void HideColumn(int column)
        {
            Columns[column].IsHidden = true;
        }
    }

    /// <summary>A block of cells; Style is null until set, and setting it styles every cell.</summary>
    public class Range
    {
        private Style style;
        private string name;

        internal Range(Worksheet worksheet, int firstRow, int firstColumn, int rowCount, int columnCount)
        {
            Worksheet = worksheet;
            FirstRow = firstRow;
            FirstColumn = firstColumn;
            RowCount = rowCount;
            ColumnCount = columnCount;
        }

        public Worksheet Worksheet { get; private set; }
        public int FirstRow { get; private set; }
        public int FirstColumn { get; private set; }
        public int RowCount { get; private set; }
        public int ColumnCount { get; private set; }

        /// <summary>Setting a name makes this a named range of the workbook.</summary>
        public string Name
        {
            get { return name; }
            set
            {
                name = value;
                if (!Worksheet.Workbook.Names.Contains(this))
                {
                    Worksheet.Workbook.Names.Add(this);
                }
            }
        }

        public Cell this[int row, int column]
        {
            get { return Worksheet.Cells[FirstRow + row, FirstColumn + column]; }
        }

        public Style Style
        {
            get { return style; }
            set
            {
                style = value;
                ApplyStyle(value, new StyleFlag { All = true });
            }
        }

        internal IEnumerable<Cell> CellsInside
        {
            get
            {
                for (int r = 0; r < RowCount; r++)
                    for (int c = 0; c < ColumnCount; c++)
                        yield return this[r, c];
            }
        }

        /// <summary>
        /// Only StyleFlag.All is honoured here, and with All false nothing changes, unlike
        /// Aspose.Cells, which applies the parts of the style the flag selects.
        /// </summary>
        public void ApplyStyle(Style s, StyleFlag flag)
        {
            if (flag.All)
            {
                foreach (Cell c in CellsInside)
                {
                    c.SetStyle(s);
                }
            }
        }

        /// <summary>Borders only the outer edge on the given side.</summary>
        public void SetOutlineBorder(BorderType borderType, CellBorderType lineStyle, System.Drawing.Color color)
        {
            foreach (Cell c in CellsInside)
            {
                bool edge = borderType == BorderType.TopBorder ? c.Row == FirstRow
                    : borderType == BorderType.BottomBorder ? c.Row == FirstRow + RowCount - 1
                    : borderType == BorderType.LeftBorder ? c.Column == FirstColumn
                    : c.Column == FirstColumn + ColumnCount - 1;
                if (edge)
                {
                    Border b = c.style.Borders[borderType];
                    b.LineStyle = lineStyle;
                    b.Color = color;
                }
            }
        }

        public void Merge()
        {
            Worksheet.Cells.Merge(FirstRow, FirstColumn, RowCount, ColumnCount);
        }

        /// <summary>Removes every merged area that overlaps this range.</summary>
        public void UnMerge()
        {
            Worksheet.Cells.MergedCells.RemoveAll(a => a.StartRow < FirstRow + RowCount && a.EndRow >= FirstRow
                && a.StartColumn < FirstColumn + ColumnCount && a.EndColumn >= FirstColumn);
        }
    }
}
