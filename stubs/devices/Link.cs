// Stand-in for the hardware: one TCP connection of a LocalNet server net to the stand-in's bus.
using System;
using System.Collections.Generic;
using System.Net.Sockets;
using System.Threading;

namespace Torvavel.DeviceStandIn
{
	/// <summary>
	/// One connection: the bus as the net behind it sees it. The bus master sends the bus init every
	/// second; the frames come back with the PC nodes' entries (PcNodes). Each received frame goes to
	/// Dispatch.
	/// </summary>
	public class Link
	{
		public const byte PluginDeviceType = 250;
		private const byte PasswordRequired = 0x30;
		private const int BusInitInterval = 1000;
		private static readonly TimeSpan PasswordAskInterval = TimeSpan.FromSeconds(5);

		private readonly Plant plant;
		private readonly Socket socket;
		private readonly bool verbose;
		private readonly object sendLock = new object();
		private readonly Frame.Decoder decoder = new Frame.Decoder();
		private readonly List<byte> busInitData = new List<byte>();
		private Dictionary<byte, byte> pcNodes = new Dictionary<byte, byte>();
		private readonly HashSet<byte> passwordAsked = new HashSet<byte>();
		private DateTime lastPasswordAsk = DateTime.MinValue;
		private int resetsSeen;
		private readonly Dictionary<int, BigDataSender> bigData = new Dictionary<int, BigDataSender>();
		private volatile bool closed;

		/// <summary>
		/// True on the datalogger's own port (a plant reached by its IP address): there its web
		/// server asks for the user password (reauth.html), the bus does not, and the datalogger
		/// answers as a new one (Datalogger.UnitOn).
		/// </summary>
		public bool ByIp;

		public Link(Plant plant, Socket socket, bool verbose)
		{
			this.plant = plant;
			this.socket = socket;
			this.verbose = verbose;
		}

		/// <summary>PC nodes of the last complete bus init: node type -> device type.</summary>
		public Dictionary<byte, byte> PcNodes
		{
			get { return pcNodes; }
		}

		public void Start()
		{
			Thread receive = new Thread(ReceiveLoop);
			receive.IsBackground = true;
			receive.Name = "receive";
			receive.Start();
			Thread busInit = new Thread(BusInitLoop);
			busInit.IsBackground = true;
			busInit.Name = "bus init";
			busInit.Start();
		}

		public void Send(Frame f)
		{
			if (closed)
				return;
			if (verbose)
				Console.WriteLine("Snd: " + f);
			byte[] wire = f.Encode();
			try
			{
				lock (sendLock)
					socket.Send(wire);
			}
			catch (Exception e)
			{
				Close(e.Message);
			}
		}

		/// <summary>
		/// Sends data from the datalogger (node 1) to the node target as big data with message id msgId, in
		/// the old protocol (BigDataReceiver) or the new one (ReallyBigDataReceiver); a transfer to the same
		/// node with the same id that still runs is cancelled first.
		/// </summary>
		public void SendBigData(byte target, byte msgId, byte[] data, bool oldProtocol)
		{
			CancelBigData(target, msgId);
			BigDataSender sender = new BigDataSender(this, 1, target, msgId, data, oldProtocol);
			lock (bigData)
				bigData[target << 8 | msgId] = sender;
			sender.Start();
		}

		public void CancelBigData(byte target, byte msgId)
		{
			BigDataSender running;
			lock (bigData)
				if (bigData.TryGetValue(target << 8 | msgId, out running))
					bigData.Remove(target << 8 | msgId);
			if (running != null)
				running.Cancel();
		}

		private void ReceiveLoop()
		{
			byte[] buf = new byte[4096];
			try
			{
				while (!closed)
				{
					int n = socket.Receive(buf);
					if (n <= 0)
						break;
					foreach (Frame f in decoder.Feed(buf, n))
					{
						if (verbose)
							Console.WriteLine("Rcv: " + f);
						try
						{
							Dispatch(f);
						}
						catch (Exception e)
						{
							Console.WriteLine("Error on " + f + ": " + e);
						}
					}
				}
			}
			catch (Exception e)
			{
				Close(e.Message);
				return;
			}
			Close("closed by the other side");
		}

		private void Close(string why)
		{
			if (closed)
				return;
			closed = true;
			lock (bigData)
			{
				foreach (BigDataSender sender in bigData.Values)
					sender.Cancel();
				bigData.Clear();
			}
			Console.WriteLine("Disconnected (" + why + ")");
			try { socket.Close(); } catch (Exception) { }
		}

		private void BusInitLoop()
		{
			while (!closed)
			{
				foreach (Frame f in plant.BusInitFrames())
					Send(f);
				if (!ByIp)
					AskForPasswords();
				Thread.Sleep(BusInitInterval);
			}
		}

		/// <summary>
		/// Where every received frame goes.
		/// </summary>
		private void Dispatch(Frame f)
		{
			// the bus init, back with the PC nodes' entries
			if (f.Sender == 1 && f.Receiver == 0 && f.Id == 0)
			{
				LearnPcNodes(f);
				return;
			}
			// answers to frames of the stand-in's devices (big data, password request)
			if (plant.IsDevice(f.Sender))
			{
				OwnFrameAnswered(f);
				return;
			}
			if (f.Receiver == 0)
			{
				bool handled;
				lock (plant)
					handled = Inverter.HandleBroadcast(plant, f, this);
				if (!handled)
					Send(f);
				return;
			}
			Device d = plant.Find(f.Receiver);
			if (d == null)
			{
				// a frame for another PC node travels on round the ring; one for nobody is lost
				if (pcNodes.ContainsKey(f.Receiver))
					Send(f);
				return;
			}
			lock (plant)
			{
				if (d.HandleCommon(f, this))
					return;
				if (d == plant.Datalogger && ConfigMenu.Handle(f, plant, this))
					return;
				d.Handle(f, this);
			}
		}

		private void LearnPcNodes(Frame f)
		{
			if (f[0] == 0)
				busInitData.Clear();
			for (int i = 1; i + 1 < f.Data.Length; i += 2)
			{
				busInitData.Add(f.Data[i]);
				busInitData.Add(f.Data[i + 1]);
			}
			if (f.Data.Length < Frame.MaxData)
			{
				Dictionary<byte, byte> nodes = new Dictionary<byte, byte>();
				for (int i = 0; i + 1 < busInitData.Count; i += 2)
					if (!plant.IsDevice(busInitData[i]))
						nodes[busInitData[i]] = busInitData[i + 1];
				pcNodes = nodes;
			}
		}

		private void OwnFrameAnswered(Frame f)
		{
			BigDataSender running;
			lock (bigData)
				bigData.TryGetValue(f.Receiver << 8 | f.Id, out running);
			if (running != null)
			{
				running.OnAnswer(f);
				return;
			}
			if (f.Id == PasswordRequired && f.Data.Length == 1 && f[0] == Device.Ack)
			{
				lock (passwordAsked)
					passwordAsked.Add(f.Receiver);
			}
		}

		/// <summary>
		/// While the datalogger has a user password, it asks each SolarAccess plugin node (device type
		/// 250) that has not logged in for it (0x30, no data) every few seconds until the node answers
		/// (0x06); a reset of the datalogger asks again.
		/// </summary>
		private void AskForPasswords()
		{
			List<byte> ask = new List<byte>();
			lock (plant)
			{
				Datalogger dalo = plant.Datalogger;
				lock (passwordAsked)
				{
					if (dalo.Resets != resetsSeen)
					{
						resetsSeen = dalo.Resets;
						passwordAsked.Clear();
						lastPasswordAsk = DateTime.MinValue;
					}
					if (dalo.UserPassword.Length == 0 || DateTime.Now - lastPasswordAsk < PasswordAskInterval)
						return;
					foreach (KeyValuePair<byte, byte> node in pcNodes)
						if (node.Value == PluginDeviceType && !dalo.IsLoggedIn(this, node.Key) && !passwordAsked.Contains(node.Key))
							ask.Add(node.Key);
				}
			}
			if (ask.Count > 0)
				lastPasswordAsk = DateTime.Now;
			foreach (byte nt in ask)
				Send(new Frame(1, nt, PasswordRequired));
		}
	}
}
