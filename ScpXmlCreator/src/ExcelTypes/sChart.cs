/*
 * Turns every chart on a worksheet into a Chart XML element inside a Values element, after a
 * comment node from Common.AddComment. For each chart it joins series names and value ranges into
 * semicolon lists, converts the value and category ranges from A1 to R1C1 notation, and records
 * the chart's type, name, legend flag, cell span and title.
 */
using System;
using System.Xml.Linq;
using Aspose.Cells;
using Aspose.Cells.Charts;
namespace ScpXmlCreator.ExcelTypes {
    class sChart {
        internal object Process(Worksheet ws) {
            var xChart = new XDocument();
            var valuesElement = new XElement("Values");
            valuesElement.Add(Common.AddComment("Charts"));
            foreach (Aspose.Cells.Charts.Chart curChart in ws.Charts) {
                string seriesName = string.Empty; 
                string yValues = string.Empty;
                string xValue = string.Empty;

                for (int i = 0; i < curChart.NSeries.Count; i++) {
                    //Series names
                    seriesName += curChart.NSeries[i].Name + ";";
                    //values
                    var values = curChart.NSeries[i].Values;
                    if (!string.IsNullOrEmpty(values))
                    {
                        // Leading '=' and ';' are stripped before one ';' is appended, so
                        // "=Sheet1!B2:B5" becomes "Sheet1!B2:B5;". A series with empty values
                        // still adds a name but no range.
                        yValues += values.Trim(new[] { ';', '=' }) + ";";
                    }                  
                }
                // Drops the separator left after the last range so the list has no empty final
                // entry.
                yValues = yValues.TrimEnd(new[] { ';' });

                //X axis
                xValue = xValue + curChart.NSeries.CategoryData.Trim(new [] { ';', '=' }) + ";";

                // The rc attribute joins the upper-left and lower-right cell locations with a
                // colon. The range conversions use row 0 and column 0 as their base.
                var chartElement = new XElement("Chart",
                                    new XAttribute("type", curChart.Type),
                                    new XAttribute("name", curChart.Name),
                                    new XAttribute("legend", curChart.ShowLegend),
                                    new XAttribute("rc", Common.GetRCLocation(curChart.ChartObject.UpperLeftRow, curChart.ChartObject.UpperLeftColumn) + ":" + Common.GetRCLocation(curChart.ChartObject.LowerRightRow, curChart.ChartObject.LowerRightColumn)),
                                    new XElement("DataRange",
                                                 new XAttribute("names", seriesName.TrimEnd(new[] { ';' })),
                                                     CellsHelper.ConvertA1FormulaToR1C1(yValues, 0, 0)),
                                    new XElement("CategoryData", CellsHelper.ConvertA1FormulaToR1C1(xValue, 0, 0)),
                                     new XElement("Title", curChart.Title.Text)
                                    );
                valuesElement.Add(chartElement);
            }
            xChart.Add(valuesElement);
            // Returns the nodes inside Values, not the document, so a caller can add them to
            // another element.
            return xChart.Elements("Values").Nodes();
        }
    }
}
