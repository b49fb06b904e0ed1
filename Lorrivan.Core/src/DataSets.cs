namespace Lorrivan.Core
{
    using System;
    using System.Data;
    using System.IO;
    using System.Text.RegularExpressions;

    /// <summary>
    /// Provides extension methods for DataTable and DataSet objects.
    /// </summary>
    public static class DataSets
    {
        /// <summary>
        /// Creates a delimited file.
        /// </summary>
        /// <param name="dt">The DataTable to use to write the file from.</param>
        /// <param name="outputFile">The output file path and name to write the file to.</param>
        public static void CreateDelimitedFile(this DataTable dt, string outputFile)
        {
            // false overwrites any existing file rather than appending.
            StreamWriter sw = new StreamWriter(outputFile, false);
            int iColCount = dt.Columns.Count;
            int i;
            for (i = 0; i < iColCount; i++)
            {
                // Header names are shortened, so distinct columns can end up with the same header.
                string name = CreateMungedName(dt.Columns[i].ColumnName);
                if (i != dt.Columns.Count - 1)
                {
                    sw.Write(name + "\t");
                }
                else
                {
                    sw.WriteLine(name);
                }
            }

            // Now write all the rows.
            string s;
            foreach (DataRow dr in dt.Rows)
            {
                for (i = 0; i < iColCount; i++)
                {
                    // Values are not escaped, so a tab or newline inside a cell breaks the column
                    // layout.
                    s = dr[i].ToString();
                    //Check for dates because we want them effectively formatted.
                    if (dt.Columns[i].DataType == typeof(DateTime))
                    {
                        // DBNull gives an empty string and is written as an empty cell without the
                        // cast.
                        if (s != "")
                        {
                            // HH is the 24-hour clock and ffff the fraction of the second.
                            s = ((DateTime)dr[i]).ToString("ddMMMyyyy:HH:mm:ss.ffff");
                        }
                    }

                    if (i < iColCount - 1)
                    {
                        sw.Write(s + "\t");
                    }
                    else
                    {
                        sw.WriteLine(s);
                    }
                }
            }

            sw.Close();
        }

        /// <summary>
        /// Creates a shortened representation of a string and ensures that the string is less than the default maximum header size for EViews.
        /// </summary>
        /// <param name="var">The string to munge.</param>
        /// <returns></returns>
        private static string CreateMungedName(string var)
        {
            // Remove $, -
            Regex re = new Regex(@"[\$\-]", RegexOptions.IgnoreCase);
            // Only dollar signs and hyphens are removed; other characters pass through unchanged.
            var = re.Replace(var, @"");

            // EViews may have a 32 character limit, but just to be sure, we should start by 
            // filtering our string so that it is less than 32 characters if possible. 
            // Start by removing all vowels, if that does not give you less than 32 characters then 
            // stick with removing the vowels...
            if (var.Length > 32)
            {
                re = new Regex(@"[aeiou]", RegexOptions.IgnoreCase);
                // Vowels are stripped only when over 32 characters, then the result is cut to at
                // most 32.
                var = re.Replace(var, @"");

                // Now make sure the size does not exceed 32 characters...
                var = var.Substring(0, Math.Min(32, var.Length));
            }

            return var;
        }
    }
}
