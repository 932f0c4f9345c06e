/*
 * Pairs an LnNodeInfo with a display string, so a list control can show the string while the node
 * info stays attached; the inverter tools form reads LnNodeInformation back from its combo box
 * items.
 */
using Torvavel.LocalNetV3.Shared;
using System.ServiceProcess;

namespace Torvavel.Solar.DatCom.SolarAccess.Forms
{
    public class NodeInfoDisplayMember
    {
        private Torvavel.LocalNetV3.Shared.LnNodeInfo m_lnNodeInformation;
        /// <summary>
        /// Starts as null, but the constructor always overwrites it with the passed value, which
        /// may itself be null.
        /// </summary>
        private string m_displayMember = null;

        public Torvavel.LocalNetV3.Shared.LnNodeInfo LnNodeInformation
        {
            get { return m_lnNodeInformation; }
            set { m_lnNodeInformation = value; }
        }

        public string DisplayMember
        {
            get { return m_displayMember; }
            set { m_displayMember = value; }
        }

        public NodeInfoDisplayMember(Torvavel.LocalNetV3.Shared.LnNodeInfo lnNodeInformation, string displayMember)
        {
            m_lnNodeInformation = lnNodeInformation;
            m_displayMember = displayMember;
        }
    }
}
