/*
 * Reads Row elements into settings for row number, height, auto-fit, page break and hidden state,
 * then applies them to Common.CurrentWorksheet. Row numbers in the XML are 1-based and Aspose row
 * indices are 0-based, so each call subtracts one.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;


namespace Lorrivan.CalreVio.ExcelTypes
{
    #region [====================== Row Definitions ======================]

    internal class Row
    {
        #region [====================== Properties ======================]

        public int Number { get; set; }
        public double Height { get; set; }
        public bool AutoFit { get; set; }
        public bool PageBreak { get; set; }
        public bool Hidden { get; set; }

        #endregion
        #region [====================== Internal Methods ======================] 

        /// <summary>
        /// Reads the row definitions from the XML elements
        /// </summary>
        /// <param name="p">Row elements from the XML file</param>
        internal static Row[] DetermineValues(IEnumerable<XElement> p)
        {
            try
            {
                if (p == null)
                    return new Row[0];

                Row[] r = p.Select(s => new Row()
                {
                    Number = Lorrivan.Core.Integers.GetIntValue(s.Attribute("row")),
                    Height = Lorrivan.Core.Doubles.GetDoubleValue(s.Attribute("height")),
                    AutoFit = Lorrivan.Core.Basic.GetBoolValue(s.Attribute("autoFit")),
                    PageBreak = Lorrivan.Core.Basic.GetBoolValue(s.Attribute("pageBreak")),
                    Hidden = Lorrivan.Core.Basic.GetBoolValue(s.Attribute("hidden"))

                }).ToArray();

                return r;
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex, "");
                // A failure returns null, whereas null input returns an empty array; AdjustRows
                // accepts both.
                return null;
            }
        }

        /// <summary>
        /// Changes r.Number in place when clamping. Nothing is applied when Common.CurrentWorksheet
        /// is null.
        /// </summary>
        internal static void AdjustRows(Worksheet ws)
        {
            if (ws.Rows != null)
            {
                foreach (ExcelTypes.Row r in ws.Rows)
                {
                    if (r.Number < 1)  // rows in Excel range from 1 to 1,048,576
                        r.Number = 1;  // map to Excel row 1

                    if (Common.CurrentWorksheet != null)
                    {
                        // A height of 0 or less leaves the row's current height unchanged.
                        if (r.Height > 0)
                        {
                            Common.CurrentWorksheet.Cells.SetRowHeight(r.Number - 1, r.Height);
                        }

                        if (r.AutoFit)
                        {
                            // Runs after SetRowHeight, so when both are set the fitted height
                            // replaces the explicit one.
                            Common.CurrentWorksheet.AutoFitRow(r.Number - 1);
                        }

                        if (r.PageBreak)
                        {
                            // A break on row 10 is added at index 9, column 0. The zoom is reset
                            // for every row that has a page break.
                            Common.CurrentWorksheet.HPageBreaks.Add(r.Number - 1, 0);
                            Common.CurrentWorksheet.PageSetup.Zoom = 100;
                            Logging.WriteLogMessage("Adjusting print scaling to 100% to account for row defined page breaks. This is an Excel requirement.");
                        }

                        if (r.Hidden)
                        {
                            Common.CurrentWorksheet.Cells.HideRow(r.Number - 1);
                        }
                    }
                }
            }
        }
        #endregion
    }
    #endregion
}
