// Stand-in for Aspose.Cells (not served here): reading and writing .xls and .xlsx files, and
// evaluating formulas, handed on to NPOI. Values, formulas, cell styles, rich-text runs, merges,
// widths, heights, hidden rows and columns, hyperlinks, named ranges, pictures, tab colour, freeze
// panes, page setup and page breaks go to the file and come back; charts and header or footer
// pictures stay in the model only.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using NPOI.XSSF.UserModel;
using NBorder = NPOI.SS.UserModel.BorderStyle;

namespace Aspose.Cells
{
    internal static class NpoiFile
    {
        private static bool IsXlsx(string file)
        {
            return Path.GetExtension(file).Equals(".xlsx", StringComparison.OrdinalIgnoreCase);
        }

        internal static void Write(Workbook wb, string file)
        {
            IWorkbook nb = new Builder(wb, IsXlsx(file)).Workbook;
            using (var fs = new FileStream(file, FileMode.Create, FileAccess.Write))
            {
                nb.Write(fs);
            }
        }

        internal static void Read(Workbook wb, string file)
        {
            IWorkbook nb;
            using (var fs = new FileStream(file, FileMode.Open, FileAccess.Read))
            {
                // The format is chosen by extension alone: .xlsx is opened as .xlsx and any other
                // file as binary .xls, whereas Aspose.Cells detects the format from the file's
                // content.
                nb = IsXlsx(file) ? (IWorkbook)new XSSFWorkbook(fs) : new HSSFWorkbook(fs);
            }
            new Reader(wb, nb).Run();
        }

        /// <summary>Evaluates the formulas in an .xlsx copy of the workbook and keeps the results.</summary>
        internal static void Calculate(Workbook wb)
        {
            // The formulas are evaluated by NPOI on a fresh .xlsx copy built for each call, not by
            // Aspose.Cells' own engine, so which functions give a result is whatever NPOI's
            // evaluator supports.
            var builder = new Builder(wb, true);
            IFormulaEvaluator ev = builder.Workbook.GetCreationHelper().CreateFormulaEvaluator();
            foreach (Worksheet ws in wb.Worksheets)
            {
                ISheet sheet = builder.Workbook.GetSheet(ws.Name);
                foreach (Cell c in ws.Cells.All.Where(x => x.Formula != null))
                {
                    object result = null;
                    try
                    {
                        CellValue v = ev.Evaluate(sheet.GetRow(c.Row).GetCell(c.Column));
                        result = v.CellType == CellType.Numeric ? v.NumberValue
                            : v.CellType == CellType.Boolean ? v.BooleanValue
                            : v.CellType == CellType.Error ? FormulaError.ForInt(v.ErrorValue).String
                            : (object)v.StringValue;
                    }
                    catch (Exception)
                    {
                        // A formula the evaluator cannot handle keeps no result.
                    }
                    c.SetResult(result);
                }
            }
        }

        private static Color ToColor(byte[] rgb)
        {
            return rgb == null ? Color.Empty : Color.FromArgb(rgb[rgb.Length - 3], rgb[rgb.Length - 2], rgb[rgb.Length - 1]);
        }

        private sealed class Builder
        {
            private readonly bool xlsx;
            private readonly Dictionary<string, ICellStyle> styles = new Dictionary<string, ICellStyle>();
            private readonly Dictionary<string, IFont> fonts = new Dictionary<string, IFont>();
            internal readonly IWorkbook Workbook;

            internal Builder(Workbook wb, bool xlsx)
            {
                this.xlsx = xlsx;
                Workbook = xlsx ? (IWorkbook)new XSSFWorkbook() : new HSSFWorkbook();
                foreach (Worksheet ws in wb.Worksheets)
                {
                    WriteSheet(ws, Workbook.CreateSheet(ws.Name));
                }
                foreach (Range r in wb.Names)
                {
                    IName name = Workbook.CreateName();
                    name.NameName = r.Name;
                    name.RefersToFormula = "'" + r.Worksheet.Name + "'!" + new CellRangeAddress(r.FirstRow, r.FirstRow + r.RowCount - 1, r.FirstColumn, r.FirstColumn + r.ColumnCount - 1).FormatAsString(null, true);
                }
            }

            private IRow GetRow(ISheet sheet, int row)
            {
                return sheet.GetRow(row) ?? sheet.CreateRow(row);
            }

            private void WriteSheet(Worksheet ws, ISheet sheet)
            {
                int index = Workbook.GetSheetIndex(sheet);
                ICreationHelper helper = Workbook.GetCreationHelper();
                foreach (Cell c in ws.Cells.All)
                {
                    ICell cell = GetRow(sheet, c.Row).CreateCell(c.Column);
                    cell.CellStyle = CellStyle(c.style, c.Value is DateTime);
                    if (c.Formula != null)
                    {
                        cell.SetCellFormula(c.Formula.Substring(1));
                    }
                    else if (c.Value is double)
                    {
                        cell.SetCellValue((double)c.Value);
                    }
                    else if (c.Value is bool)
                    {
                        cell.SetCellValue((bool)c.Value);
                    }
                    else if (c.Value is DateTime)
                    {
                        cell.SetCellValue((DateTime)c.Value);
                    }
                    else if (c.Value != null)
                    {
                        string text = c.Value.ToString();
                        IRichTextString rich = helper.CreateRichTextString(text);
                        foreach (Characters run in c.runs.Where(r => r.StartIndex < text.Length))
                        {
                            rich.ApplyFont(run.StartIndex, Math.Min(text.Length, run.StartIndex + run.Length), Font(run.Font));
                        }
                        cell.SetCellValue(rich);
                    }
                }
                // Only the formula text goes to the file, not any result held in the model, so
                // this flag makes Excel recompute on opening; Aspose.Cells saves the values it
                // holds for formulas.
                sheet.ForceFormulaRecalculation = true;

                foreach (CellArea a in ws.Cells.MergedCells.Where(a => a.EndRow > a.StartRow || a.EndColumn > a.StartColumn))
                {
                    sheet.AddMergedRegion(new CellRangeAddress(a.StartRow, a.EndRow, a.StartColumn, a.EndColumn));
                }
                foreach (Row r in ws.Cells.Rows)
                {
                    IRow row = GetRow(sheet, r.Index);
                    row.HeightInPoints = (float)r.Height;
                    row.ZeroHeight = r.IsHidden;
                }
                foreach (Column c in ws.Cells.Columns)
                {
                    sheet.SetColumnWidth(c.Index, (int)Math.Round(Math.Min(c.Width, 255) * 256));
                    sheet.SetColumnHidden(c.Index, c.IsHidden);
                }
                foreach (Hyperlink h in ws.Hyperlinks)
                {
                    bool url = Uri.IsWellFormedUriString(h.Address, UriKind.Absolute);
                    IHyperlink link = helper.CreateHyperlink(url ? HyperlinkType.Url : HyperlinkType.File);
                    link.Address = h.Address;
                    ICell cell = GetRow(sheet, h.Area.StartRow).GetCell(h.Area.StartColumn) ?? GetRow(sheet, h.Area.StartRow).CreateCell(h.Area.StartColumn);
                    cell.Hyperlink = link;
                }
                if (ws.Pictures.Count > 0)
                {
                    IDrawing drawing = sheet.CreateDrawingPatriarch();
                    foreach (Drawing.Picture p in ws.Pictures)
                    {
                        // Only a JPEG is recognised by its first two bytes; any other data is
                        // registered as PNG, whereas Aspose.Cells accepts further image formats.
                        bool jpeg = p.Data.Length > 1 && p.Data[0] == 0xFF && p.Data[1] == 0xD8;
                        int picture = Workbook.AddPicture(p.Data, jpeg ? PictureType.JPEG : PictureType.PNG);
                        IClientAnchor anchor = helper.CreateClientAnchor();
                        anchor.Row1 = p.UpperLeftRow;
                        anchor.Col1 = p.UpperLeftColumn;
                        // The anchor spans the one cell at the picture's corner, so NPOI stretches
                        // the picture to that cell; Aspose.Cells places a picture at its own size.
                        anchor.Row2 = p.UpperLeftRow + 1;
                        anchor.Col2 = p.UpperLeftColumn + 1;
                        anchor.AnchorType = p.Placement == Drawing.PlacementType.MoveAndSize ? AnchorType.MoveAndResize : AnchorType.MoveDontResize;
                        drawing.CreatePicture(anchor, picture);
                    }
                }
                if (ws.TabColor != Color.Empty)
                {
                    if (xlsx)
                        ((XSSFSheet)sheet).TabColor = new XSSFColor(new[] { ws.TabColor.R, ws.TabColor.G, ws.TabColor.B });
                    else
                        ((HSSFSheet)sheet).TabColorIndex = Index(ws.TabColor);
                }
                if (ws.Freeze != null)
                {
                    sheet.CreateFreezePane(ws.Freeze[3], ws.Freeze[2], ws.Freeze[1], ws.Freeze[0]);
                }

                PageSetup ps = ws.PageSetup;
                IPrintSetup print = sheet.PrintSetup;
                print.Landscape = ps.Orientation == PageOrientationType.Landscape;
                if (ps.PaperSize != 0)
                {
                    print.PaperSize = (short)ps.PaperSize;
                }
                print.Scale = (short)ps.Zoom;
                // Set either way: a new .xls sheet starts with fit-to-page on.
                sheet.FitToPage = (ps.FitToPagesTall > 0 || ps.FitToPagesWide > 0) && !ps.IsPercentScale;
                if (ps.FitToPagesTall > 0 || ps.FitToPagesWide > 0)
                {
                    print.FitHeight = (short)ps.FitToPagesTall;
                    print.FitWidth = (short)ps.FitToPagesWide;
                }
                sheet.SetMargin(MarginType.TopMargin, ps.TopMarginInch);
                sheet.SetMargin(MarginType.BottomMargin, ps.BottomMarginInch);
                sheet.SetMargin(MarginType.LeftMargin, ps.LeftMarginInch);
                sheet.SetMargin(MarginType.RightMargin, ps.RightMarginInch);
                sheet.SetMargin(MarginType.HeaderMargin, ps.HeaderMarginInch);
                sheet.SetMargin(MarginType.FooterMargin, ps.FooterMarginInch);
                if (!string.IsNullOrEmpty(ps.PrintArea))
                {
                    Workbook.SetPrintArea(index, ps.PrintArea);
                }
                if (!string.IsNullOrEmpty(ps.PrintTitleRows))
                {
                    sheet.RepeatingRows = CellRangeAddress.ValueOf(ps.PrintTitleRows);
                }
                if (!string.IsNullOrEmpty(ps.PrintTitleColumns))
                {
                    sheet.RepeatingColumns = CellRangeAddress.ValueOf(ps.PrintTitleColumns);
                }
                sheet.Header.Left = ps.Headers[0] ?? "";
                sheet.Header.Center = ps.Headers[1] ?? "";
                sheet.Header.Right = ps.Headers[2] ?? "";
                sheet.Footer.Left = ps.Footers[0] ?? "";
                sheet.Footer.Center = ps.Footers[1] ?? "";
                sheet.Footer.Right = ps.Footers[2] ?? "";
                foreach (HPageBreak b in ws.HPageBreaks)
                {
                    sheet.SetRowBreak(b.Row);
                }
                foreach (VPageBreak b in ws.VPageBreaks)
                {
                    sheet.SetColumnBreak(b.Column);
                }
            }

            /// <summary>The palette index of an .xls colour, added to the palette when missing.</summary>
            private short Index(Color c)
            {
                HSSFPalette palette = ((HSSFWorkbook)Workbook).GetCustomPalette();
                NPOI.HSSF.Util.HSSFColor found = palette.FindColor(c.R, c.G, c.B);
                if (found == null)
                {
                    try
                    {
                        found = palette.AddColor(c.R, c.G, c.B);
                    }
                    catch (Exception)
                    {
                        found = palette.FindSimilarColor(c.R, c.G, c.B);
                    }
                }
                return found.Indexed;
            }

            private XSSFColor XColor(Color c)
            {
                return new XSSFColor(new[] { c.R, c.G, c.B });
            }

            private IFont Font(Font f)
            {
                IFont font;
                if (!fonts.TryGetValue(f.Key, out font))
                {
                    fonts[f.Key] = font = Workbook.CreateFont();
                    font.FontName = f.Name;
                    font.FontHeightInPoints = f.Size;
                    font.IsBold = f.IsBold;
                    font.IsItalic = f.IsItalic;
                    font.Underline = f.Underline == FontUnderlineType.Accounting ? NPOI.SS.UserModel.FontUnderlineType.SingleAccounting
                        : (NPOI.SS.UserModel.FontUnderlineType)Enum.Parse(typeof(NPOI.SS.UserModel.FontUnderlineType), f.Underline.ToString());
                    if (f.Color != Color.Empty)
                    {
                        if (xlsx)
                            ((XSSFFont)font).SetColor(XColor(f.Color));
                        else
                            font.Color = Index(f.Color);
                    }
                }
                return font;
            }

            private ICellStyle CellStyle(Style s, bool date)
            {
                string key = s.Key + date;
                ICellStyle cs;
                if (styles.TryGetValue(key, out cs))
                {
                    return cs;
                }
                styles[key] = cs = Workbook.CreateCellStyle();
                cs.SetFont(Font(s.Font));
                if (s.Pattern == BackgroundType.Solid)
                {
                    cs.FillPattern = FillPattern.SolidForeground;
                    if (xlsx)
                        ((XSSFCellStyle)cs).SetFillForegroundColor(XColor(s.ForegroundColor));
                    else
                        cs.FillForegroundColor = Index(s.ForegroundColor);
                }
                string format = string.IsNullOrEmpty(s.Custom) && date ? "yyyy-mm-dd" : s.Custom;
                if (!string.IsNullOrEmpty(format))
                {
                    cs.DataFormat = Workbook.CreateDataFormat().GetFormat(format);
                }
                cs.Rotation = (short)s.RotationAngle;
                cs.WrapText = s.IsTextWrapped;
                cs.ShrinkToFit = s.ShrinkToFit;
                cs.IsLocked = s.IsLocked;
                cs.Alignment = s.HorizontalAlignment == TextAlignmentType.CenterAcrossSelection ? HorizontalAlignment.CenterSelection
                    : (HorizontalAlignment)Enum.Parse(typeof(HorizontalAlignment), s.HorizontalAlignment == TextAlignmentType.Top || s.HorizontalAlignment == TextAlignmentType.Bottom ? "General" : s.HorizontalAlignment.ToString());
                cs.VerticalAlignment = s.VerticalAlignment == TextAlignmentType.Top ? VerticalAlignment.Top
                    : s.VerticalAlignment == TextAlignmentType.Center ? VerticalAlignment.Center
                    : s.VerticalAlignment == TextAlignmentType.Justify ? VerticalAlignment.Justify
                    : s.VerticalAlignment == TextAlignmentType.Distributed ? VerticalAlignment.Distributed : VerticalAlignment.Bottom;
                cs.BorderTop = Line(s.Borders[BorderType.TopBorder]);
                cs.BorderBottom = Line(s.Borders[BorderType.BottomBorder]);
                cs.BorderLeft = Line(s.Borders[BorderType.LeftBorder]);
                cs.BorderRight = Line(s.Borders[BorderType.RightBorder]);
                Color top = s.Borders[BorderType.TopBorder].Color, bottom = s.Borders[BorderType.BottomBorder].Color;
                Color left = s.Borders[BorderType.LeftBorder].Color, right = s.Borders[BorderType.RightBorder].Color;
                if (xlsx)
                {
                    var x = (XSSFCellStyle)cs;
                    if (top != Color.Empty) x.SetTopBorderColor(XColor(top));
                    if (bottom != Color.Empty) x.SetBottomBorderColor(XColor(bottom));
                    if (left != Color.Empty) x.SetLeftBorderColor(XColor(left));
                    if (right != Color.Empty) x.SetRightBorderColor(XColor(right));
                }
                else
                {
                    if (top != Color.Empty) cs.TopBorderColor = Index(top);
                    if (bottom != Color.Empty) cs.BottomBorderColor = Index(bottom);
                    if (left != Color.Empty) cs.LeftBorderColor = Index(left);
                    if (right != Color.Empty) cs.RightBorderColor = Index(right);
                }
                return cs;
            }

            private static NBorder Line(Border b)
            {
                return (NBorder)Enum.Parse(typeof(NBorder), b.LineStyle.ToString());
            }
        }

        private sealed class Reader
        {
            private readonly Workbook wb;
            private readonly IWorkbook nb;
            private readonly bool xlsx;

            internal Reader(Workbook wb, IWorkbook nb)
            {
                this.wb = wb;
                this.nb = nb;
                xlsx = nb is XSSFWorkbook;
            }

            private Color ColorOf(short index)
            {
                if (index == 64 || index == short.MaxValue)
                {
                    return Color.Empty;
                }
                NPOI.HSSF.Util.HSSFColor c = ((HSSFWorkbook)nb).GetCustomPalette().GetColor(index);
                return c == null ? Color.Empty : ToColor(c.GetTriplet());
            }

            private static Color ColorOf(XSSFColor c)
            {
                return c == null ? Color.Empty : ToColor(c.RGB);
            }

            private Font FontOf(IFont f)
            {
                var font = new Font { Name = f.FontName, Size = (int)f.FontHeightInPoints, IsBold = f.IsBold, IsItalic = f.IsItalic };
                font.Underline = f.Underline == NPOI.SS.UserModel.FontUnderlineType.SingleAccounting ? FontUnderlineType.Accounting
                    : (FontUnderlineType)Enum.Parse(typeof(FontUnderlineType), f.Underline.ToString());
                font.Color = xlsx ? ColorOf(((XSSFFont)f).GetXSSFColor()) : ColorOf(f.Color);
                return font;
            }

            private Style StyleOf(ICellStyle cs)
            {
                var s = new Style { Font = FontOf(cs.GetFont(nb)) };
                if (cs.FillPattern == FillPattern.SolidForeground)
                {
                    s.Pattern = BackgroundType.Solid;
                    s.ForegroundColor = xlsx ? ColorOf(((XSSFCellStyle)cs).FillForegroundXSSFColor) : ColorOf(cs.FillForegroundColor);
                }
                s.Custom = cs.DataFormat == 0 ? string.Empty : cs.GetDataFormatString();
                s.RotationAngle = cs.Rotation;
                s.IsTextWrapped = cs.WrapText;
                s.ShrinkToFit = cs.ShrinkToFit;
                s.IsLocked = cs.IsLocked;
                s.HorizontalAlignment = cs.Alignment == HorizontalAlignment.CenterSelection ? TextAlignmentType.CenterAcrossSelection
                    : (TextAlignmentType)Enum.Parse(typeof(TextAlignmentType), cs.Alignment.ToString());
                s.VerticalAlignment = (TextAlignmentType)Enum.Parse(typeof(TextAlignmentType), cs.VerticalAlignment.ToString());
                SetBorder(s, BorderType.TopBorder, cs.BorderTop, xlsx ? ColorOf(((XSSFCellStyle)cs).TopBorderXSSFColor) : ColorOf(cs.TopBorderColor));
                SetBorder(s, BorderType.BottomBorder, cs.BorderBottom, xlsx ? ColorOf(((XSSFCellStyle)cs).BottomBorderXSSFColor) : ColorOf(cs.BottomBorderColor));
                SetBorder(s, BorderType.LeftBorder, cs.BorderLeft, xlsx ? ColorOf(((XSSFCellStyle)cs).LeftBorderXSSFColor) : ColorOf(cs.LeftBorderColor));
                SetBorder(s, BorderType.RightBorder, cs.BorderRight, xlsx ? ColorOf(((XSSFCellStyle)cs).RightBorderXSSFColor) : ColorOf(cs.RightBorderColor));
                return s;
            }

            private static void SetBorder(Style s, BorderType type, NBorder line, Color color)
            {
                s.Borders[type].LineStyle = (CellBorderType)Enum.Parse(typeof(CellBorderType), line.ToString());
                s.Borders[type].Color = line == NBorder.None ? Color.Empty : color;
            }

            private static object ValueOf(ICell cell, CellType type)
            {
                switch (type)
                {
                    case CellType.Numeric:
                        return DateUtil.IsCellDateFormatted(cell) ? (object)cell.DateCellValue : cell.NumericCellValue;
                    case CellType.String:
                        return cell.StringCellValue;
                    case CellType.Boolean:
                        return cell.BooleanCellValue;
                    case CellType.Error:
                        return FormulaError.ForInt(cell.ErrorCellValue).String;
                    default:
                        return null;
                }
            }

            internal void Run()
            {
                for (int i = 0; i < nb.NumberOfSheets; i++)
                {
                    ReadSheet(nb.GetSheetAt(i), wb.Worksheets.Add(nb.GetSheetName(i)), i);
                }
                for (int i = 0; i < nb.NumberOfNames; i++)
                {
                    IName name = nb.GetNameAt(i);
                    if (name.NameName.Contains("Print_") || name.NameName.StartsWith("_xlnm") || name.IsFunctionName)
                    {
                        continue;
                    }
                    var area = new AreaReference(name.RefersToFormula, xlsx ? SpreadsheetVersion.EXCEL2007 : SpreadsheetVersion.EXCEL97);
                    Worksheet ws = wb.Worksheets[area.FirstCell.SheetName];
                    if (ws != null)
                    {
                        new Range(ws, area.FirstCell.Row, area.FirstCell.Col, area.LastCell.Row - area.FirstCell.Row + 1, area.LastCell.Col - area.FirstCell.Col + 1).Name = name.NameName;
                    }
                }
            }

            private void ReadSheet(ISheet sheet, Worksheet ws, int index)
            {
                int lastColumn = 0;
                for (int r = sheet.FirstRowNum; r <= sheet.LastRowNum; r++)
                {
                    IRow row = sheet.GetRow(r);
                    if (row == null)
                    {
                        continue;
                    }
                    if (row.ZeroHeight || Math.Abs(row.HeightInPoints - sheet.DefaultRowHeightInPoints) > 0.01)
                    {
                        ws.Cells.SetRowHeight(r, row.HeightInPoints);
                        ws.Cells.Rows[r].IsHidden = row.ZeroHeight;
                    }
                    foreach (ICell cell in row.Cells)
                    {
                        Cell c = ws.Cells[r, cell.ColumnIndex];
                        lastColumn = Math.Max(lastColumn, cell.ColumnIndex);
                        if (cell.CellType == CellType.Formula)
                        {
                            c.Formula = "=" + cell.CellFormula;
                            c.SetResult(ValueOf(cell, cell.CachedFormulaResultType));
                        }
                        else
                        {
                            c.PutValue(ValueOf(cell, cell.CellType));
                        }
                        c.style = StyleOf(cell.CellStyle);
                        if (cell.CellType == CellType.String)
                        {
                            ReadRuns(c, cell.RichStringCellValue);
                        }
                    }
                }
                for (int i = 0; i < sheet.NumMergedRegions; i++)
                {
                    CellRangeAddress a = sheet.GetMergedRegion(i);
                    ws.Cells.MergedCells.Add(new CellArea { StartRow = a.FirstRow, StartColumn = a.FirstColumn, EndRow = a.LastRow, EndColumn = a.LastColumn });
                }
                double defaultWidth = sheet.DefaultColumnWidth * 256;
                for (int c = 0; c <= Math.Max(lastColumn, 255); c++)
                {
                    if (sheet.IsColumnHidden(c) || Math.Abs(sheet.GetColumnWidth(c) - defaultWidth) > 1)
                    {
                        ws.Cells.SetColumnWidth(c, Math.Round(sheet.GetColumnWidth(c) / 256.0, 2));
                        ws.Cells.Columns[c].IsHidden = sheet.IsColumnHidden(c);
                    }
                }
                foreach (IHyperlink h in sheet.GetHyperlinkList())
                {
                    ws.Hyperlinks.Add(new Hyperlink(ws, new CellArea { StartRow = h.FirstRow, StartColumn = h.FirstColumn, EndRow = h.LastRow, EndColumn = h.LastColumn }, h.Address));
                }
                ReadPictures(sheet, ws);
                if (xlsx)
                    ws.TabColor = ColorOf(((XSSFSheet)sheet).TabColor);
                else if (!((HSSFSheet)sheet).IsAutoTabColor)
                    ws.TabColor = ColorOf(((HSSFSheet)sheet).TabColorIndex);
                PaneInformation pane = sheet.PaneInformation;
                if (pane != null && pane.IsFreezePane())
                {
                    ws.FreezePanes(pane.HorizontalSplitTopRow, pane.VerticalSplitLeftColumn, pane.HorizontalSplitPosition, pane.VerticalSplitPosition);
                }

                PageSetup ps = ws.PageSetup;
                IPrintSetup print = sheet.PrintSetup;
                ps.Orientation = print.Landscape ? PageOrientationType.Landscape : PageOrientationType.Portrait;
                ps.PaperSize = (PaperSizeType)print.PaperSize;
                ps.Zoom = print.Scale;
                ps.IsPercentScale = !sheet.FitToPage;
                ps.FitToPagesTall = sheet.FitToPage ? print.FitHeight : 0;
                ps.FitToPagesWide = sheet.FitToPage ? print.FitWidth : 0;
                ps.TopMarginInch = sheet.GetMargin(MarginType.TopMargin);
                ps.BottomMarginInch = sheet.GetMargin(MarginType.BottomMargin);
                ps.LeftMarginInch = sheet.GetMargin(MarginType.LeftMargin);
                ps.RightMarginInch = sheet.GetMargin(MarginType.RightMargin);
                ps.HeaderMarginInch = sheet.GetMargin(MarginType.HeaderMargin);
                ps.FooterMarginInch = sheet.GetMargin(MarginType.FooterMargin);
                string area = nb.GetPrintArea(index);
                ps.PrintArea = area == null ? null : area.Substring(area.LastIndexOf('!') + 1);
                if (sheet.RepeatingRows != null)
                {
                    ps.PrintTitleRows = "$" + (sheet.RepeatingRows.FirstRow + 1) + ":$" + (sheet.RepeatingRows.LastRow + 1);
                }
                if (sheet.RepeatingColumns != null)
                {
                    ps.PrintTitleColumns = "$" + CellsHelper.ColumnName(sheet.RepeatingColumns.FirstColumn) + ":$" + CellsHelper.ColumnName(sheet.RepeatingColumns.LastColumn);
                }
                ps.SetHeader(0, sheet.Header.Left);
                ps.SetHeader(1, sheet.Header.Center);
                ps.SetHeader(2, sheet.Header.Right);
                ps.SetFooter(0, sheet.Footer.Left);
                ps.SetFooter(1, sheet.Footer.Center);
                ps.SetFooter(2, sheet.Footer.Right);
                foreach (int b in sheet.RowBreaks)
                {
                    ws.HPageBreaks.Add(b, 0);
                }
                foreach (int b in sheet.ColumnBreaks)
                {
                    ws.VPageBreaks.Add(0, b);
                }
            }

            /// <summary>Runs with a font of their own; an .xls keeps the default font (0) between them.</summary>
            private void ReadRuns(Cell c, IRichTextString rich)
            {
                string text = rich.String;
                for (int i = 0; i < rich.NumFormattingRuns; i++)
                {
                    int start = rich.GetIndexOfFormattingRun(i);
                    int end = i + 1 < rich.NumFormattingRuns ? rich.GetIndexOfFormattingRun(i + 1) : text.Length;
                    IFont font = xlsx ? ((XSSFRichTextString)rich).GetFontOfFormattingRun(i)
                        : ((HSSFRichTextString)rich).GetFontOfFormattingRun(i) == 0 ? null : nb.GetFontAt(((HSSFRichTextString)rich).GetFontOfFormattingRun(i));
                    if (font != null && end > start)
                    {
                        c.runs.Add(new Characters(start, end - start, FontOf(font)));
                    }
                }
            }

            private void ReadPictures(ISheet sheet, Worksheet ws)
            {
                IEnumerable<IPicture> pictures = xlsx
                    ? (((XSSFSheet)sheet).GetDrawingPatriarch() == null ? new IPicture[0] : ((XSSFSheet)sheet).GetDrawingPatriarch().GetShapes().OfType<IPicture>())
                    : (sheet.DrawingPatriarch == null ? new IPicture[0] : ((HSSFPatriarch)sheet.DrawingPatriarch).Children.OfType<IPicture>());
                foreach (IPicture p in pictures)
                {
                    // Only the anchor's upper left cell is kept, so the picture's size in the file
                    // is lost here and the next write stretches it over one cell.
                    int i = ws.Pictures.Add(p.ClientAnchor.Row1, p.ClientAnchor.Col1, p.PictureData.Data);
                    ws.Pictures[i].Placement = p.ClientAnchor.AnchorType == AnchorType.MoveAndResize ? Drawing.PlacementType.MoveAndSize : Drawing.PlacementType.Move;
                }
            }
        }
    }
}
