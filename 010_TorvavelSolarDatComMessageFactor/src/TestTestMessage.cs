/*
 * NUnit tests that build a PV system record with service fax, SMS and one mail recipient, load a
 * language through the NHibernate DAO factory, then ask a message factory for message type 1 and
 * send it by SMS, fax, email, and email with SMTP credentials. SetUp refills the shared pvs and
 * defaultLang fields before each test.
 */
using System.Collections;
using Torvavel.Solar.DatCom.Database;
using NUnit.Framework;
using System.Net;
using System.Diagnostics;

namespace Torvavel.Solar.DatCom.MessageFactory
{
    [TestFixture]
    public class TestTestMessage
    {
        DBPVSystem pvs = new DBPVSystem();
        private DBLanguage defaultLang = new DBLanguage();

        [SetUp]
        public void Init()
        {
            Trace.Listeners.Add(new ConsoleTraceListener());
            //load languages
            NHibernateDaoFactory factory = new NHibernateDaoFactory();
            factory.GetLanguageDao().GetById(1, false);
            // Only the language with id 2 is kept, and every Create call below receives it.
            defaultLang = factory.GetLanguageDao().GetById(2, false);

            DBServiceMails recipient = new DBServiceMails();
            recipient.Name = "test.recipient@mail.example";
            pvs.ServiceFax = "1234";
            pvs.ServiceFaxAreaCode = "01234";
            pvs.ServiceFaxCountryCode = "43";

            pvs.ServiceSMSCountryCode = "43";
            pvs.ServiceSMSAreaCode = "0600";
            pvs.ServiceSMS = "1234567";


            ////define language for system 
            pvs.ServiceLanguage = null;
            // A new list on every SetUp keeps exactly one recipient per test instead of piling
            // them up.
            pvs.ServiceMails = new ArrayList();
            pvs.ServiceMails.Add(recipient);
        }

        [Test]
        public void TestSMS()
        {	
			IMessageFactory messageFactory = new MessageFactory();
			// Each test builds its own factory and message, so only the pvs setup is shared
			// between tests.
			IMessageType message = messageFactory.Create(1, pvs, defaultLang);
			message.SendSMS();
		}


        [Test]
        public void TestFax()
        {	
			IMessageFactory messageFactory = new MessageFactory();
			IMessageType message = messageFactory.Create(1, pvs, defaultLang);
			message.SendFax();
		}
		
        [Test]
        public void TestMail()
        {	
			IMessageFactory messageFactory = new MessageFactory();
			IMessageType message = messageFactory.Create(1, pvs, defaultLang);
			message.SendEmail();
		}
		
        [Test]
        public void TestAUTHMail()
        {
		    SenderProperties sp = new SenderProperties();
		    NetworkCredential credential = new NetworkCredential();
		    credential.UserName = "username";
		    credential.Password = "password";
		    
		    sp.Credential = credential;
		    sp.ServerName = "mail.example";
		    sp.Port = 25;
		    sp.SenderAddress = "test.recipient@mail.example";
		    sp.SenderName = "Test Sender";

			IMessageFactory messageFactory = new MessageFactory();
			IMessageType message     = messageFactory.Create(1, pvs, defaultLang);
			// This is the only test that sets Properties, assigning them after Create and before
			// SendEmail.
			message.Properties = sp;
			message.SendEmail();
		}

    }
}
