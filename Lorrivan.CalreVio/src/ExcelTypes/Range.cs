/*
 * Parses range elements, each an rc address, optional name, merge flag, style, and a value or
 * formula, and writes them to Common.CurrentWorksheet. For each range, WriteRange creates the
 * Aspose range and merges it when asked. It then merges the range's style with the worksheet and
 * workbook styles, writes that style, and finally writes the value and formula. A failure while
 * writing is logged and stops the remaining ranges of that sheet.
 */
using System;
using System.Collections;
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
    internal class Range : IWritable
    {
        public int Index { get; set; }

        public RangeLocation RC { get; set; }

        public string Name { get; set; }

        public object Value { get; set; }

        public string Formula { get; set; }

        public bool? Merge { get; set; }

        public Worksheet Worksheet { get; set; }

        public Style Style { get; set; }

        internal static Range[] DetermineValues(IEnumerable<XElement> p)
        {
            try
            {
                if (p != null)
                {
                    var result = p.Select(o => new Range
                    {

                        Style = Common.DetermineStyle(o),
                        RC = StringExtensions.GetRangeLocation(o.Attribute("rc").GetStringValue()),
                        Name = o.Attribute("name").GetStringValue(),
                        Merge = o.Attribute("merge").GetBoolValue(),
                        Value = GetValue(o),
                        Formula = GetFormula(o)

                    }).ToArray();
                    return result;
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex, "");
                return new Range[0];
            }
            return new Range[0];
        }

        private static string GetFormula(XElement o)
        {
            // Plain element text starting with "=" after trimming newlines and spaces is a formula;
            // otherwise a Formula child element is used.
            if (o != null && o.HasElements == false && o.Value.Trim(new char[] { '\n', ' ' }).StartsWith("="))
            {
                return o.Value.Trim(new char[] { '\n', ' ' });
            }

            return o.Element("Formula").GetStringValue();
        }

        /// <summary>
        /// Text-only content not starting with "=" is returned untrimmed as the value; otherwise a
        /// Value child is used, and with neither the result is an empty string. Content
        /// "=SUM(A1:A3)" thus gives an empty value and that formula.
        /// </summary>
        private static object GetValue(XElement o)
        {
            if (o != null && o.HasElements == false && !o.Value.Trim(new char[] { '\n', ' ' }).StartsWith("="))
            {
                return o.Value;
            }

            if (o != null && o.Element("Value") != null)
            {
                return o.Element("Value").Value;
            }

            return string.Empty;
        }

        internal static void WriteRange(Worksheet ws)
        {
            try
            {
                Aspose.Cells.Range cr;
                foreach (var r in ws.Ranges)
                {
                    // Corners are inclusive: an rc covering rows 2 to 4 and columns 1 to 3 gives a
                    // range of 3 rows by 3 columns.
                    cr = Common.CurrentWorksheet.Cells.CreateRange(r.RC.UpperLeftRow, r.RC.UpperLeftColumn, (r.RC.LowerRightRow - r.RC.UpperLeftRow) + 1, (r.RC.LowerRightColumn - r.RC.UpperLeftColumn) + 1);
                    // Index is the last position in the sheet's Ranges collection, read right
                    // after CreateRange.
                    r.Index = Common.CurrentWorksheet.Cells.Ranges.Count - 1;
                    r.Worksheet = ws;

                    // Merge is always set when read, false when the merge attribute is absent.
                    if (r.Merge.Value)
                    {
                        cr.Merge();
                    }

                    r.Style = Common.SetStyles(ws, r);

                    if (r.Style != null)
                    {
                        // Style.WriteStyle gets the Range itself, with Index and Worksheet already
                        // set above.
                        Style.WriteStyle(r);
                    }

                    // Value and formula are written when either is present.
                    if ((r.Value != null && r.Value.ToString() != string.Empty) || r.Formula != null)
                    {
                        WriteValue(r, cr);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex, "");
            }
        }

        private static void WriteValue(Range r, Aspose.Cells.Range cr)
        {
            try
            {
                if (r.Value != null)
                {
                    // The value is HTML-decoded and written as a string, without the numeric
                    // conversion that ColFill applies, and it is written before any formula.
                    var htmlDecodeValue = HttpUtility.HtmlDecode(r.Value.ToString());
                    cr.SetValue(htmlDecodeValue);
                }

                if (r.Formula != null)
                {
                    // A missing leading "=" is added, so "SUM(A1:A2)" becomes "=SUM(A1:A2)".
                    cr.SetFormula(r.Formula.StartsWith("=") ? r.Formula : "=" + r.Formula, false);
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex, "");
            }
        }
    }
}
