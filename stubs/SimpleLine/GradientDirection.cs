// Stand-in for the SimpleLine control library, which can't be had here. Only what SolarAccess
// (012) uses.

namespace simpleline.assemblies
{
    /// <summary>
    /// Direction in which a simpleLine's background runs from FillColor to Gradient:
    /// ForwardDiagonal from the top left to the bottom right corner, HorizontalUp from the
    /// bottom edge up to the top edge.
    /// </summary>
    public enum GradientDirection
    {
        ForwardDiagonal,
        HorizontalUp
    }
}
