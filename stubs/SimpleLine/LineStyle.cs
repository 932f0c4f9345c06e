// Stand-in for the SimpleLine control library, which can't be had here. Only what SolarAccess
// (012) uses.

namespace simpleline.assemblies
{
    /// <summary>
    /// How a simpleLine's line is drawn.
    /// </summary>
    public enum LineStyle
    {
        Solid,
        Dashed,
        Dotted
    }
}
