// Stand-in for the LidorSystems IntegralUI library, which can't be had here. Only what
// SolarAccess (012) uses; the tree is drawn by Controls/TreeView.cs.
using System.Drawing;
using LidorSystems.IntegralUI.Style;

namespace LidorSystems.IntegralUI.Lists.Style
{
    /// <summary>
    /// The colours an item is drawn with: its row is filled with BackColor (FillStyle
    /// SolidFill); Color.Empty leaves the control's background.
    /// </summary>
    public class ListItemColorStyle
    {
        private Color m_BackColor = Color.Empty;
        private FillStyle m_FillStyle = FillStyle.SolidFill;

        public Color BackColor
        {
            get { return m_BackColor; }
            set { m_BackColor = value; }
        }

        public FillStyle FillStyle
        {
            get { return m_FillStyle; }
            set { m_FillStyle = value; }
        }
    }
}
