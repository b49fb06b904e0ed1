/*
 * Lists two page break directions, Horizontal and Vertical.
 */
namespace Lorrivan.CalreVio.ExcelTypes
{
    enum PageBreakType
    {
        Horizontal, Vertical
    }
}
