/*
 * Sends a test notification for one PV plant over SMS, fax or email, each through a sender that
 * senderFactory builds for that format. Every method follows the same path: create a sender, set
 * its recipient and a text taken from mailText in the current LanguageID with the plant name
 * filled in, then call Send. The parameterless methods use the plant's stored service contacts.
 * The overloads take the recipient from the caller instead. PVSystem, senderFactory, mailText,
 * LanguageID and Properties come from the Message base class, which the constructor passes the
 * plant and default language to.
 */
using System;

using Torvavel.Solar.DatCom.Database;

namespace Torvavel.Solar.DatCom.MessageFactory
{
    public class TestMessage : Message, IMessageType
    {
        #region Constructor
        public TestMessage(DBPVSystem pvSystem, DBLanguage defaultLanguage) : base(pvSystem, defaultLanguage) 
        {
        }
        #endregion

        #region Send Functions
        public Boolean SendSMS()
        {
            // False means nothing was sent because the plant has no service SMS number; only this
            // field is checked, not its country or area code.
            if (PVSystem.ServiceSMS == null) return false;

            ISenderType smsSender = senderFactory.Create(SenderFormat.SMS);

            // The full number is built from three stored parts, so all three must fit what
            // MessageUtils.GetPhoneNumber expects.
            smsSender.To = MessageUtils.GetPhoneNumber(PVSystem.ServiceSMSCountryCode, PVSystem.ServiceSMSAreaCode, PVSystem.ServiceSMS);
            smsSender.Body = string.Format(mailText.getMessage("TestSMSHead", LanguageID), PVSystem.Name);

            smsSender.Send();
            
            return true;
        }

        public Boolean SendFax()
        {
            if (PVSystem.ServiceFax == null) return false;

            ISenderType faxSender = senderFactory.Create(SenderFormat.FAX);

            faxSender.To = MessageUtils.GetPhoneNumber(PVSystem.ServiceFaxCountryCode, PVSystem.ServiceFaxAreaCode, PVSystem.ServiceFax);
            faxSender.Body = string.Format(mailText.getMessage("TestFAXHead", LanguageID), PVSystem.Name);

            faxSender.Send();

            return true;
        }

        public Boolean SendEmail()
        {
            ISenderType eMailSender;

            // A separate sender is created per service address, so three addresses give three Send
            // calls; an empty list sends nothing but still returns true.
            foreach (DBServiceMails currMail in PVSystem.ServiceMails)
            {
                // When Properties is set it goes to the factory overload that takes it; otherwise
                // the default email sender is built.
                if (Properties == null)
                    eMailSender = senderFactory.Create(SenderFormat.EMAIL);
                else
                    eMailSender = senderFactory.Create(SenderFormat.EMAIL, Properties);

                eMailSender.From = "monitoring@mail.example";
                eMailSender.To = currMail.Name;
                // Subject and body are both formatted from the same localized template, with the
                // plant name placed into its placeholder.
                eMailSender.Subject = string.Format(mailText.getMessage("TestEmailHead", LanguageID), PVSystem.Name);
                eMailSender.Body = string.Format(mailText.getMessage("TestEmailHead", LanguageID), PVSystem.Name);

                eMailSender.Send();

                eMailSender = null;
            }

            return true;
        }

        /// <summary>
        /// Like SendSMS, to the given number instead of the plant's.
        /// </summary>
        public Boolean SendSMS(string SMSNummer)
        {
            // Only null is rejected; an empty string is still passed to the sender as the
            // recipient.
            if (SMSNummer == null) return false;

            ISenderType smsSender = senderFactory.Create(SenderFormat.SMS);

            smsSender.To = SMSNummer;
            smsSender.Body = string.Format(mailText.getMessage("TestSMSHead", LanguageID), PVSystem.Name);

            smsSender.Send();

            return true;
        }

        /// <summary>
        /// Like SendFax, to the given number instead of the plant's.
        /// </summary>
        public Boolean SendFax(string FaxNummer)
        {
            if (FaxNummer == null) return false;

            ISenderType faxSender = senderFactory.Create(SenderFormat.FAX);

            faxSender.To = FaxNummer;
            faxSender.Body = string.Format(mailText.getMessage("TestFAXHead", LanguageID), PVSystem.Name);

            faxSender.Send();

            return true;
        }

        /// <summary>
        /// Like SendEmail, to the given address instead of the plant's service addresses.
        /// </summary>
        public Boolean SendEmail(string EMail)
        {
            // Unlike the SMS and fax overloads, no recipient check happens here, so null or empty
            // addresses reach the sender.
            ISenderType eMailSender;

            if (Properties == null)
                eMailSender = senderFactory.Create(SenderFormat.EMAIL);
            else
                eMailSender = senderFactory.Create(SenderFormat.EMAIL, Properties);

            eMailSender.From = "monitoring@mail.example";
            eMailSender.To = EMail;
            eMailSender.Subject = string.Format(mailText.getMessage("TestEmailHead", LanguageID), PVSystem.Name);
            eMailSender.Body = string.Format(mailText.getMessage("TestEmailHead", LanguageID), PVSystem.Name);

            eMailSender.Send();

            return true;
        }
        #endregion
    }
}
