// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System;
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// One value of a series: an X value (a number or an OLE date, see DateTime.ToOADate) and its
    /// Y value, with the looks of that one point. Color, Font and BorderWidth left unset fall
    /// back to the series.
    /// </summary>
    public class DataPoint
    {
        private double m_XValue;
        private double[] m_YValues = new double[] { 0 };
        private Color m_Color = Color.Empty;
        private string m_ToolTip = "";
        private string m_AxisLabel = "";
        private string m_Label = "";
        private Font m_Font;
        private int m_BorderWidth = 1;
        private ChartHatchStyle m_BackHatchStyle = ChartHatchStyle.None;
        private Color m_BackGradientEndColor = Color.Empty;

        public DataPoint()
        {
        }

        public DataPoint(double xValue, double yValue)
        {
            m_XValue = xValue;
            m_YValues = new double[] { yValue };
        }

        /// <summary>
        /// A point inserted by DataManipulator.InsertEmptyPoints to mark a step without a value;
        /// it is not drawn.
        /// </summary>
        internal bool IsEmpty { get; set; }

        /// <summary>
        /// The series the point was last added to; it redraws when the point changes.
        /// </summary>
        internal Series Series { get; set; }

        private void Changed()
        {
            if (Series != null)
            {
                Series.Changed();
            }
        }

        public double XValue
        {
            get { return m_XValue; }
            set { m_XValue = value; Changed(); }
        }

        public double[] YValues
        {
            get { return m_YValues; }
            set { m_YValues = value ?? new double[] { 0 }; Changed(); }
        }

        public Color Color
        {
            get { return m_Color; }
            set { m_Color = value; Changed(); }
        }

        /// <summary>
        /// Text shown while the mouse rests on the point; "#VALY" stands for the Y value.
        /// </summary>
        public string ToolTip
        {
            get { return m_ToolTip; }
            set { m_ToolTip = value ?? ""; }
        }

        /// <summary>
        /// Text written under the point on the X axis in place of the X value; set by
        /// DataPointCollection.AddXY when X is not a number.
        /// </summary>
        public string AxisLabel
        {
            get { return m_AxisLabel; }
            set { m_AxisLabel = value ?? ""; }
        }

        /// <summary>
        /// Text written above the point.
        /// </summary>
        public string Label
        {
            get { return m_Label; }
            set { m_Label = value ?? ""; Changed(); }
        }

        public Font Font
        {
            get { return m_Font; }
            set { m_Font = value; Changed(); }
        }

        /// <summary>
        /// Outline width of the point's bar or marker, in pixels.
        /// </summary>
        public int BorderWidth
        {
            get { return m_BorderWidth; }
            set { m_BorderWidth = value; Changed(); }
        }

        public ChartHatchStyle BackHatchStyle
        {
            get { return m_BackHatchStyle; }
            set { m_BackHatchStyle = value; Changed(); }
        }

        /// <summary>
        /// Colour of the hatch lines (BackHatchStyle) drawn over the point.
        /// </summary>
        public Color BackGradientEndColor
        {
            get { return m_BackGradientEndColor; }
            set { m_BackGradientEndColor = value; Changed(); }
        }

        internal double YValue
        {
            get { return m_YValues.Length > 0 ? m_YValues[0] : 0; }
        }
    }
}
