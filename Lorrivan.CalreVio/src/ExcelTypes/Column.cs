/*
 * Reads column definitions from XML and applies their width, auto-fit, vertical page breaks and
 * hidden state to Common.CurrentWorksheet. DetermineValues produces the Column array that
 * AdjustColumns later reads from a Worksheet's Columns collection.
 */
using Lorrivan.Core;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Lorrivan.CalreVio.ExcelTypes
{
    class Column
    {
        /// <summary>
        /// Column number is 1-based; AdjustColumns converts it to Aspose's 0-based index.
        /// </summary>
        public int Number { get; set; }
        public double Width { get; set; }
        public bool AutoFit { get; set; }
        public bool PageBreak { get; set; }
        public bool Hidden { get; set; }

        /// <summary>
        /// Returns a list of column objects retrieved from the xml.
        /// </summary>
        internal static Column[] DetermineValues(IEnumerable<XElement> p)
        {
            try
            {
                //collect values from Xml
                if (p != null)
                {
                    Column[] myColumnsXml = p.Select(s => new Column()
                    {
                        Number = s.Attribute("column").GetIntValue(),
                        Width = s.Attribute("width").GetDoubleValue(),
                        AutoFit = s.Attribute("autoFit").GetBoolValue(),
                        PageBreak = s.Attribute("pageBreak").GetBoolValue(),
                        Hidden = s.Attribute("hidden").GetBoolValue()
                    }).ToArray();

                    return myColumnsXml;
                }
            }
            catch (Exception exc)
            {
                Logging.WriteLogMessage(System.Reflection.MethodBase.GetCurrentMethod().Name, exc, "");
                // Null input gives an empty array, but a failure returns null; AdjustColumns
                // tolerates that by skipping a null Columns collection.
                return null;
            }

            return new Column[] { };
        }

        internal static void AdjustColumns(Worksheet ws)
        {
            if (ws.Columns != null)
            {
                foreach (Column c in ws.Columns)
                {
                    // Numbers below 1 are clamped in place, so 0 or -2 both target the first
                    // column.
                    if (c.Number < 1)
                    {
                        c.Number = 1;
                    }

                    // When no worksheet is current, numbers are still clamped but nothing is
                    // written.
                    if (Common.CurrentWorksheet != null)
                    {
                        // A width of 0 or less leaves the current width; column 3 with width 12.5
                        // sets index 2 to 12.5.
                        if (c.Width > 0)
                        {
                            Common.CurrentWorksheet.Cells.SetColumnWidth(c.Number - 1, c.Width);
                        }

                        // Auto-fit runs after the width is set, so when both are given the fitted
                        // width replaces the explicit one.
                        if (c.AutoFit)
                        {
                            Common.CurrentWorksheet.AutoFitColumn(c.Number - 1);
                        }

                        if (c.PageBreak)
                        {
                            //note: vertical page breaks only work when 
                            //the page zoom is = to 100 based on the implementation of Aspose cell engine.
                            Common.CurrentWorksheet.VPageBreaks.Add(0, c.Number - 1);
                            // Zoom is forced to 100 for every page-break column, replacing any
                            // zoom already on the page setup.
                            Common.CurrentWorksheet.PageSetup.Zoom = 100;
                            Logging.WriteLogMessage("Adjusting print scaling to 100% to account for column defined page breaks. This is an Excel requirement.");
                        }

                        if (c.Hidden)
                        {
                            Common.CurrentWorksheet.Cells.HideColumn(c.Number - 1);
                        }
                    }
                }
            }
        }
    }
}
