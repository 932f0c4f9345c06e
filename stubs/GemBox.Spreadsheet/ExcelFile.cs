// Stand-in for the GemBox.Spreadsheet library, which can't be had here. Workbooks are kept in memory;
// SaveCsv writes CSV and SaveXls hands the workbook on to NPOI.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.IO;
using System.Text;
using NPOI.HSSF.UserModel;
using NPOI.HSSF.Util;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace GemBox.Spreadsheet
{
    /// <summary>
    /// A workbook: its worksheets, saved as an Excel 97-2003 file (SaveXls) or as CSV (SaveCsv).
    /// </summary>
    public class ExcelFile
    {
        private readonly ExcelWorksheetCollection m_Worksheets = new ExcelWorksheetCollection();

        public ExcelWorksheetCollection Worksheets
        {
            get { return m_Worksheets; }
        }

        /// <summary>
        /// Writes the workbook to fileName as an .xls file (through NPOI's HSSFWorkbook), one sheet per
        /// worksheet. Numbers are written as numbers, dates as dates, text as text; bold weight and font
        /// colour go with the cells that set them. Sheet names are cut to what Excel allows.
        /// </summary>
        public void SaveXls(string fileName)
        {
            HSSFWorkbook workbook = new HSSFWorkbook();
            Dictionary<string, ICellStyle> styles = new Dictionary<string, ICellStyle>();

            for (int i = 0; i < m_Worksheets.Count; i++)
            {
                ExcelWorksheet worksheet = m_Worksheets[i];
                ISheet sheet = workbook.CreateSheet(WorkbookUtil.CreateSafeSheetName(worksheet.Name));
                foreach (KeyValuePair<int, SortedDictionary<int, ExcelCell>> row in worksheet.Cells.Rows)
                {
                    IRow sheetRow = sheet.CreateRow(row.Key);
                    foreach (KeyValuePair<int, ExcelCell> cell in row.Value)
                    {
                        WriteXlsCell(workbook, styles, sheetRow.CreateCell(cell.Key), cell.Value);
                    }
                }
            }

            using (FileStream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write))
            {
                workbook.Write(stream);
            }
        }

        /// <summary>
        /// Writes the first worksheet to fileName as CSV: one line per row from row 0 to the last row
        /// that holds a cell, each line with as many fields as the widest row. Values are written as
        /// the current culture shows them; a field holding the separator, a quote or a line break is
        /// put in quotes, quotes doubled.
        /// </summary>
        public void SaveCsv(string fileName, char separator)
        {
            using (StreamWriter writer = new StreamWriter(fileName, false, new UTF8Encoding(false)))
            {
                if (m_Worksheets.Count == 0) return;

                SortedDictionary<int, SortedDictionary<int, ExcelCell>> rows = m_Worksheets[0].Cells.Rows;
                int lastRow = -1;
                int lastColumn = -1;
                foreach (KeyValuePair<int, SortedDictionary<int, ExcelCell>> row in rows)
                {
                    lastRow = row.Key;
                    foreach (int column in row.Value.Keys) lastColumn = Math.Max(lastColumn, column);
                }

                for (int r = 0; r <= lastRow; r++)
                {
                    SortedDictionary<int, ExcelCell> cells;
                    rows.TryGetValue(r, out cells);
                    StringBuilder line = new StringBuilder();
                    for (int c = 0; c <= lastColumn; c++)
                    {
                        if (c > 0) line.Append(separator);
                        ExcelCell cell;
                        if (cells != null && cells.TryGetValue(c, out cell))
                        {
                            line.Append(CsvField(cell.Value, separator));
                        }
                    }
                    writer.Write(line.ToString());
                    writer.Write("\r\n");
                }
            }
        }

        private static string CsvField(object value, char separator)
        {
            if (value == null) return "";
            string text = Convert.ToString(value, CultureInfo.CurrentCulture);
            if (text.IndexOf(separator) >= 0 || text.IndexOf('"') >= 0 || text.IndexOf('\r') >= 0 || text.IndexOf('\n') >= 0)
            {
                return "\"" + text.Replace("\"", "\"\"") + "\"";
            }
            return text;
        }

        private static void WriteXlsCell(HSSFWorkbook workbook, Dictionary<string, ICellStyle> styles, ICell sheetCell, ExcelCell cell)
        {
            object value = cell.Value;
            bool isDate = false;
            if (value == null)
            {
                // an empty cell, kept for its style
            }
            else if (value is string)
            {
                sheetCell.SetCellValue((string)value);
            }
            else if (value is DateTime)
            {
                sheetCell.SetCellValue((DateTime)value);
                isDate = true;
            }
            else if (value is bool)
            {
                sheetCell.SetCellValue((bool)value);
            }
            else if (value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint
                || value is long || value is ulong || value is float || value is double || value is decimal)
            {
                sheetCell.SetCellValue(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            }
            else
            {
                sheetCell.SetCellValue(Convert.ToString(value, CultureInfo.CurrentCulture));
            }

            int weight = ExcelFont.NormalWeight;
            Color color = Color.Black;
            if (cell.HasStyle)
            {
                weight = cell.Style.Font.Weight;
                color = cell.Style.Font.Color;
            }
            bool plainFont = weight == ExcelFont.NormalWeight && color.ToArgb() == Color.Black.ToArgb();
            if (plainFont && !isDate) return;

            // One NPOI style per kind of cell: an .xls file holds only a few thousand styles.
            string key = weight + "|" + color.ToArgb() + "|" + isDate;
            ICellStyle style;
            if (!styles.TryGetValue(key, out style))
            {
                style = workbook.CreateCellStyle();
                if (isDate)
                {
                    style.DataFormat = HSSFDataFormat.GetBuiltinFormat("m/d/yy h:mm");
                }
                if (!plainFont)
                {
                    IFont font = workbook.CreateFont();
                    font.Boldweight = (short)weight;
                    HSSFColor similar = workbook.GetCustomPalette().FindSimilarColor(color.R, color.G, color.B);
                    if (similar != null) font.Color = similar.Indexed;
                    style.SetFont(font);
                }
                styles.Add(key, style);
            }
            sheetCell.CellStyle = style;
        }
    }
}
