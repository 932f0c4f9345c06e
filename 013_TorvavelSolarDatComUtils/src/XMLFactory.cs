/*
 * Owns the XML document that derived factories query, either loaded from a file with external
 * resolution turned off or shared from a caller-supplied document.
 */
using System;
using System.Reflection;
using log4net;
using System.Xml;

namespace Torvavel.Solar.DatCom.Utils
{
    [Serializable]
    public class XMLFactory
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private XmlDocument _XmlDoc;

        public XmlDocument XmlDoc
        {
            get { return _XmlDoc; }
        }

        public XMLFactory(String FilePath)
        {
            _XmlDoc = new XmlDocument();
            _XmlDoc.XmlResolver = null;

            try
            {
                _XmlDoc.Load(FilePath);
            }
            catch (XmlException  ex)
            {
                // Only malformed XML is caught; it is logged and leaves XmlDoc empty, so later
                // lookups find nothing, while I/O errors such as a missing file reach the caller.
                log.Error("File " + FilePath + " nicht gefunden" + ex.Message);
            }
        }

        public XMLFactory(XmlDocument xml)
        {
            // Stores the caller's reference, so changes on either side are visible to both.
            _XmlDoc = xml;
        }
    }
}
