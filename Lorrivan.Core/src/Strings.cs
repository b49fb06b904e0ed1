/*
 * Extension methods on string and StringCollection for reformatting, wrapping, quoting, cleaning
 * and converting text. Each method stands alone with no shared state, so calls can come in any
 * order; the StringCollection methods build and return a new collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;

namespace Lorrivan.Core
{
    public static class Strings
    {
        public static string GetStringValue(this string s)
        {
            // Returns the receiver as is, and because this is an extension method a null receiver
            // comes back as null.
            return s;
        }
        public static string MakeHumanReadable(this string p)
        {
            // Inserts a space wherever a lowercase letter or digit is followed by a capital, so
            // "OrderId2Value" becomes "Order Id2 Value", while runs of capitals such as
            // "HTMLParser" are left joined.
            var phrase = Regex.Replace(p, "([a-z0-9])([A-Z])", "$1 $2");
            return phrase;


        }

        public static string UpperCaseFirstLetters(this string p)
        {
            string ret = string.Empty;
            if (p.Length > 0)
            {
                // Empty items from repeated spaces are skipped, so "hELLO  world" becomes "Hello
                // World" with the double space collapsed; TrimEnd with an empty array removes the
                // trailing space added after the last word.
                var originalWords = p.Split(' ');

                foreach (string word in originalWords)
                {
                    if (word != string.Empty)
                    {
                        ret += word.Substring(0, 1).ToUpper() +
                               word.Substring(1, word.Length - 1).ToLower() + " ";
                    }
                }
            }

            return ret.TrimEnd(new char[0]);
        }

        public static List<string> SplitOn(this string initial, int MaxCharacters)
        {
            List<string> lines = new List<string>();
            if (!string.IsNullOrEmpty(initial))
            {
                const string LineGroup = "Line";
                // Each match greedily takes up to MaxCharacters characters and then backtracks
                // until a non-word character or line end follows, which is consumed but not
                // captured; "the quick brown" with 10 gives "the quick" and "brown". The dot never
                // matches a newline, so no piece spans one.
                string RegexString = string.Format(@"(?<{0}>.{{1,{1}}})(?:\W|$)", LineGroup, MaxCharacters);
                MatchCollection matches = Regex.Matches(initial, RegexString, RegexOptions.IgnoreCase | RegexOptions.Multiline | RegexOptions.ExplicitCapture | RegexOptions.Compiled | RegexOptions.CultureInvariant);
                if (matches != null)
                {
                    if (matches.Count > 0)
                    {
                        foreach (Match match in matches)
                        {
                            lines.Add(match.Groups[LineGroup].Value);
                        }
                    }
                }
            }
            return lines;
        }

        public static int ConvertHexToInt32(this string p)
        {
            // Hex digits only, without a "0x" prefix: "1F" gives 31, and "FFFFFFFF" gives -1
            // because the bits are read as a signed 32-bit value.
            return int.Parse(p, System.Globalization.NumberStyles.HexNumber);
        }
        /// <summary>
        /// Converts the current string to a byte array
        /// </summary>
        public static byte[] ToByteArray(this string p)
        {
            // ASCII encoding turns each character outside 0 to 127 into a '?' byte.
            System.Text.ASCIIEncoding Encoder = new System.Text.ASCIIEncoding();
            return Encoder.GetBytes(p);
        }

        public static StringCollection Distinct(this StringCollection sc)
        {
            // LINQ Distinct keeps the first occurrence of each string in its original order and
            // compares case-sensitively.
            string[] newArray = sc.Cast<string>().Distinct().ToArray();
            StringCollection newsc = new StringCollection();
            newsc.AddRange(newArray);
            return newsc;
        }

        public static string Reverse(this string s)
        {
            char[] arr = s.ToCharArray();
            Array.Reverse(arr);
            return new string(arr);
        }

        public static StringCollection Reverse(this StringCollection sc)
        {
            string[] newArray = sc.Cast<string>().Reverse().ToArray();
            StringCollection newsc = new StringCollection();
            newsc.AddRange(newArray);
            return newsc;
        }

        public static string SingleQuote(this string s)
        {
            return "'" + s + "'";
        }

        public static string DoubleQuote(this string s)
        {
            return "\"" + s + "\"";
        }

        public static string AddExtraLines(this string s, int count)
        {
            for (int i = 0; i < count; i++)
            {
                // A count of zero or less adds nothing.
                s = s + Environment.NewLine;
            }
            return s;
        }

        public static string RemoveBlankLines(this string s)
        {
            // Only "\r\n" counts as a break, so text using bare "\n" stays one line; every kept
            // line, including the last, gets Environment.NewLine appended.
            string[] lines = Regex.Split(s, "\r\n", RegexOptions.IgnoreCase | RegexOptions.Multiline);
            var sb = new StringBuilder();
            foreach (string line in lines)
            {
                if (line.Trim().Length > 0)
                    sb.AppendLine(line);
            }
            return sb.ToString();
        }


        public static string Compress(this string s, char[] charactersToRemove)
        {
            foreach (char c in charactersToRemove)
            {
                // Removes every occurrence of each listed character.
                s = s.Replace(c.ToString(), string.Empty);
            }


            return s;
        }

        public static string Compress(this string s)
        {
            // Only the space character is removed; tabs and other whitespace stay.
            s = s.Replace(" ", string.Empty);

            return s;
        }

        public static string RemovePunctuation(this string s)
        {
            var sb = new StringBuilder();
            foreach (char c in s)
            {
                // char.IsPunctuation does not cover symbols such as '+' or '$', so those are kept.
                if (!char.IsPunctuation(c))
                    sb.Append(c);
            }
            return sb.ToString();
        }

        public static string RemoveTroublesomeCharacters(this string inString, string replacement)
        {
            // Each non-word character is replaced on its own, so "a, b" with "_" becomes "a__b".
            Regex r = new Regex(@"\W");
            string s = r.Replace(inString, replacement);
            return s;
        }

        public static string CreateValidFileName(this string inString)
        {

            // Runs of non-word characters collapse to one underscore before the ends are trimmed,
            // so "  My File?.txt" becomes "My_File_txt"; existing underscores count as word
            // characters and are kept.
            inString = Regex.Replace(inString, @"[^\w]+", "_",
                RegexOptions.IgnoreCase | RegexOptions.Multiline).Trim(new char[] { '_', ' ' });
            return inString;

        }

        public static string TrimLastCharacter(this string s)
        {
            // An empty string is returned unchanged.
            if (s.Length > 0)
            {
                s = s.Substring(0, s.Length - 1);
            }
            return s;
        }

    }
}
