using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;
using Aspose.Cells;
using Lorrivan.Core.AsposeExtensions.Excel;
using ScpXmlCreator;
using ScpXmlCreator.ExcelTypes;
using ScpXmlCreator.HelperClasses;
using ScpXmlCreator.Languages;
using Xunit;
using Creator = ScpXmlCreator.Common;
using Settings = ScpXmlCreator.Properties.Settings;

namespace Lorrivan.Tests
{
    public class CreatorTests
    {
        /// <summary>An .xls with values, a formula, styles, borders, a merge, a hyperlink and page setup, and a second sheet with a tab colour.</summary>
        private static string Source(string dir)
        {
            var wb = new Workbook();
            Worksheet ws = wb.Worksheets[0];
            ws.Name = "Report";
            Style bold = ws.Cells[0, 0].GetStyle();
            bold.Font.IsBold = true;
            ws.Cells[0, 0].SetValue("Name").SetStyle(bold);
            ws.Cells[0, 0].SurroundWithBorder(BorderSide.Bottom, CellBorderType.Thin, Color.Black);
            ws.Cells[0, 1].SetValue("Qty").SetStyle(bold);
            ws.Cells[1, 0].PutValue("Apples");
            ws.Cells[1, 1].PutValue(3);
            ws.Cells[2, 0].PutValue("Pears");
            ws.Cells[2, 1].PutValue(4);
            ws.Cells[3, 1].Formula = "=SUM(B2:B3)";
            ws.Cells[0, 3].PutValue("x");
            ws.Cells.Merge(5, 0, 1, 2);
            ws.Cells[5, 0].PutValue("Merged");
            ws.Hyperlinks[ws.Hyperlinks.Add(7, 0, 1, 1, "http://example.com/")].TextToDisplay = "Site";
            ws.Cells.SetRowHeight(0, 30);
            ws.Cells.SetColumnWidth(0, 20);
            ws.Cells.SetRowHeight(7, 25);
            ws.Cells.SetColumnWidth(3, 15);
            ws.Cells.HideColumn(2);
            ws.Cells.CreateRange(1, 1, 2, 1).Name = "Quantities";
            ws.Cells[2, 0].Characters(0, 3).Font.IsItalic = true;
            ws.PageSetup.Orientation = PageOrientationType.Landscape;
            ws.PageSetup.PaperSize = PaperSizeType.PaperA4;
            ws.PageSetup.PrintArea = "$A$1:$B$4";
            ws.PageSetup.FitToPagesTall = 1;
            ws.PageSetup.FitToPagesWide = 1;
            ws.PageSetup.LeftMarginInch = 0.4;
            Worksheet notes = wb.Worksheets.Add("Notes and more");
            notes.TabColor = Color.Green;
            notes.Cells[0, 0].PutValue("note");
            string file = Path.Combine(dir, "Source.xls");
            wb.Save(file);
            return file;
        }

        /// <summary>Does what Writer.Process does, without its message boxes; Common.Initialize less its licence check.</summary>
        private static XElement Convert(string dir, Action<Settings> options = null)
        {
            Settings s = Settings.Default;
            s.ExcelFile = Source(dir);
            s.ScpDirectory = dir;
            s.StylesheetFile = Path.Combine(dir, "styles.xml");
            s.OutputExcelFile = Path.Combine(dir, "out", "Made.xls");
            s.OutputPdf = s.OutputHtml = true;
            s.Excel2007Format = s.CharChecking = false;
            s.SplitXmlIntoHeaderFooterBody = s.SplitGeneratedXmlByWorksheet = false;
            s.DataRangeHandling = "No data ranges";
            s.RowColumnSizeHandling = "No adjustments";
            if (options != null)
            {
                options(s);
            }

            Creator.SetDataRangeHandling(s.DataRangeHandling);
            Creator.CurrentWorkbook = new Workbook();
            Creator.SetRowColumnHandling();
            Creator.StylesWorkbook = new Workbook();
            // A new workbook already holds a sheet, so the styles workbook is cleared to start
            // with none.
            Creator.StylesWorkbook.Worksheets.Clear();
            Creator.StyleSheetFile = s.StylesheetFile;
            Creator.Styles = new List<Lorrivan.CalreVio.ExcelTypes.Style>();
            Creator.FileNameBase = "Source";
            Creator.CurrentWorkbook.Open(s.ExcelFile);
            // A workbook without named ranges gives null, which becomes an empty list.
            Creator.NamedRanges = (Creator.CurrentWorkbook.Worksheets.GetNamedRanges() ?? new Range[0]).Select(r => new NamedRange(r)).ToList();
            return new sWorkbook().Process(Creator.CurrentWorkbook, s.OutputExcelFile);
        }

        private static XElement C(XElement worksheet, string rc)
        {
            return worksheet.Elements("C").FirstOrDefault(c => (string)c.Attribute("rc") == rc);
        }

        [Fact]
        public void ExcelFileBecomesADefinitionStylesheetAndStylesWorkbook()
        {
            string dir = Engine.NewDir();
            XElement wb = Convert(dir);

            // excelFile carries the path without its extension, which is given separately, and the
            // PDF shares the same base.
            Assert.Equal(Path.Combine(dir, "out", "Made"), (string)wb.Attribute("excelFile"));
            Assert.Equal("xls", (string)wb.Attribute("excelExtension"));
            Assert.Equal((string)wb.Attribute("excelFile"), (string)wb.Attribute("pdfFile"));
            Assert.NotNull(wb.Attribute("htmlFile"));
            Assert.Equal(Path.Combine(dir, "styles.xml"), (string)wb.Element("Stylesheet").Attribute("location"));
            Assert.Equal("SCP_Default", wb.Element("Stylesheet").Element("UseStyle").Value);

            XElement ws = wb.Element("Worksheet");
            Assert.Equal("Report", (string)ws.Attribute("name"));
            // Formulas are written in R1C1 form relative to their own cell: from R4C2, B2:B3 is
            // R[-2]C:R[-1]C.
            Assert.Equal("=SUM(R[-2]C:R[-1]C)", C(ws, "R4C2").Value);
            Assert.Equal("3", C(ws, "R2C2").Value);
            Assert.Equal("Apples", C(ws, "R2C1").Value);
            Assert.Equal("http://example.com/", ws.Elements("C").Single(c => c.Attribute("hyperlink") != null).Attribute("hyperlink").Value);
            Assert.Contains(ws.Elements("Range"), r => (string)r.Attribute("rc") == "R6C1:R6C2" && (string)r.Attribute("merge") == "true");
            XElement headerRange = ws.Elements("Range").First(r => (string)r.Attribute("rc") == "R1C1:R1C1");

            XElement print = ws.Element("PrintSettings");
            Assert.Equal("Landscape", print.Element("Orientation").Value);
            Assert.Equal("A4", print.Element("PaperSize").Value);
            // $A$1:$B$4 becomes R1C1:R4C2.
            Assert.Equal("R1C1:R4C2", print.Element("PrintArea").Value);
            Assert.Equal("1", (string)print.Element("Fit").Attribute("pagesTall"));
            // The Notes sheet sets no fit-to-pages, so it writes no Fit element.
            Assert.Null(wb.Elements("Worksheet").Last().Element("PrintSettings").Element("Fit"));
            // Left was set to 0.4, while top keeps its default of 0.75.
            Assert.Equal(new[] { "0.4", "0.75" }, new[] { print.Element("Margins").Element("Left").Value, print.Element("Margins").Element("Top").Value });

            XElement style = XDocument.Load(Path.Combine(dir, "styles.xml")).Root.Element("Styles").Elements("Style")
                .Single(x => (string)x.Attribute("name") == (string)headerRange.Attribute("style"));
            Assert.Equal("true", style.Element("Bold").Value);
            Assert.Equal("Thin", (string)style.Element("Borders").Element("Bottom").Attribute("lineStyle"));

            Workbook styles = Engine.Open(Path.Combine(dir, "styles_SCP_styles.xls"));
            Assert.Equal("Sample", styles.Worksheets["Report"].Cells[0, 0].Value);
            // Row 0 holds the heading and each style takes one row below it, so the last
            // zero-based data row equals the style count.
            Assert.Equal(Creator.Styles.Count, styles.Worksheets["Report"].Cells.MaxDataRow);

            // A white fill with centred vertical alignment counts as no style, so nothing is
            // recorded.
            var plain = new Workbook();
            Cell cell = plain.Worksheets[0].Cells[0, 0];
            cell.PutValue("plain");
            Style white = cell.GetStyle();
            white.ForegroundColor = Color.FromArgb(255, 255, 255);
            white.VerticalAlignment = TextAlignmentType.Center;
            cell.SetStyle(white);
            Creator.CellStyles = new List<CellStyle>();
            new sStylesheet().DetermineWorksheetStyles(plain.Worksheets[0]);
            Assert.Empty(Creator.CellStyles);
        }

        [Fact]
        public void DataHandlingModes()
        {
            Workbook wb = Engine.Open(Source(Engine.NewDir()));
            Worksheet ws = wb.Worksheets[0];
            Creator.NamedRanges = wb.Worksheets.GetNamedRanges().Select(r => new NamedRange(r)).ToList();
            Func<string, XElement> cells = mode =>
            {
                Creator.SetDataRangeHandling(mode);
                return new XElement("W", sCell.GetCellElements(ws));
            };

            XElement user = cells("User-defined data ranges");
            // Cells inside a user-named range are not written; a comment naming the range takes
            // their place, ending with a space.
            Assert.Single(user.Nodes().OfType<XComment>(), c => c.Value == "SCP USER-NAMED RANGE: Quantities, R2C2-R3C2 ");
            Assert.Null(C(user, "R2C2"));
            Assert.Null(C(user, "R3C2"));
            Assert.Equal("Apples", C(user, "R2C1").Value);

            // DataLabel stays in the shared settings after this test.
            Settings.Default.DataLabel = "LABEL";
            XElement system = cells("Create system data ranges");
            // In system mode text values are replaced by the label, while numbers are kept.
            Assert.Equal("LABEL", C(system, "R2C1").Value);
            Assert.Equal("3", C(system, "R2C2").Value);

            XElement skip = cells("Skip data values");
            // Skipping data drops the text cells and keeps the numbers.
            Assert.Null(C(skip, "R2C1"));
            Assert.Equal("4", C(skip, "R3C2").Value);

            XElement actual = cells("No data ranges");
            Assert.Equal("Pears", C(actual, "R3C1").Value);
        }

        [Fact]
        public void RowAndColumnSizeHandling()
        {
            XElement sizes = Convert(Engine.NewDir(), s => s.RowColumnSizeHandling = "Write actual sizes").Element("Worksheet");
            // Rows and columns are written one-based, so hidden column 2 appears as "3".
            Assert.Equal(new[] { "1:30", "8:25" }, sizes.Elements("Row").Select(r => r.Attribute("row").Value + ":" + r.Attribute("height").Value));
            Assert.Equal(new[] { "1:20", "4:15" }, sizes.Elements("Column").Where(c => c.Attribute("width") != null).Select(c => c.Attribute("column").Value + ":" + c.Attribute("width").Value));
            Assert.Equal("3", (string)sizes.Elements("Column").Single(c => c.Attribute("hidden") != null).Attribute("column"));
            Assert.False(sizes.Element("General").HasElements);

            XElement auto = Convert(Engine.NewDir(), s => s.RowColumnSizeHandling = "Auto adjust").Element("Worksheet");
            Assert.Equal("true", (string)auto.Element("General").Element("AutoFit").Attribute("rows"));
            Assert.Empty(auto.Elements("Row"));

            XElement none = Convert(Engine.NewDir()).Element("Worksheet");
            Assert.Empty(none.Elements("Row").Concat(none.Elements("Column")));
            Assert.False(none.Element("General").HasElements);
        }

        [Fact]
        public void CharCheckingWritesRuns()
        {
            XElement ws = Convert(Engine.NewDir(), s => s.CharChecking = true).Element("Worksheet");
            XElement ch = ws.Elements("Char").Single();
            // Characters(0, 3) on row 2, column 0 is written as R3C1 with a one-based start of 1.
            Assert.Equal(new[] { "R3C1", "1", "3" }, new[] { (string)ch.Attribute("rc"), (string)ch.Attribute("start"), (string)ch.Attribute("length") });
            Assert.True(Creator.Styles.Single(s => s.Name == (string)ch.Attribute("style")).Italic);
            Assert.Empty(Convert(Engine.NewDir()).Element("Worksheet").Elements("Char"));
        }

        [Fact]
        public void SasProgramPutsTheDefinition()
        {
            string dir = Engine.NewDir();
            XElement wb = Convert(dir);
            Creator.OutputScpFile = Path.Combine(dir, "Source.xml");
            new XDocument(new XElement("Actions", new XAttribute("log", @"Log\ZalneVio.log"), new XElement("Export", wb))).Save(Creator.OutputScpFile);
            new SasCodeWriter().Process(dir, "Source");
            string sas = File.ReadAllText(Path.Combine(dir, "Source.sas"));
            Assert.Contains("File generated by DalnoVel by Lorrivan", sas);
            Assert.Contains("filename outSCP \"" + Path.Combine(dir, "Source_modified.xml") + "\";", sas);
            Assert.Contains("file outSCP lrecl=32768;", sas);
            // Line endings are normalised so the check holds with either CRLF or LF.
            Assert.Contains("put\n", sas.Replace("\r", ""));
            Assert.Contains("'<Actions log=\"Log\\ZalneVio.log\">'", sas);
            Assert.Contains("Source_modified.xml\" /b');", sas);
            Assert.False(File.Exists(Path.Combine(dir, "Source_split.sas")));
        }

        /// <summary>Writer.Process's split step on the converted workbook: the definition and the split files by name.</summary>
        private static string Split(string dir, bool byWorksheet, out Dictionary<string, string> files)
        {
            XElement wb = Convert(dir, s => { s.SplitXmlIntoHeaderFooterBody = s.AddFileIdentifier = true; s.SplitGeneratedXmlByWorksheet = byWorksheet; });
            var writer = new Writer();
            BindingFlags own = BindingFlags.NonPublic | BindingFlags.Instance;
            // These private members are reached by name, so renaming CreateXmlStart, fi, xd or
            // SplitXDocument breaks this only when it runs.
            typeof(Writer).GetMethod("CreateXmlStart", own).Invoke(writer, new object[] { wb });
            typeof(Writer).GetField("fi", own).SetValue(writer, new FileInfo(Settings.Default.ExcelFile));
            typeof(Writer).GetMethod("SplitXDocument", own).Invoke(writer, null);
            files = Directory.GetFiles(dir, "Source_*.xml").ToDictionary(Path.GetFileName, File.ReadAllText);
            return typeof(Writer).GetField("xd", own).GetValue(writer).ToString();
        }

        [Fact]
        public void SplitFilesPutBackTogetherGiveTheDefinition()
        {
            Dictionary<string, string> files;
            string full = Split(Engine.NewDir(), false, out files);
            Assert.Equal(new[] { "Source_0000_header.xml", "Source_0001_body.xml", "Source_0002_footer.xml" }, files.Keys.OrderBy(k => k));
            // Joined in name order with newlines, the split files must parse to the same document
            // as the unsplit one.
            Assert.True(XNode.DeepEquals(XDocument.Parse(full), XDocument.Parse(string.Join("\n", files.OrderBy(f => f.Key).Select(f => f.Value)))));

            Split(Engine.NewDir(), true, out files);
            // Spaces are removed from sheet names in the file names, while the name attribute
            // keeps them.
            Assert.Equal(new[] { "Source_0000_header.xml", "Source_0001_ws_Report.xml", "Source_0002_ws_Notesandmore.xml", "Source_0003_footer.xml" }, files.Keys.OrderBy(k => k));
            Assert.Equal("Notes and more", (string)XElement.Parse(files["Source_0002_ws_Notesandmore.xml"]).Attribute("name"));
        }

        [Fact]
        public void DefinitionRunsBackThroughTheExport()
        {
            string dir = Engine.NewDir();
            XElement wb = Convert(dir);
            string log = Engine.Run(new XElement("Actions", new XElement("Export", wb)).ToString(), dir);
            Assert.DoesNotContain("ERROR", log);

            Worksheet made = Engine.Open(Path.Combine(dir, "out", "Made.xls")).Worksheets["Report"];
            // The hyperlink cell shows its display text rather than the address.
            Assert.Equal(new object[] { "Name", "Apples", 3.0, "Merged", "Site" },
                new[] { made.Cells[0, 0].Value, made.Cells[1, 0].Value, made.Cells[1, 1].Value, made.Cells[5, 0].Value, made.Cells[7, 0].Value });
            Assert.Equal("=SUM(B2:B3)", made.Cells[3, 1].Formula);
            Assert.True(made.Cells[0, 0].GetStyle().Font.IsBold);
            Assert.Single(made.Cells.MergedCells);
            Assert.Equal("http://example.com/", made.Hyperlinks.Single().Address);
            // The HTML output holds the computed sum, 3 + 4 = 7, not the formula.
            Assert.Contains("<td>7</td>", File.ReadAllText(Path.Combine(dir, "out", "Made.html")));
        }
    }
}
