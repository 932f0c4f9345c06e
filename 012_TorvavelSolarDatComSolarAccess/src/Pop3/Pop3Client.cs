using System;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using log4net;

namespace Torvavel.Solar.DatCom.Pop3
{
    /// <summary>
    /// The POP3 login that mail servers with POP-before-SMTP ask for before they accept mail:
    /// OpenInbox connects to the server (port 110, or the port after a colon: "host:port") and
    /// logs in with USER/PASS; CloseConnection ends the session with QUIT. A failed step throws.
    /// </summary>
    public class Pop3Client
    {
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        private const int DefaultPort = 110;
        private const int TimeoutMs = 30000;

        private readonly string user;
        private readonly string password;
        private readonly string server;

        private TcpClient client;
        private StreamReader reader;
        private StreamWriter writer;

        public Pop3Client(string user, string password, string server)
        {
            this.user = user;
            this.password = password;
            this.server = server;
        }

        /// <summary>
        /// Connects and logs in; the server's answer to each step must start with "+OK".
        /// </summary>
        public void OpenInbox()
        {
            string host = server;
            int port = DefaultPort;
            int colon = server == null ? -1 : server.LastIndexOf(':');
            if (colon > 0)
            {
                host = server.Substring(0, colon);
                port = Convert.ToInt32(server.Substring(colon + 1));
            }

            client = new TcpClient();
            client.SendTimeout = TimeoutMs;
            client.ReceiveTimeout = TimeoutMs;
            client.Connect(host, port);
            NetworkStream stream = client.GetStream();
            reader = new StreamReader(stream, Encoding.ASCII);
            writer = new StreamWriter(stream, Encoding.ASCII);
            writer.NewLine = "\r\n";
            writer.AutoFlush = true;

            Expect(reader.ReadLine());
            Command("USER " + user);
            Command("PASS " + password);
            log.Debug("POP3 login at " + server + " done.");
        }

        /// <summary>
        /// Logs out and closes the connection; without an open connection it does nothing.
        /// </summary>
        public void CloseConnection()
        {
            if (client == null)
                return;
            try
            {
                if (client.Connected && writer != null)
                {
                    Command("QUIT");
                }
            }
            finally
            {
                client.Close();
                client = null;
                reader = null;
                writer = null;
            }
        }

        private void Command(string line)
        {
            writer.WriteLine(line);
            Expect(reader.ReadLine());
        }

        private static void Expect(string answer)
        {
            if (answer == null || !answer.StartsWith("+OK"))
            {
                throw new IOException("POP3 server answered: " + answer);
            }
        }
    }
}
