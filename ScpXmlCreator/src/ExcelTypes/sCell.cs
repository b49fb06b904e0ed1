/*
 * Turns one worksheet's cells into XML "C" nodes keyed by an R1C1 rc attribute, led by a banner
 * comment. GetCellElements stores the sheet in a static field that DetermineIfCellInNamedRange
 * reads. It then writes formulas, or values shaped by Common.DataHandling, and appends hyperlinks
 * last. User-defined mode needs Common.NamedRanges built for the same workbook.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Aspose.Cells;
using System.Xml.Linq;

namespace ScpXmlCreator.ExcelTypes
{
    class sCell
    {
        #region single cell
        private static Worksheet ws;
        internal static object GetCellElements(Worksheet worksheet)
        {
            ws = worksheet;

            XDocument doc = new XDocument();
            XElement vXe = new XElement("Values");
            List<string> namedRangesAdded = new List<string>();

            vXe.Add(Common.AddComment("Cell Values"));

            foreach (Cell c in ws.Cells)
            {
                // A formula takes precedence over the cell's value and is written in CDATA, using
                // the R1C1 text when Aspose provides it.
                if (c.Formula != null && c.Formula.Trim() != string.Empty)
                {
                    if (c.R1C1Formula != null)
                    {
                        vXe.Add(new XElement("C", new XAttribute("rc", Common.GetRCLocation(c.Row, c.Column)), new XCData(c.R1C1Formula)));
                    }
                    else
                    {
                        vXe.Add(new XElement("C", new XAttribute("rc", Common.GetRCLocation(c.Row, c.Column)), new XCData(c.Formula)));
                    }
                }
                else
                {
                    if (c.Value != null)
                    {
                        // UserDefined turns cells inside a named range into one comment per range.
                        // SkipLabels drops string cells, and SystemDefined writes the DataLabel
                        // setting instead of string text. Every other case writes the value; null
                        // values are never written.
                        if (Common.DataHandling == DataHandling.UserDefined)
                        {
                            //If the cell is in a named range, then we will write the name range tag
                            //Otherwis we will write the actual value
                            var namedRange = DetermineIfCellInNamedRange(c);
                            if (namedRange != null)
                            {
                                string rangeTag = "SCP USER-NAMED RANGE: " + namedRange.Name;
                                // The list holds the tag before the extent is added, so each range
                                // is commented once, at its first cell the loop reaches. A range
                                // Prices over zero-based rows 1-2, columns 0-1 gives "SCP
                                // USER-NAMED RANGE: Prices, R2C1-R3C2 ", from the first and last
                                // cells of the row-major list.
                                if (!namedRangesAdded.Contains(rangeTag))
                                {
                                    namedRangesAdded.Add(rangeTag);
                                    rangeTag = rangeTag + ", R" + (namedRange.Cells[0].Row + 1) + "C" + (namedRange.Cells[0].Column + 1) + "-";
                                    rangeTag = rangeTag + "R" + (namedRange.Cells[namedRange.Cells.Count - 1].Row + 1) + "C" + (namedRange.Cells[namedRange.Cells.Count - 1].Column + 1) + " ";
                                    vXe.Add(new XComment(rangeTag));
                                }
                            }
                            else
                            {
                                vXe.Add(new XElement("C", new XAttribute("rc", Common.GetRCLocation(c.Row, c.Column)), c.Value));
                            }
                        }
                        else if (Common.DataHandling != DataHandling.SkipLabels || c.Type != CellValueType.IsString)
                        {
                            if (Common.DataHandling == DataHandling.SystemDefined && c.Type == CellValueType.IsString)
                            {
                                vXe.Add(new XElement("C", new XAttribute("rc", Common.GetRCLocation(c.Row, c.Column)), new XCData(ScpXmlCreator.Properties.Settings.Default.DataLabel)));
                            }
                            else
                            {
                                vXe.Add(new XElement("C", new XAttribute("rc", Common.GetRCLocation(c.Row, c.Column)), c.Value));
                            }
                        }
                    }
                }
            }

            // Hyperlinks come after the values as separate elements at their area's top-left cell,
            // so a linked cell can get two elements with the same rc.
            AddHyperlink(ws, vXe);

            doc.Add(vXe);
            // Only the nodes are returned, so the caller can place them under its own element.
            return doc.Element("Values").Nodes();
        }

        /// <summary>
        /// Returns the first range in NamedRanges order on the current sheet that contains the
        /// cell, or null; overlapping ranges resolve to the earlier one.
        /// </summary>
        private static HelperClasses.NamedRange DetermineIfCellInNamedRange(Cell c)
        {
            return Common.NamedRanges
                .Where(p => p.WorksheetName == ws.Name && p.Cells.Where(q => q.Row == c.Row && q.Column == c.Column).Count() > 0)
                .FirstOrDefault();
        }

        private static void AddHyperlink(Worksheet ws, XElement vXe)
        {
            foreach (Hyperlink h in ws.Hyperlinks)
            {
                vXe.Add(new XElement("C", 
                    new XAttribute("rc", Common.GetRCLocation(h.Area.StartRow, h.Area.StartColumn)), 
                    new XAttribute("hyperlink", h.Address)));
            }
        }

        
        #endregion
    }
}
