/*
 * Chainable helpers over an Aspose.Cells range: listing its cells, writing a value or formula to
 * its top-left cell, and merging, locking, colouring or font-styling all its cells. Each style
 * helper adds a new style to the workbook's style collection, sets a few properties on it and
 * applies it with StyleFlag.All. That writes every property of the style, defaults included, to
 * each cell.
 */
using System.Collections.Generic;
using System.Drawing;
using Aspose.Cells;

namespace Lorrivan.Core.AsposeExtensions.Excel
{
    public static class RangeExtensions
    {
        public static List<Cell> GetCells(this Range r)
        {
            //assuming that each row in this range has the same amount of columns
            var firstColumn = r.FirstColumn;
            var firstRow = r.FirstRow;
            var list = new List<Cell>();

            // Walks row by row, left to right, so a 2-by-3 range at B2 yields B2, C2, D2, B3, C3,
            // D3.
            for (var i = firstRow; i < firstRow + r.RowCount; i++)
            {
                for (var j = firstColumn; j < firstColumn + r.ColumnCount; j++)
                {
                    list.Add(r.Worksheet.Cells[i, j]);
                }
            }
            return list;
        }

        public static Range SetValue(this Range r, object value)
        {
            var firstColumn = r.FirstColumn;
            var firstRow = r.FirstRow;
            // Only the top-left cell is written, which for a merged range is the cell that shows
            // the value.
            r.Worksheet.Cells[firstRow, firstColumn].SetValue(value);
            return r;
        }
        public static Range SetFormula(this Range r, object value, bool rcNotation)
        {
            var firstColumn = r.FirstColumn;
            var firstRow = r.FirstRow;
            if (!rcNotation)
            {
                r.Worksheet.Cells[firstRow, firstColumn].Formula = value.ToString();
            }
            else
            {
                // Unlike the cell SetFormula, an invalid R1C1 formula here is not caught and
                // reaches the caller.
                r.Worksheet.Cells[firstRow, firstColumn].R1C1Formula = value.ToString();
            }
            return r;
        }

        public static Range MergeAndCenter(this Range r, TextAlignmentType h)
        {
            // The range is unmerged and merged again before styling. The horizontal alignment
            // applied is h, which need not be centre.
            r.UnMerge();
            r.Merge();
            int index = r.Worksheet.Workbook.Styles.Add();
            Style centerStyle = r.Worksheet.Workbook.Styles[index];
            centerStyle.HorizontalAlignment = h;
            StyleFlag flag = new StyleFlag { All = true };
            // With StyleFlag.All, the fresh style's defaults also overwrite fill, font and lock
            // state. Calling this after SetColorStyle on the same range clears that colour again,
            // so among style calls on a range, only the last one's settings remain.
            r.ApplyStyle(centerStyle, flag);

            return r;
        }

        public static Range SetReadOnly(this Range r)
        {
            int index = r.Worksheet.Workbook.Styles.Add();
            Style s = r.Worksheet.Workbook.Styles[index];
            s.IsLocked = true;
            StyleFlag flag = new StyleFlag { All = true };
            r.ApplyStyle(s, flag);
            return r;


        }

        public static Range SetColorStyle(this Range r, Color backgroundColor)
        {
            return r.SetColorStyle(Color.Black, backgroundColor);
        }

        public static Range SetColorStyle(this Range r, Color textColor, Color backgroundColor)
        {
            int index = r.Worksheet.Workbook.Styles.Add();
            Style s = r.Worksheet.Workbook.Styles[index];
            s.Font.Color = textColor;
            s.Pattern = BackgroundType.Solid;
            s.ForegroundColor = backgroundColor;
            StyleFlag flag = new StyleFlag { All = true };
            r.ApplyStyle(s, flag);
            return r;


        }

        public static Range SetOtherStyle(this Range r, bool bold, bool italic)
        {
            int index = r.Worksheet.Workbook.Styles.Add();
            Style s = r.Worksheet.Workbook.Styles[index];
            r.UnMerge();
            r.Merge();
            s.Font.IsBold = bold;
            s.Font.IsItalic = italic;
            StyleFlag flag = new StyleFlag { All = true };
            r.ApplyStyle(s, flag);
            return r;


        }

        public static Range RemoveColorStyle(this Range r)
        {
            int index = r.Worksheet.Workbook.Styles.Add();
            Style s = r.Worksheet.Workbook.Styles[index];
            s.Font.Color = Color.Black;
            s.Pattern = BackgroundType.None;
            StyleFlag flag = new StyleFlag { All = true };
            r.ApplyStyle(s, flag);
            return r;


        }


    }
}
