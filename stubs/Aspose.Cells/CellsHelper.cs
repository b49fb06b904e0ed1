// Stand-in for Aspose.Cells (not served here): cell names and the conversion of formulas between
// A1 and R1C1 references. Written from the callers in this repository.
using System.Text;
using System.Text.RegularExpressions;

namespace Aspose.Cells
{
    public static class CellsHelper
    {
        // A reference stands alone: not part of a longer name, a function name or a sheet name.
        private static readonly Regex R1C1Reference = new Regex(@"(?<![A-Za-z0-9_.$\[])R(\[-?\d+\]|\d+)?C(\[-?\d+\]|\d+)?(?![A-Za-z0-9_(!\[])");
        private static readonly Regex A1Reference = new Regex(@"(?<![A-Za-z0-9_.$])(\$?)([A-Z]{1,3})(\$?)(\d+)(?![A-Za-z0-9_(!])");
        private static readonly Regex Quoted = new Regex("(\"[^\"]*\")");

        /// <summary>Zero-based row and column to a name such as "A1".</summary>
        public static string CellIndexToName(int row, int column)
        {
            return ColumnName(column) + (row + 1);
        }

        internal static string ColumnName(int column)
        {
            var sb = new StringBuilder();
            for (column++; column > 0; column = (column - 1) / 26)
            {
                sb.Insert(0, (char)('A' + (column - 1) % 26));
            }
            return sb.ToString();
        }

        internal static int ColumnIndex(string name)
        {
            int column = 0;
            foreach (char ch in name.ToUpperInvariant())
            {
                column = column * 26 + (ch - 'A' + 1);
            }
            return column - 1;
        }

        /// <summary>R1C1 references (R2C3 absolute, R[-1]C and RC[2] relative to row and column) to A1.</summary>
        public static string ConvertR1C1FormulaToA1(string formula, int row, int column)
        {
            return OutsideQuotes(formula, part => R1C1Reference.Replace(part, m =>
                Part(m.Groups[2].Value, column, true) + Part(m.Groups[1].Value, row, false)));
        }

        /// <summary>A1 references ($C$2 absolute, C2 relative) to R1C1, relative to row and column.</summary>
        public static string ConvertA1FormulaToR1C1(string formula, int row, int column)
        {
            return OutsideQuotes(formula, part => A1Reference.Replace(part, m =>
            {
                int r = int.Parse(m.Groups[4].Value) - 1;
                int c = ColumnIndex(m.Groups[2].Value);
                return "R" + (m.Groups[3].Value == "$" ? (r + 1).ToString() : Offset(r - row))
                     + "C" + (m.Groups[1].Value == "$" ? (c + 1).ToString() : Offset(c - column));
            }));
        }

        private static string Part(string text, int origin, bool isColumn)
        {
            bool absolute = text.Length > 0 && text[0] != '[';
            int index = absolute ? int.Parse(text) - 1 : origin + (text.Length == 0 ? 0 : int.Parse(text.Trim('[', ']')));
            string name = isColumn ? ColumnName(index) : (index + 1).ToString();
            return absolute ? "$" + name : name;
        }

        private static string Offset(int offset)
        {
            return offset == 0 ? "" : "[" + offset + "]";
        }

        private static string OutsideQuotes(string formula, System.Func<string, string> convert)
        {
            if (formula == null)
            {
                return null;
            }
            string[] parts = Quoted.Split(formula);
            for (int i = 0; i < parts.Length; i += 2)
            {
                parts[i] = convert(parts[i]);
            }
            return string.Concat(parts);
        }
    }
}
