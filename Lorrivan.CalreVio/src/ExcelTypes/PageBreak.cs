/*
 * Pairs a break direction with the row or column index used.
 */
namespace Lorrivan.CalreVio.ExcelTypes
{
    class PageBreak
    {
        public PageBreakType PageBreakType { get; set; }
        public int Value { get; set; }
    }
}
