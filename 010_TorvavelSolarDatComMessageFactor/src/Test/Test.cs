/*
 * NUnit tests that build senders through SenderFactory, fill in recipients and body, and call Send
 * against a real mail server, so they depend on the appSettings keys and a reachable host. Every
 * test except TestFail passes as long as no exception is thrown; none of them asserts anything
 * about delivery.
 */
using System;
using NUnit.Framework;
using System.Diagnostics;
using Torvavel.Solar.DatCom.Database;
using System.Net;

namespace Torvavel.Solar.DatCom.MessageFactory.Test
{
    [TestFixture]
    public class Test
    {
        [SetUp]
        public void Init()
        {
            // Sends Trace output to the console so test runs show what was logged.
            Trace.Listeners.Add(new ConsoleTraceListener());
        }

        #region public tests
        [NUnit.Framework.Test]
        public void TestSMS()
        {
            ISenderFactory factory = new SenderFactory();
            // 1 = SMS
            ISenderType send = factory.Create(SenderFormat.SMS);
            send.To = "06600000000";
            send.Body = "Body Body Body Body Body Body Body Body Body Body Body Body Body1 Body1 Body2 Body2";
            send.Send();
        }

        [NUnit.Framework.Test]
        public void TestFAX()
        {
            ISenderFactory factory = new SenderFactory();
            // 2 = FAX
            ISenderType send = factory.Create(SenderFormat.FAX);
            send.To = "0720000000000";
            send.Body = "Testfax";
            send.Send();
        }

        [NUnit.Framework.Test]
        public void TestEMAIL()
        {
            ISenderFactory factory = new SenderFactory();
            // 3 = EMAIL
            ISenderType send = factory.Create(SenderFormat.EMAIL);
            // Mail recipients go through AddToAddress, because the base Sender throws there and
            // only a sender that overrides it accepts extra addresses.
            send.AddToAddress("test.user@mail.example");
            send.Subject = "Test";
            send.Body = "Body";              
            send.Send();
        }

        [NUnit.Framework.Test]
        public void TestAUTHEMAIL()
        {
            ISenderFactory factory = new SenderFactory();
            SenderProperties newSenderProps = new SenderProperties();
            NetworkCredential credential = new NetworkCredential();

            credential.UserName = "username";
            credential.Password = "password";
            
            newSenderProps.Credential = credential;
            newSenderProps.ServerName = "mail.example";
            // The port must be positive or the authenticated constructor fails; SSL stays at its
            // default of false.
            newSenderProps.Port = 25;
            newSenderProps.SenderAddress = "test.user@mail.example";
            newSenderProps.SenderName = "Test User";

            ISenderType send = factory.Create(SenderFormat.EMAIL, newSenderProps);
            send.AddToAddress("test.user@mail.example");
            send.Subject = "Test";
            send.Body = "Body";              
            send.Send();
        }

        [NUnit.Framework.Test]
        public void TestFail()
        {
            // Assert.Throws matches the exact type, so the test would fail if the constructor
            // threw a subclass of Exception.
            Assert.Throws<Exception>(() => new SenderFactory());
        }
        #endregion
    }
}
