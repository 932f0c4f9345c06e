// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// One row of a legend made of cells (LegendCell): texts and colour symbols in Color.
    /// </summary>
    public class LegendItem
    {
        private string m_Name = "";
        private Color m_Color = Color.Empty;
        private readonly LegendCellCollection m_Cells = new LegendCellCollection();

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value ?? ""; }
        }

        /// <summary>
        /// Colour of the row's series symbols.
        /// </summary>
        public Color Color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }

        /// <summary>
        /// Border of the series symbols; NotSet draws none.
        /// </summary>
        public ChartDashStyle BorderStyle { get; set; }

        public LegendCellCollection Cells
        {
            get { return m_Cells; }
        }
    }
}
