// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// Colours of a frame around the chart. The stand-in draws no frame (only BorderLineColor's
    /// line), so these are kept unused.
    /// </summary>
    public class BorderSkin
    {
        private Color m_FrameBackColor = Color.Empty;
        private Color m_FrameBackGradientEndColor = Color.Empty;

        public Color FrameBackColor
        {
            get { return m_FrameBackColor; }
            set { m_FrameBackColor = value; }
        }

        public Color FrameBackGradientEndColor
        {
            get { return m_FrameBackGradientEndColor; }
            set { m_FrameBackGradientEndColor = value; }
        }
    }
}
