// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// A band across the plot at a position of an axis. With Interval 0 there is one band at
    /// IntervalOffset; otherwise bands repeat every Interval (IntervalType units on a date axis)
    /// starting IntervalOffset (IntervalOffsetType units) after the start of the range. Each band
    /// is StripWidth wide (StripWidthType units on a date axis).
    /// </summary>
    public class StripLine
    {
        private Color m_BackColor = Color.Empty;
        private Color m_BorderColor = Color.Empty;
        private string m_Title = "";
        private string m_ToolTip = "";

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

        public double Interval { get; set; }

        public double IntervalOffset { get; set; }

        public DateTimeIntervalType IntervalType { get; set; }

        public DateTimeIntervalType IntervalOffsetType { get; set; }

        public double StripWidth { get; set; }

        public DateTimeIntervalType StripWidthType { get; set; }

        /// <summary>
        /// Text written on the band.
        /// </summary>
        public string Title
        {
            get { return m_Title; }
            set { m_Title = value ?? ""; }
        }

        /// <summary>
        /// Placement of the title along the band (Far: at its end).
        /// </summary>
        public StringAlignment TitleAlignment { get; set; }

        /// <summary>
        /// Placement of the title across the band.
        /// </summary>
        public StringAlignment TitleLineAlignment { get; set; }

        /// <summary>
        /// Rotation of the title in degrees.
        /// </summary>
        public int TitleAngle { get; set; }

        /// <summary>
        /// Text shown while the mouse rests on the band.
        /// </summary>
        public string ToolTip
        {
            get { return m_ToolTip; }
            set { m_ToolTip = value ?? ""; }
        }
    }
}
