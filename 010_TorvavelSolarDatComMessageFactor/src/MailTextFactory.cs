/*
 * Looks up localized mail texts in an XML document of Mail/Language/Message nodes, keyed by
 * language id and message id, behind one process-wide instance.
 */
using System;
using System.Xml;

using Torvavel.Solar.DatCom.Utils;

using log4net;
using System.Reflection;

namespace Torvavel.Solar.DatCom.MessageFactory
{
    [Serializable]
    public class MailTextFactory : XMLFactory
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private static MailTextFactory instance;

        protected MailTextFactory(XmlDocument xml) : base (xml)
        {}

        /// <summary>
        /// Returns the instance of this class.
        /// </summary>
        public static MailTextFactory Instance(XmlDocument xml)
        {
            // Only the first call's document is used; later calls return the existing instance and
            // ignore their argument.
            if (instance == null)
                instance = new MailTextFactory(xml);

            return instance;
        }


        /// <summary>
        /// Returns external mailtext-message 
        /// </summary>
        /// <returns>messagetext</returns>
        public string getMessage(string messageID, string languageID)
        {
            try
            {
                // Falls back to the "en" text when the requested language lacks the message, and
                // throws if neither exists. That plain Exception is not caught by the XmlException
                // handler below.
                XmlNode xmlNode = base.XmlDoc.SelectSingleNode("Mail/Language[@id='" + languageID + "']/Message[@id='" + messageID + "']");

                if (xmlNode == null)
                {
                    xmlNode = base.XmlDoc.SelectSingleNode("Mail/Language[@id='en']/Message[@id='" + messageID + "']");
                    if (xmlNode == null)
                        throw new Exception("class MailTextFactory: messageID " + messageID + " oder languageID " + languageID + " nicht gefunden ");
                }

                return xmlNode.InnerText;
            }
            catch (XmlException xe)
            {
                log.Error("Creating an insance of MailText failed. " + xe.Message, xe);
                // XML errors are logged and then passed on to the caller.
                throw xe;
            }
        }
    }
}
