/*
 * NUnit tests that load one PV system and one language by fixed id, create type 3 messages through
 * MessageFactory and send them by mail. A message is built either for an explicit period or
 * through the overload without dates. Nothing is asserted, so a test passes unless creating or
 * sending throws.
 */
using System;
using System.Net;
using NUnit.Framework;
using System.Diagnostics;
using Torvavel.Solar.DatCom.Database;

namespace Torvavel.Solar.DatCom.MessageFactory.Tests
{
    [TestFixture]
    public class TestErtragsvergleich
    {
        private DBPVSystem pvs = new DBPVSystem();
        private DBLanguage defaultLang = new DBLanguage();
        private NHibernateDaoFactory DaoFactory = new NHibernateDaoFactory();

        [SetUp]
        public void Init()
        {
            Trace.Listeners.Add(new ConsoleTraceListener());
            pvs = DaoFactory.GetPVSystemDao().GetById(393, false);
            defaultLang = DaoFactory.GetLanguageDao().GetById(2, false);         
        }

        [Test]
        public void TestDay()
        {
            DateTime end = new DateTime(2007, 10, 31);
            // The start lies 14 days before the end, so an end on the 31st gives a start on the
            // 17th of the same month.
            DateTime start = end.AddDays(-14);
            IMessageFactory factory = new MessageFactory();
            IMessageType message = factory.Create(3, pvs,
                        start, end, defaultLang);
            message.SendEmail();
        }

        [Test]
        public void TestWeek()
        {
            IMessageFactory factory = new MessageFactory();
            // No dates are passed here, so any period comes from the factory, not from the test.
            IMessageType message = factory.Create(3, pvs,
                        defaultLang);
            message.SendEmail();
        }

        [Test]
        public void TestMonth()
        {
            IMessageFactory factory = new MessageFactory();
            IMessageType message = factory.Create(3, pvs,
                        defaultLang);
            message.SendEmail();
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
            newSenderProps.SenderName = "Test User";

            IMessageFactory factory = new MessageFactory();
            IMessageType message = factory.Create(3, pvs, defaultLang);
            // Custom SMTP settings are attached after Create and before sending.
            message.Properties = newSenderProps;
            message.SendEmail();
        }


    }
}
