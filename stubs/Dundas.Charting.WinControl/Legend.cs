// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// A box beside the areas listing series with their colours: its CustomItems when it has
    /// any, otherwise every series shown in legends (ShowInLegend) whose Legend names it. A
    /// legend with nothing to list is not drawn. Legends sit at the right of the chart, one
    /// under the other; one whose DockToChartArea names an area starts at the top of that area.
    /// </summary>
    public class Legend
    {
        private string m_Name = "";
        private string m_Title = "";
        private Color m_BackColor = Color.White;
        private Color m_BorderColor = Color.Empty;
        private Color m_ShadowColor = Color.Empty;
        private string m_DockToChartArea = "NotSet";
        private readonly ElementPosition m_Position = new ElementPosition();
        private readonly LegendItemsCollection m_CustomItems = new LegendItemsCollection();

        public Legend()
        {
            Alignment = StringAlignment.Near;
            Docking = LegendDocking.Right;
            DockInsideChartArea = true;
        }

        public Legend(string name)
            : this()
        {
            m_Name = name ?? "";
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value ?? ""; }
        }

        /// <summary>
        /// Heading written above the items.
        /// </summary>
        public string Title
        {
            get { return m_Title; }
            set { m_Title = value ?? ""; }
        }

        /// <summary>
        /// Placement of the title and items in the box.
        /// </summary>
        public StringAlignment Alignment { get; set; }

        public LegendDocking Docking { get; set; }

        public bool DockInsideChartArea { get; set; }

        /// <summary>
        /// Name of the area the legend is placed beside; "NotSet" places it freely.
        /// </summary>
        public string DockToChartArea
        {
            get { return m_DockToChartArea; }
            set { m_DockToChartArea = value ?? "NotSet"; }
        }

        public ElementPosition Position
        {
            get { return m_Position; }
        }

        public LegendItemsCollection CustomItems
        {
            get { return m_CustomItems; }
        }

        public Color BackColor
        {
            get { return m_BackColor; }
            set { m_BackColor = value; }
        }

        public Color BorderColor
        {
            get { return m_BorderColor; }
            set { m_BorderColor = value; }
        }

        public Color ShadowColor
        {
            get { return m_ShadowColor; }
            set { m_ShadowColor = value; }
        }

        /// <summary>
        /// Offset in pixels of the shadow drawn under the box in ShadowColor; 0 draws none.
        /// </summary>
        public int ShadowOffset { get; set; }
    }
}
