// Stand-in for the GemBox.Spreadsheet library, which can't be had here. Workbooks are kept in memory;
// SaveCsv writes CSV and SaveXls hands the workbook on to NPOI.
using System;
using System.Data;

namespace GemBox.Spreadsheet
{
    /// <summary>
    /// A named worksheet of an ExcelFile.
    /// </summary>
    public class ExcelWorksheet
    {
        private readonly string m_Name;
        private readonly ExcelCellCollection m_Cells = new ExcelCellCollection();

        internal ExcelWorksheet(string name)
        {
            m_Name = name;
        }

        public string Name
        {
            get { return m_Name; }
        }

        public ExcelCellCollection Cells
        {
            get { return m_Cells; }
        }

        /// <summary>
        /// Writes the rows of dataTable into the cells from (startRow, startColumn) on, one table
        /// row per sheet row, the columns in table order. With columnHeaders the column names come
        /// first, on startRow, and the rows follow below. DBNull gives an empty cell.
        /// </summary>
        public void InsertDataTable(DataTable dataTable, int startRow, int startColumn, bool columnHeaders)
        {
            int row = startRow;
            if (columnHeaders)
            {
                for (int col = 0; col < dataTable.Columns.Count; col++)
                {
                    m_Cells[row, startColumn + col].Value = dataTable.Columns[col].ColumnName;
                }
                row++;
            }
            foreach (DataRow dataRow in dataTable.Rows)
            {
                for (int col = 0; col < dataTable.Columns.Count; col++)
                {
                    object value = dataRow[col];
                    m_Cells[row, startColumn + col].Value = value == DBNull.Value ? null : value;
                }
                row++;
            }
        }
    }
}
