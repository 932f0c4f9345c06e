// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// A text above the areas (Docking Top). With DockInsideChartArea and DockToChartArea
    /// naming an area it is written at the top inside that area's plot instead.
    /// </summary>
    public class Title
    {
        private string m_Name = "";
        private string m_Text = "";
        private Font m_Font = new Font("Microsoft Sans Serif", 8F);
        private string m_DockToChartArea = "NotSet";

        public Title()
        {
            Alignment = ContentAlignment.MiddleCenter;
            Docking = Docking.Top;
        }

        public Title(string text)
            : this()
        {
            m_Text = text ?? "";
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value ?? ""; }
        }

        internal string Text
        {
            get { return m_Text; }
        }

        public Font Font
        {
            get { return m_Font; }
            set { m_Font = value ?? m_Font; }
        }

        public ContentAlignment Alignment { get; set; }

        public Docking Docking { get; set; }

        public bool DockInsideChartArea { get; set; }

        public string DockToChartArea
        {
            get { return m_DockToChartArea; }
            set { m_DockToChartArea = value ?? "NotSet"; }
        }
    }
}
