/*
 * Runs one full definition, Job, as both .xls and .xlsx and checks the Excel, PDF and HTML it
 * produces. The {dir} and {ext} placeholders set the output folder and extension. Styles is
 * written to styles.xml and a 2x2 PNG to dot.png first, because Job refers to both. The checks
 * cover styles merged from stylesheet, workbook and sheet, fills, formulas, hyperlinks, a merged
 * range with outside borders, sizes, tab colour, the picture and freeze panes. They also check
 * that the noPdf/noHtml sheet stays in the Excel file but is absent from the other two outputs.
 */
using System.Drawing;
using System.IO;
using System.Linq;
using Aspose.Cells;
using Lorrivan.CalreVio;
using NPOI.SS.UserModel;
using Xunit;

namespace Lorrivan.Tests
{
    public class ExportTests
    {
        /// <summary>
        /// Only Main is selected by UseStyle, so Unused's italic Header must not apply, which the
        /// IsItalic check confirms.
        /// </summary>
        private const string Styles = @"<Stylesheet>
  <Styles name=""Main""><Style name=""Header""><Bold>true</Bold><Borders><Bottom lineStyle=""Thick"" color=""#FF0000"" /></Borders></Style></Styles>
  <Styles name=""Unused""><Style name=""Header""><Italic>true</Italic></Style></Styles>
</Stylesheet>";

        /// <summary>
        /// pdfFile and htmlFile are just "x", yet the assertions find Report.pdf and Report.html in
        /// out, next to the Excel file.
        /// </summary>
        private const string Job = @"<Actions><Export>
<Workbook excelFile=""{dir}/out/Report"" excelExtension=""{ext}"" pdfFile=""x"" htmlFile=""x"">
  <Stylesheet location=""{dir}/styles.xml""><UseStyle>Main</UseStyle></Stylesheet>
  <Style><Font>Courier New</Font></Style>
  <Worksheet name=""Data"" tabColor=""#00FF00"">
    <Style><FontSize>12</FontSize></Style>
    <General><FreezePanes rc=""R2C1"" numberOfVisibleRows=""1"" numberOfVisibleColumns=""0"" /><AutoFit rows=""true"" columns=""true"" /></General>
    <Cell rc=""R1C1"" style=""Header"">Fruit</Cell>
    <Cell rc=""R1C2"" style=""Header"">Count</Cell>
    <RowFill rc=""R2C1"">Apples;3</RowFill>
    <ColFill rc=""R3C1"" dlm="","">Pears,Plums</ColFill>
    <C rc=""R3C2"">4</C>
    <C rc=""R4C2"">5</C>
    <C rc=""R5C2"">=SUM(R[-3]C:R[-1]C)</C>
    <Cell rc=""R6C1"" hyperlink=""http://example.com/"">Site</Cell>
    <Range rc=""R8C1:R9C2"" merge=""true""><Value>Total &amp; more</Value>
      <Style><CellColor>#FFFF00</CellColor><Borders outside=""true""><Top lineStyle=""Thin"" /><Left lineStyle=""Thin"" /></Borders></Style></Range>
    <Column column=""5"" width=""20"" />
    <Column column=""6"" hidden=""true"" />
    <Row row=""10"" height=""30"" />
    <Image rc=""R12C2"" imageFile=""{dir}/dot.png"" />
  </Worksheet>
  <Worksheet name=""Private"" noPdf=""true"" noHtml=""true""><C rc=""R1C1"">secret</C></Worksheet>
</Workbook></Export></Actions>";

        [Theory]
        [InlineData("xls")]
        [InlineData("xlsx")]
        public void DefinitionBecomesExcelPdfAndHtml(string extension)
        {
            string dir = Engine.NewDir();
            File.WriteAllText(Path.Combine(dir, "styles.xml"), Styles);
            using (var dot = new Bitmap(2, 2))
            {
                dot.Save(Path.Combine(dir, "dot.png"), System.Drawing.Imaging.ImageFormat.Png);
            }
            string log = Engine.Run(Job.Replace("{ext}", extension), dir);
            string excel = Path.Combine(dir, "out", "Report." + extension);

            Assert.Contains("Beginning conversion of Data", log);
            Assert.Contains("Writing workbook to : " + excel, log);
            Assert.DoesNotContain("ERROR", log);

            Aspose.Cells.Workbook wb = Engine.Open(excel);
            Worksheet ws = wb.Worksheets["Data"];
            // Header cell: bold and a red thick bottom border from the stylesheet, Courier New
            // from the workbook, size 12 from the sheet.
            Style header = ws.Cells[0, 0].GetStyle();
            Assert.Equal("Fruit", ws.Cells[0, 0].Value);
            Assert.True(header.Font.IsBold);
            Assert.Equal("Courier New", header.Font.Name);
            Assert.Equal(12, header.Font.Size);
            Assert.Equal(CellBorderType.Thick, header.Borders[BorderType.BottomBorder].LineStyle);
            Assert.Equal(Color.Red.ToArgb(), header.Borders[BorderType.BottomBorder].Color.ToArgb());
            Assert.False(header.Font.IsItalic);
            Assert.Equal(3.0, ws.Cells[1, 1].Value);
            Assert.Equal(new object[] { "Apples", "Pears", "Plums" }, new[] { ws.Cells[1, 0].Value, ws.Cells[2, 0].Value, ws.Cells[3, 0].Value });
            // The relative R[-3]C:R[-1]C in R5C2 resolves to rows 2 to 4 of column B.
            Assert.Equal("=SUM(B2:B4)", ws.Cells[4, 1].Formula);
            Assert.Equal("http://example.com/", ws.Hyperlinks.Single().Address);
            Assert.Equal("Site", ws.Cells[5, 0].Value);

            // R8C1:R9C2 becomes one merged area, zero-based rows 7 to 8 and columns 0 to 1. Its
            // value sits in the top-left cell, and the fill reaches the bottom-right cell.
            Assert.Equal(new[] { 7, 0, 8, 1 }, ws.Cells.MergedCells.Select(a => new[] { a.StartRow, a.StartColumn, a.EndRow, a.EndColumn }).Single());
            Assert.Equal("Total & more", ws.Cells[7, 0].Value);
            Assert.Equal(Color.Yellow.ToArgb(), ws.Cells[8, 1].GetStyle().ForegroundColor.ToArgb());
            // outside=true draws Top only along the top row and Left only along the left column,
            // so [8,1], below the top edge, has no top border.
            Assert.Equal(CellBorderType.Thin, ws.Cells[7, 1].GetStyle().Borders[BorderType.TopBorder].LineStyle);
            Assert.Equal(CellBorderType.Thin, ws.Cells[8, 0].GetStyle().Borders[BorderType.LeftBorder].LineStyle);
            Assert.Equal(CellBorderType.None, ws.Cells[8, 1].GetStyle().Borders[BorderType.TopBorder].LineStyle);

            // Column and Row numbers are 1-based: column 5 is index 4 and row 10 is index 9.
            // AutoFit moves column A off the 8.43 default.
            Assert.Equal(20, ws.Cells.GetColumnWidth(4), 1);
            Assert.True(ws.Cells.Columns[5].IsHidden);
            Assert.NotEqual(8.43, ws.Cells.GetColumnWidth(0));
            Assert.Equal(30, ws.Cells.GetRowHeight(9), 1);
            Assert.Equal(Color.Lime.ToArgb(), ws.TabColor.ToArgb());
            // R12C2 places the picture at zero-based row 11, column 1.
            Assert.Equal(new[] { 11, 1 }, ws.Pictures.Select(p => new[] { p.UpperLeftRow, p.UpperLeftColumn }).Single());
            Assert.Equal("secret", wb.Worksheets["Private"].Cells[0, 0].Value);
            using (var fs = File.OpenRead(excel))
            {
                var pane = WorkbookFactory.Create(fs).GetSheet("Data").PaneInformation;
                Assert.True(pane.IsFreezePane());
                Assert.Equal(1, pane.HorizontalSplitPosition);
            }

            string pdf = File.ReadAllText(Path.Combine(dir, "out", "Report.pdf"));
            Assert.Contains("Fruit", pdf);
            Assert.DoesNotContain("secret", pdf);
            // The PDF is searched as plain text, and the HTML is entity-decoded first so that &
            // matches.
            string html = System.Net.WebUtility.HtmlDecode(File.ReadAllText(Path.Combine(dir, "out", "Report.html")));
            Assert.Contains("Count", html);
            Assert.Contains("12", html);
            Assert.Contains("Total & more", html);
            Assert.DoesNotContain("secret", html);
        }
    }
}
