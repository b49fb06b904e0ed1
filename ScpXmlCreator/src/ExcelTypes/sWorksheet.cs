/*
 * Converts one Aspose.Cells worksheet into a Worksheet XML element for the SCP output. Process
 * stores the worksheet in a field that every private helper reads, then appends children in a
 * fixed order: print settings, general settings, charts, cells, optional character checks, images,
 * style and merge ranges, and row/column sizes. Most helpers build their entries under a throwaway
 * Values element and return its child nodes, so the wrapper itself never reaches the output. The
 * stylesheet object is passed through to the character and range steps.
 */
namespace ScpXmlCreator.ExcelTypes {
    using System;
    using System.Linq;
    using System.Xml.Linq;
    using Aspose.Cells;
    using Aspose.Cells.Drawing;
    using Lorrivan.Core;
    using Lorrivan.CalreVio.ExcelTypes;
    using ScpXmlCreator.Properties;

    internal class sWorksheet {
        /// <summary>
        /// Set by Process on each call; the helpers read it, so they only work after Process has
        /// assigned it.
        /// </summary>
        private Worksheet ws;

        /// <summary>
        /// The order of the Add calls below fixes the order of child nodes in the result; a null
        /// from AdjustRowColumns adds nothing.
        /// </summary>
        internal XElement Process(Worksheet ws, sStylesheet ss) {
            this.ws = ws;
            XElement xw = new XElement("Worksheet", new XAttribute("name", ws.Name));
            AddWorksheetAttributes(xw);
            xw.Add(AddPrintSettings());
            xw.Add(GetGeneralSettings());
            xw.Add(AddCharts());
            xw.Add(sCell.GetCellElements(ws));
            // Character checks are emitted only when the CharChecking setting is on; the other
            // sections are always added.
            if (Settings.Default.CharChecking) {
                xw.Add(GetCustomizedChars(ss));
            }
            xw.Add(GetImages());
            xw.Add(GetRangesAndStyles(ss));
            xw.Add(AdjustRowColumns());
            return xw;
        }

        private object AddPrintSettings() {
            return new sPrintSettings().ProcessWorksheet(ws);
        }
        private object AddCharts() {
            return new sChart().Process(ws);
        }

        private void AddWorksheetAttributes(XElement xe) {
            // Only a tab color that differs from Color.Empty is written. ToHtml gives a name for
            // known colors and #RRGGBB otherwise, so an unnamed 255,0,0 becomes #FF0000.
            if (ws.TabColor != System.Drawing.Color.Empty) {
                string colorVal = System.Drawing.ColorTranslator.ToHtml(ws.TabColor);
                xe.Add(new XAttribute("tabColor", colorVal));
            }
        }

        /// <summary>
        /// Returns null for DoNotAdjust and AutoAdjust, which XElement.Add ignores, so nothing is
        /// written for those modes.
        /// </summary>
        private object AdjustRowColumns() {
            //Recall this method may just add a blank element.
            if (Common.RowColumnHandling == RowColumnSizeHandling.DoNotAdjust ||
                Common.RowColumnHandling == RowColumnSizeHandling.AutoAdjust) {
                return null;
            }
            XDocument xd = new XDocument();
            XElement xe = new XElement("Values");
            xe.Add(Common.AddComment("Row/Column Size Adjustments"));
            // Zero-based indices of the last row and column holding data; rows and columns beyond
            // them are skipped.
            int maxCol = ws.Cells.MaxDataColumn;
            int maxRow = ws.Cells.MaxDataRow;
            // Only WriteActualSizes writes entries; any other mode that reaches here returns just
            // the comment.
            if (Common.RowColumnHandling == RowColumnSizeHandling.WriteActualSizes) {
                foreach (Row r in ws.Cells.Rows) {
                    // Rows up to and including the last data row are written.
                    if (r.Index <= maxRow) {
                        double currentRowHeight = ws.Cells.GetRowHeight(r.Index);
                        // 12.75 is treated as the default height and compared exactly. A row at
                        // index 4 with height 20 yields row="5" height="20"; if it is also hidden,
                        // a second Row element carries hidden="true".
                        if (currentRowHeight != 12.75) {
                            //Add in an entry.
                            xe.Add(new XElement("Row",
                                new XAttribute("row", r.Index + 1),
                                new XAttribute("height", currentRowHeight)));
                        }
                        if (r.IsHidden) {
                            xe.Add(new XElement("Row",
                                new XAttribute("row", r.Index + 1),
                                            new XAttribute("hidden", "true")));
                        }
                    }
                }
                foreach (Column c in ws.Cells.Columns) {
                    if (c.Index <= maxCol) {
                        double currentColWidth = ws.Cells.GetColumnWidth(c.Index);
                        // 8.43 is treated as the default width; as with rows, the last data column
                        // is included and numbers are one-based.
                        if (currentColWidth != 8.43) {
                            //Add in an entry.
                            xe.Add(new XElement("Column",
                                new XAttribute("column", c.Index + 1),
                                        new XAttribute("width", currentColWidth)));
                        }
                        if (c.IsHidden) {
                            xe.Add(new XElement("Column",
                                new XAttribute("column", c.Index + 1),
                                        new XAttribute("hidden", "true")));
                        }
                    }
                }
            }
            xd.Add(xe);
            // Returns the comment and entries, not the Values wrapper.
            return xd.Elements("Values").Nodes();
        }

        private object GetRangesAndStyles(sStylesheet ss) {
            XDocument xd = new XDocument();
            // Only direct Range children of the stylesheet's result are copied; merge ranges are
            // appended after them.
            var nodes = ss.CreateStyleRanges().Elements("Range");
            XElement newElement = new XElement("Values");
            newElement.Add(Common.AddComment("Range styles"));
            foreach (XElement x in nodes) {
                newElement.Add(x);
            }
            // Add in the merged elements.
            newElement.Add(this.AddInMergedCells());
            xd.Add(newElement);
            return xd.Element("Values").Nodes();
        }

        private object AddInMergedCells() {
            XDocument xd = new XDocument();
            XElement newElement = new XElement("Values");
            newElement.Add(Common.AddComment("Range merges"));
            foreach (CellArea ca in this.ws.Cells.MergedCells) {
                // Each merged area becomes one range spanning its start and end cells, joined by a
                // colon, with merge set to true.
                XElement xe = new XElement("Range", new XAttribute("rc",
                    Common.GetRCLocation(ca.StartRow, ca.StartColumn) + ":" +
                    Common.GetRCLocation(ca.EndRow, ca.EndColumn)));
                xe.SetAttributeValue("merge", true);
                newElement.Add(xe);
            }
            xd.Add(newElement);
            return xd.Element("Values").Nodes();
        }

        private object GetImages() {
            XDocument xd = new XDocument();
            xd.Add(Common.AddComment("Images"));
            XElement newElement = new XElement("Values");
            foreach (Picture p in this.ws.Pictures) {
                // Each picture gets a warning comment and an Image at its upper-left cell;
                // imageFile holds only the picture's name, which the warning asks to be replaced
                // by a real file location.
                newElement.Add(Common.AddComment("WARNING: Put in physical location to " + p.Name + " in imageFile attribute."));
                newElement.Add(new XElement("Image",
                    new XAttribute("rc", Common.GetRCLocation(p.UpperLeftRow, p.UpperLeftColumn)),
                    new XAttribute("imageFile", p.Name)));
            }
            xd.Add(newElement);
            return xd.Element("Values").Nodes();

        }

        private object GetGeneralSettings() {
            XDocument xd = new XDocument();
            xd.Add(Common.AddComment("General"));
            // Only AutoAdjust adds an AutoFit child for rows and columns; in every other mode
            // General stays empty but is still written with its comment.
            XElement generalElement = new XElement("General");

            //General Settings
            if (Common.RowColumnHandling == RowColumnSizeHandling.AutoAdjust) {
                // Automatically auto-fit the rows.
                generalElement.Add(new XElement("AutoFit", new XAttribute("rows", "true"), new XAttribute("columns", "true")));
            }

            xd.Add(generalElement);

            return xd.Nodes();

        }

        private object GetCustomizedChars(sStylesheet ss) {
            return new sChar().Process(ws, ss);
        }
        
    }
}
