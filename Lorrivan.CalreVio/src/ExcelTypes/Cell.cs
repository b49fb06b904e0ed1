/*
 * Parses cell elements into Cell objects and writes them into Common.CurrentWorksheet. An element
 * with child elements gives its value and formula through its Value and Formula children. A
 * text-only element counts as a formula when its trimmed text starts with "=", and as a value
 * otherwise. When writing, each cell's style is resolved and applied first, then its hyperlink, or
 * else its value followed by its formula.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

using Lorrivan.Core.AsposeExtensions.Excel;

namespace Lorrivan.CalreVio.ExcelTypes
{
    internal class Cell : IWritable
    {
        #region [====================== Properties ======================]

        public CellLocation RC { get; set; }
        public Object Value { get; set; }
        public String Formula { get; set; }
        public String Hyperlink { get; set; }
        public Worksheet Worksheet { get; set; }
        public Style Style { get; set; }

        #endregion
        #region [====================== Internal Methods ======================]

        /// <summary>
        /// Returns an empty list for null input. Any failure also returns an empty list, which
        /// drops every cell, not just the failing one.
        /// </summary>
        internal static List<Cell> DetermineValues(IEnumerable<XElement> p)
        {
            try
            {
                if (p == null)
                    return new List<Cell>();

                List<Cell> cc = p.Select(o => new Cell
                {
                    Style = Common.DetermineStyle(o),
                    RC = Lorrivan.Core.Basic.GetStringValue(o.Attribute("rc")).GetCellLocation(),
                    Hyperlink = Lorrivan.Core.Basic.GetStringValue(o.Attribute("hyperlink")),
                    Formula = GetFormula(o),
                    Value = GetValue(o)
                }).ToList();

                return cc;
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex, "");
                return new List<Cell>();
            }
        }

        /// <summary>
        /// Trimming removes only newlines and spaces, so text beginning with a tab or carriage
        /// return is never treated as a formula. For example, "\n  =SUM(A1:A3) " gives
        /// "=SUM(A1:A3)".
        /// </summary>
        private static string GetFormula(XElement o)
        {
            // Handle cases where there are no child elements
            if (o != null && !o.HasElements && o.Value != null)
            {
                // Plain text beginning with "=" after trimming newlines and spaces is read as a
                // formula rather than a value, and kept trimmed.
                if (o.Value.Trim(new char[] { '\n', ' ' }).StartsWith("="))
                {
                    return o.Value.Trim(new char[] { '\n', ' ' });
                }
            }

            // Reached for elements with children, or for text that does not start with "=".
            return Lorrivan.Core.Basic.GetStringValue(o.Element("Formula"));
        }

        /// <summary>
        /// Works as the complement of GetFormula. A text-only element that is a formula gives an
        /// empty value, so "=A1" yields Value "" and Formula "=A1".
        /// </summary>
        private static object GetValue(XElement o)
        {
            // Handle cases where there are no child elements
            if (o == null)
            {
                return string.Empty;
            }
            
            if (o.HasElements)
            {
                if (o.Element("Value") != null)
                {
                    // Only the Value child counts when children exist; the element's other text is
                    // ignored.
                    return o.Element("Value").Value.Trim(new char[] { '\n', ' ' });
                }
                else
                {
                    return string.Empty;
                }
            }
            else
            {
                if (o.Value != null && !o.Value.Trim(new char[] { '\n', ' ' }).StartsWith("="))
                {
                    return o.Value.Trim(new char[] { '\n', ' ' });
                }
                else
                {
                    return string.Empty;
                }
            }
        }

        /// <summary>
        /// Write the cells of the worksheet
        /// </summary>
        /// <param name="ws">Worksheet holding the cells</param>
        internal static void WriteCells(Worksheet ws)
        {
            try
            {
                if (ws.Cells != null)
                {
                    foreach (Cell c in ws.Cells)
                    {
                        // Row and column come straight from RC and serve as Aspose cell indices.
                        Aspose.Cells.Cell ec = Common.CurrentWorksheet.Cells[c.RC.Row, c.RC.Column];

                        // The resolved style replaces the parsed one. Worksheet is assigned before
                        // WriteStyle runs.
                        c.Style = Common.SetStyles(ws, c);
                        c.Worksheet = ws;

                        if (c.Style != null)
                        {
                            Lorrivan.CalreVio.ExcelTypes.Style.WriteStyle(c);
                        }

                        // The value is written after the style is applied.
                        WriteValue(c, ec);
                    }
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex, "");
            }
        }

        /// <summary>
        /// Write the hyperlink, value or formula of a single cell
        /// </summary>
        /// <param name="sc">Cell to write</param>
        private static void WriteValue(Cell sc, Aspose.Cells.Cell ec)
        {
            try
            {
                // A hyperlink takes precedence: the value becomes its display text, and the
                // formula is not written.
                if (!string.IsNullOrEmpty(sc.Hyperlink))
                {
                    int idx = Common.CurrentWorksheet.Hyperlinks.Add(sc.RC.Row, sc.RC.Column, 1, 1, sc.Hyperlink);
                    Common.CurrentWorksheet.Hyperlinks[idx].TextToDisplay = sc.Value != null ? sc.Value.ToString() : "";

                    return;
                }

                if (sc.Value != null)
                {
                    // Decodes HTML entities before type detection, so "&lt;5" is stored as "<5".
                    string displayValue = System.Web.HttpUtility.HtmlDecode(sc.Value.ToString());

                    object oValue = Common.DetermineValue(displayValue);
                    // The empty string from GetValue is not null, so it still reaches
                    // DetermineValue and SetValue.
                    ec.SetValue(oValue);
                }

                if (sc.Formula != null)
                {
                    // Adds the leading "=" when it is missing, so "SUM(A1:A2)" is written as
                    // "=SUM(A1:A2)". Setting the formula after the value means the formula
                    // replaces it.
                    string formulaToWrite = sc.Formula.StartsWith("=") ? sc.Formula : "=" + sc.Formula;
                    ec.SetFormula(formulaToWrite, true);
                }
            }
            catch (Exception ex)
            {
                Logging.WriteLogMessage(MethodBase.GetCurrentMethod().Name, ex, "");
            }
        }

        #endregion
    }
}
