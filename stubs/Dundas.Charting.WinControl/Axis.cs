// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// One axis of a chart area. Minimum, Maximum and Interval left at NaN are worked out from
    /// the data when drawn. On a date axis (IntervalType Years..Hours, or X values that are
    /// dates) the values are OLE dates and Interval counts IntervalType units.
    /// </summary>
    public class Axis
    {
        private readonly ChartArea m_Area;
        private AxisEnabled m_Enabled = AxisEnabled.Auto;
        private double m_Interval = double.NaN;
        private double m_Minimum = double.NaN;
        private double m_Maximum = double.NaN;
        private string m_Title = "";
        private Font m_TitleFont = new Font("Microsoft Sans Serif", 8F);
        private Color m_LineColor = Color.Black;
        private readonly Grid m_MajorGrid = new Grid(true);
        private readonly Grid m_MinorGrid = new Grid(false);
        private readonly TickMark m_MajorTickMark = new TickMark();
        private readonly TickMark m_MinorTickMark = new TickMark();
        private readonly LabelStyle m_LabelStyle = new LabelStyle();
        private readonly CustomLabelsCollection m_CustomLabels;
        private readonly StripLinesCollection m_StripLines;
        private readonly AxisView m_View;
        private readonly AxisScrollBar m_ScrollBar = new AxisScrollBar();

        internal Axis(ChartArea area, bool isX, bool isSecondary)
        {
            m_Area = area;
            IsX = isX;
            IsSecondary = isSecondary;
            StartFromZero = true;
            Margin = true;
            MarksNextToAxis = true;
            Crossing = double.NaN;
            m_CustomLabels = new CustomLabelsCollection(this);
            m_StripLines = new StripLinesCollection(this);
            m_View = new AxisView(this);
        }

        internal bool IsX { get; private set; }

        internal bool IsSecondary { get; private set; }

        internal ChartArea Area
        {
            get { return m_Area; }
        }

        internal void Changed()
        {
            m_Area.Changed();
        }

        /// <summary>
        /// Auto draws the axis when a series of the area is scaled on it (the primary axes are
        /// always drawn); False never draws it.
        /// </summary>
        public AxisEnabled Enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; Changed(); }
        }

        public double Interval
        {
            get { return m_Interval; }
            set { m_Interval = value; Changed(); }
        }

        public DateTimeIntervalType IntervalType { get; set; }

        public double IntervalOffset { get; set; }

        public DateTimeIntervalType IntervalOffsetType { get; set; }

        public double Minimum
        {
            get { return m_Minimum; }
            set { m_Minimum = value; Changed(); }
        }

        public double Maximum
        {
            get { return m_Maximum; }
            set { m_Maximum = value; Changed(); }
        }

        /// <summary>
        /// When the range is worked out from the data, it reaches down (or up) to 0.
        /// </summary>
        public bool StartFromZero { get; set; }

        /// <summary>
        /// When the range is worked out from the data, half a step is added at each end so that
        /// bars at the ends are not cut off.
        /// </summary>
        public bool Margin { get; set; }

        /// <summary>
        /// Value of the other axis at which this axis' line is drawn; NaN draws it at the edge of
        /// the plot.
        /// </summary>
        public double Crossing { get; set; }

        /// <summary>
        /// When false the values are written at the edge of the plot even if the axis line
        /// crosses inside it.
        /// </summary>
        public bool MarksNextToAxis { get; set; }

        public string Title
        {
            get { return m_Title; }
            set { m_Title = value ?? ""; Changed(); }
        }

        public Font TitleFont
        {
            get { return m_TitleFont; }
            set { m_TitleFont = value ?? m_TitleFont; }
        }

        public Color LineColor
        {
            get { return m_LineColor; }
            set { m_LineColor = value; }
        }

        public Grid MajorGrid
        {
            get { return m_MajorGrid; }
        }

        public Grid MinorGrid
        {
            get { return m_MinorGrid; }
        }

        public TickMark MajorTickMark
        {
            get { return m_MajorTickMark; }
        }

        public TickMark MinorTickMark
        {
            get { return m_MinorTickMark; }
        }

        public LabelStyle LabelStyle
        {
            get { return m_LabelStyle; }
        }

        public CustomLabelsCollection CustomLabels
        {
            get { return m_CustomLabels; }
        }

        public StripLinesCollection StripLines
        {
            get { return m_StripLines; }
        }

        public AxisView View
        {
            get { return m_View; }
        }

        public AxisScrollBar ScrollBar
        {
            get { return m_ScrollBar; }
        }
    }
}
