/*
 * Extension methods that draw borders on Aspose.Cells ranges and cells, returning their target so
 * calls can be chained. The AddBorder overloads fill in defaults (every side, medium, black) and
 * all pass into SurroundWithBorder, which turns BorderSide flags into one SetBorder call per side.
 * SetBorder on a cell edits that cell's style. SetBorder on a range, as defined here, hands the
 * side to SetOutlineBorder, so it draws the edge of the whole block. SurroundWithOutsideBorder
 * uses the same flag logic but calls SetOutlineBorder directly.
 */
using System.Drawing;
using Aspose.Cells;

namespace Lorrivan.Core.AsposeExtensions.Excel
{
    public static class BorderExtensions
    {
        public static Range AddBorder(this Range range)
        {
            range.SurroundWithBorder(BorderSide.All, CellBorderType.Medium, Color.Black);
            return range;
        }
        public static Range AddBorder(this Range range, CellBorderType cellBorderType)
        {
            range.SurroundWithBorder(BorderSide.All, cellBorderType, Color.Black);
            return range;
        }
        public static Range AddBorder(this Range range, CellBorderType cellBorderType, BorderSide borderSides, Color color)
        {
            range.SurroundWithBorder(borderSides, cellBorderType, color);
            return range;
        }
        /// <summary>
        /// Builds the range from zero-based start indices. A row or column count below 1 is raised
        /// to 1, so rows = 0 and cols = -3 still border the single cell at startRow, startCol.
        /// </summary>
        public static Range AddBorder(this Worksheet ws, int startRow, int startCol, int rows, int cols, CellBorderType cellBorderType, BorderSide borderSides, Color color)
        {
            rows = rows < 1 ? 1 : rows;
            cols = cols < 1 ? 1 : cols;
            Range range = ws.Cells.CreateRange(startRow, startCol, rows, cols);
            range.SurroundWithBorder(borderSides, cellBorderType, color);
            return range;

        }
        public static Range SurroundWithBorder(this Range range, BorderSide border, CellBorderType cellBorderType, Color color)
        {
            // BorderSide.All is its own bit (1), not Top|Bottom|Left|Right, so it is tested on its
            // own: All gives four sides, Top|Left (10) gives two, and None (0) gives none. All
            // combined with Top sets the top side twice, with the same result.
            if ((border & BorderSide.All) == BorderSide.All)
            {
                range.SetBorder(BorderType.TopBorder, cellBorderType, color);
                range.SetBorder(BorderType.BottomBorder, cellBorderType, color);
                range.SetBorder(BorderType.LeftBorder, cellBorderType, color);
                range.SetBorder(BorderType.RightBorder, cellBorderType, color);
            }
            
            if ((border & BorderSide.Top) == BorderSide.Top)
            {
                range.SetBorder(BorderType.TopBorder, cellBorderType, color);
            }
            if ((border & BorderSide.Bottom) == BorderSide.Bottom)
            {
                range.SetBorder(BorderType.BottomBorder, cellBorderType, color);
            }
            if ((border & BorderSide.Left) == BorderSide.Left)
            {
                range.SetBorder(BorderType.LeftBorder, cellBorderType, color);
            }
            if ((border & BorderSide.Right) == BorderSide.Right)
            {
                range.SetBorder(BorderType.RightBorder, cellBorderType, color);
            }
            
            return range;
        }
        /// <summary>
        /// Handles the flags the same way as the range SurroundWithBorder, but each side goes
        /// straight to SetOutlineBorder.
        /// </summary>
        public static Range SurroundWithOutsideBorder(this Range range, BorderSide border, CellBorderType cellBorderType, Color color)
        {
            if ((border & BorderSide.All) == BorderSide.All)
            {
                range.SetOutlineBorder(BorderType.TopBorder, cellBorderType, color);
                range.SetOutlineBorder(BorderType.BottomBorder, cellBorderType, color);
                range.SetOutlineBorder(BorderType.LeftBorder, cellBorderType, color);
                range.SetOutlineBorder(BorderType.RightBorder, cellBorderType, color);
            }

            if ((border & BorderSide.Top) == BorderSide.Top)
            {
                range.SetOutlineBorder(BorderType.TopBorder, cellBorderType, color);
            }
            if ((border & BorderSide.Bottom) == BorderSide.Bottom)
            {
                range.SetOutlineBorder(BorderType.BottomBorder, cellBorderType, color);
            }
            if ((border & BorderSide.Left) == BorderSide.Left)
            {
                range.SetOutlineBorder(BorderType.LeftBorder, cellBorderType, color);
            }
            if ((border & BorderSide.Right) == BorderSide.Right)
            {
                range.SetOutlineBorder(BorderType.RightBorder, cellBorderType, color);
            }

            return range;
        }
        /// <summary>
        /// Cell form of the flag handling: each chosen side becomes one call to the cell SetBorder
        /// below, which reads and rewrites the cell's style.
        /// </summary>
        public static Cell SurroundWithBorder(this Cell c, BorderSide border, CellBorderType cellBorderType, Color color)
        {
            if ((border & BorderSide.All) == BorderSide.All)
            {
                c.SetBorder(BorderType.TopBorder, cellBorderType, color);
                c.SetBorder(BorderType.BottomBorder, cellBorderType, color);
                c.SetBorder(BorderType.LeftBorder, cellBorderType, color);
                c.SetBorder(BorderType.RightBorder, cellBorderType, color);
            }

            if ((border & BorderSide.Top) == BorderSide.Top)
            {
                c.SetBorder(BorderType.TopBorder, cellBorderType, color);
            }
            if ((border & BorderSide.Bottom) == BorderSide.Bottom)
            {
                c.SetBorder(BorderType.BottomBorder, cellBorderType, color);
            }
            if ((border & BorderSide.Left) == BorderSide.Left)
            {
                c.SetBorder(BorderType.LeftBorder, cellBorderType, color);
            }
            if ((border & BorderSide.Right) == BorderSide.Right)
            {
                c.SetBorder(BorderType.RightBorder, cellBorderType, color);
            }

            return c;
        }
        public static Cell SetBorder(this Cell c, BorderType border, CellBorderType cellBorderType, Color color)
        {
            // Reads the cell's style, changes only the chosen border's colour and line style, and
            // writes it back with SetStyle. The other borders and settings keep the values that
            // were read.
            Style s = c.GetStyle();
            var b = s.Borders[border];
            b.Color = color;
            b.LineStyle = cellBorderType;
            c.SetStyle(s);
            return c;
        }

        /// <summary>
        /// Gives ranges the same SetBorder call shape as cells, so SurroundWithBorder reads the
        /// same for both.
        /// </summary>
        public static Range SetBorder(this Range r, BorderType border, CellBorderType cellBorderType, Color color)
        {
            r.SetOutlineBorder(border, cellBorderType, color);
            return r;
        }
        
    }
}
