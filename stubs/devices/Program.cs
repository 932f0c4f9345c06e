// Stand-in for the hardware: the device stand-in's main program.
//
// DeviceStandIn plays the LocalNet bus of a solar plant: the datalogger that is also the bus master
// (node 1), two inverters (96, 97), a sensor card (51), a string control (3) and a public display (32)
// (Plant.cs). It listens on a loopback TCP port; a LocalNet server net opened with the URL
// lntcp://127.0.0.1:<port> (002's TcpRouter) reaches it, one net per connection.
//
//   mono DeviceStandIn.exe [port] [--password PW] [--admin-password PW] [--dalo-id UNIT.SERIAL]
//                          [--days N] [--ip-port N] [--http-port N] [--verbose]
//
//   port              TCP port on 127.0.0.1, default 50010
//   --ip-port         the datalogger's own port, for a plant whose connection is its IP address
//                     (LocalNetv3TCP's SecuredTcpClient), default 50011: the client sends "LNV3" and
//                     a challenge of 8 bytes, the datalogger sends them back, then the frames follow;
//                     there the web server asks for the user password (reauth.html), the bus does not,
//                     and the datalogger answers as a new one (DaLoGetId "5.<serial>") with the same
//                     devices and log
//   --http-port       the datalogger's web pages (WebPages.cs) on 127.0.0.1, default 80
//   --password        the datalogger's user password (empty: none; then the datalogger asks no
//                     PC node for one and takes any password)
//   --admin-password  the datalogger's admin (master) password (empty: master password not active)
//   --dalo-id         the datalogger's id as DaLoGetId reports it on the lntcp port, default
//                     252.66051; an id whose unit is 252 ("252.x") is an old datalogger, whose
//                     download uses the old big data protocol (BigDataReceiver) instead of the new
//                     one (ReallyBigDataReceiver)
//   --days            days the datalogger's flash holds, default 14
//   --verbose         print every frame received and sent
//
// Frames go: receive -> Link.Dispatch -> the device whose node type is the receiver. The datalogger's
// configuration menu (the requests of 001's ConfigModule) has its own hook there, in Link.Dispatch:
//
//     if (ConfigMenu.Handle(f, plant, this)) return;
//
// ConfigMenu.cs gets every request to the datalogger (after the read options and device version
// requests every device answers) before the datalogger does, and returns true for those
// it answered, with link.Send, or link.SendBigData for big data (the old protocol is the one of 002's
// BigDataReceiverAsync); it can read and change the plant's state (e.g. plant.Datalogger.UserPassword,
// AdminPassword). It runs under the plant's lock on the connection's receive thread.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;

namespace Torvavel.DeviceStandIn
{
	public class Options
	{
		public int Port = 50010;
		public string Password = "";
		public string AdminPassword = "";
		public string DaloId = "252.66051";
		public int Days = 14;
		public int IpPort = 50011;
		public int HttpPort = 80;
		public bool Verbose;

		public static Options Parse(string[] args)
		{
			Options o = new Options();
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--password": o.Password = args[++i]; break;
					case "--admin-password": o.AdminPassword = args[++i]; break;
					case "--dalo-id": o.DaloId = args[++i]; break;
					case "--days": o.Days = int.Parse(args[++i]); break;
					case "--ip-port": o.IpPort = int.Parse(args[++i]); break;
					case "--http-port": o.HttpPort = int.Parse(args[++i]); break;
					case "--verbose": o.Verbose = true; break;
					default: o.Port = int.Parse(args[i]); break;
				}
			}
			return o;
		}
	}

	public static class Program
	{
		public static int Main(string[] args)
		{
			Options options;
			try
			{
				options = Options.Parse(args);
			}
			catch (Exception)
			{
				Console.Error.WriteLine("usage: DeviceStandIn.exe [port] [--password PW] [--admin-password PW] [--dalo-id UNIT.SERIAL] [--days N] [--ip-port N] [--http-port N] [--verbose]");
				return 2;
			}
			Plant plant = new Plant(options);
			TcpListener listener = new TcpListener(IPAddress.Loopback, options.Port);
			try
			{
				listener.Start();
			}
			catch (SocketException e)
			{
				Console.Error.WriteLine("DeviceStandIn: cannot listen on 127.0.0.1:{0}: {1}", options.Port, e.Message);
				return 1;
			}
			Console.WriteLine("DeviceStandIn listens on 127.0.0.1:{0} (net URL lntcp://127.0.0.1:{0})", options.Port);
			try
			{
				TcpListener ipListener = new TcpListener(IPAddress.Loopback, options.IpPort);
				ipListener.Start();
				Thread ipAccept = new Thread(() => AcceptVerified(ipListener, plant, options.Verbose));
				ipAccept.IsBackground = true;
				ipAccept.Start();
				Console.WriteLine("DeviceStandIn listens on 127.0.0.1:{0} (the datalogger's own port)", options.IpPort);
				new WebPages(plant).Start(options.HttpPort);
				Console.WriteLine("DeviceStandIn serves the datalogger's web pages on http://127.0.0.1:{0}/", options.HttpPort);
			}
			catch (Exception e)
			{
				Console.Error.WriteLine("DeviceStandIn: the path by IP address is not served: " + e.Message);
			}
			// the sums since the plant was installed, computed once before the first request needs them
			SolarModel.Since(SolarModel.InstallDate, plant.Now);
			while (true)
			{
				Socket socket = listener.AcceptSocket();
				socket.NoDelay = true;
				Console.WriteLine("Connected: " + socket.RemoteEndPoint);
				new Link(plant, socket, options.Verbose).Start();
			}
		}

		/// <summary>
		/// The datalogger's own port: a connection is verified (its first 12 bytes, "LNV3" and the
		/// challenge, go back unchanged) before the bus is played on it as on the lntcp port.
		/// </summary>
		private static void AcceptVerified(TcpListener listener, Plant plant, bool verbose)
		{
			while (true)
			{
				Socket socket = listener.AcceptSocket();
				socket.NoDelay = true;
				Console.WriteLine("Connected by IP: " + socket.RemoteEndPoint);
				try
				{
					socket.ReceiveTimeout = 10000;
					byte[] hello = new byte[12];
					int n = 0;
					while (n < hello.Length)
					{
						int r = socket.Receive(hello, n, hello.Length - n, SocketFlags.None);
						if (r <= 0)
							throw new SocketException((int)SocketError.ConnectionReset);
						n += r;
					}
					if (Encoding.ASCII.GetString(hello, 0, 4) != "LNV3")
						throw new InvalidDataException("not verified");
					socket.ReceiveTimeout = 0;
					socket.Send(hello);
				}
				catch (Exception e)
				{
					Console.WriteLine("Disconnected (" + e.Message + ")");
					socket.Close();
					continue;
				}
				Link link = new Link(plant, socket, verbose);
				link.ByIp = true;
				link.Start();
			}
		}
	}
}
