using System.Drawing;

namespace Torvavel.Solar.DatCom.SolarAccess
{
    /// <summary>
    /// The colours the charts give their series in turn (Chart.PaletteCustomColors).
    /// </summary>
    public class ChartColors
    {
        private static readonly string[] htmlColors = new string[]
            {
                "#1F5FA8", "#F39C12", "#39900E", "#C0392B", "#8E44AD",
                "#16A085", "#D35400", "#7F8C8D", "#2C3E50", "#E6C619",
                "#5DADE2", "#A04000", "#58B101", "#E74C8C", "#34495E"
            };

        /// <summary>
        /// A new array on each call, so a chart may change its copy.
        /// </summary>
        public static Color[] GetPaletteCustomColors()
        {
            Color[] colors = new Color[htmlColors.Length];
            for (int i = 0; i < htmlColors.Length; i++)
            {
                colors[i] = ColorTranslator.FromHtml(htmlColors[i]);
            }
            return colors;
        }
    }
}
