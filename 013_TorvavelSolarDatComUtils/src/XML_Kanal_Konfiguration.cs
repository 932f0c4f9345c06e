/*
 * Reads channel definitions for one device type from an XML channel list. A single shared instance
 * holds the document, which is loaded either from a file under the ConfigDir app setting or from a
 * given XmlDocument. XmlDeviceTyp must be set before any lookup, because every query selects the
 * deviceTyp element with that typID. getKanal deserializes one kanal element into a kanal object.
 * getKanalListe maps each kanalID to its name, and GetAll maps each kanalID to the whole object.
 */
using System;
using System.Collections;
using System.Configuration;
using System.Xml;
using System.Xml.Serialization;
using System.Xml.XPath;

namespace Torvavel.Solar.DatCom.Utils
{
    public class XML_Kanal_Konfiguration
    {
        static XML_Kanal_Konfiguration _instanz = null;
        XmlDocument _XmlDoc;
        XmlNode _Xmlnode;
        kanal _kanal;
        string _XmlDeviceTyp;

        #region constructors
        //Constructor with parameter FilePath
        protected XML_Kanal_Konfiguration(string file)
        {
            // The file name is appended directly to the setting, so ConfigDir must end with a path
            // separator. For example, "cfg/" plus "kanaele.xml" loads "cfg/kanaele.xml".
            String pfad = System.Configuration.ConfigurationManager.AppSettings["ConfigDir"];
            _XmlDoc = new XmlDocument();
            _XmlDoc.Load(pfad + file);
        }

        //Constructor with parameter XmlDocument
        protected XML_Kanal_Konfiguration(XmlDocument xml)
        {
            //set _XmlDoc 
            _XmlDoc = new XmlDocument();
            _XmlDoc = xml;
        }

        /// <summary>
        /// Only the first Instanz call of any overload creates the object. Later calls return it
        /// unchanged, even if they name a different file or document.
        /// </summary>
        public static XML_Kanal_Konfiguration Instanz()
        {

            if (_instanz == null)
            {
                _instanz = new XML_Kanal_Konfiguration("kanaele.xml");
            }
            return _instanz;
        }
        public static XML_Kanal_Konfiguration Instanz(String file)
        {

            if (_instanz == null)
            {
                _instanz = new XML_Kanal_Konfiguration(file);
            }
            return _instanz;
        }

        public static XML_Kanal_Konfiguration Instanz(XmlDocument xml)
        {
            if (_instanz == null)
            {
                _instanz = new XML_Kanal_Konfiguration(xml);
            }
            return _instanz;
        }
        #endregion

        #region Eigenschaften
        /// <summary>
        /// Chooses which deviceTyp element, matched on its typID attribute, all lookups search. It
        /// stays null until it is set.
        /// </summary>
        public string XmlDeviceTyp
        {
            get { return _XmlDeviceTyp; }
            set { _XmlDeviceTyp = value; }
        }
        #endregion

        public kanal getKanal(int KanalID)
        {
            try
            {
                // The XPath is built by splicing in the device type and the channel id.
                // XmlDeviceTyp "2" with KanalID 5 selects
                // kanalliste/deviceTyp[@typID='2']/kanal[kanalID='5']. If several elements match,
                // only the first in document order is used.
                _Xmlnode = _XmlDoc.SelectSingleNode("kanalliste/deviceTyp[@typID='" + _XmlDeviceTyp + "']/kanal[kanalID='" + KanalID + "']");
                XmlNodeReader reader = new XmlNodeReader(_Xmlnode);
                // The serializer maps the child elements of the kanal element onto the same-named
                // fields of the kanal class.
                XmlSerializer ser = new XmlSerializer(typeof(kanal));
                _kanal = (kanal)ser.Deserialize(reader);
            }
            catch (XPathException e)
            {
                throw e;
            }
            // The result is also kept in the _kanal field, so the field holds the last channel
            // read.
            return _kanal;
        }

        public Hashtable getKanalListe()
        {
            Hashtable kanalListe = new Hashtable();
            try
            {
                XmlNodeList _Xmlnodelist = _XmlDoc.SelectNodes("kanalliste/deviceTyp[@typID='" + _XmlDeviceTyp + "']/kanal");
                foreach (XmlNode Node in _Xmlnodelist)
                {
                    XmlNodeReader reader = new XmlNodeReader(Node);
                    XmlSerializer ser = new XmlSerializer(typeof(kanal));
                    kanal _kanal = (kanal)ser.Deserialize(reader);
                    // Hashtable.Add throws ArgumentException if two kanal elements share a
                    // kanalID, so ids must be unique within a device type. When no element
                    // matches, the table is returned empty.
                    kanalListe.Add(_kanal.kanalID, _kanal.name);
                }
            }
            catch (XPathException e)
            {
                throw e;
            }
            return kanalListe;
        }

        /// <summary>
        /// Makes the same selection as getKanalListe, but maps each kanalID to the full
        /// deserialized kanal object rather than to its name.
        /// </summary>
        public Hashtable GetAll()
        {
            Hashtable kanalListe = new Hashtable();
            try
            {
                XmlNodeList _Xmlnodelist = _XmlDoc.SelectNodes("kanalliste/deviceTyp[@typID='" + _XmlDeviceTyp + "']/kanal");
                foreach (XmlNode Node in _Xmlnodelist)
                {
                    XmlNodeReader reader = new XmlNodeReader(Node);
                    XmlSerializer ser = new XmlSerializer(typeof(kanal));
                    kanal _kanal = (kanal)ser.Deserialize(reader);
                    kanalListe.Add(_kanal.kanalID, _kanal);
                }
            }
            catch (XPathException e)
            {
                throw e;
            }
            return kanalListe;
        }
    }

    /// <summary>
    /// Describes the shape of one kanal element. The root name defaults to the class name, which
    /// matches the elements selected above. kanalID and speichertypID must hold integer text or
    /// deserialization fails; every other field keeps its raw string.
    /// </summary>
    [XmlRoot(Namespace = "", IsNullable = false)]
    public class kanal
    {
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string name;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string plugin;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string einheitID;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string einheitfaktor;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string bit0;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string bit1;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string bit2;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string bit3;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string endian;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string typ;

        /// <summary>
        /// Serves as the key in the tables built by getKanalListe and GetAll.
        /// </summary>
        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int kanalID;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string offset;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string kanalliste;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string startposition;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string errorstartposition;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public int speichertypID;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string manualStandby;

        [XmlElement(Form = System.Xml.Schema.XmlSchemaForm.Unqualified)]
        public string IGStartup;
    }
}
