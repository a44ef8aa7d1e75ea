using System;
using System.Data;
using System.IO;
using System.Web;
using NPOI.SS.UserModel;
using NPOI.XSSF.UserModel;

public class GenericExcelExport
{
    /// <summary>
    /// Writes the table as an Excel 2007 workbook named fileName (.xlsx) into folder: the details
    /// lines on top, then the column headers, then the rows. colTypes holds one letter per column:
    /// 'V' text, 'I' whole number, 'D' number with the decimals after the comma of its size ("30,2").
    /// Column widths come from sizes and headerSizes. The workbook is then sent to the browser.
    /// </summary>
    public void ExportToExcel(string[] colTypes, string[] sizes, string[] headerSizes, DataTable table, string folder, string version, string fileName, string[] details, string[] last)
    {
        XSSFWorkbook book = new XSSFWorkbook();
        ISheet sheet = book.CreateSheet("Sheet1");
        IDataFormat format = book.CreateDataFormat();
        IFont bold = book.CreateFont();
        bold.Boldweight = (short)FontBoldWeight.Bold;
        ICellStyle headerStyle = book.CreateCellStyle();
        headerStyle.SetFont(bold);

        int r = 0;
        foreach (string line in details)
            sheet.CreateRow(r++).CreateCell(0).SetCellValue(line);
        r++;
        IRow header = sheet.CreateRow(r++);
        ICellStyle[] styles = new ICellStyle[table.Columns.Count];
        for (int c = 0; c < table.Columns.Count; c++)
        {
            ICell cell = header.CreateCell(c);
            cell.SetCellValue(table.Columns[c].ColumnName);
            cell.CellStyle = headerStyle;
            string[] size = sizes[c].Split(',');
            int width = Math.Max(int.Parse(size[0]), int.Parse(headerSizes[c]));
            sheet.SetColumnWidth(c, width * 256);
            styles[c] = book.CreateCellStyle();
            if (colTypes[c] == "I")
                styles[c].DataFormat = format.GetFormat("0");
            else if (colTypes[c] == "D")
                styles[c].DataFormat = format.GetFormat(size.Length > 1 ? "0." + new string('0', int.Parse(size[1])) : "0");
        }
        foreach (DataRow dr in table.Rows)
        {
            IRow row = sheet.CreateRow(r++);
            for (int c = 0; c < table.Columns.Count; c++)
            {
                ICell cell = row.CreateCell(c);
                cell.CellStyle = styles[c];
                decimal number;
                if (colTypes[c] != "V" && dr[c] != DBNull.Value && decimal.TryParse(dr[c].ToString(), System.Globalization.NumberStyles.Any, System.Globalization.CultureInfo.InvariantCulture, out number))
                    cell.SetCellValue((double)number);
                else
                    cell.SetCellValue(dr[c].ToString());
            }
        }

        string path = Path.Combine(folder, fileName + ".xlsx");
        using (FileStream file = new FileStream(path, FileMode.Create, FileAccess.Write))
            book.Write(file);

        HttpResponse response = HttpContext.Current.Response;
        response.Clear();
        response.ContentType = "application/vnd.openxmlformats-officedocument.spreadsheetml.sheet";
        response.AddHeader("Content-Disposition", "attachment; filename=" + fileName + ".xlsx");
        response.BinaryWrite(File.ReadAllBytes(path));
        response.Flush();
        response.SuppressContent = true;
        HttpContext.Current.ApplicationInstance.CompleteRequest();
    }
}
