// Stand-in for the GemBox.Spreadsheet library, which can't be had here. Workbooks are kept in memory;
// SaveCsv writes CSV and SaveXls hands the workbook on to NPOI.
using System.Drawing;

namespace GemBox.Spreadsheet
{
    /// <summary>
    /// Font of a cell. SaveXls writes it; CSV has no fonts.
    /// </summary>
    public class ExcelFont
    {
        /// <summary>
        /// Normal weight; 700 is bold.
        /// </summary>
        internal const int NormalWeight = 400;

        private int m_Weight = NormalWeight;
        private Color m_Color = Color.Black;

        /// <summary>
        /// Weight of the font, 400 normal, 700 bold.
        /// </summary>
        public int Weight
        {
            get { return m_Weight; }
            set { m_Weight = value; }
        }

        public Color Color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }
}
