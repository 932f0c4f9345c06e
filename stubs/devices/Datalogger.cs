// Stand-in for the hardware: the datalogger (node 1), which is also the bus master.
using System;
using System.Collections.Generic;
using System.Text;

namespace Torvavel.DeviceStandIn
{
	/// <summary>
	/// The datalogger (node 1, device type FE). Requests (as 011's DaLo transfers send them):
	///   35 id                   -> {unit, serial (3, little endian)}; "unit.serial" is the id
	///   2D password, 38 master password: frames {index, up to 9 characters}, then {number of frames};
	///                           the last one is answered {06} (right, the node is logged in on
	///                           that link until it closes or a reset) or {15}
	///   39 master password active -> {1 or 0}
	///   30 logging channel {first node type} -> {first node type, interval byte}
	///   31 set logging channel {first, last, interval byte} -> the request and 06
	///   33 clock -> {s, min, h, day, month, year - 2000}; 32 set clock {the same} -> the new clock
	///   2B reset (no answer): every PC node must log in again
	///   2E download {yy, mm, dd} (FF FF FF: the whole flash) -> the flash from that day on as big data
	///   on 31 (FlashLog); 2C cancel -> {} and the download stops
	///   01 status stream on/off -> the request
	/// Unsolicited: 30 password required to a plugin node (Link.AskForPasswords).
	/// </summary>
	public class Datalogger : Device
	{
		private const byte LnStatusStream = 0x01;
		private const byte LnReset = 0x2B;
		private const byte LnCancel = 0x2C;
		private const byte LnPassword = 0x2D;
		private const byte LnRequestFlash = 0x2E;
		private const byte LnGetLoggingChannel = 0x30;
		private const byte LnSendFlash = 0x31;
		private const byte LnSetLoggingChannel = 0x31;
		private const byte LnSetClock = 0x32;
		private const byte LnGetClock = 0x33;
		private const byte LnGetId = 0x35;
		private const byte LnMasterPassword = 0x38;
		private const byte LnMasterPasswordActive = 0x39;

		public string UserPassword;
		public string AdminPassword;
		public readonly byte Unit;
		public readonly int Serial;
		public readonly int FlashDays;
		/// <summary>Logging interval byte (bit 7 set, minutes in the low bits) by first node type.</summary>
		public readonly Dictionary<byte, byte> LoggingChannels = new Dictionary<byte, byte>();
		private readonly HashSet<Tuple<Link, byte>> loggedIn = new HashSet<Tuple<Link, byte>>();
		private readonly Dictionary<int, List<byte>> passwordFrames = new Dictionary<int, List<byte>>();
		public int Resets;

		public Datalogger(Plant plant, Options options)
			: base(plant, 1, 0xFE, "Datalogger")
		{
			version = 5; subVersion = 2; build = 17;
			UserPassword = options.Password;
			AdminPassword = options.AdminPassword;
			FlashDays = options.Days;
			string[] id = options.DaloId.Split('.');
			Unit = byte.Parse(id[0]);
			Serial = int.Parse(id[1]) & 0xFFFFFF;
			LoggingChannels[96] = 0x80 | 15;
			LoggingChannels[51] = 0x80 | 15;
		}

		/// <summary>
		/// The modules the program reads of the datalogger's version: the board (type 1, "2.0B"), the
		/// firmware (type 2) and the LocalNet id (type 3: the unit as version, the serial's low two bytes
		/// swapped as assembly version and its high byte as sub version, as HandleComponents.CalculateID
		/// reads them back).
		/// </summary>
		protected override byte[] VersionOf(byte? subNt)
		{
			return VersionPayload(Name, version, subVersion, build,
				new Module(1, NodeType, 1, 2, 0, 1, "Board"),
				new Module(2, NodeType, 2, version, subVersion, build, Name + " firmware"),
				new Module(3, NodeType, 3, Unit, (byte)(Serial >> 16), (ushort)((Serial & 0xFF) << 8 | (Serial >> 8) & 0xFF), "LocalNet id"));
		}

		/// <summary>
		/// The id's unit on this link: --dalo-id's on the lntcp port, a new datalogger's (5) on the
		/// datalogger's own port. An id starting with 252 is an old datalogger, whose download uses
		/// the old big data protocol.
		/// </summary>
		public byte UnitOn(Link link)
		{
			return link.ByIp ? (byte)5 : Unit;
		}

		public bool IsLoggedIn(Link link, byte nodeType)
		{
			return loggedIn.Contains(Tuple.Create(link, nodeType));
		}

		/// <summary>Logging interval in minutes of the device with this node type.</summary>
		public int IntervalOf(byte nodeType)
		{
			int interval = 15;
			byte first = 0;
			foreach (KeyValuePair<byte, byte> c in LoggingChannels)
				if (c.Key <= nodeType && c.Key >= first)
				{
					first = c.Key;
					interval = c.Value & 0x7F;
				}
			return Math.Max(1, interval);
		}

		public override void Handle(Frame f, Link link)
		{
			switch (f.Id)
			{
				case LnGetId:
					link.Send(f.With(UnitOn(link), (byte)Serial, (byte)(Serial >> 8), (byte)(Serial >> 16)));
					break;
				case LnPassword:
					Password(f, link, UserPassword, true);
					break;
				case LnMasterPassword:
					Password(f, link, AdminPassword, false);
					break;
				case LnMasterPasswordActive:
					link.Send(f.With((byte)(AdminPassword.Length > 0 ? 1 : 0)));
					break;
				case LnGetLoggingChannel:
					{
						byte value;
						if (!LoggingChannels.TryGetValue(f[0], out value))
							value = 0;
						link.Send(f.With(f[0], value));
						break;
					}
				case LnSetLoggingChannel:
					if (f.Data.Length == 3)
					{
						LoggingChannels[f[0]] = f[2];
						link.Send(f.Answer(Ack));
					}
					break;
				case LnGetClock:
					link.Send(f.With(ClockBytes(plant.Now)));
					break;
				case LnSetClock:
					try
					{
						plant.SetClock(new DateTime(2000 + f[5], f[4], f[3], f[2], f[1], f[0]));
					}
					catch (ArgumentException)
					{
						// an impossible date leaves the clock as it is
					}
					link.Send(f.With(ClockBytes(plant.Now)));
					break;
				case LnReset:
					loggedIn.Clear();
					passwordFrames.Clear();
					Resets++;
					break;
				case LnRequestFlash:
					RequestFlash(f, link);
					break;
				case LnCancel:
					link.CancelBigData(f.Sender, LnSendFlash);
					link.Send(f.With());
					break;
				case LnStatusStream:
					link.Send(f.With(f.Data));
					break;
			}
		}

		private static byte[] ClockBytes(DateTime t)
		{
			return new byte[] { (byte)t.Second, (byte)t.Minute, (byte)t.Hour, (byte)t.Day, (byte)t.Month, (byte)(t.Year - 2000) };
		}

		/// <summary>
		/// Collects the password frames of one node; a frame of one byte that is not 0 closes the
		/// password (it holds the number of frames sent) and is answered.
		/// </summary>
		private void Password(Frame f, Link link, string expected, bool user)
		{
			int key = f.Sender << 8 | f.Id;
			List<byte> chars;
			if (!passwordFrames.TryGetValue(key, out chars) || (f.Data.Length > 0 && f[0] == 0))
			{
				chars = new List<byte>();
				passwordFrames[key] = chars;
			}
			if (f.Data.Length == 1 && f[0] != 0)
			{
				passwordFrames.Remove(key);
				string given = Encoding.ASCII.GetString(chars.ToArray());
				bool right = expected.Length == 0 || given == expected;
				if (right && user)
					loggedIn.Add(Tuple.Create(link, f.Sender));
				link.Send(f.With(right ? Ack : Nak));
				return;
			}
			for (int i = 1; i < f.Data.Length; i++)
				chars.Add(f.Data[i]);
		}

		/// <summary>
		/// Serves the flash from the day asked for (not before the oldest day the flash holds) up to
		/// now; FF FF FF asks for all of it.
		/// </summary>
		private void RequestFlash(Frame f, Link link)
		{
			DateTime now = plant.Now;
			DateTime oldest = now.Date.AddDays(1 - FlashDays);
			DateTime first = oldest;
			if (!(f[0] == 0xFF && f[1] == 0xFF && f[2] == 0xFF))
			{
				try
				{
					first = new DateTime(2000 + f[0], f[1], f[2]);
				}
				catch (ArgumentException)
				{
					first = oldest;
				}
				if (first < oldest)
					first = oldest;
			}
			byte unit = UnitOn(link);
			byte[] flash = FlashLog.Build(plant, first, now, unit);
			link.SendBigData(f.Sender, LnSendFlash, flash, unit == 252);
		}
	}
}
