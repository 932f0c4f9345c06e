using System;
using System.IO;
using System.Reflection;
using System.Xml;

namespace Torvavel.Solar.DatCom.Resource
{
    /// <summary>
    /// The XML files embedded in this assembly under "Torvavel.Solar.DatCom.Resource.XML.&lt;file&gt;"
    /// (Devices.xml, DataUnits.xml, kanaele.xml, ...).
    /// </summary>
    public class ResourceXML
    {
        private static Assembly resourceAssembly;

        /// <summary>
        /// Picks the assembly the files are read from. GetXML calls it when nobody has.
        /// </summary>
        public static void InitializeResources()
        {
            resourceAssembly = typeof(ResourceXML).Assembly;
        }

        /// <summary>
        /// A new document loaded from the embedded file, e.g.
        /// "Torvavel.Solar.DatCom.Resource.XML.Devices.xml". An unknown name throws
        /// FileNotFoundException.
        /// </summary>
        public static XmlDocument GetXML(string name)
        {
            if (resourceAssembly == null)
            {
                InitializeResources();
            }
            using (Stream stream = resourceAssembly.GetManifestResourceStream(name))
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
