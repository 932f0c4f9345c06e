// Stand-in for the GemBox.Spreadsheet library, which can't be had here. Workbooks are kept in memory;
// SaveCsv writes CSV and SaveXls hands the workbook on to NPOI.
using System.Collections.Generic;

namespace GemBox.Spreadsheet
{
    /// <summary>
    /// The cells of a worksheet, by zero-based row and column. A cell is made when it is first asked for.
    /// </summary>
    public class ExcelCellCollection
    {
        private readonly SortedDictionary<int, SortedDictionary<int, ExcelCell>> m_Rows =
            new SortedDictionary<int, SortedDictionary<int, ExcelCell>>();

        public ExcelCell this[int row, int column]
        {
            get
            {
                SortedDictionary<int, ExcelCell> cells;
                if (!m_Rows.TryGetValue(row, out cells))
                {
                    cells = new SortedDictionary<int, ExcelCell>();
                    m_Rows.Add(row, cells);
                }
                ExcelCell cell;
                if (!cells.TryGetValue(column, out cell))
                {
                    cell = new ExcelCell();
                    cells.Add(column, cell);
                }
                return cell;
            }
        }

        /// <summary>
        /// The rows that hold cells, in row order, each with its cells in column order.
        /// </summary>
        internal SortedDictionary<int, SortedDictionary<int, ExcelCell>> Rows
        {
            get { return m_Rows; }
        }
    }
}
