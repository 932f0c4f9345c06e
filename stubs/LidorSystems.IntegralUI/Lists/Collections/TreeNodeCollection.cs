// Stand-in for the LidorSystems IntegralUI library, which can't be had here. Only what
// SolarAccess (012) uses; the tree is drawn by Controls/TreeView.cs.
using System;
using System.Collections.ObjectModel;
using TreeNode = LidorSystems.IntegralUI.Lists.TreeNode;
using TreeViewControl = LidorSystems.IntegralUI.Controls.TreeView;

namespace LidorSystems.IntegralUI.Lists.Collections
{
    /// <summary>
    /// The child nodes of a node, or the top nodes of a tree. A node added here leaves the
    /// collection it was in.
    /// </summary>
    public class TreeNodeCollection : Collection<TreeNode>
    {
        private readonly TreeNode m_Owner;
        private readonly TreeViewControl m_Tree;

        internal TreeNodeCollection(TreeNode owner)
        {
            m_Owner = owner;
        }

        internal TreeNodeCollection(TreeViewControl tree)
        {
            m_Tree = tree;
        }

        private TreeViewControl Tree
        {
            get { return m_Tree ?? m_Owner.TreeView; }
        }

        protected override void InsertItem(int index, TreeNode item)
        {
            if (item == null)
            {
                throw new ArgumentNullException("item");
            }
            if (item.Parent != null || item.TreeView != null)
            {
                item.Remove();
            }
            item.Parent = m_Owner;
            base.InsertItem(index, item);
            TreeViewControl.Attach(item, Tree);
            Changed();
        }

        protected override void RemoveItem(int index)
        {
            TreeNode node = this[index];
            base.RemoveItem(index);
            node.Parent = null;
            TreeViewControl.Attach(node, null);
            Changed();
        }

        protected override void ClearItems()
        {
            TreeNode[] nodes = new TreeNode[Count];
            CopyTo(nodes, 0);
            base.ClearItems();
            foreach (TreeNode node in nodes)
            {
                node.Parent = null;
                TreeViewControl.Attach(node, null);
            }
            Changed();
        }

        private void Changed()
        {
            if (Tree != null)
            {
                Tree.Relayout();
            }
        }
    }
}
