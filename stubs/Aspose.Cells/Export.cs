// Stand-in for Aspose.Cells (not served here): no renderer is rebuilt. A PDF written here is a
// plain stand-in, each sheet's shown cell values set out row by row as text on pages by this
// file's own minimal PDF writer; an HTML file holds one table a sheet with the shown values.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using NPOI.SS.UserModel;

namespace Aspose.Cells
{
    internal static class Export
    {
        private const int PageWidth = 612, PageHeight = 792, Margin = 36, LineHeight = 12, ColumnWidth = 96;

        /// <summary>The text a cell shows: its value in its number format.</summary>
        internal static string Shown(Cell c)
        {
            object v = c.Value;
            string format = string.IsNullOrEmpty(c.style.Custom) ? "General" : c.style.Custom;
            if (v is bool)
            {
                return (bool)v ? "TRUE" : "FALSE";
            }
            if (v is DateTime)
            {
                return new DataFormatter().FormatRawCellContents(DateUtil.GetExcelDate((DateTime)v), -1, format == "General" ? "yyyy-mm-dd" : format);
            }
            if (v is double)
            {
                return new DataFormatter().FormatRawCellContents((double)v, format == "General" ? 0 : -1, format);
            }
            return v == null ? string.Empty : v.ToString();
        }

        private static IEnumerable<List<string>> Rows(Worksheet ws)
        {
            int maxColumn = ws.Cells.MaxDataColumn;
            var cells = ws.Cells.All.ToDictionary(c => Tuple.Create(c.Row, c.Column));
            for (int r = 0; r <= ws.Cells.MaxDataRow; r++)
            {
                Cell c;
                yield return Enumerable.Range(0, maxColumn + 1).Select(col => cells.TryGetValue(Tuple.Create(r, col), out c) ? Shown(c) : "").ToList();
            }
        }

        internal static void WriteHtml(Workbook wb, string file)
        {
            var sb = new StringBuilder("<!DOCTYPE html>\n<html>\n<head><meta charset=\"utf-8\"><title>")
                .Append(WebUtility.HtmlEncode(Path.GetFileNameWithoutExtension(file))).Append("</title></head>\n<body>\n");
            foreach (Worksheet ws in wb.Worksheets)
            {
                sb.Append("<h2>").Append(WebUtility.HtmlEncode(ws.Name)).Append("</h2>\n<table border=\"1\">\n");
                foreach (List<string> row in Rows(ws))
                {
                    sb.Append("<tr>").Append(string.Concat(row.Select(t => "<td>" + WebUtility.HtmlEncode(t) + "</td>"))).Append("</tr>\n");
                }
                sb.Append("</table>\n");
            }
            File.WriteAllText(file, sb.Append("</body>\n</html>\n").ToString(), Encoding.UTF8);
        }

        internal static void WritePdf(Workbook wb, string file)
        {
            var pages = new List<StringBuilder>();
            foreach (Worksheet ws in wb.Worksheets)
            {
                StringBuilder page = null;
                int y = 0;
                foreach (List<string> row in new[] { new List<string> { ws.Name } }.Concat(Rows(ws)))
                {
                    if (page == null || y < Margin)
                    {
                        pages.Add(page = new StringBuilder());
                        y = PageHeight - Margin;
                    }
                    for (int c = 0; c < row.Count; c++)
                    {
                        if (row[c].Length > 0)
                        {
                            // Each column gets a fixed 96-point slot whatever its width, so with
                            // the 36-point margin column 6 starts at 612, the page's right edge,
                            // and every later column falls outside the page; Aspose.Cells lays
                            // pages out from column widths and the page setup instead.
                            page.AppendFormat(CultureInfo.InvariantCulture, "BT /F1 9 Tf {0} {1} Td ({2}) Tj ET\n", Margin + c * ColumnWidth, y, PdfText(row[c]));
                        }
                    }
                    y -= LineHeight;
                }
            }

            var objects = new List<string>
            {
                "<< /Type /Catalog /Pages 2 0 R >>",
                "<< /Type /Pages /Kids [" + string.Join(" ", pages.Select((p, i) => (4 + 2 * i) + " 0 R")) + "] /Count " + pages.Count + " >>",
                "<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica /Encoding /WinAnsiEncoding >>"
            };
            for (int i = 0; i < pages.Count; i++)
            {
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 " + PageWidth + " " + PageHeight + "] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (5 + 2 * i) + " 0 R >>");
                string content = pages[i].ToString();
                objects.Add("<< /Length " + Latin1.GetByteCount(content) + " >>\nstream\n" + content + "endstream");
            }

            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new List<int>();
            for (int i = 0; i < objects.Count; i++)
            {
                offsets.Add(Latin1.GetByteCount(pdf.ToString()));
                pdf.Append(i + 1).Append(" 0 obj\n").Append(objects[i]).Append("\nendobj\n");
            }
            int xref = Latin1.GetByteCount(pdf.ToString());
            pdf.Append("xref\n0 ").Append(objects.Count + 1).Append("\n0000000000 65535 f \n");
            foreach (int offset in offsets)
            {
                pdf.Append(offset.ToString("0000000000")).Append(" 00000 n \n");
            }
            pdf.Append("trailer\n<< /Size ").Append(objects.Count + 1).Append(" /Root 1 0 R >>\nstartxref\n").Append(xref).Append("\n%%EOF\n");
            File.WriteAllBytes(file, Latin1.GetBytes(pdf.ToString()));
        }

        private static readonly Encoding Latin1 = Encoding.GetEncoding("ISO-8859-1");

        private static string PdfText(string text)
        {
            var sb = new StringBuilder();
            foreach (char ch in text.Replace("\r", "").Replace('\n', ' '))
            {
                // Characters past 255 become "?" because only the built-in Helvetica font is
                // referenced; Aspose.Cells embeds fonts and renders such text.
                sb.Append(ch > 255 ? "?" : ch == '(' || ch == ')' || ch == '\\' ? "\\" + ch : ch.ToString());
            }
            return sb.ToString();
        }
    }
}
