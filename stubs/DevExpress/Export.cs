// Stand-in for the DevExpress grid exporter (DevExpress.Web.ASPxGridView.Export): writes the grid's
// rows, columns as shown, to the response as a PDF, XLS (through NPOI), RTF or CSV download.
using System;
using System.Data;
using System.IO;
using System.Text;
using System.Web;
using System.Web.UI;

namespace DevExpress.Web.ASPxGridView.Export
{
    public class ASPxGridViewExporter : Control
    {
        public string GridViewID { get; set; }

        DataView Rows()
        {
            // Every export here writes all columns of the returned view's table, headed by their
            // column names, with values as Convert.ToString or NPOI gives them, whereas DevExpress
            // exports the grid's visible columns under their captions with the grid's formatting.
            return ((ASPxGridView)(NamingContainer.FindControl(GridViewID) ?? Page.FindControl(GridViewID))).GetRows();
        }

        public void WriteCsvToResponse()
        {
            var text = new StringBuilder();
            var view = Rows();
            foreach (DataColumn c in view.Table.Columns) text.Append((c.Ordinal > 0 ? "," : "") + Csv(c.ColumnName));
            text.Append("\r\n");
            foreach (DataRowView row in view)
            {
                for (int i = 0; i < view.Table.Columns.Count; i++) text.Append((i > 0 ? "," : "") + Csv(Convert.ToString(row[i])));
                text.Append("\r\n");
            }
            Send(Encoding.UTF8.GetBytes(text.ToString()), "text/csv", "csv");
        }

        static string Csv(string value)
        {
            return value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }

        public void WriteXlsToResponse()
        {
            var view = Rows();
            var book = new NPOI.HSSF.UserModel.HSSFWorkbook();
            var sheet = book.CreateSheet(GridViewID);
            var header = sheet.CreateRow(0);
            foreach (DataColumn c in view.Table.Columns) header.CreateCell(c.Ordinal).SetCellValue(c.ColumnName);
            for (int r = 0; r < view.Count; r++)
            {
                var row = sheet.CreateRow(r + 1);
                for (int i = 0; i < view.Table.Columns.Count; i++)
                {
                    object value = view[r][i];
                    if (value is int || value is long || value is decimal || value is double) row.CreateCell(i).SetCellValue(Convert.ToDouble(value));
                    else row.CreateCell(i).SetCellValue(Convert.ToString(value));
                }
            }
            var stream = new MemoryStream();
            book.Write(stream);
            Send(stream.ToArray(), "application/vnd.ms-excel", "xls");
        }

        public void WriteRtfToResponse()
        {
            var view = Rows();
            var rtf = new StringBuilder("{\\rtf1\\ansi\\deff0{\\fonttbl{\\f0 Arial;}}\\fs18\r\n");
            var cells = new StringBuilder("\\trowd");
            for (int i = 1; i <= view.Table.Columns.Count; i++) cells.Append("\\cellx" + (i * 2400));
            rtf.Append(cells + "\r\n");
            foreach (DataColumn c in view.Table.Columns) rtf.Append("\\intbl\\b " + Rtf(c.ColumnName) + "\\b0\\cell ");
            rtf.Append("\\row\r\n");
            foreach (DataRowView row in view)
            {
                rtf.Append(cells);
                for (int i = 0; i < view.Table.Columns.Count; i++) rtf.Append("\\intbl " + Rtf(Convert.ToString(row[i])) + "\\cell ");
                rtf.Append("\\row\r\n");
            }
            rtf.Append("}");
            Send(Encoding.ASCII.GetBytes(rtf.ToString()), "application/rtf", "rtf");
        }

        static string Rtf(string value)
        {
            var text = new StringBuilder();
            foreach (char ch in value)
            {
                if (ch == '\\' || ch == '{' || ch == '}') text.Append('\\').Append(ch);
                else if (ch > 127) text.Append("\\u" + (short)ch + "?");
                else text.Append(ch);
            }
            return text.ToString();
        }

        /// <summary>A one-font (Helvetica) PDF: one line per row, columns at fixed tab stops.</summary>
        public void WritePdfToResponse()
        {
            var view = Rows();
            var lines = new System.Collections.Generic.List<string[]>();
            var head = new string[view.Table.Columns.Count];
            foreach (DataColumn c in view.Table.Columns) head[c.Ordinal] = c.ColumnName;
            lines.Add(head);
            foreach (DataRowView row in view)
            {
                var cells = new string[head.Length];
                for (int i = 0; i < cells.Length; i++) cells[i] = Convert.ToString(row[i]);
                lines.Add(cells);
            }
            var pages = new System.Collections.Generic.List<string>();
            for (int start = 0; start < lines.Count; start += 50)
            {
                var content = new StringBuilder("BT /F1 9 Tf\n");
                for (int l = start; l < Math.Min(lines.Count, start + 50); l++)
                    for (int i = 0; i < head.Length; i++)
                        content.Append("1 0 0 1 " + (40 + i * 170) + " " + (800 - (l - start) * 15) + " Tm (" + Pdf(lines[l][i]) + ") Tj\n");
                pages.Add(content.Append("ET").ToString());
            }
            var objects = new System.Collections.Generic.List<string>();
            objects.Add("<< /Type /Catalog /Pages 2 0 R >>");
            var kids = new StringBuilder();
            for (int p = 0; p < pages.Count; p++) kids.Append((4 + p * 2) + " 0 R ");
            objects.Add("<< /Type /Pages /Kids [" + kids + "] /Count " + pages.Count + " >>");
            objects.Add("<< /Type /Font /Subtype /Type1 /BaseFont /Helvetica >>");
            foreach (var content in pages)
            {
                objects.Add("<< /Type /Page /Parent 2 0 R /MediaBox [0 0 595 842] /Resources << /Font << /F1 3 0 R >> >> /Contents " + (objects.Count + 2) + " 0 R >>");
                objects.Add("<< /Length " + content.Length + " >>\nstream\n" + content + "\nendstream");
            }
            var pdf = new StringBuilder("%PDF-1.4\n");
            var offsets = new int[objects.Count];
            for (int i = 0; i < objects.Count; i++)
            {
                offsets[i] = pdf.Length;
                pdf.Append((i + 1) + " 0 obj\n" + objects[i] + "\nendobj\n");
            }
            int xref = pdf.Length;
            pdf.Append("xref\n0 " + (objects.Count + 1) + "\n0000000000 65535 f \n");
            foreach (int o in offsets) pdf.Append(o.ToString("0000000000") + " 00000 n \n");
            pdf.Append("trailer\n<< /Size " + (objects.Count + 1) + " /Root 1 0 R >>\nstartxref\n" + xref + "\n%%EOF");
            Send(Encoding.GetEncoding(28591).GetBytes(pdf.ToString()), "application/pdf", "pdf");
        }

        static string Pdf(string value)
        {
            var text = new StringBuilder();
            foreach (char ch in value) text.Append(ch == '(' || ch == ')' || ch == '\\' ? "\\" + ch : (ch > 255 ? "?" : ch.ToString()));
            return text.ToString();
        }

        void Send(byte[] body, string contentType, string extension)
        {
            var response = HttpContext.Current.Response;
            response.Clear();
            response.ContentType = contentType;
            response.AddHeader("Content-Disposition", "attachment; filename=" + GridViewID + "." + extension);
            response.BinaryWrite(body);
            response.End();
        }
    }
}
