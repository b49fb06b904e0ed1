/*
 * Chainable worksheet helpers for row height, column width and column shrink-to-fit, plus a
 * workbook check for a sheet by name.
 */
using Aspose.Cells;

namespace Lorrivan.Core.AsposeExtensions.Excel
{
    public static class WorksheetExtensions
    {

        public static Worksheet SetRowHeight(this Worksheet w, int row, double height)
        {
            w.Cells.SetRowHeight(row, height);
            return w;
        }

        public static Worksheet SetColumnWidth(this Worksheet w, int col, double width)
        {
            w.Cells.SetColumnWidth(col, width);
            return w;
        }

        public static Worksheet SetAutoFitAllColumns(this Worksheet w)
        {
            var maxCol = w.Cells.Columns.Count;
            var column = w.Cells.Columns[maxCol];
            foreach (Column aspColumn in w.Cells.Columns)
            {
                // Sets shrink-to-fit on each column in the Columns collection; the column widths
                // themselves are not changed.
                aspColumn.Style.ShrinkToFit = true;
            }
            return w;
        }

        public static bool Exists(this Workbook wb, string sheetName)
        {

            for (var i = 0; i < wb.Worksheets.Count; i++)
            {
                // The == comparison is ordinal and case-sensitive, so a sheet named Data does not
                // match data.
                if (wb.Worksheets[i].Name == sheetName)
                {
                    return true;
                }
            }

            return false;
        }

    }
}
