/*
 * Extends FANCTRL with country, id and build number strings. The full constructor passes the
 * software and hardware versions up through FANCTRL to ENS.
 */
namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
    public class IGCTRL : FANCTRL
    {
        private string m_country;
        private string m_id;
        private string m_BuildNumber;


        /// <summary>
        /// The arguments come as software version, country, hardware version, id and build number,
        /// which is not the order the base takes them.
        /// </summary>
        public IGCTRL(string m_softwareVersion, string m_country, string m_hardwareVersion, string m_id, string m_BuildNumber)
            : base(m_softwareVersion, m_hardwareVersion)
        {
            this.m_country = m_country;
            this.m_id = m_id;
            this.m_BuildNumber = m_BuildNumber;
        }

        /// <summary>
        /// Country and id become empty and the inherited versions become empty through the base
        /// constructors, but BuildNumber stays null.
        /// </summary>
        public IGCTRL()
        {
            this.m_country = "";
            this.m_id = "";
        }


        public string BuildNumber
        {
            get { return m_BuildNumber; }
            set { m_BuildNumber = value; }
        }

        public string Country
        {
            get { return m_country; }
            set { m_country = value; }
        }

        public string Id
        {
            get { return m_id; }
            set { m_id = value; }
        }
    }
}
