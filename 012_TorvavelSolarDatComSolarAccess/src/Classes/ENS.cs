/*
 * Holds one software version string, which the parameterless constructor starts as empty; FANCTRL
 * builds on it.
 */
namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
    public class ENS
    {

        private string m_softwareVersion;

        public string SoftwareVersion
        {
            get { return m_softwareVersion; }
            set { m_softwareVersion = value; }
        }

        public ENS(string m_softwareVersion)
        {
            this.m_softwareVersion = m_softwareVersion;
        }

        public ENS()
        {
            this.m_softwareVersion = "";
        }
    }
}
