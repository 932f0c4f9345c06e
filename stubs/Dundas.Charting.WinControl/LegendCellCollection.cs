// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System.Collections.ObjectModel;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// The cells of a legend row, left to right.
    /// </summary>
    public class LegendCellCollection : Collection<LegendCell>
    {
        internal LegendCellCollection()
        {
        }
    }
}
