using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using System.Text.RegularExpressions;

using Lorrivan.Core.AsposeExtensions.Excel;



namespace Lorrivan.CalreVio.ExcelTypes
{
    #region [====================== Row Definitions ======================]

    /// <summary>
    /// One run of delimited values written left to right along a single row, starting at RC, with
    /// one optional style applied to every cell of the run.
    /// </summary>
    internal class RowFill : IWritable
    {
        #region [====================== Properties ======================]

        public CellLocation RC { get; set; }
        public String[] Values { get; set; }
        public Style Style { get; set; }

        #endregion
        #region [====================== Internal Methods ======================] 

        /// <summary>
        /// Reads the row fills from the XML elements
        /// </summary>
        /// <param name="p">RowFill elements from the XML file</param>
        internal static RowFill[] DetermineValues(IEnumerable<XElement> p)
        {
            try
            {
                if (p == null)
                    return new RowFill[0];

                // Each element yields one fill; a missing "rc" or content still produces an entry,
                // so bad input surfaces later when the location is used.
                RowFill[] rfc = p.Select(o => new RowFill()
                {
                    Style = Common.DetermineStyle(o),
                    RC = Lorrivan.Core.Basic.GetStringValue( o.Attribute("rc")).GetCellLocation(),
                    Values = GetValues(o)
                }).ToArray();

                return rfc;
            }
            catch (Exception ex)
            {
                // Any failure while reading discards every fill from this set, not just the faulty
                // element, and the caller gets an empty array.
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex, "");
                return new RowFill[0];
            }
        }

        private static String[] GetValues(XElement o)
        {
            String dlm = Lorrivan.Core.Basic.GetStringValue(o.Attribute("dlm"));
            // An absent or empty "dlm" attribute falls back to a semicolon.
            dlm = dlm == String.Empty | dlm == null ? ";" : dlm;
            // The delimiter is treated as a regular expression, so characters such as "|" or "."
            // act as pattern syntax rather than literal separators.
            Regex rx = new Regex(dlm);
            // Only the element's own text is split, not that of an inline Style. Empty content
            // still yields one empty value, and adjacent delimiters yield empty entries, each of
            // which occupies a column.
            return rx.Split(String.Concat(o.Nodes().OfType<XText>().Select(t => t.Value)));
        }


        /// <summary>
        /// Write a series of values starting at the defined row and column
        /// </summary>
        /// <param name="ws">Worksheet holding the row fills</param>
        internal static void WriteRowFills(Worksheet ws)
        {
            try
            {
                if (ws.RowFills != null)
                {
                    foreach (RowFill rf in ws.RowFills)
                    {
                        Aspose.Cells.Cell ec = Common.CurrentWorksheet.Cells[rf.RC.Row, rf.RC.Column];
                        // The style is resolved against the worksheet before writing, and the
                        // result replaces the fill's own style.
                        rf.Style = Common.SetStyles(ws, rf);
                        WriteValues(ws, rf, ec);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex, "");
            }
        }

        /// <summary>
        /// Writes the actual row of data
        /// </summary>
        /// <param name="rf">Row fill to write</param>
        private static void WriteValues(Worksheet ws, RowFill rf, Aspose.Cells.Cell ec)
        {
            try
            {
                // The column advances by one per value; for RC at column 2 with values "a;b;c",
                // cells are written at columns 2, 3 and 4.
                int colOffset = rf.RC.Column;

                foreach (String strValue in rf.Values)
                {
                    // Values arrive HTML-encoded from the XML, so entities like "&amp;" are
                    // decoded before type detection.
                    string displayValue = System.Web.HttpUtility.HtmlDecode(strValue);
                    object oValue = Common.DetermineValue(displayValue);

                    Aspose.Cells.Cell cell = Common.CurrentWorksheet.Cells[ec.Row, colOffset];
                    cell.SetValue(oValue);

                    if (rf.Style != null)
                    {
                        // A temporary cell carries the location so the shared style writer, which
                        // works on single cells, can style each column of the run.
                        Lorrivan.CalreVio.ExcelTypes.Cell sc = new Lorrivan.CalreVio.ExcelTypes.Cell();
                        sc.RC = new CellLocation();
                        sc.Style = rf.Style;
                        sc.RC.Row = rf.RC.Row;
                        sc.RC.Column = colOffset;
                        Lorrivan.CalreVio.ExcelTypes.Style.WriteStyle(sc);
                    }

                    colOffset++;
                }
            }
            catch (Exception ex)
            {
                // An exception stops the remaining values of this fill; values already written
                // stay in place.
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex, "");
            }
        }

        #endregion
    }
    #endregion
}
