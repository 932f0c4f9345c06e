// Stand-in for the SimpleLine control library, which can't be had here. Only what SolarAccess
// (012) uses.
using System.Drawing;
using System.Drawing.Drawing2D;
using simpleline.assemblies;

namespace SimpleLine
{
    /// <summary>
    /// Makes the pens and brushes a simpleLine draws with.
    /// </summary>
    internal static class LinePens
    {
        internal static Pen Create(Color color, int width, LineStyle style)
        {
            Pen pen = new Pen(color, width < 1 ? 1 : width);
            switch (style)
            {
                case LineStyle.Dashed:
                    pen.DashStyle = DashStyle.Dash;
                    break;
                case LineStyle.Dotted:
                    pen.DashStyle = DashStyle.Dot;
                    break;
                default:
                    pen.DashStyle = DashStyle.Solid;
                    break;
            }
            return pen;
        }

        internal static Brush CreateGradient(Rectangle bounds, Color from, Color to, GradientDirection direction)
        {
            float angle = direction == GradientDirection.ForwardDiagonal ? 45f : 270f;
            return new LinearGradientBrush(bounds, from, to, angle);
        }
    }
}
