/*
 * Plain holder for the SMTP settings that EmailSender's second constructor copies into its client
 * and sender address. Nothing is checked here, so bad values fail only when that constructor runs.
 */
using System.Net;

namespace Torvavel.Solar.DatCom.MessageFactory
{
    public class SenderProperties
    {
        #region Mail
        private string m_ServerName;
        /// <summary>
        /// The port defaults to 0, which SmtpClient rejects, so it must always be assigned.
        /// </summary>
        private int m_Port;
        /// <summary>
        /// If this stays null, the client gets no credentials.
        /// </summary>
        private NetworkCredential m_Credential = null;
        private string m_SenderAddress;
        private string m_SenderName;
        private bool m_SSL = false;

        public bool SSL
        {
            get { return m_SSL; }
            set { m_SSL = value; }
        }
 
        public string ServerName
        {
            get { return m_ServerName; }
            set { m_ServerName = value; }
        }

        public int Port
        {
            get { return m_Port; }
            set { m_Port = value; }
        }

        public NetworkCredential Credential
        {
            get { return m_Credential; }
            set { m_Credential = value; }
        }

        public string SenderAddress
        {
            get { return m_SenderAddress; }
            set { m_SenderAddress = value; }
        }

        public string SenderName
        {
            get { return m_SenderName; }
            set { m_SenderName = value; }
        }
        #endregion

    }
}
