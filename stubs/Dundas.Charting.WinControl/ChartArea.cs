// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// A plot with its four axes. The chart stacks its areas from top to bottom; an area whose
    /// AlignWithChartArea names another area gets the same left and right plot edges as that
    /// area.
    /// </summary>
    public class ChartArea
    {
        private string m_Name = "";
        private readonly Axis m_AxisX;
        private readonly Axis m_AxisY;
        private readonly Axis m_AxisX2;
        private readonly Axis m_AxisY2;
        private readonly ChartCursor m_CursorX = new ChartCursor();
        private readonly ChartCursor m_CursorY = new ChartCursor();
        private readonly ElementPosition m_InnerPlotPosition = new ElementPosition();
        private string m_AlignWithChartArea = "NotSet";

        public ChartArea()
        {
            m_AxisX = new Axis(this, true, false);
            m_AxisY = new Axis(this, false, false);
            m_AxisX2 = new Axis(this, true, true);
            m_AxisY2 = new Axis(this, false, true);
        }

        internal Chart Chart { get; set; }

        internal void Changed()
        {
            if (Chart != null)
            {
                Chart.InvalidateChart();
            }
        }

        /// <summary>
        /// Where the plot (inside the axis labels) was drawn last time, in client pixels.
        /// </summary>
        internal RectangleF PlotRectangle { get; set; }

        /// <summary>
        /// The X range the plot showed last time, and whether its values were dates.
        /// </summary>
        internal double DrawnXMinimum { get; set; }

        internal double DrawnXMaximum { get; set; }

        internal bool XIsDate { get; set; }

        /// <summary>
        /// The X value at a client pixel column of the last drawing.
        /// </summary>
        internal double ValueAtX(float x)
        {
            RectangleF plot = PlotRectangle;
            if (plot.Width <= 0)
            {
                return DrawnXMinimum;
            }
            return DrawnXMinimum + (x - plot.Left) / plot.Width * (DrawnXMaximum - DrawnXMinimum);
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value ?? ""; }
        }

        public Axis AxisX
        {
            get { return m_AxisX; }
        }

        public Axis AxisY
        {
            get { return m_AxisY; }
        }

        public Axis AxisX2
        {
            get { return m_AxisX2; }
        }

        public Axis AxisY2
        {
            get { return m_AxisY2; }
        }

        public ChartCursor CursorX
        {
            get { return m_CursorX; }
        }

        public ChartCursor CursorY
        {
            get { return m_CursorY; }
        }

        public ElementPosition InnerPlotPosition
        {
            get { return m_InnerPlotPosition; }
        }

        /// <summary>
        /// Name of the area whose plot edges this area takes; a name that is no area ("NotSet")
        /// aligns nothing.
        /// </summary>
        public string AlignWithChartArea
        {
            get { return m_AlignWithChartArea; }
            set { m_AlignWithChartArea = value ?? "NotSet"; Changed(); }
        }

        public AreaAlignOrientation AlignOrientation { get; set; }

        public AreaAlignType AlignType { get; set; }
    }
}
