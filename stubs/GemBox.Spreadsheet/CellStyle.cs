// Stand-in for the GemBox.Spreadsheet library, which can't be had here. Workbooks are kept in memory;
// SaveCsv writes CSV and SaveXls hands the workbook on to NPOI.
namespace GemBox.Spreadsheet
{
    /// <summary>
    /// Style of a cell: its font.
    /// </summary>
    public class CellStyle
    {
        private readonly ExcelFont m_Font = new ExcelFont();

        public ExcelFont Font
        {
            get { return m_Font; }
        }
    }
}
