// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// Space around a legend cell's content, in hundredths of the legend's text height.
    /// </summary>
    public class Margins
    {
        public Margins(int top, int bottom, int left, int right)
        {
            Top = top;
            Bottom = bottom;
            Left = left;
            Right = right;
        }

        internal int Top { get; private set; }

        internal int Bottom { get; private set; }

        internal int Left { get; private set; }

        internal int Right { get; private set; }
    }
}
