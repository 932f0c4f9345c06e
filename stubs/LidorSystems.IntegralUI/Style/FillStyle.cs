// Stand-in for the LidorSystems IntegralUI library, which can't be had here. Only what
// SolarAccess (012) uses; the tree is drawn by Controls/TreeView.cs.

namespace LidorSystems.IntegralUI.Style
{
    /// <summary>
    /// How an item's background is filled: SolidFill fills it with the style's BackColor.
    /// </summary>
    public enum FillStyle
    {
        SolidFill
    }
}
