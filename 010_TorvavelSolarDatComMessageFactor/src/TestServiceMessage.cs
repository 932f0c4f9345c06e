/*
 * NUnit tests that load one PV system, one import and one language by fixed ids through NHibernate
 * DAOs before each test. Each test then creates a message of type 2 for a short period with
 * MessageFactory and sends it by SMS, fax, mail or all three. The tests need those database rows
 * and working mail settings, and they pass whenever no exception is thrown.
 */
using System;
using NUnit.Framework;
using System.Diagnostics;
using Torvavel.Solar.DatCom.Database;
using System.Net;

namespace Torvavel.Solar.DatCom.MessageFactory
{
    [TestFixture]
    public class TestServiceMessage
    {
        /// <summary>
        /// SetUp replaces these initial objects before every test.
        /// </summary>
        DBPVSystem pvs = new DBPVSystem();
        DBImport defaultImport;
        DBLanguage defaultLang = new DBLanguage();
        NHibernateDaoFactory DaoFactory = new NHibernateDaoFactory();

        [SetUp]
        public void Init()
        {
            Trace.Listeners.Add(new ConsoleTraceListener());
            // The ids are fixed, so these rows must exist in the configured database before the
            // tests can run.
            pvs = DaoFactory.GetPVSystemDao().GetById(391, false);
            defaultImport = DaoFactory.GetImport().GetById(207, false);
            defaultLang = DaoFactory.GetLanguageDao().GetById(2, false);         
        }

        [Test]
        public void TestSMS()
        {
            IMessageFactory factory = new MessageFactory();
            // 2 = fail mail
            IMessageType message = factory.Create(2, pvs,
                        new DateTime(2007, 3, 21), new DateTime(2007, 3, 24), defaultLang, defaultImport);
            message.SendSMS();
        }

        [Test]
        public void TestFax()
        {
            IMessageFactory factory = new MessageFactory();
            // 2 = fail mail
            IMessageType message = factory.Create(2, pvs,
                        new DateTime(2007, 3, 21), new DateTime(2007, 3, 24), defaultLang, defaultImport);
            message.SendFax();
        }

        [Test]
        public void TestMail()
        {
            IMessageFactory factory = new MessageFactory();
            // 2 = fail mail
            IMessageType message = factory.Create(2, pvs,
                        new DateTime(2007, 3, 21), new DateTime(2007, 3, 24), defaultLang, defaultImport);
            message.SendEmail();
        }

        [Test]
        public void TestAll()
        {
            IMessageFactory factory = new MessageFactory();
            // 2 = fail mail
            IMessageType message = factory.Create(2, pvs,
                        new DateTime(2007, 3, 21), new DateTime(2007, 3, 24), defaultLang, defaultImport);
            // One message is sent three times in a row; an exception in an earlier channel stops
            // the later ones.
            message.SendEmail();
            message.SendFax();
            message.SendSMS();
        }

        [Test]
        public void TestAUTHMail()
        {
            SenderProperties newSenderProps = new SenderProperties();
            NetworkCredential credential = new NetworkCredential();

            credential.UserName = "username";
            credential.Password = "password";

            newSenderProps.Credential = credential;
            newSenderProps.ServerName = "mail.example";
            newSenderProps.Port = 25;
            newSenderProps.SenderAddress = "test.user@mail.example";
            // These are the same authenticated settings as in the sender tests, with SSL left
            // false.
            newSenderProps.SenderName = "Test User";        
      
            IMessageFactory factory = new MessageFactory();
            // 2 = fail mail
            IMessageType message = factory.Create(2, pvs,
                        new DateTime(2007, 12, 1), new DateTime(2007, 12, 10), defaultLang, defaultImport);
            // Properties is assigned between Create and SendEmail, and this test uses a different
            // period from the others.
            message.Properties = newSenderProps;
            message.SendEmail();
        }
    }
}
