/*
 * Holds everything one outgoing mail needs (SMTP client, sender, recipient list, attachments,
 * subject and body), and SendMessage builds and sends that mail for the fax, SMS and mail senders.
 * The constructor fills MailServer from cfg_MailServer before any derived constructor runs, so
 * subclasses can create their SmtpClient from it. Client must be set before SendMessage is called.
 * Address setters parse their input through MailAddress and log and rethrow bad input through the
 * shared static logger.
 */
using System;
using System.Net.Mail;
using System.Collections.Generic;
using System.Configuration;
using System.Text;

// Logging
using log4net;

namespace Torvavel.Solar.DatCom.MessageFactory
{
    public abstract class Sender
    {
        /// <summary>
        /// Recipients only accumulate here; nothing in this class removes them, so a reused
        /// instance sends to every address added so far.
        /// </summary>
        private List<MailAddress> m_ToAddresses = new List<MailAddress>();
        private SmtpClient m_Client;
        private string m_MailServer;
        private MailAddress m_FromAddress;
        private List<Attachment> m_Attachments = new List<Attachment>();
        protected string m_Subject;
        protected string m_Body;

        public string MailServer
        {
            get { return m_MailServer; }
            set { m_MailServer = value; }
        }

        public SmtpClient Client
        {
            get { return m_Client; }
            set { m_Client = value; }
        }

        public MailAddress FromAddress
        {
            get { return m_FromAddress; }
            set { m_FromAddress = value;}
        }

        #region ISenderType Members

        public string From
        {
            // Reading From before any sender address was set throws NullReferenceException,
            // because FromAddress is still null.
            get { return FromAddress.ToString(); }
            set 
            {
                try
                {
                    FromAddress = new MailAddress(value);
                }
                catch (Exception ex)
                {
                    log.Error("Mailaddress " + value + " is not correct!" + ex.Message);
                    throw;
                }
            }
        }

        protected List<MailAddress> ToAddresses
        {
            get { return m_ToAddresses; }
            set { m_ToAddresses = value; }
        }

        public virtual string To
        {
            set
            {
                try
                {
                    m_ToAddresses.Add(new MailAddress(value));
                }
                catch (Exception ex)
                {
                    log.Error("Mailaddress " + value + " is not correct!" + ex.Message);
                    throw;
                }
            }
        }

        public List<Attachment> Attachments
        {
            get { return m_Attachments; }
            set { m_Attachments = value; }
        }

        public virtual string Subject
        {
            get { return m_Subject; }
            set { m_Subject = value; }
        }

        public virtual string Body
        {
            get { return m_Body; }
            set { m_Body = value; }
        }
        #endregion

        public Sender()
        {
            MailServer = ConfigurationManager.AppSettings["cfg_MailServer"];
        }

        /// <summary>
        /// Single-recipient senders keep this default and reject extra addresses; EmailSender
        /// overrides it.
        /// </summary>
        public virtual void AddToAddress(string address)
        {
            throw new Exception("Zusätzliche Adressen nicht möglich");
        }

        protected void SendMessage()
        {
            // create mail object
            MailMessage sMsg = new MailMessage();

            // assemble message
            sMsg.From = FromAddress;
            // With an empty list SmtpClient.Send throws InvalidOperationException, which the catch
            // below logs and rethrows.
            foreach (MailAddress add in ToAddresses)
            {
                sMsg.To.Add(add);
            }
            sMsg.Subject = Subject;
            // UTF-8 for subject and body keeps non-ASCII characters such as umlauts intact.
            sMsg.SubjectEncoding = Encoding.UTF8;
            // Messages with only an attachment leave Body null: .NET sends that as an empty body, Mono's
            // SmtpClient throws, so it is passed on as empty.
            sMsg.Body = Body ?? String.Empty;
            sMsg.BodyEncoding = Encoding.UTF8;
            // After a successful send the message disposes its attachments along with itself, so
            // the Attachment objects in this list cannot be sent a second time.
            foreach (Attachment attach in Attachments)
            {
                sMsg.Attachments.Add(attach);
            }

            // send message to smtp mailhost
            try
            {
                Client.Send(sMsg);
            }

            // exception notification
            catch (Exception ex)
            {
                log.Error("Mail could not be sent! Probably the SMTP-Server " + MailServer + " is not correct!" + ex.Message, ex);
                throw ex;                
            }
            
            // dispose
            sMsg.Dispose();
        }
        #region Logging
        /// <summary>
        /// One static logger named after Sender serves all subclasses, so their entries appear
        /// under this class.
        /// </summary>
        public static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion
    }
}
