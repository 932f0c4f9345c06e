// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// One cell of a legend row: a text, or (CellType SeriesSymbol) a box in the row's colour
    /// whose size is SeriesSymbolSize in percent of the text height (width, height).
    /// </summary>
    public class LegendCell
    {
        private string m_Text = "";
        private Size m_SeriesSymbolSize = new Size(200, 70);
        private int m_CellSpan = 1;
        private Margins m_Margins = new Margins(0, 0, 15, 15);

        public LegendCell()
        {
            CellType = LegendCellType.Text;
            Alignment = ContentAlignment.MiddleCenter;
        }

        public LegendCell(string text)
            : this()
        {
            m_Text = text ?? "";
        }

        internal string Text
        {
            get { return m_Text; }
        }

        public LegendCellType CellType { get; set; }

        public Size SeriesSymbolSize
        {
            get { return m_SeriesSymbolSize; }
            set { m_SeriesSymbolSize = value; }
        }

        /// <summary>
        /// Number of cells (this one and the following) the cell's content may run over.
        /// </summary>
        public int CellSpan
        {
            get { return m_CellSpan; }
            set { m_CellSpan = value < 1 ? 1 : value; }
        }

        public Margins Margins
        {
            get { return m_Margins; }
            set { m_Margins = value ?? new Margins(0, 0, 0, 0); }
        }

        public ContentAlignment Alignment { get; set; }
    }
}
