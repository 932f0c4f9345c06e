// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// What lies under a position of the chart (Chart.HitTest). For a data point, Object is the
    /// DataPoint, Series its series and PointIndex its index; for the plot of an area, Object is
    /// the ChartArea. ChartArea is the area under the position in both cases.
    /// </summary>
    public class HitTestResult
    {
        internal HitTestResult()
        {
            ChartElementType = ChartElementType.Nothing;
            PointIndex = -1;
        }

        public ChartElementType ChartElementType { get; internal set; }

        public object Object { get; internal set; }

        public Series Series { get; internal set; }

        public int PointIndex { get; internal set; }

        public ChartArea ChartArea { get; internal set; }
    }
}
