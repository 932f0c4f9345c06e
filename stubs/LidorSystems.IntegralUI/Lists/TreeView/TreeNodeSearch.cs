// Stand-in for the LidorSystems IntegralUI library, which can't be had here. Only what
// SolarAccess (012) uses; the tree is drawn by Controls/TreeView.cs.
using System;
using System.Collections.Generic;
using LidorSystems.IntegralUI.Lists.Collections;

namespace LidorSystems.IntegralUI.Lists.TreeView
{
    /// <summary>
    /// Walks the nodes of a tree, depth first, collapsed ones included.
    /// </summary>
    internal static class TreeNodeSearch
    {
        internal static TreeNode Find(TreeNodeCollection nodes, string value, TreeNodeCriteria criteria)
        {
            foreach (TreeNode node in nodes)
            {
                string own = criteria == TreeNodeCriteria.Key ? node.Key : node.Name;
                if (string.Equals(own, value, StringComparison.Ordinal))
                {
                    return node;
                }
                TreeNode found = Find(node.Nodes, value, criteria);
                if (found != null)
                {
                    return found;
                }
            }
            return null;
        }

        internal static void AddAll(TreeNode node, List<TreeNode> into)
        {
            into.Add(node);
            foreach (TreeNode child in node.Nodes)
            {
                AddAll(child, into);
            }
        }
    }
}
