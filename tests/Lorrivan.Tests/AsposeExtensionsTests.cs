/*
 * Tests for the Excel extension methods on the in-memory Aspose.Cells classes: R1C1 parsing,
 * borders, style helpers for cells and ranges, formulas in both notations, reading cells into a
 * DataTable, and workbook and sheet helpers. Each test builds its own Workbook, so the tests share
 * no state and can run in any order. The assertions read back styles, merged areas and values, so
 * they fix the expected behaviour of the extensions.
 */
using System;
using System.Data;
using System.Drawing;
using System.Linq;
using Aspose.Cells;
using Lorrivan.Core.AsposeExtensions.Excel;
using Xunit;

namespace Lorrivan.Tests
{
    public class AsposeExtensionsTests
    {
        /// <summary>
        /// A new Workbook holds one sheet, so index 0 is that sheet.
        /// </summary>
        private static Worksheet NewSheet()
        {
            return new Workbook().Worksheets[0];
        }

        [Fact]
        public void R1C1LocationsParse()
        {
            RangeLocation r = "R2C3:R5C4".GetRangeLocation();
            // Rows and columns are expected zero-based: R2 gives 1 and C4 gives 3.
            Assert.Equal(new[] { 1, 2, 4, 3 }, new[] { r.UpperLeftRow, r.UpperLeftColumn, r.LowerRightRow, r.LowerRightColumn });
            Assert.Equal("C2:D5", r.ConvertRangeLocationToStandardExcel());
            RangeLocation none = "A1:B2".GetRangeLocation();
            // A1 text is not parsed as R1C1; all four fields are expected to sum to zero.
            Assert.Equal(0, none.LowerRightRow + none.LowerRightColumn + none.UpperLeftRow + none.UpperLeftColumn);
            Assert.Null(((string)null).GetRangeLocation());

            CellLocation c = "R3C7".GetCellLocation();
            Assert.Equal(2, c.Row);
            Assert.Equal(6, c.Column);
            // R1C1 gives row 0, and the unparsable "x" and null must also give 0 rather than
            // throw.
            Assert.Equal(0, "R1C1".GetCellLocation().Row + "x".GetCellLocation().Column + ((string)null).GetCellLocation().Row);
        }

        [Fact]
        public void BordersOnCellsAndRanges()
        {
            Worksheet ws = NewSheet();
            // Only the sides OR-ed into the flags get the line, so the bottom stays None.
            Cell cell = ws.Cells[0, 0].SurroundWithBorder(BorderSide.Top | BorderSide.Left, CellBorderType.Thin, Color.Red);
            Style s = cell.GetStyle();
            Assert.Equal(CellBorderType.Thin, s.Borders[BorderType.TopBorder].LineStyle);
            Assert.Equal(Color.Red, s.Borders[BorderType.LeftBorder].Color);
            Assert.Equal(CellBorderType.None, s.Borders[BorderType.BottomBorder].LineStyle);

            ws.Cells[5, 5].SurroundWithBorder(BorderSide.All, CellBorderType.Dotted, Color.Blue);
            Assert.Equal(CellBorderType.Dotted, ws.Cells[5, 5].GetStyle().Borders[BorderType.RightBorder].LineStyle);

            // Rows and columns 2 to 4; the default border is expected to be a Medium outline,
            // leaving the centre cell and inner edges bare.
            Range r = ws.Cells.CreateRange(2, 2, 3, 3).AddBorder();
            Assert.Equal(CellBorderType.Medium, ws.Cells[2, 2].GetStyle().Borders[BorderType.TopBorder].LineStyle);
            Assert.Equal(CellBorderType.Medium, ws.Cells[4, 4].GetStyle().Borders[BorderType.RightBorder].LineStyle);
            Assert.Equal(CellBorderType.None, ws.Cells[3, 3].GetStyle().Borders[BorderType.TopBorder].LineStyle);
            Assert.Equal(CellBorderType.None, ws.Cells[2, 3].GetStyle().Borders[BorderType.LeftBorder].LineStyle);

            // A zero row count and a negative column count still yield a range whose counts
            // multiply to one, at row 8, column 1.
            Range small = ws.AddBorder(8, 1, 0, -2, CellBorderType.Thick, BorderSide.Bottom, Color.Black);
            Assert.Equal(1, small.RowCount * small.ColumnCount);
            Assert.Equal(CellBorderType.Thick, ws.Cells[8, 1].GetStyle().Borders[BorderType.BottomBorder].LineStyle);
        }

        [Fact]
        public void CellAndRangeStyleHelpers()
        {
            Worksheet ws = NewSheet();
            Cell c = ws.Cells[0, 0].SetValue("x").SetColorStyle(Color.Yellow);
            Assert.Equal(BackgroundType.Solid, c.GetStyle().Pattern);
            Assert.Equal(Color.Yellow, c.GetStyle().ForegroundColor);
            Assert.Equal(Color.Black, c.GetStyle().Font.Color);
            Assert.Equal(BackgroundType.None, c.RemoveColorStyle().GetStyle().Pattern);
            // Changing the horizontal alignment is expected to set vertical centring too.
            Assert.Equal(TextAlignmentType.Center, c.SetAlignmentStyle(TextAlignmentType.Right).GetStyle().VerticalAlignment);
            Assert.Equal("0.00", c.SetCustomFormat("0.00").GetStyle().Custom);
            Assert.True(c.SetReadOnly().SetTextWrapping(true).GetStyle().IsLocked);

            // Rows 2–3, columns 0–2; (3,2) is the lower right corner. Merging the same range again
            // must not add a second merge.
            Range merged = ws.Cells.CreateRange(2, 0, 2, 3).MergeAndCenter(TextAlignmentType.Center);
            Assert.Single(ws.Cells.MergedCells);
            Assert.Equal(TextAlignmentType.Center, ws.Cells[3, 2].GetStyle().HorizontalAlignment);
            merged.MergeAndCenter(TextAlignmentType.Left);
            Assert.Single(ws.Cells.MergedCells);

            ws.Cells.CreateRange(5, 0, 1, 2).SetOtherStyle(true, false);
            Assert.Equal(2, ws.Cells.MergedCells.Count);
            Assert.True(ws.Cells[5, 1].GetStyle().Font.IsBold);

            // A range's SetValue writes only its first cell, and the number is read back as the
            // double 5.0.
            Range colored = ws.Cells.CreateRange(7, 0, 1, 2).SetColorStyle(Color.White, Color.Green).SetValue(5);
            Assert.Equal(Color.Green, ws.Cells[7, 1].GetStyle().ForegroundColor);
            Assert.Equal(5.0, ws.Cells[7, 0].Value);
            Assert.Null(ws.Cells[7, 1].Value);
            Assert.True(colored.SetReadOnly().GetCells().All(x => x.GetStyle().IsLocked));
            Assert.Equal(BackgroundType.None, colored.RemoveColorStyle().GetCells()[1].GetStyle().Pattern);
        }

        [Fact]
        public void FormulasInBothNotations()
        {
            Worksheet ws = NewSheet();
            // At B2, R1C1 is absolute ($A$1), RC[-1] is the cell to the left (A2), and R[1]C is
            // the cell below (B3).
            Cell c = ws.Cells[1, 1].SetFormula("=R1C1+RC[-1]*ROUND(R[1]C,0)", true);
            Assert.Equal("=$A$1+A2*ROUND(B3,0)", c.Formula);
            Assert.Equal("=R1C1+RC[-1]*ROUND(R[1]C,0)", c.R1C1Formula);
            ws.Cells[0, 0].SetFormula("=SUM(A2:A3)", false);
            // From A1, the cells A2 and A3 are one and two rows down.
            Assert.Equal("=SUM(R[1]C:R[2]C)", ws.Cells[0, 0].R1C1Formula);
            ws.Cells.CreateRange(4, 2, 1, 1).SetFormula("=RC[-2]", true);
            Assert.Equal("=A5", ws.Cells[4, 2].Formula);
        }

        [Fact]
        public void CreateDataTableReadsHeadersUntilTheFirstGap()
        {
            Worksheet ws = NewSheet();
            ws.Cells[0, 0].PutValue("Name");
            ws.Cells[0, 1].PutValue("Size");
            ws.Cells[0, 3].PutValue("Lost");
            ws.Cells[1, 0].PutValue("a");
            ws.Cells[1, 1].PutValue(3);
            ws.Cells[2, 0].PutValue("b");
            // Headers are read until the first empty cell in row 0, so "Lost" in column 3 is
            // dropped. Of the 3 rows, one is headers, leaving 2 data rows; 3 comes back as the
            // string "3", and an empty cell as DBNull.
            DataTable dt = ws.CreateDataTable(new DataTable(), 0, 0, 3, true);
            Assert.Equal(new[] { "Name", "Size" }, dt.Columns.Cast<DataColumn>().Select(x => x.ColumnName));
            Assert.Equal(2, dt.Rows.Count);
            Assert.Equal("3", dt.Rows[0]["Size"]);
            Assert.Equal(DBNull.Value, dt.Rows[1]["Size"]);

            // Without headers, the second column is expected to be named VAR1; rows 1 and 2 are
            // read.
            DataTable plain = ws.CreateDataTable(new DataTable(), 1, 0, 2, false);
            Assert.Equal("VAR1", plain.Columns[1].ColumnName);
            Assert.Equal("b", plain.Rows[1][0]);

            ws.Cells[5, 1].PutValue("K");
            ws.Cells[5, 2].PutValue("K");
            ws.Cells[5, 3].PutValue("V");
            ws.Cells[6, 3].PutValue("v");
            // The duplicate header "K" must not collapse two columns into one.
            DataTable block = ws.CreateDataTable(new DataTable(), 5, 1, 2, true);
            Assert.Equal(3, block.Columns.Count);
            Assert.Equal("v", block.Rows[0]["V"]);
        }

        [Fact]
        public void WorksheetHelpers()
        {
            var wb = new Workbook();
            wb.Worksheets.Add("Data");
            Assert.True(wb.Exists("Data"));
            // The name match is case-sensitive.
            Assert.False(wb.Exists("data"));
            Worksheet ws = wb.Worksheets["Data"].SetRowHeight(2, 30).SetColumnWidth(1, 20);
            Assert.Equal(30, ws.Cells.GetRowHeight(2));
            Assert.Equal(20, ws.Cells.GetColumnWidth(1));
            ws.SetAutoFitAllColumns();
            // Every column in the collection is expected to get ShrinkToFit.
            Assert.All(ws.Cells.Columns, c => Assert.True(c.Style.ShrinkToFit));
            ws.Cells.Columns[3].SetWrapText(true);
            Assert.True(ws.Cells.Columns[3].Style.IsTextWrapped);
        }
    }
}
