/*
 * Exercises the export pipeline end to end. Each test builds an Actions/Export/Workbook XML
 * definition and runs it through Engine.Run in a fresh directory. It then inspects
 * Common.CurrentWorkbook, the saved file or the returned log text. The cases cover style
 * inheritance, how cell text becomes numbers or formulas, the limits logged under Basic versus the
 * Premium char runs, print settings and charts, output-path overrides, templates and existing
 * workbooks, and the initialization failure of Core.Process. Sheet reads Common.CurrentWorkbook,
 * so it only sees the workbook from the most recent run within the same test.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Aspose.Cells;
using Aspose.Cells.Charts;
using Lorrivan.CalreVio;
using Xunit;

namespace Lorrivan.Tests
{
    public class ExportRuleTests
    {
        /// <summary>
        /// Wraps worksheet XML in the Actions/Export/Workbook envelope. workbookAttributes is
        /// pasted raw inside the Workbook start tag, and workbookChildren goes before the
        /// worksheets, so callers pass ready-made XML fragments. excelFile keeps a literal {dir}
        /// placeholder, which the assertions expect to resolve to the run directory, where they
        /// look for Book.xls.
        /// </summary>
        private static string Definition(string worksheets, string workbookAttributes = "", string workbookChildren = "")
        {
            return "<Actions><Export><Workbook excelFile=\"{dir}/Book\" " + workbookAttributes + ">" + workbookChildren + worksheets + "</Workbook></Export></Actions>";
        }

        /// <summary>
        /// Looks a worksheet up by name in the workbook left by the last Engine.Run; "S" is the
        /// sheet name most definitions here use.
        /// </summary>
        private static Worksheet Sheet(string name = "S")
        {
            return Common.CurrentWorkbook.Worksheets[name];
        }

        [Fact]
        public void StylesInheritOnlyUnsetValuesFromSheetThenWorkbook()
        {
            string dir = Engine.NewDir();
            // The stylesheet holds one named set, M, with a single style, Shared, that sets only
            // Bold; the workbook selects M through UseStyle.
            File.WriteAllText(Path.Combine(dir, "styles.xml"), "<Stylesheet><Styles name=\"M\"><Style name=\"Shared\"><Bold>true</Bold></Style></Styles></Stylesheet>");
            // Sheet S sets size 12 and italic. The workbook sets Courier New, size 8 and italic
            // false. Cell R1C1 adds its own bold and size 20, so each level's precedence shows up
            // in a different property.
            Engine.Run(Definition(
                @"<Worksheet name=""S""><Style><FontSize>12</FontSize><Italic>true</Italic></Style>
                    <Cell rc=""R1C1""><Value>own</Value><Style><Bold>true</Bold><FontSize>20</FontSize></Style></Cell>
                    <C rc=""R2C1"">plain</C><Cell rc=""R3C1"" style=""Shared"">shared</Cell></Worksheet>
                  <Worksheet name=""T""><C rc=""R1C1"">book only</C><Cell rc=""R2C1"" style=""Shared"">shared</Cell></Worksheet>",
                workbookChildren: "<Stylesheet location=\"{dir}/styles.xml\"><UseStyle>M</UseStyle></Stylesheet><Style><Font>Courier New</Font><FontSize>8</FontSize><Italic>false</Italic></Style>"), dir);

            // R1C1: bold and 20 come from the cell, italic from the sheet (beating the workbook's
            // false), and the font name from the workbook.
            Aspose.Cells.Font own = Sheet().Cells[0, 0].GetStyle().Font;
            Assert.Equal(new object[] { true, 20, true, "Courier New" }, new object[] { own.IsBold, own.Size, own.IsItalic, own.Name });
            // R2C1 has no style of its own: not bold, size 12 and italic from sheet S, Courier New
            // from the workbook.
            Aspose.Cells.Font plain = Sheet().Cells[1, 0].GetStyle().Font;
            Assert.Equal(new object[] { false, 12, true, "Courier New" }, new object[] { plain.IsBold, plain.Size, plain.IsItalic, plain.Name });
            // Sheet T has no Style, so size 8 and italic false come straight from the workbook.
            Aspose.Cells.Font book = Sheet("T").Cells[0, 0].GetStyle().Font;
            Assert.Equal(new object[] { 8, false, "Courier New" }, new object[] { book.Size, book.IsItalic, book.Name });
            // No number format is set anywhere along the chain, so Custom stays empty.
            Assert.Equal(string.Empty, Sheet("T").Cells[0, 0].GetStyle().Custom);
            // A named style also fills only unset values: Shared adds bold, while size still
            // follows each sheet's chain, 12 on S and 8 on T.
            Aspose.Cells.Font[] shared = { Sheet().Cells[2, 0].GetStyle().Font, Sheet("T").Cells[1, 0].GetStyle().Font };
            Assert.Equal(new object[] { true, 12, true, 8 }, new object[] { shared[0].IsBold, shared[0].Size, shared[1].IsBold, shared[1].Size });

            // Two styles built separately from the same XML, border included, must be equal under
            // == and give equal hash codes, as Equals/GetHashCode consistency requires.
            XElement bordered = XElement.Parse("<Style><Font>Arial</Font><Borders><Top lineStyle=\"Thin\" /></Borders></Style>");
            CalreVio.ExcelTypes.Style a = CalreVio.ExcelTypes.Style.DetermineStyle(bordered), b = CalreVio.ExcelTypes.Style.DetermineStyle(bordered);
            Assert.True(a == b);
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
        }

        [Fact]
        public void NumbersBecomeNumbersExceptInRanges()
        {
            // DetermineValue turns numeric text into a double and returns anything else as the
            // original string.
            Assert.Equal(12.5, Common.DetermineValue("12.5"));
            // Under de-DE the comma is the decimal separator, yet "12.5" must still parse as 12.5,
            // so parsing does not follow the current culture.
            Engine.UnderCulture("de-DE", () => Assert.Equal(12.5, Common.DetermineValue("12.5")));
            Assert.Equal("12a", Common.DetermineValue("12a"));
            // 007 becomes 7.0 and abc stays text. RowFill splits on dlm and runs across columns,
            // ColFill runs down rows, and ';' is used when no dlm is given. The doubled escaping
            // reaches the cell as <b>, decoded once by XML and once more by the exporter.
            Engine.Run(Definition(@"<Worksheet name=""S""><C rc=""R1C1"">007</C><C rc=""R1C2"">abc</C>
                <RowFill rc=""R2C1"" dlm="","">1,x,&amp;lt;b&amp;gt;</RowFill><Range rc=""R3C1:R3C1""><Value>5</Value></Range>
                <RowFill rc=""R4C1""><Style><Bold>true</Bold></Style>inline;styled</RowFill><ColFill rc=""R5C1""><Style><Bold>true</Bold></Style>down;2</ColFill></Worksheet>"), Engine.NewDir());
            Cells cells = Sheet().Cells;
            // The Range Value stays the string "5": ranges skip the numeric conversion that C
            // elements and fills apply.
            Assert.Equal(new object[] { 7.0, "abc", 1.0, "x", "<b>", "5" },
                new[] { cells[0, 0].Value, cells[0, 1].Value, cells[1, 0].Value, cells[1, 1].Value, cells[1, 2].Value, cells[2, 0].Value });
            // An inline Style inside a fill styles the filled cells: R4C2 is the second cell of
            // the row fill, and R6C1 the second cell of "down;2", whose 2 became 2.0.
            Assert.Equal(new object[] { "inline", "styled", "down", 2.0, true, true },
                new[] { cells[3, 0].Value, cells[3, 1].Value, cells[4, 0].Value, cells[5, 0].Value, cells[3, 1].GetStyle().Font.IsBold, cells[5, 0].GetStyle().Font.IsBold });
        }

        [Fact]
        public void HyperlinkThenFormulaThenValue()
        {
            // Per cell, a hyperlink beats a formula and a formula beats a value. From R2C1,
            // R[-1]C[1] means row 1, column 2, giving =B1, while absolute R2C1 becomes $A$2. C
            // text starting with = is taken as a formula, and R6C1 shows surrounding whitespace is
            // trimmed first.
            Engine.Run(Definition(@"<Worksheet name=""S"">
                <Cell rc=""R1C1"" hyperlink=""http://a.example/""><Value>Link</Value><Formula>=1+1</Formula></Cell>
                <Cell rc=""R2C1""><Value>9</Value><Formula>R[-1]C[1]</Formula></Cell>
                <C rc=""R3C1"">=R2C1*2</C>
                <Range rc=""R4C1:R4C2""><Formula>=1</Formula></Range>
                <Range rc=""R5C1:R5C2""><Value>v</Value><Formula>A1</Formula></Range>
                <C rc=""R6C1"">
                    =R2C1+1
                </C></Worksheet>"), Engine.NewDir());
            Cells cells = Sheet().Cells;
            Assert.Equal("Link", cells[0, 0].Value);
            // The hyperlink cell keeps its Value and drops the Formula entirely.
            Assert.Null(cells[0, 0].Formula);
            Assert.Equal("http://a.example/", Sheet().Hyperlinks.Single().Address);
            Assert.Equal("=B1", cells[1, 0].Formula);
            Assert.Equal("=$A$2*2", cells[2, 0].Formula);
            // A Range formula is checked on its first cell only.
            Assert.Equal("=1", cells[3, 0].Formula);
            // A1 without a leading = is still stored as a formula, =A1.
            Assert.Equal("=A1", cells[4, 0].Formula);
            Assert.Equal("=$A$2+1", cells[5, 0].Formula);
        }

        [Fact]
        public void BasicKeepsOneWorkbookThreeSheetsAndDropsPremiumParts()
        {
            // Four one-cell sheets, W1 to W4, plus a second Workbook element exceed both Basic
            // limits in a single run.
            string sheets = string.Concat(Enumerable.Range(1, 4).Select(i => "<Worksheet name=\"W" + i + "\"><C rc=\"R1C1\">v" + i + "</C></Worksheet>"));
            string premium = @"<Worksheet name=""W1""><C rc=""R1C1"">text</C><Char rc=""R1C1"" start=""1"" length=""2""><Style><Bold>true</Bold></Style></Char>
                <PrintSettings><Orientation>landscape</Orientation></PrintSettings><Chart rc=""R3C1:R9C4"" type=""Line""><DataRange>R1C1:R2C1</DataRange></Chart></Worksheet>";
            string dir = Engine.NewDir();
            // No licence type is passed here, and the messages below show this run is handled as
            // Basic.
            string log = Engine.Run("<Actions><Export><Workbook excelFile=\"{dir}/A\">" + sheets + "</Workbook><Workbook excelFile=\"{dir}/B\" /></Export></Actions>", dir);
            Assert.Contains("Only 1 workbook supported in DalnoVel Basic.", log);
            Assert.Contains("Only 3 worksheets supported in DalnoVel Basic.", log);
            // Only the first three sheets are kept, and the second workbook is never written.
            Assert.Equal(new[] { "W1", "W2", "W3" }, Common.CurrentWorkbook.Worksheets.Select(w => w.Name));
            Assert.False(File.Exists(Path.Combine(dir, "B.xls")));

            // Char runs, PrintSettings and Chart are each logged and skipped, leaving no character
            // runs, portrait orientation and no charts.
            log = Engine.Run(Definition(premium), Engine.NewDir());
            Assert.Contains("Char level support not available in DalnoVel Basic.", log);
            Assert.Contains("Printing not supported in DalnoVel Basic.", log);
            Assert.Contains("Charting not supported in DalnoVel Basic.", log);
            Assert.Null(Sheet("W1").Cells[0, 0].GetCharacters());
            Assert.Equal(PageOrientationType.Portrait, Sheet("W1").PageSetup.Orientation);
            Assert.Empty(Sheet("W1").Charts);
        }

        [Fact]
        public void PremiumWritesCharRunsAndPrintSettings()
        {
            string dir = Engine.NewDir();
            // With LicenseType.Premium the features refused under Basic are written.
            string log = Engine.Run(Definition(@"<Worksheet name=""S""><C rc=""R1C1"">Hello world</C>
                <Char rc=""R1C1"" start=""7"" length=""5""><Style><Bold>true</Bold><FontColor>#FF0000</FontColor><Underline>Double</Underline></Style></Char>
                <PrintSettings allMargins=""0.5""><Orientation>landscape</Orientation><Fit pagesTall=""2"" pagesWide=""1"" zoom=""500"" />
                  <PaperSize>A4</PaperSize><PrintArea>R1C1:R5C3</PrintArea><TitleRows>$1:$1</TitleRows><TitleColumns>$A:$A</TitleColumns>
                  <Header><Left>Report &amp;amp; more</Left></Header><Footer><Right>End</Right></Footer>
                  <Breaks><Horizontal row=""5"" /><Vertical column=""2"" /></Breaks></PrintSettings></Worksheet>
                <Worksheet name=""T""><PrintSettings><Fit zoom=""50"" /><Margins><Top>1.5</Top></Margins><PaperSize>Tabloid</PaperSize></PrintSettings></Worksheet>
                <Worksheet name=""U""><PrintSettings><Fit pagesTall=""3"" pagesWide=""1"" /><Footer><Left image=""{dir}/missing.png"">&amp;amp;G</Left></Footer></PrintSettings></Worksheet>"),
                dir, LicenseType.Premium);
            // A missing header or footer image is logged as a plain message, not as an ERROR, and
            // the run carries on.
            Assert.DoesNotContain("ERROR", log);
            Assert.Contains("Unable to find image: " + dir + "/missing.png", log);

            // start is 1-based: start 7, length 5 on "Hello world" covers "world", which begins at
            // index 6. With no Font in the run's Style, its name reads Arial.
            Characters run = Sheet().Cells[0, 0].GetCharacters().Single();
            Assert.Equal(new object[] { 6, 5, true, Color.Red.ToArgb(), Aspose.Cells.FontUnderlineType.Double },
                new object[] { run.StartIndex, run.Length, run.Font.IsBold, run.Font.Color.ToArgb(), run.Font.Underline });
            Assert.Equal("Arial", run.Font.Name);

            PageSetup ps = Sheet().PageSetup;
            Assert.Equal(PageOrientationType.Landscape, ps.Orientation);
            // pagesTall and pagesWide are kept, but zoom 500 does not survive: Zoom reads 100.
            Assert.Equal(new[] { 2, 1, 100 }, new[] { ps.FitToPagesTall, ps.FitToPagesWide, ps.Zoom });
            Assert.Equal(PaperSizeType.PaperA4, ps.PaperSize);
            // allMargins sets all six margins to 0.5 inches, header and footer margins included.
            Assert.Equal(new[] { 0.5, 0.5, 0.5, 0.5, 0.5, 0.5 }, new[] { ps.TopMarginInch, ps.BottomMarginInch, ps.LeftMarginInch, ps.RightMarginInch, ps.HeaderMarginInch, ps.FooterMarginInch });
            // PrintArea R1C1:R5C3 is converted to A1 form, $A$1:$C$5, while title rows and columns
            // pass through as written.
            Assert.Equal("$A$1:$C$5", ps.PrintArea);
            Assert.Equal("$1:$1", ps.PrintTitleRows);
            Assert.Equal("$A:$A", ps.PrintTitleColumns);
            // Break row 5 and column 2 are stored as given, with no change of base.
            Assert.Equal(5, Sheet().HPageBreaks.Single().Row);
            Assert.Equal(2, Sheet().VPageBreaks.Single().Column);

            // Sheet T: zoom 50 alone keeps percent scaling. A lone Top margin leaves bottom at
            // 0.75, and Tabloid ends up as PaperLetter.
            PageSetup other = Sheet("T").PageSetup;
            Assert.Equal(50, other.Zoom);
            Assert.True(other.IsPercentScale);
            Assert.Equal(1.5, other.TopMarginInch);
            Assert.Equal(0.75, other.BottomMarginInch);
            Assert.Equal(PaperSizeType.PaperLetter, other.PaperSize);
            // Sheet U: giving pagesTall and pagesWide turns percent scaling off.
            PageSetup fit = Sheet("U").PageSetup;
            Assert.Equal(new object[] { 3, 1, false }, new object[] { fit.FitToPagesTall, fit.FitToPagesWide, fit.IsPercentScale });

            // Reads the saved .xls back with NPOI to check what was actually stored: the doubly
            // escaped ampersand ends as a single & in the header.
            using (var fs = File.OpenRead(Path.Combine(dir, "Book.xls")))
            {
                NPOI.SS.UserModel.ISheet saved = NPOI.SS.UserModel.WorkbookFactory.Create(fs).GetSheet("S");
                Assert.Equal("Report & more", saved.Header.Left);
                Assert.Equal("End", saved.Footer.Right);
                Assert.True(saved.PrintSetup.Landscape);
            }
        }

        [Fact]
        public void PremiumChartsTakeSeriesNamesLabelsCategoriesAndTitle()
        {
            string dir = Engine.NewDir();
            // Row 1 holds the series labels Apples and Pears in B and C. Rows 2 and 3 each hold a
            // category in A and two values.
            string log = Engine.Run(Definition(@"<Worksheet name=""S"">
                <RowFill rc=""R1C2"">Apples;Pears</RowFill><RowFill rc=""R2C1"">Jan;1;2</RowFill><RowFill rc=""R3C1"">Feb;3;4</RowFill>
                <Chart rc=""R5C1:R15C6"" name=""Fruit"" type=""Column"" legend=""false"">
                  <DataRange names=""A;B;C"">R2C2:R3C2;R2C3:R3C3</DataRange><Labels>R1C2:R1C3</Labels><CategoryData>R2C1:R3C1</CategoryData>
                  <Title font=""Arial"" fontSize=""14"" bold=""true"" fontColor=""#0000FF"">Sales</Title></Chart>
                <Chart rc=""R20C1:R25C4"" type=""Line""><DataRange names=""Only"">R2C2:R2C3</DataRange></Chart></Worksheet>"), dir, LicenseType.Premium);
            Assert.DoesNotContain("ERROR", log);
            Assert.True(File.Exists(Path.Combine(dir, "Book.xls")));

            // rc R5C1:R15C6 gives an upper-left of zero-based row 4, column 0, while the
            // lower-right reads 15 and 6.
            Chart chart = Sheet().Charts[0];
            Assert.Equal(ChartType.Column, chart.Type);
            Assert.False(chart.ShowLegend);
            Assert.Equal(new[] { 4, 0, 15, 6 }, new[] { chart.ChartObject.UpperLeftRow, chart.ChartObject.UpperLeftColumn, chart.ChartObject.LowerRightRow, chart.ChartObject.LowerRightColumn });
            // Labels supply the series names over the names attribute A;B;C, whose extra third
            // entry is not logged as an error. Series values come out as absolute A1 ranges.
            Assert.Equal(new[] { "Apples", "Pears" }, chart.NSeries.Select(s => s.Name));
            Assert.Equal(new[] { "=$B$2:$B$3", "=$C$2:$C$3" }, chart.NSeries.Select(s => s.Values));
            Assert.True(chart.NSeries[0].DataLabels.ShowValue);
            // CategoryData is stored without $ signs, unlike the series values.
            Assert.Equal("A2:A3", chart.NSeries.CategoryData);
            Assert.Equal(new object[] { "Sales", 14, true, Color.Blue.ToArgb() }, new object[] { chart.Title.Text, chart.Title.TextFont.Size, chart.Title.TextFont.IsBold, chart.Title.TextFont.Color.ToArgb() });

            Chart line = Sheet().Charts[1];
            // Without Labels, the names attribute names the single series. With no Title, the
            // title text stays null.
            Assert.Equal("Only", line.NSeries.Single().Name);
            Assert.False(line.NSeries[0].DataLabels.ShowValue);
            Assert.Null(line.Title.Text);
        }

        [Fact]
        public void OverridesReplaceTheOutputFiles()
        {
            // The overrides are static, so they are cleared in finally to keep them out of later
            // tests. The Excel override replaces both folder and file name, and "on" makes the PDF
            // and HTML follow that same path.
            string dir = Engine.NewDir();
            Common.ExcelOverride = dir + "/elsewhere/Other";
            Common.PdfOverride = "on";
            Common.HtmlOverride = "on";
            try
            {
                Engine.Run(Definition("<Worksheet name=\"S\"><C rc=\"R1C1\">x</C></Worksheet>"), dir);
            }
            finally
            {
                Common.ExcelOverride = Common.PdfOverride = Common.HtmlOverride = null;
            }
            // Nothing is written at the definition's own excelFile.
            Assert.False(File.Exists(Path.Combine(dir, "Book.xls")));
            foreach (string ext in new[] { "xls", "pdf", "html" })
            {
                Assert.True(File.Exists(Path.Combine(dir, "elsewhere", "Other." + ext)), ext);
            }
        }

        [Fact]
        public void TemplatesAndExistingWorkbooks()
        {
            string dir = Engine.NewDir();
            // Builds the template directly with Aspose.Cells: sheet Data with one value and sheet
            // Kept with another.
            var template = new Aspose.Cells.Workbook();
            template.Worksheets[0].Name = "Data";
            template.Worksheets[0].Cells[0, 0].PutValue("from template");
            template.Worksheets.Add("Kept").Cells[0, 0].PutValue("kept");
            template.Save(Path.Combine(dir, "template.xls"));
            string sheet = "<Worksheet name=\"Data\"><C rc=\"R1C2\">new</C></Worksheet>";

            // With template=, the definition's Data sheet writes into the template's Data sheet
            // without clearing it, and Kept, which the definition never names, survives.
            Engine.Run(Definition(sheet, "template=\"{dir}/template.xls\""), dir);
            Aspose.Cells.Workbook made = Engine.Open(Path.Combine(dir, "Book.xls"));
            Assert.Equal(new object[] { "from template", "new", "kept" },
                new[] { made.Worksheets["Data"].Cells[0, 0].Value, made.Worksheets["Data"].Cells[0, 1].Value, made.Worksheets["Kept"].Cells[0, 0].Value });

            // A missing template is logged and a fresh workbook is used instead. Since Data is
            // then not found either, the only sheet keeps its default name, Sheet1.
            string log = Engine.Run(Definition(sheet, "template=\"{dir}/missing.xls\" excelExtension=\"xlsx\""), dir);
            Assert.Contains("Excel template file not found.", log);
            Assert.Contains("Did not find a worksheet by the name Data in template.", log);
            Assert.Equal("Sheet1", Common.CurrentWorkbook.Worksheets.Single().Name);

            // existing=true reopens Book.xls itself, here a copy of the template, and adds to both
            // named sheets without clearing them.
            File.Copy(Path.Combine(dir, "template.xls"), Path.Combine(dir, "Book.xls"), true);
            Engine.Run(Definition("<Worksheet name=\"Data\"><C rc=\"R2C1\">first</C></Worksheet><Worksheet name=\"Kept\"><C rc=\"R2C1\">added</C></Worksheet>", "existing=\"true\""), dir);
            Aspose.Cells.Workbook existing = Engine.Open(Path.Combine(dir, "Book.xls"));
            Assert.Equal(new object[] { "from template", "first", "kept", "added" },
                new[] { existing.Worksheets["Data"].Cells[0, 0].Value, existing.Worksheets["Data"].Cells[1, 0].Value, existing.Worksheets["Kept"].Cells[0, 0].Value, existing.Worksheets["Kept"].Cells[1, 0].Value });

            // The Replace renames the excelFile to Nothing, and the missing path is logged with
            // the xlsx extension.
            log = Engine.Run(Definition(sheet, "existing=\"true\" excelExtension=\"xlsx\"").Replace("Book", "Nothing"), dir);
            Assert.Contains("Did not find existing workbook: " + Path.Combine(dir, "Nothing.xlsx"), log);
        }

        [Fact]
        public void ProcessStopsAtTheLicenceCheckAndReportsIt()
        {
            // The log attribute is relative, so the test switches into the fresh directory and
            // restores the previous one in finally.
            string dir = Engine.NewDir();
            string before = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try
            {
                File.WriteAllText("valid.xml", "<Actions log=\"valid.log\"><Export /></Actions>");
                File.WriteAllText("broken.xml", "<Actions log=\"broken.log\"><Export>");
                File.WriteAllText("nolog.xml", "<Actions><Export /></Actions>");
                // Each Process call here fails at initialization and raises BridevioCellError
                // once. For broken.xml no XDocument is passed, yet broken.log is still written.
                var core = new CalreVio.Core();
                int raised = 0;
                core.BridevioCellError += (s, e) => raised++;

                core.Process("valid.xml", LicenseType.Premium, XDocument.Load("valid.xml"));
                core.Process("broken.xml", LicenseType.Basic, null);
                Assert.Equal(2, raised);
                foreach (string log in new[] { "valid.log", "broken.log" })
                {
                    Assert.StartsWith("ZalneVio failed on initialization.", File.ReadAllText(log));
                }
                // With no log attribute, Process throws rather than returning.
                Assert.ThrowsAny<Exception>(() => core.Process("nolog.xml", LicenseType.Basic, XDocument.Load("nolog.xml")));
            }
            finally
            {
                Environment.CurrentDirectory = before;
            }
        }
    }
}
