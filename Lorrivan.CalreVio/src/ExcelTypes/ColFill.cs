/*
 * Parses column-fill elements, each a start cell plus a delimited list of values, and writes the
 * values down one column, one row per value, starting at that cell. DetermineValues builds the
 * objects from XML, and a parse failure is logged and yields an empty array. WriteColFills later
 * merges each fill's style with the worksheet and workbook styles and writes into
 * Common.CurrentWorksheet, which must already point at the target sheet.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Web;
using System.Xml.Linq;
using Aspose.Cells;
using Lorrivan.Core;
using Lorrivan.Core.AsposeExtensions.Excel;
using StringExtensions = Lorrivan.Core.AsposeExtensions.Excel.StringExtensions;

namespace Lorrivan.CalreVio.ExcelTypes
{
    internal class ColFill : IWritable
    {
        public CellLocation RC { get; set; }

        public string[] Values { get; set; }

        public Style Style { get; set; }

        internal static ColFill[] DetermineValues(IEnumerable<XElement> p)
        {
            try
            {
                if (p != null)
                {
                    var result = p.Select(o => new ColFill
                    {
                        Style = Common.DetermineStyle(o),
                        RC = StringExtensions.GetCellLocation(o.Attribute("rc").GetStringValue()),
                        Values = GetValues(o)
                    }).ToArray();
                    return result;
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex, "");
            }
            return new ColFill[0];
        }

        /// <summary>
        /// The dlm attribute is used as a regular-expression pattern, not as a literal, and
        /// defaults to ";" when absent or empty; the text "1;2;x" gives three values.
        /// </summary>
        private static string[] GetValues(XElement o)
        {
            string dlm = o.Attribute("dlm").GetStringValue();
            dlm = dlm == string.Empty || dlm == null ? ";" : dlm;

            var regex = new System.Text.RegularExpressions.Regex(dlm);

            // Only the element's own text is split, not that of an inline Style.
            var values = regex.Split(string.Concat(o.Nodes().OfType<XText>().Select(t => t.Value)));
            return values;
        }

        internal static void WriteColFills(Worksheet ws)
        {
            try
            {
                if (ws.ColFills != null)
                {
                    Aspose.Cells.Cell ec;
                    foreach (var cf in ws.ColFills)
                    {
                        // Only the column of this cell is used below; rows are counted from
                        // cf.RC.Row.
                        ec = Common.CurrentWorksheet.Cells[cf.RC.Row, cf.RC.Column];

                        cf.Style = Common.SetStyles(ws, cf);

                        WriteValues(cf, ec);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex, "");
            }
        }

        private static void WriteValues(ColFill cf, Aspose.Cells.Cell ec)
        {
            try
            {
                // Values "1;2;x" starting at row 4 land in rows 4, 5 and 6 of the start column.
                // Each is HTML-decoded and then turned into a number when it parses, so "&lt;5" is
                // written as the text "<5".
                int rowCounter = cf.RC.Row;

                foreach (var value in cf.Values)
                {
                    var decodeValue = HttpUtility.HtmlDecode(value);
                    object o = Common.DetermineValue(decodeValue);
                    var c = Common.CurrentWorksheet.Cells[rowCounter, ec.Column];

                    c.SetValue(o);

                    if (cf.Style != null)
                    {
                        // A temporary Cell carrying this row and the start column hands the fill's
                        // style to Style.WriteStyle for just this cell.
                        var cell = new Cell();

                        cell.RC = new CellLocation();

                        cell.Style = cf.Style;
                        cell.RC.Row = rowCounter;
                        cell.RC.Column = cf.RC.Column;

                        Style.WriteStyle(cell);
                    }


                    rowCounter = rowCounter + 1;
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex, "");
            }
        }
    }
}
