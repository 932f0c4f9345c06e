// Stand-in for the GemBox.Spreadsheet library, which can't be had here. Workbooks are kept in memory;
// SaveCsv writes CSV and SaveXls hands the workbook on to NPOI.
using System.Collections.Generic;

namespace GemBox.Spreadsheet
{
    /// <summary>
    /// The worksheets of an ExcelFile, in the order they were added.
    /// </summary>
    public class ExcelWorksheetCollection
    {
        private readonly List<ExcelWorksheet> m_Worksheets = new List<ExcelWorksheet>();

        /// <summary>
        /// Adds an empty worksheet with the given name at the end and returns it.
        /// </summary>
        public ExcelWorksheet Add(string worksheetName)
        {
            ExcelWorksheet worksheet = new ExcelWorksheet(worksheetName);
            m_Worksheets.Add(worksheet);
            return worksheet;
        }

        public ExcelWorksheet this[int index]
        {
            get { return m_Worksheets[index]; }
        }

        internal int Count
        {
            get { return m_Worksheets.Count; }
        }
    }
}
