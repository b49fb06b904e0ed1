/*
 * Six page-margin values; PrintSettings.AdjustSettings writes each as inches unless it is NaN.
 */
namespace Lorrivan.CalreVio.ExcelTypes
{
    class Margins
    {
        public double Header { get; set; }
        public double Footer { get; set; }
        public double Top { get; set; }
        public double Bottom { get; set; }
        public double Right { get; set; }
        public double Left { get; set; }
    }
}
