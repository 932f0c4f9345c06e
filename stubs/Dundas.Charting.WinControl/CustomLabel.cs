// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System.Drawing;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// A text written along an axis over the span FromPosition..ToPosition, in row RowIndex
    /// (0 replaces the axis' own values, higher rows are written further out).
    /// </summary>
    public class CustomLabel
    {
        private Color m_TextColor = Color.Black;

        internal CustomLabel(double fromPosition, double toPosition, string text, int rowIndex, LabelMark labelMark)
        {
            FromPosition = fromPosition;
            ToPosition = toPosition;
            Text = text ?? "";
            RowIndex = rowIndex;
            LabelMark = labelMark;
        }

        internal double FromPosition { get; set; }

        internal double ToPosition { get; set; }

        internal string Text { get; set; }

        internal int RowIndex { get; set; }

        internal LabelMark LabelMark { get; set; }

        public Color TextColor
        {
            get { return m_TextColor; }
            set { m_TextColor = value; }
        }
    }
}
