// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// Data of Chart.GetToolTipText: the mouse position (client pixels), what lies under it and
    /// the text to show, which the handler may change; an empty text shows no tool tip.
    /// </summary>
    public class ToolTipEventArgs : EventArgs
    {
        private string m_Text;

        internal ToolTipEventArgs(int x, int y, string text, HitTestResult result)
        {
            X = x;
            Y = y;
            m_Text = text ?? "";
            HitTestResult = result;
        }

        public int X { get; private set; }

        public int Y { get; private set; }

        public string Text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; }
        }

        public HitTestResult HitTestResult { get; private set; }
    }
}
