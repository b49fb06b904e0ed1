/*
 * Chainable helpers for a worksheet column: SetWrapText sets text wrapping on the column's style,
 * and SetWidth takes an integer width.
 */
using Aspose.Cells;

namespace Lorrivan.Core.AsposeExtensions.Excel
{
    public static class ColumnExtensions
    {
        public static Column SetWrapText(this Column c, bool wrapText)
        {
            c.Style.IsTextWrapped = wrapText;
            return c;
        }

        public static Column SetWidth(this Column c, int width)
        {
            c.SetWidth(width * 273);
            return c;
        }
    }
}
