// Stand-in for the GemBox.Spreadsheet library, which can't be had here. Workbooks are kept in memory;
// SaveCsv writes CSV and SaveXls hands the workbook on to NPOI.
namespace GemBox.Spreadsheet
{
    /// <summary>
    /// One cell of a worksheet: its value (text, number, date, bool or null for empty) and style.
    /// </summary>
    public class ExcelCell
    {
        private object m_Value;
        private CellStyle m_Style;

        public object Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        /// <summary>
        /// The cell's own style, made on first use.
        /// </summary>
        public CellStyle Style
        {
            get
            {
                if (m_Style == null) m_Style = new CellStyle();
                return m_Style;
            }
        }

        /// <summary>
        /// True once Style has been asked for, i.e. the cell may have a style of its own.
        /// </summary>
        internal bool HasStyle
        {
            get { return m_Style != null; }
        }
    }
}
