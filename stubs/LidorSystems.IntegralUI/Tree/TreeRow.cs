// Stand-in for the LidorSystems IntegralUI library, which can't be had here. Only what
// SolarAccess (012) uses; the tree is drawn by Controls/TreeView.cs.
using System.Drawing;
using LidorSystems.IntegralUI.Lists;

namespace LidorSystems.IntegralUI.Tree
{
    /// <summary>
    /// A visible row of a TreeView: the node, its depth and its place (without scrolling).
    /// </summary>
    internal sealed class TreeRow
    {
        internal TreeRow(TreeNode node, int level, Rectangle bounds)
        {
            Node = node;
            Level = level;
            Bounds = bounds;
        }

        internal TreeNode Node { get; private set; }

        internal int Level { get; private set; }

        internal Rectangle Bounds { get; private set; }
    }
}
