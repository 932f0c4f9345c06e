using System;
using System.IO;
using System.Xml;

namespace Torvavel.Solar.DatCom.Resource
{
    /// <summary>
    /// The XML files embedded in this assembly under "Torvavel.Solar.DatCom.Resource.XML.&lt;file&gt;"
    /// (Devices.xml, DataUnits.xml, kanaele.xml, ...).
    /// </summary>
    public class ResourceXML
    {
        /// <summary>
        /// Nothing to prepare: the files are embedded in this assembly, which GetXML reads.
        /// </summary>
        public static void InitializeResources()
        {
        }

        /// <summary>
        /// A new document loaded from the embedded file, e.g.
        /// "Torvavel.Solar.DatCom.Resource.XML.Devices.xml". An unknown name throws
        /// FileNotFoundException.
        /// </summary>
        public static XmlDocument GetXML(string name)
        {
            using (Stream stream = typeof(ResourceXML).Assembly.GetManifestResourceStream(name))
            {
                if (stream == null)
                {
                    throw new FileNotFoundException("Embedded resource " + name + " not found", name);
                }
                XmlDocument xml = new XmlDocument();
                xml.XmlResolver = null;
                xml.Load(stream);
                return xml;
            }
        }
    }
}
