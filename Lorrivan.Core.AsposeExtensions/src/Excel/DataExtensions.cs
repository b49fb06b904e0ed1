using System;
using Aspose.Cells;
using System.Data;

namespace Lorrivan.Core.AsposeExtensions.Excel
{
    public static class DataExtensions
    {
        /// <summary>
        /// Appends to dt, adding columns from startRow of the sheet; useHeaderRow skips the first of
        /// the numberOfRows rows, so 10 rows with a header give 9 data rows.
        /// </summary>
        public static DataTable CreateDataTable(this Worksheet workSheet, DataTable dt, int startRow, int startColumn, int numberOfRows, bool useHeaderRow)
        {

            AddColumns(workSheet, dt, startRow, startColumn, useHeaderRow);
            int skip = 0;
            if (useHeaderRow)
            {
                skip = 1;
            }
            for (int r = skip; r < numberOfRows; r++)
            {
                DataRow row = dt.NewRow();
                for (int c = 0; c < dt.Columns.Count; c++)
                {
                    // Data is read from startRow and startColumn, as the column names are.
                    Cell cl = workSheet.Cells[startRow + r, startColumn + c];
                    try
                    {
                        row[c] = cl.Value;
                    }
                    catch
                    {
                        // A value the column will not accept is stored as DBNull and the row is
                        // still added.
                        row[c] = DBNull.Value;

                    }

                }
                dt.Rows.Add(row);
            }
            return dt;
        }

        /// <summary>
        /// Stops at the first empty cell in startRow, so a gap in the header cuts off every column
        /// after it.
        /// </summary>
        private static void AddColumns(Worksheet ws, DataTable dt, int startRow, int startColumn, bool useTopRowAsHeaders)
        {
            for (int c = 0; c < ws.Cells.Count; c++)
            {
                object val = ws.Cells[startRow, startColumn + c].Value;
                if (val == null)
                {
                    return;
                }
                if (useTopRowAsHeaders)
                {
                    // Columns that dt already has at this position (from an earlier call) are kept;
                    // a repeated header text gets its own column under a generated name, so every
                    // header cell has a column and the data stays under it.
                    if (c >= dt.Columns.Count)
                    {
                        dt.Columns.Add(dt.Columns.Contains(val.ToString()) ? null : val.ToString());
                    }
                }
                else
                {
                    dt.Columns.Add("VAR" + c);

                }
            }
        }
    }
}
