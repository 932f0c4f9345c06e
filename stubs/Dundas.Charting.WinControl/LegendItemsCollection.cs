// Stand-in for the Dundas Chart for Windows Forms library, which can't be had here.
// Only what SolarAccess (012) uses; see Chart.cs for how the chart draws.
using System.Collections.ObjectModel;

namespace Dundas.Charting.WinControl
{
    /// <summary>
    /// The rows of a legend, top to bottom.
    /// </summary>
    public class LegendItemsCollection : Collection<LegendItem>
    {
        internal LegendItemsCollection()
        {
        }
    }
}
