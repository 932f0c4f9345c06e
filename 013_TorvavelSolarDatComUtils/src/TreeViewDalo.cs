using System;

namespace Torvavel.Solar.DatCom.Utils
{
    /// <summary>
    /// One page of the datalogger's web tree, as TreeViewDaloFactory reads it from the treeview
    /// XML: the node id, the page link, the text in the chosen language and the parent id. The
    /// sort position is not kept: the factory returns the nodes in document order and no caller
    /// sorts them.
    /// </summary>
    [Serializable]
    public class TreeViewDalo
    {
        private string m_id;
        private string m_link;
        private string m_nodeText;
        private int m_parent;

        public TreeViewDalo(string id, string link, string nodeText, int parentId, int sort)
        {
            m_id = id;
            m_link = link;
            m_nodeText = nodeText;
            m_parent = parentId;
        }

        public string Id
        {
            get { return m_id; }
        }

        public string Link
        {
            get { return m_link; }
        }

        public string NodeText
        {
            get { return m_nodeText; }
        }

        public int Parent
        {
            get { return m_parent; }
        }
    }
}
