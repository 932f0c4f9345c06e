/*
 * Turns a fax job into a mail to the gateway address in cfg_MailSMSDaemon. The constructor adds
 * that address through base.To, which bypasses the digit check, while the overridden To takes the
 * fax number and stores it in the subject as FX3=number. Subject accepts only that pattern, so any
 * subject must carry a number. Send drops all attachments before handing over to SendMessage.
 */
using System;
using System.Configuration;
using System.Text.RegularExpressions;
using System.Net.Mail;

namespace Torvavel.Solar.DatCom.MessageFactory
{
    /// <summary>
    /// Implementation für das Verschicken der Daten als FAX
    /// </summary>
    public class FaxSender : Sender, ISenderType
    {
        #region Properties
        public override string To
        {
            set
            {
                // Empty input, spaces or a leading plus fail here because only one or more digits
                // match.
                Regex rep = new Regex(@"^\d+$");
                if (rep.IsMatch(value))
                {
                    // For example To = "12345" yields the subject FX3=12345; a later To replaces
                    // it, so only the last number is sent.
                    Subject = String.Format("FX3={0}", value);
                    return;
                }
                else
                {
                    throw new Exception("FAX Nummer falsch formatiert: " + value);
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
                Regex rep = new Regex(@"^FX3=\d+$");
                if (rep.IsMatch(value))
                {
                    m_Subject = value;
                    return;
                }
                else
                {
                    throw new Exception("FAX Headerstring falsch formatiert: " + value);
                }
            }
        }
        #endregion

        public FaxSender()
        {
            try
            {
                Client = new SmtpClient(MailServer);
            }
            catch (Exception ex)
            {
                throw new Exception("Fehler: Connection mit Mailserver " + ex.Message);
            }
            From = ConfigurationManager.AppSettings["cfg_MailSender"];
            base.To = ConfigurationManager.AppSettings["cfg_MailSMSDaemon"];
        }

        #region ISenderType
        public void Send()
        {
            try
            {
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
