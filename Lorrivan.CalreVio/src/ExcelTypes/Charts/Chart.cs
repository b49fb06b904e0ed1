/*
 * Turns XML "Chart" elements into chart descriptions and later draws them into the matching Aspose
 * worksheet. Worksheet.DetermineWorksheets calls DetermineValues with each sheet's Chart elements
 * and keeps the array on the sheet model. InsertCharts reads that array back and finds the Aspose
 * sheet by name in Common.CurrentWorkbook. For each entry it adds one chart, its series, their
 * names and data labels, category data and a title. Series names come first from the DataRange
 * "names" attribute and are then overwritten by the Labels cells in GetLabels. Charts are parsed
 * only under a Premium license; otherwise parsing gives an empty array.
 */
using Aspose.Cells.Charts;
using Lorrivan.Core.AsposeExtensions.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using aCharts = Aspose.Cells.Charts;
using CORE = Lorrivan.Core;

namespace Lorrivan.CalreVio.ExcelTypes.Charts
{
    class Chart
    {
        public string Name { get; set; }
        /// <summary>
        /// Applied to series by position; it may hold fewer names than there are series, and the
        /// extra series keep their default names.
        /// </summary>
        public List<string> SeriesNames { get; set; }        
        /// <summary>
        /// Area the chart covers; InsertCharts passes its corners to Charts.Add and adds 1 to the
        /// lower-right row and column.
        /// </summary>
        public RangeLocation RC { get; set; }
        /// <summary>
        /// R1C1 areas, one for each semicolon-separated piece of the DataRange text with empty
        /// pieces dropped, so "R2C2:R5C2;R2C3:R5C3;" gives two areas.
        /// </summary>
        public IEnumerable<string> Ranges { get; set; }
        /// <summary>
        /// Cells whose values name the series; when null, GetLabels switches the data labels off
        /// instead.
        /// </summary>
        public RangeLocation Labels { get; set; }
        public RangeLocation CategoryData { get; set; }
        public Title Title { get; set; }
        public ChartType ChartType { get; set; }
        public bool Legend { get; set; }
        internal static Chart[] DetermineValues(IEnumerable<System.Xml.Linq.XElement> p)
        {
            try
            {
                // A null element list skips to the final return and gives an empty array, not
                // null.
                if (p != null)
                {
                    // The license is checked before any element is read, so a non-Premium run
                    // ignores every Chart element.
                    if (Common.LicenseType != LicenseType.Premium)
                    {
                        Logging.WriteLogMessage("Charting not supported in DalnoVel Basic.");
                        return new Chart[] { };
                    }

                    // ToArray runs the projection inside the try, so an exception from any element
                    // is caught below and discards every chart. Legend falls back to true when the
                    // attribute is absent.
                    Chart[] chartsData = p.Select(s => new Chart
                    {
                        RC = CORE.Basic.GetStringValue(s.Attribute("rc")).GetRangeLocation(),                        
                        Name = CORE.Basic.GetStringValue(s.Attribute("name")),
                        Legend = CORE.Basic.GetBoolValue(s.Attribute("legend"), true),
                        ChartType = CORE.Basic.As<ChartType>(CORE.Basic.GetStringValue(s.Attribute("type"), "")).Value,
                        Ranges = CORE.Basic.GetStringValue(s.Element("DataRange")).Split(';').Where(x => x != String.Empty),
                        SeriesNames = Chart.GetSeriesNames(s.Element("DataRange")),
                        Labels = CORE.Basic.GetStringValue(s.Element("Labels")).GetRangeLocation(),
                        CategoryData = CORE.Basic.GetStringValue(s.Element("CategoryData")).GetRangeLocation(),
                        Title = Charts.Title.DetermineValues(s.Element("Title"))
                    }).ToArray();

                    return chartsData;
                }                
            }
            catch (Exception ex)
            {
                // On failure the result is null rather than empty; InsertCharts copes with that
                // through its ws.Charts null check.
                Logging.WriteLogMessage(System.Reflection.MethodBase.GetCurrentMethod().Name, ex);
                return null;
            }
            return new Chart[] { };
        }

        /// <summary>
        /// A null DataRange gives an empty list. The "names" attribute is split without dropping
        /// empty pieces, unlike Ranges, so "a;;b" keeps an empty name at index 1 and shifts "b" to
        /// the third series.
        /// </summary>
        private static List<string> GetSeriesNames(System.Xml.Linq.XElement s)
        {
            List<string> result = new List<string>();
            if (s == null) return result;
            String x = CORE.Basic.GetStringValue(s.Attribute("names"));
            result = x != null ? x.Split(';').ToList() : result;            
            return result;
        }
        /// <summary>
        /// Common.CurrentWorkbook must already contain a sheet named ws.Name, because the indexer
        /// result is used without a null check.
        /// </summary>
        internal static void InsertCharts(Worksheet ws)
        {
            if (ws.Charts != null)
            {                
                Aspose.Cells.Worksheet docWorksheet = Common.CurrentWorkbook.Worksheets[ws.Name];
                foreach (Chart c in ws.Charts)
                {
                    if (docWorksheet.Charts != null && c.RC != null)
                    {
                        // The chart's place comes from RC; for example, rows 2–10 and columns 1–6
                        // become Add(type, 2, 1, 11, 7).
                        Int32 chartIndex = docWorksheet.Charts.Add(c.ChartType, c.RC.UpperLeftRow, c.RC.UpperLeftColumn, c.RC.LowerRightRow + 1, c.RC.LowerRightColumn + 1);
                        aCharts.Chart workChart = docWorksheet.Charts[chartIndex];
                        // Captures the column number of each R<row>C<col> reference in an area
                        // string.
                        System.Text.RegularExpressions.Regex regEx = new System.Text.RegularExpressions.Regex(@"R\d+C(\d+)");
                        workChart.ShowLegend = c.Legend;
                        foreach (string cr in c.Ranges)
                        {
                            bool isSameColumn = false;                            
                            System.Text.RegularExpressions.MatchCollection mc = regEx.Matches(cr);
                            // Only a two-reference area is tested, so "R2C3:R10C3" (columns 3 and
                            // 3) is added with the vertical flag set and becomes one series down
                            // that column. "R2C2:R10C4", or a single reference, is added with the
                            // flag cleared.
                            if (mc.Count == 2)
                            {
                                int startCol = int.Parse(mc[0].Groups[1].Value);
                                int endCol = int.Parse(mc[1].Groups[1].Value);
                                if (startCol == endCol) isSameColumn = true;
                            }
                            workChart.NSeries.AddR1C1(cr, isSameColumn);
                        }
                        // Covers every series the areas produced; SeriesNames is matched by index,
                        // so a names list shorter than the series count renames only the first
                        // ones.
                        for (int i = 0; i < workChart.NSeries.Count; i++)
                        {
                            if (c.SeriesNames.Count > i)
                            {
                                workChart.NSeries[i].Name = c.SeriesNames[i];
                            }                            
                            // Value, category and legend-key labels are turned on for every series
                            // here; GetLabels may switch them off again.
                            DataLabels dataLabels = workChart.NSeries[i].DataLabels;
                            dataLabels.Position = LabelPositionType.BestFit;
                            dataLabels.ShowCategoryName = true;
                            dataLabels.ShowValue = true;
                            dataLabels.ShowLegendKey = true;
                        }
                        // Runs after the SeriesNames loop, so a non-empty Labels cell overrides
                        // the name taken from the "names" attribute.
                        Chart.GetLabels(docWorksheet, workChart, c);
                        if (c.CategoryData != null)
                        {
                            // The stored location is converted to A1 form before it is assigned.
                            workChart.NSeries.CategoryData = c.CategoryData.ConvertRangeLocationToStandardExcel();
                        }
                        // A title is added only when it has text; the font size, bold and italic
                        // values are read through .Value.
                        if (c.Title != null && c.Title.Text != null)
                            workChart.AddTitle(c.Title.Text, c.Title.Font, c.Title.FontSize.Value,
                                c.Title.FontColor, c.Title.Bold.Value, c.Title.Italic.Value);
                    }
                }
            }
        }

        /// <summary>
        /// Walks the Labels area column by column, top to bottom, and gives each cell's value to
        /// the next series. With a 2×2 area, cells (0,0), (1,0), (0,1) and (1,1) name series 0–3,
        /// and cells beyond the series count are ignored.
        /// </summary>
        private static void GetLabels(Aspose.Cells.Worksheet ws, aCharts.Chart chart, Chart oChart)
        {
            int idx = 0;
            // Without a cell collection nothing changes, not even the label switch-off.
            if (ws.Cells == null) return;
            if (oChart.Labels != null)
            {
                // CreateRange takes a first row and column plus a row and column count; Labels
                // rows 1–3 give a height of 3 − 1 + 1 = 3.
                Aspose.Cells.Range r = ws.Cells.CreateRange(oChart.Labels.UpperLeftRow, oChart.Labels.UpperLeftColumn, oChart.Labels.LowerRightRow - oChart.Labels.UpperLeftRow + 1, oChart.Labels.LowerRightColumn - oChart.Labels.UpperLeftColumn + 1);
                for (int col = 0; col < r.ColumnCount; col++)
                {
                    for (int row = 0; row < r.RowCount; row++)
                    {
                        if (idx < chart.NSeries.Count)
                        {
                            Aspose.Cells.Cell c = r[row, col];
                            if (c.Value != null)
                            {
                                string value = c.Value.ToString();
                                chart.NSeries[idx].Name = value;
                            }
                        }
                        // The index advances even for an empty cell, so that series keeps its
                        // earlier name instead of taking the next cell's value.
                        idx++;
                    }
                }
            }
            else
            {
                // Without Labels, the value and category labels set in InsertCharts are hidden
                // again on every series, along with percentage and series name; the legend key
                // setting is left as it was.
                for (int i = 0; i < chart.NSeries.Count; i++)
                {                    
                    chart.NSeries[i].DataLabels.ShowValue = false;
                    chart.NSeries[i].DataLabels.ShowCategoryName = false;
                    chart.NSeries[i].DataLabels.ShowPercentage = false;
                    chart.NSeries[i].DataLabels.ShowSeriesName = false;
                }
            }
        }
    }
}
