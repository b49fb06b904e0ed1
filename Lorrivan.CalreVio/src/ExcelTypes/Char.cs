/*
 * Turns XML descriptions of character runs into Char objects and later applies their font settings
 * to part of a cell's text. DetermineValues parses runs from elements with rc, start and length
 * attributes. WriteChars reads them back from a Worksheet's Chars collection and formats them
 * through Aspose.Cells on Common.CurrentWorksheet, so that sheet must already be the target of the
 * worksheet passed in.
 */
using Aspose.Cells;
using Lorrivan.Core;
using Lorrivan.Core.AsposeExtensions.Excel;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Linq;

namespace Lorrivan.CalreVio.ExcelTypes
{
    /// <summary>
    /// A run of characters inside one cell: RC locates the cell, Start is the 1-based position of
    /// the first character and Length is the count, as WriteChars shows by subtracting 1 from
    /// Start.
    /// </summary>
    class Char : IWritable
    {
        public CellLocation RC { get; set; }
        public int Start { get; set; }
        public int Length { get; set; }
        public Worksheet Worksheet { get; set; }
        public Style Style { get; set; }

        #region Static Methods

        internal static Char[] DetermineValues(IEnumerable<XElement> p)
        {
            try
            {
                if (p != null)
                {
                    // Parsing runs before the license check, so an exception while reading any
                    // element ends in the catch block and gives an empty array under every
                    // license.
                    Char[] myChars = p.Select(o => new Char
                    {
                        Style = Common.DetermineStyle(o),
                        RC = (o.Attribute("rc").GetStringValue()).GetCellLocation(),
                        Start = o.Attribute("start").GetIntValue(),
                        Length = o.Attribute("length").GetIntValue()
                    }).ToArray();

                    // Without the Premium license all parsed runs are dropped and an empty array
                    // is returned, never null.
                    if (Common.LicenseType != LicenseType.Premium)
                    {
                        Logging.WriteLogMessage("Char level support not available in DalnoVel Basic.");
                        return new Char[] { };
                    }

                    return myChars;
                }
            }
            catch (Exception exc)
            {
                Logging.WriteLogMessage(System.Reflection.MethodBase.GetCurrentMethod().Name, exc, "");
                return new Char[] { };
            }

            return new Char[] { };
        }

        /// <summary>
        /// Writes chars to the current workbook/worksheet.
        /// </summary>
        internal static void WriteChars(Worksheet ws)
        {
            try
            {
                if (ws.Chars != null)
                {
                    foreach (Char c in ws.Chars)
                    {
                        // The cell comes from Common.CurrentWorksheet, not from ws, at the row and
                        // column of RC.
                        Aspose.Cells.Cell myCell = Common.CurrentWorksheet.Cells[c.RC.Row, c.RC.Column];
                        // Aspose indexes characters from 0, so Start 3 with Length 2 formats the
                        // third and fourth characters (indexes 2 and 3).
                        Characters myChar = myCell.Characters(c.Start - 1, c.Length);

                        if (c.Style.Bold != null)
                        {
                            myChar.Font.IsBold = c.Style.Bold.Value;
                        }

                        if (!string.IsNullOrEmpty(c.Style.Font))
                        {
                            myChar.Font.Name = c.Style.Font;
                        }

                        // FontColor is applied unconditionally, unlike the other font settings,
                        // which change only when present.
                        myChar.Font.Color = c.Style.FontColor;

                        if (c.Style.FontSize != null)
                        {
                            myChar.Font.Size = c.Style.FontSize.Value;
                        }

                        if (c.Style.Italic != null)
                        {
                            myChar.Font.IsItalic = c.Style.Italic.Value;
                        }

                        if (c.Style.Underline != null)
                        {
                            // Underline names must match exactly; any other text, such as
                            // lowercase single, removes underlining.
                            switch (c.Style.Underline)
                            {
                                case "Single":
                                    myChar.Font.Underline = FontUnderlineType.Single;
                                    break;
                                case "Double":
                                    myChar.Font.Underline = FontUnderlineType.Double;
                                    break;
                                case "DoubleAccounting":
                                    myChar.Font.Underline = FontUnderlineType.DoubleAccounting;
                                    break;
                                case "Accounting":
                                    myChar.Font.Underline = FontUnderlineType.Accounting;
                                    break;
                                default:
                                    myChar.Font.Underline = FontUnderlineType.None;
                                    break;
                            }
                        }

                        // The run's Style is replaced only after the characters are formatted, so
                        // the formatting above uses the style read from XML.
                        c.Style = Common.SetStyles(ws, c);
                        c.Worksheet = ws;
                    }
                }
            }
            catch (Exception exc)
            {
                // An exception on any run is logged and the remaining runs are not written.
                Logging.WriteLogMessage(System.Reflection.MethodBase.GetCurrentMethod().Name, exc, "");
            }
        }
        #endregion Static Methods
    }
}
