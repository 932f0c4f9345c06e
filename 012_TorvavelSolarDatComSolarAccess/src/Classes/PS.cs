/*
 * Extends FANCTRL with an id and a description. The parameterless constructor sets every string,
 * including the inherited versions, to empty.
 */
namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
    public class PS : FANCTRL
    {
        private string m_id;
        private string m_description;


        /// <summary>
        /// Arguments alternate between own and inherited values: software version, id, hardware
        /// version, description.
        /// </summary>
        public PS(string m_softwareVersion, string m_id, string m_hardwareVersion, string m_description)
            : base(m_softwareVersion, m_hardwareVersion)
        {
            this.m_id = m_id;
            this.m_description = m_description;
        }

        public PS()
        {
            this.m_id = "";
            this.m_description = "";
        }

        public string Id
        {
            get { return m_id; }
            set { m_id = value; }
        }

        public string Description
        {
            get { return m_description; }
            set { m_description = value; }
        }

    }
}
