// Stand-in for Aspose.Cells (not served here): charts, kept in the model only (a file written
// here carries no charts). Written from the callers in this repository.
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Aspose.Cells.Charts
{
    /// <summary>
    /// This stub lists sixteen chart types; the Aspose.Cells enum has many more, such as
    /// three-dimensional and cylinder variants.
    /// </summary>
    public enum ChartType { Area, AreaStacked, Bar, BarStacked, Bubble, Column, ColumnStacked, Doughnut, Line, LineStacked, LineWithDataMarkers, Pie, PieExploded, Radar, Scatter, Surface }

    /// <summary>
    /// BestFit is the only label position here; Aspose.Cells also offers others such as Center and
    /// OutsideEnd.
    /// </summary>
    public enum LabelPositionType { BestFit }

    public class DataLabels
    {
        public LabelPositionType Position { get; set; }
        public bool ShowCategoryName { get; set; }
        public bool ShowValue { get; set; }
        public bool ShowLegendKey { get; set; }
        public bool ShowPercentage { get; set; }
        public bool ShowSeriesName { get; set; }
    }

    public class Series
    {
        internal Series(string name, string values)
        {
            Name = name;
            Values = values;
            DataLabels = new DataLabels();
        }

        public string Name { get; set; }

        /// <summary>The cells of the series in A1 form, such as "=$B$2:$B$5".</summary>
        public string Values { get; private set; }

        public DataLabels DataLabels { get; private set; }
    }

    public class SeriesCollection : List<Series>
    {
        private static readonly Regex Area = new Regex(@"R(\d+)C(\d+)(?::R(\d+)C(\d+))?");

        internal SeriesCollection()
        {
            CategoryData = string.Empty;
        }

        /// <summary>Cells in A1 form that label the categories.</summary>
        public string CategoryData { get; set; }

        /// <summary>Adds the series of an absolute R1C1 area: one a column when vertical, else one a row.</summary>
        public int AddR1C1(string area, bool isVertical)
        {
            int first = Count;
            foreach (Match m in Area.Matches(area))
            {
                int r1 = int.Parse(m.Groups[1].Value) - 1, c1 = int.Parse(m.Groups[2].Value) - 1;
                int r2 = m.Groups[3].Success ? int.Parse(m.Groups[3].Value) - 1 : r1;
                int c2 = m.Groups[4].Success ? int.Parse(m.Groups[4].Value) - 1 : c1;
                for (int i = isVertical ? c1 : r1; i <= (isVertical ? c2 : r2); i++)
                {
                    string from = isVertical ? CellsHelper.CellIndexToName(r1, i) : CellsHelper.CellIndexToName(i, c1);
                    string to = isVertical ? CellsHelper.CellIndexToName(r2, i) : CellsHelper.CellIndexToName(i, c2);
                    Add(new Series("Series" + (Count + 1), "=" + Regex.Replace(from + ":" + to, @"([A-Z]+)(\d+)", "$$$1$$$2")));
                }
            }
            return first;
        }
    }

    public class Title
    {
        internal Title()
        {
            TextFont = new Font();
        }

        public string Text { get; set; }
        public Font TextFont { get; private set; }
    }

    /// <summary>Where the chart lies on the sheet.</summary>
    public class ChartObject
    {
        public int UpperLeftRow { get; internal set; }
        public int UpperLeftColumn { get; internal set; }
        public int LowerRightRow { get; internal set; }
        public int LowerRightColumn { get; internal set; }
    }

    public class Chart
    {
        internal Chart(ChartType type, string name)
        {
            Type = type;
            Name = name;
            ShowLegend = true;
            NSeries = new SeriesCollection();
            Title = new Title();
            ChartObject = new ChartObject();
        }

        public ChartType Type { get; private set; }
        public string Name { get; set; }
        public bool ShowLegend { get; set; }
        public SeriesCollection NSeries { get; private set; }
        public Title Title { get; private set; }
        public ChartObject ChartObject { get; private set; }
    }

    public class ChartCollection : List<Chart>
    {
        public int Add(ChartType type, int upperLeftRow, int upperLeftColumn, int lowerRightRow, int lowerRightColumn)
        {
            var chart = new Chart(type, "Chart " + (Count + 1));
            chart.ChartObject.UpperLeftRow = upperLeftRow;
            chart.ChartObject.UpperLeftColumn = upperLeftColumn;
            chart.ChartObject.LowerRightRow = lowerRightRow;
            chart.ChartObject.LowerRightColumn = lowerRightColumn;
            Add(chart);
            return Count - 1;
        }
    }
}
