// Stand-in for the LidorSystems IntegralUI library, which can't be had here. Only what
// SolarAccess (012) uses; the tree is drawn by Controls/TreeView.cs.
using System.Windows.Forms;
using LidorSystems.IntegralUI.Lists.Style;

namespace LidorSystems.IntegralUI.Lists
{
    /// <summary>
    /// What every item of a list or tree has: its text, the colours its row is drawn with
    /// (Style; null uses the control's colours) and optionally a control (Content) shown in the
    /// row in place of the text, e.g. a ListBox listing many entries in one row.
    /// </summary>
    public class ListBaseItem
    {
        private string m_Text = "";
        private ListItemColorStyle m_Style;
        private Control m_Content;

        public ListBaseItem()
        {
        }

        public ListBaseItem(string text)
        {
            m_Text = text ?? "";
        }

        public virtual string Text
        {
            get { return m_Text; }
            set { m_Text = value ?? ""; Changed(); }
        }

        public ListItemColorStyle Style
        {
            get { return m_Style; }
            set { m_Style = value; Changed(); }
        }

        /// <summary>
        /// A control shown in the item's row instead of its text; the row is as high as the
        /// control.
        /// </summary>
        public Control Content
        {
            get { return m_Content; }
            set
            {
                Control old = m_Content;
                m_Content = value;
                ContentChanged(old);
            }
        }

        /// <summary>
        /// Tells the control showing the item to draw it again.
        /// </summary>
        internal virtual void Changed()
        {
        }

        internal virtual void ContentChanged(Control old)
        {
        }
    }
}
