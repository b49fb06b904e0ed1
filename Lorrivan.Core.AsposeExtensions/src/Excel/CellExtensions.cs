/*
 * Chainable helpers that set a single cell's value, formula, colours, alignment, number format,
 * merge, lock and wrapping. Most follow one pattern: read the cell's style, change a few
 * properties and write it back with SetStyle, so settings left untouched keep their values.
 */
using System;
using Aspose.Cells;
using System.Drawing;

namespace Lorrivan.Core.AsposeExtensions.Excel
{
    public static class CellExtensions
    {

        public static Cell SetValue(this Cell c, object value)
        {
            c.PutValue(value);
            return c;
        }

        /// <summary>
        /// With rcNotation false, the text goes in as an A1 formula and errors reach the caller.
        /// With true, it goes in as R1C1, and any exception, including one from a null value, is
        /// written to the console while the cell is still returned.
        /// </summary>
        public static Cell SetFormula(this Cell c, object value, bool rcNotation)
        {
            if (!rcNotation)
            {
                c.Formula = value.ToString();
            }
            else
            {
                try
                {
                    c.R1C1Formula = value.ToString();
                }
                catch(Exception ex)
                {
                    Console.WriteLine("=============================================");
                    Console.WriteLine("There is an error with the RC formula.");
                    // Row and Column are zero-based, so a failure in cell B3 prints R2C1.
                    Console.WriteLine("Cell attempted: R" + c.Row + "C" + c.Column);
                    Console.WriteLine("Formula       : " + value);
                    Console.WriteLine("Exception     : " + ex);
                    Console.WriteLine("=============================================");
                }
                
            }
            return c;
        }

        public static Cell RemoveColorStyle(this Cell c)
        {
            Style s = c.GetStyle();
            s.Font.Color = Color.Black;
            // A pattern of None removes the fill, leaving the cell background unfilled.
            s.Pattern = BackgroundType.None;

            c.SetStyle(s);
            return c;
        }

        public static Cell SetColorStyle(this Cell c, Color backgroundColor)
        {
            return c.SetColorStyle(Color.Black, backgroundColor);
        }

        public static Cell SetColorStyle(this Cell c, Color textColor, Color backgroundColor)
        {
            Style s = c.GetStyle();
            s.Font.Color = textColor;
            // Excel paints a solid fill with the foreground colour, which is why the background
            // colour is stored in ForegroundColor.
            s.Pattern = BackgroundType.Solid;
            s.ForegroundColor = backgroundColor;

            c.SetStyle(s);
            return c;
        }

        /// <summary>
        /// Converts the WPF colour through Basic.GetColor before it is applied.
        /// </summary>
        public static Cell SetColorStyle(this Cell c, System.Windows.Media.Color backgroundColor)
        {
            return c.SetColorStyle(Color.Black, Basic.GetColor(backgroundColor));
        }

        public static Cell SetAlignmentStyle(this Cell c, TextAlignmentType horizontal)
        {
            Style s = c.GetStyle();
            s.HorizontalAlignment = horizontal;
            // This overload always centres vertically; use the two-argument form to choose the
            // vertical alignment.
            s.VerticalAlignment = TextAlignmentType.Center;
            c.SetStyle(s);
            return c;
        }
        
        public static Cell SetAlignmentStyle(this Cell c, TextAlignmentType horizontal, TextAlignmentType vertical)
        {
            Style s = c.GetStyle();
            s.HorizontalAlignment = horizontal;
            s.VerticalAlignment = vertical;
            c.SetStyle(s);
            return c;
        }


        public static Cell SetCustomFormat(this Cell c, string format)
        {
            Style s = c.GetStyle();
            s.Custom = format;
            c.SetStyle(s);
            return c;
        }

        /// <summary>
        /// Merges numberOfRows by numberOfColumns cells with c at the top-left and returns a Range
        /// over that same block. For example, c at B2 with 2 and 3 merges B2:D3.
        /// </summary>
        public static Range Merge(this Cell c, Worksheet ws, int numberOfRows, int numberOfColumns)
        {
            ws.Cells.Merge(c.Row, c.Column, numberOfRows, numberOfColumns);
            Range r = ws.Cells.CreateRange(c.Row, c.Column, numberOfRows, numberOfColumns);
            return r;
        }

        public static Cell SetReadOnly(this Cell c)
        {
            Style s = c.GetStyle();
            // Locking takes effect in Excel only once the worksheet is protected, which this
            // method does not do.
            s.IsLocked = true;
            c.SetStyle(s);
            return c;
        }

        public static Cell SetTextWrapping(this Cell c, bool wrapText)
        {
            Style s = c.GetStyle();
            s.IsTextWrapped = wrapText;
            c.SetStyle(s);
            return c;
        }
    }
}
