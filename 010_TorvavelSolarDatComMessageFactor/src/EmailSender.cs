/*
 * Sends mail through an SmtpClient built either from the server in cfg_MailServer, which the base
 * constructor reads first, or from a SenderProperties object carrying host, port, credentials, SSL
 * and sender. Unlike the fax and SMS senders it accepts several recipients through AddToAddress.
 * Send passes whatever the base class has gathered to SendMessage.
 */
using System;
using System.Configuration;
using Torvavel.Solar.DatCom.Utils;
using System.Net.Mail;

namespace Torvavel.Solar.DatCom.MessageFactory
{
    /// <summary>
    /// Implementation für das Verschicken der Daten als Mail
    /// </summary>
    public class EmailSender : Sender, ISenderType
    {
        #region Properties
        /// <summary>
        /// Methode zum setzen von zusätzlichen Mailadressen
        /// </summary>
        /// <param name="address">Eintrags einer neuen Mailadresse</param>
        public override void AddToAddress(string address)
        {
            try
            {
                // Each call appends one recipient; a malformed address makes MailAddress throw,
                // which is logged and rethrown and leaves the list unchanged.
                ToAddresses.Add(new MailAddress(address));
            }
            catch (Exception ex)
            {
                log.Error("Mailaddress " + address + " is not correct!" + ex.Message);
                throw;
            }
        }

        #endregion

        public EmailSender()
        {
            try
            {
                Client = new SmtpClient(MailServer);
            }
            catch (Exception ex)
            {
                throw new Exception("Fehler: Connection mit Mailserver " + ex.Message);
            }
            // This sits outside the try, so a malformed cfg_MailSender address escapes with its
            // own exception rather than the wrapped connection error.
            From = ConfigurationManager.AppSettings["cfg_MailSender"];
        }

        public EmailSender(SenderProperties Properties)
        {
            try
            {
                Client = new SmtpClient(Properties.ServerName);

                //adding the credentials to the client
                Client.Credentials = Properties.Credential;


                // A port left at 0 in SenderProperties makes this setter throw, and that surfaces
                // as the wrapped connection error.
                Client.Port = Properties.Port;

                Client.EnableSsl = Properties.SSL;

                FromAddress = new MailAddress(Properties.SenderAddress, Properties.SenderName);
            }
            catch (Exception ex)
            {
                throw new Exception("Fehler: Connection mit Mailserver " + ex.Message);
            }
        }

        #region ISenderType
        public void Send()
        {
            try
            {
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
