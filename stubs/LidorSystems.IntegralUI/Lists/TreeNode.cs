// Stand-in for the LidorSystems IntegralUI library, which can't be had here. Only what
// SolarAccess (012) uses; the tree is drawn by Controls/TreeView.cs.
using Control = System.Windows.Forms.Control;
using LidorSystems.IntegralUI.Lists.Collections;
using TreeViewControl = LidorSystems.IntegralUI.Controls.TreeView;

namespace LidorSystems.IntegralUI.Lists
{
    /// <summary>
    /// A node of a TreeView: an item with child nodes, shown while all its ancestors are
    /// expanded.
    /// </summary>
    public class TreeNode : ListBaseItem
    {
        /// <summary>
        /// Separator of the node texts in FullPath.
        /// </summary>
        internal const string PathSeparator = "\\";

        private readonly TreeNodeCollection m_Nodes;
        private string m_Name = "";
        private string m_Key;
        private bool m_Expanded;

        public TreeNode()
        {
            m_Nodes = new TreeNodeCollection(this);
        }

        public TreeNode(string text)
            : base(text)
        {
            m_Nodes = new TreeNodeCollection(this);
        }

        public TreeNodeCollection Nodes
        {
            get { return m_Nodes; }
        }

        /// <summary>
        /// The node this node is a child of; null for a top node.
        /// </summary>
        public TreeNode Parent { get; internal set; }

        /// <summary>
        /// The tree the node is in, or null.
        /// </summary>
        internal TreeViewControl TreeView { get; set; }

        /// <summary>
        /// Name of the node, searched by TreeView.FindNode with TreeNodeCriteria.Name.
        /// </summary>
        public string Name
        {
            get { return m_Name; }
            set { m_Name = value ?? ""; }
        }

        /// <summary>
        /// Key of the node, searched by TreeView.FindNode with TreeNodeCriteria.Key; when none is
        /// set the key is the node's FullPath, so a node can be found again by its place.
        /// </summary>
        public string Key
        {
            get { return m_Key ?? FullPath; }
            set { m_Key = value; }
        }

        public bool IsExpanded
        {
            get { return m_Expanded; }
        }

        /// <summary>
        /// The texts of the node's ancestors and its own, from the top, separated by "\".
        /// </summary>
        public string FullPath
        {
            get { return Parent == null ? Text : Parent.FullPath + PathSeparator + Text; }
        }

        /// <summary>
        /// Shows the node's children. The tree's BeforeExpand handlers are asked first (they may
        /// fill in the children) and may cancel.
        /// </summary>
        public void Expand()
        {
            if (m_Expanded)
            {
                return;
            }
            if (TreeView != null && !TreeView.RaiseBeforeExpand(this))
            {
                return;
            }
            m_Expanded = true;
            Changed();
        }

        /// <summary>
        /// Hides the node's children. The tree's BeforeCollapse handlers are asked first and may
        /// cancel.
        /// </summary>
        public void Collapse()
        {
            if (!m_Expanded)
            {
                return;
            }
            if (TreeView != null && !TreeView.RaiseBeforeCollapse(this))
            {
                return;
            }
            m_Expanded = false;
            Changed();
        }

        /// <summary>
        /// Takes the node (with its children) out of the tree.
        /// </summary>
        public void Remove()
        {
            if (Parent != null)
            {
                Parent.Nodes.Remove(this);
            }
            else if (TreeView != null)
            {
                TreeView.Nodes.Remove(this);
            }
        }

        internal override void Changed()
        {
            if (TreeView != null)
            {
                TreeView.Relayout();
            }
        }

        internal override void ContentChanged(Control old)
        {
            if (TreeView != null)
            {
                TreeView.ContentChanged(old, Content);
            }
        }
    }
}
