using System;
using System.Configuration;
using System.Text.RegularExpressions;
using System.Net.Mail;

namespace Torvavel.Solar.DatCom.MessageFactory
{
    /// <summary>
    /// Implementation for verschicken der Nachrichten als SMS
    /// </summary>
    public class SmsSender : Sender, ISenderType
    {
        #region Properties
        /// <summary>
        /// Sets the subject "SMS=&lt;number&gt;" instead of adding a recipient; the mail always
        /// goes to the gateway set in the constructor.
        /// </summary>
        public override string To
        {
            set
            {
                // Only digits: a "+", spaces or separators are rejected with an exception.
                Regex rep = new Regex(@"^\d+$");
                if (rep.IsMatch(value))
                {
                    Subject = String.Format("SMS={0}", value);
                    return;
                }
                else
                {
                    throw new Exception("SMS Nummer falsch formatiert: " + value);
                }
            }
        }

        public override string Subject
        {
            get
            {
                return m_Subject;
            }
            set
            {
                // Every subject has to carry the gateway header "SMS=<digits>"; any other text
                // throws.
                Regex rep = new Regex(@"^SMS=\d+$");
                if (rep.IsMatch(value))
                {
                    m_Subject = value;
                    return;
                }
                else
                {
                    throw new Exception("SMS Headerstring falsch formatiert: " + value);
                }
            }
        }

        /// <summary>
        /// Wenn im Configfile des MessagModuls nicht anders angegeben wird der Body des Mail
        /// at bytes genan als SMS versendet da auf dem SMS Daemon eine implizite Subjectline 
        /// angenommen wird.
        /// Der Dienst an sich würde auch längere SMS verschicken.
        /// Die SMS kann auch opimistscher Weise mit Subject Line in der 1. und letzten Zeile ausgestattet werden:
        /// mittels SMS=Nummer
        /// </summary>
        public override string Body
        {
            get
            {
                return m_Body;
            }
            set
            {
                // Mithilfe des SMTP Daemons wird die SMS verschickt der impliziit auf die Zeile angewendet
                // wird besser wäre es über die Subjectzeile falls der User dies unterstütz
                // wird aber aus Kompatibilitätsgründen missachtet
                int length = int.Parse(ConfigurationManager.AppSettings["cfg_SMSLength"]);
                if (value.Length > length)
                {
                    // Longer bodies are cut to the configured length; with a limit of 160, a
                    // 200-character body keeps its first 160 characters.
                    m_Body = value.Remove(length);
                    return;
                }
                m_Body = value;
            }
        }
        #endregion

        public SmsSender()
        {
            try
            {
                // MailServer was filled from configuration by the base constructor before this
                // body runs.
                Client = new SmtpClient(MailServer);
            }
            catch (Exception ex)
            {
                throw new Exception("Fehler: Connection mit Mailserver " + ex.Message);
            }
            From = ConfigurationManager.AppSettings["cfg_MailSender"];
            // base.To adds the gateway address as the recipient, because this class's own To
            // setter only sets the subject.
            base.To = ConfigurationManager.AppSettings["cfg_MailSMSDaemon"];
        }
        #region ISenderType
        public void Send()
        {
            try
            {
                // Attachments are removed before every SMS send and are never sent.
                Attachments.Clear();
                SendMessage();
            }
            catch (Exception)
            {
                throw;
            }
        }
        #endregion
    }
}
