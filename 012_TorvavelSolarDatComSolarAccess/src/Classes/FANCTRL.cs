/*
 * Adds a hardware version to ENS. The two-argument constructor passes the software version to ENS,
 * while the parameterless one leaves both strings empty.
 */
namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
    public class FANCTRL : ENS
    {
        private string m_hardwareVersion;

        public string HardwareVersion
        {
            get { return m_hardwareVersion; }
            set { m_hardwareVersion = value; }
        }


        public FANCTRL(string m_softwareVersion, string m_hardwareVersion)
            : base(m_softwareVersion)
        {
            this.m_hardwareVersion = m_hardwareVersion;
        }

        public FANCTRL()
        {
            this.m_hardwareVersion = "";
        }
    }
}
