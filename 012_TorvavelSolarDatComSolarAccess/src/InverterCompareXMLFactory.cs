using System.Xml;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.SolarAccess
{
    /// <summary>
    /// Hands out the InverterCompareXML of one comparedata document, in the manner of
    /// NowDataDaloFactory: after the first Instance call the argument is ignored until
    /// setInstanceToNull runs.
    /// </summary>
    public class InverterCompareXMLFactory : XMLFactory
    {
        private static InverterCompareXMLFactory instance = null;

        public InverterCompareXMLFactory(XmlDocument xmlDoc)
            : base(xmlDoc) { }

        public static InverterCompareXMLFactory Instance(XmlDocument xmlDoc)
        {
            if (instance == null)
            {
                instance = new InverterCompareXMLFactory(xmlDoc);
            }
            return instance;
        }

        /// <summary>
        /// Each call parses the document anew.
        /// </summary>
        public InverterCompareXML GetInverterCompare()
        {
            return new InverterCompareXML(XmlDoc);
        }

        public void setInstanceToNull()
        {
            instance = null;
        }
    }
}
