// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System;
using System.Collections.Generic;
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// A row of data points drawn in one chart area (ChartArea, by name; empty means the first
    /// area) as lines or bars (Type), scaled on the primary or secondary axes (XAxisType,
    /// YAxisType) and listed in the legend named by Legend.
    /// </summary>
    public class Series
    {
        private string m_Name = "";
        private SeriesChartType m_Type = SeriesChartType.Column;
        private Color m_Color = Color.Empty;
        private Color m_BorderColor = Color.Empty;
        private int m_ShadowOffset;
        private string m_LegendText = "";
        private bool m_ShowInLegend = true;
        private MarkerStyle m_MarkerStyle = MarkerStyle.None;
        private string m_ChartArea = "";
        private string m_Legend = "Default";
        private AxisType m_XAxisType = AxisType.Primary;
        private AxisType m_YAxisType = AxisType.Primary;
        private bool m_XValueIndexed;
        private string m_CustomAttributes = "";
        private GradientType m_BackGradientType = GradientType.None;
        private readonly DataPointCollection m_Points;

        public Series()
        {
            m_Points = new DataPointCollection(this);
        }

        public Series(string name)
            : this()
        {
            m_Name = name ?? "";
        }

        /// <summary>
        /// The chart the series was added to, or null.
        /// </summary>
        internal Chart Chart { get; set; }

        internal void Changed()
        {
            if (Chart != null)
            {
                Chart.InvalidateChart();
            }
        }

        public string Name
        {
            get { return m_Name; }
            set { m_Name = value ?? ""; Changed(); }
        }

        public SeriesChartType Type
        {
            get { return m_Type; }
            set { m_Type = value; Changed(); }
        }

        /// <summary>
        /// The name of Type, e.g. "Line".
        /// </summary>
        public string ChartType
        {
            get { return m_Type.ToString(); }
            set { Type = (SeriesChartType)Enum.Parse(typeof(SeriesChartType), value, true); }
        }

        /// <summary>
        /// The series' colour; Color.Empty takes the next palette colour when drawn (see
        /// Chart.ApplyPaletteColors).
        /// </summary>
        public Color Color
        {
            get { return m_Color; }
            set { m_Color = value; Changed(); }
        }

        /// <summary>
        /// Outline colour of the bars.
        /// </summary>
        public Color BorderColor
        {
            get { return m_BorderColor; }
            set { m_BorderColor = value; Changed(); }
        }

        /// <summary>
        /// Offset in pixels of a grey shadow drawn under the bars; 0 draws none.
        /// </summary>
        public int ShadowOffset
        {
            get { return m_ShadowOffset; }
            set { m_ShadowOffset = value; Changed(); }
        }

        /// <summary>
        /// Text of the series in the legend; empty shows the Name.
        /// </summary>
        public string LegendText
        {
            get { return m_LegendText; }
            set { m_LegendText = value ?? ""; Changed(); }
        }

        public bool ShowInLegend
        {
            get { return m_ShowInLegend; }
            set { m_ShowInLegend = value; Changed(); }
        }

        public MarkerStyle MarkerStyle
        {
            get { return m_MarkerStyle; }
            set { m_MarkerStyle = value; Changed(); }
        }

        public DataPointCollection Points
        {
            get { return m_Points; }
        }

        /// <summary>
        /// Name of the chart area the series is drawn in; empty means the first area.
        /// </summary>
        public string ChartArea
        {
            get { return m_ChartArea; }
            set { m_ChartArea = value ?? ""; Changed(); }
        }

        /// <summary>
        /// Name of the legend that lists the series.
        /// </summary>
        public string Legend
        {
            get { return m_Legend; }
            set { m_Legend = value ?? ""; Changed(); }
        }

        public AxisType XAxisType
        {
            get { return m_XAxisType; }
            set { m_XAxisType = value; Changed(); }
        }

        public AxisType YAxisType
        {
            get { return m_YAxisType; }
            set { m_YAxisType = value; Changed(); }
        }

        /// <summary>
        /// When true the points are placed side by side by their index (1, 2, ...) and the X
        /// values only label them.
        /// </summary>
        public bool XValueIndexed
        {
            get { return m_XValueIndexed; }
            set { m_XValueIndexed = value; Changed(); }
        }

        /// <summary>
        /// Further drawing settings as "Name=Value" pairs; kept, not used by the stand-in.
        /// </summary>
        public string CustomAttributes
        {
            get { return m_CustomAttributes; }
            set { m_CustomAttributes = value ?? ""; }
        }

        public GradientType BackGradientType
        {
            get { return m_BackGradientType; }
            set { m_BackGradientType = value; }
        }

        /// <summary>
        /// Sorts the points by their X value (sortBy "X") or their Y value (any other text).
        /// The sort is stable, so points with equal values keep their order.
        /// </summary>
        public void Sort(PointsSortOrder order, string sortBy)
        {
            bool byX = string.Equals(sortBy, "X", StringComparison.OrdinalIgnoreCase);
            List<DataPoint> sorted = new List<DataPoint>(m_Points);
            List<KeyValuePair<int, DataPoint>> keyed = new List<KeyValuePair<int, DataPoint>>();
            for (int i = 0; i < sorted.Count; i++)
            {
                keyed.Add(new KeyValuePair<int, DataPoint>(i, sorted[i]));
            }
            keyed.Sort(delegate(KeyValuePair<int, DataPoint> a, KeyValuePair<int, DataPoint> b)
            {
                double va = byX ? a.Value.XValue : a.Value.YValue;
                double vb = byX ? b.Value.XValue : b.Value.YValue;
                int c = va.CompareTo(vb);
                return c != 0 ? c : a.Key.CompareTo(b.Key);
            });
            m_Points.Clear();
            foreach (KeyValuePair<int, DataPoint> kv in keyed)
            {
                m_Points.Add(kv.Value);
            }
        }

        /// <summary>
        /// True when the points are placed by index: XValueIndexed, or every point got its X as a
        /// text (AddXY with a label).
        /// </summary>
        internal bool IsIndexed
        {
            get
            {
                if (m_XValueIndexed)
                {
                    return true;
                }
                if (m_Points.Count == 0)
                {
                    return false;
                }
                foreach (DataPoint p in m_Points)
                {
                    if (p.XValue != 0 || p.AxisLabel.Length == 0)
                    {
                        return false;
                    }
                }
                return true;
            }
        }

        internal bool IsColumn
        {
            get { return m_Type == SeriesChartType.Column || m_Type == SeriesChartType.StackedColumn; }
        }

        /// <summary>
        /// X value of the point at index i (where it is drawn unless its area places points by
        /// index).
        /// </summary>
        internal double XOf(int i)
        {
            return m_Points[i].XValue;
        }
    }
}
