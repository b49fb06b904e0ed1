/*
 * Converts between R1C1-style text and zero-based row and column indices. GetRangeLocation and
 * GetCellLocation parse the text with the two shared regexes and subtract one from each number.
 * ConvertRangeLocationToStandardExcel turns a RangeLocation back into A1 text such as B3:E10.
 */
using System.Text.RegularExpressions;
using Aspose.Cells;

namespace Lorrivan.Core.AsposeExtensions.Excel
{
    public static class StringExtensions
    {
        private static readonly Regex _cellMatch = new Regex("R(\\d+)C(\\d+)");
        /// <summary>
        /// Neither pattern is anchored, so the first match anywhere in the text is used, for
        /// example inside Sheet1!R3C2:R10C5.
        /// </summary>
        private static readonly Regex _rangeMatch = new Regex("R(\\d+)C(\\d+):R(\\d+)C(\\d+)");

        public static Regex RangeMatch { get { return _rangeMatch; } }
        public static Regex CellMatch { get { return _cellMatch; } }

        public static string ConvertRangeLocationToStandardExcel(this RangeLocation r)
        {
            var p1 = CellsHelper.CellIndexToName(r.UpperLeftRow, r.UpperLeftColumn);
            var p2 = CellsHelper.CellIndexToName(r.LowerRightRow, r.LowerRightColumn);
            // Indices are zero-based: rows 2 to 9 and columns 1 to 4 give B3:E10.
            return p1 + ":" + p2;

        }
        public static RangeLocation GetRangeLocation(this string s)
        {
            // Null text gives null, while text with no match gives a location of all zeros.
            if (s == null)
            {
                return null;
            }
            RangeLocation rl = new RangeLocation { UpperLeftRow = 0, UpperLeftColumn = 0, LowerRightRow = 0, LowerRightColumn = 0 };
            if (RangeMatch != null)
            {
                var m = RangeMatch.Match(s);
                if (m == null || !m.Success)
                {
                    return rl;
                }
                // R3C2:R10C5 gives UpperLeftRow 2, UpperLeftColumn 1, LowerRightRow 9 and
                // LowerRightColumn 4. R0 would give -1, and digits beyond int range make int.Parse
                // throw.
                rl.UpperLeftRow = int.Parse(m.Groups[1].Value) - 1;
                rl.UpperLeftColumn = int.Parse(m.Groups[2].Value) - 1;
                rl.LowerRightRow = int.Parse(m.Groups[3].Value) - 1;
                rl.LowerRightColumn = int.Parse(m.Groups[4].Value) - 1;
            }
            return rl;
        }

        public static CellLocation GetCellLocation(this string s)
        {
            CellLocation cl = new CellLocation { Row = 0, Column = 0 };

            // Unlike GetRangeLocation, null text gives a zero location rather than null. For range
            // text the first cell is taken, so R3C2:R10C5 gives Row 2, Column 1.
            if (s != null)
            {
                var m = CellMatch.Match(s);
                if (m == null || !m.Success)
                {
                    return cl;
                }
                cl.Row = int.Parse(m.Groups[1].Value) - 1;
                cl.Column = int.Parse(m.Groups[2].Value) - 1;
            }
            
            return cl;
        }


    }
    
    public class RangeLocation
    {
        public RangeLocation()
        {
            UpperLeftRow = 0;
            UpperLeftColumn = 0;
            LowerRightRow = 0;
            LowerRightColumn = 0;
        }
        public int UpperLeftRow { get; set; }
        public int UpperLeftColumn { get; set; }
        public int LowerRightRow { get; set; }
        public int LowerRightColumn { get; set; }
    }
    
    public class CellLocation
    {
        public CellLocation()
        {
            Row = 0;
            Column = 0;

        }
        public int Row { get; set; }
        public int Column { get; set; }

    }
    
}
