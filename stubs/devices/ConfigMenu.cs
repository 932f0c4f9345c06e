// Stand-in for the hardware: the datalogger's configuration menu, answering the requests of 001's
// ConfigModule/ConfigurationDialog as the datalogger's on-device menu would (written from 001's callers).
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Torvavel.DeviceStandIn
{
	/// <summary>
	/// The datalogger's configuration menu. The requests (sender: the ConfigModule node, receiver: the
	/// datalogger):
	///   100 resource request (LCID)   -> the resource texts as big data on 101 (English for every LCID)
	///   101 refresh request           -> the item values as big data on 102
	///   102 message box result        -> kept; empty answer
	///   103 numeric item value        -> kept; empty answer
	///   104 string item value         -> indexed datagrams (index, up to 9 bytes; the index alone ends);
	///                                    kept; empty answer after the last datagram
	///   106 resource version          -> the version (2 bytes)
	/// Some writes make the menu show one of its message boxes (106 to the ConfigModule, the box id), which
	/// the ConfigModule answers with 102. Unknown items and values of the wrong kind get no answer.
	/// Values written are kept while the stand-in runs; the passwords are the datalogger's own.
	/// Link.Dispatch calls Handle under the plant's lock.
	/// </summary>
	public static class ConfigMenu
	{
		private const byte ResourceRequest = 100;
		private const byte ResourceData = 101;
		private const byte RefreshRequest = 101;
		private const byte RefreshData = 102;
		private const byte MessageBoxResult = 102;
		private const byte SetNumItem = 103;
		private const byte SetStrItem = 104;
		private const byte ResourceVersionRequest = 106;
		private const byte ShowMessageBox = 106;

		private const ushort TypeGroup = 0;
		private const ushort TypeString = 1;
		private const ushort TypeNumeric = 2;
		private const ushort TypeBool = 3;
		private const ushort FlagVisible = 1;
		private const ushort FlagPassword = 256;
		private const ushort FlagRadio = 256;
		private const ushort FlagButton = 512;
		private const ushort ButtonOk = 1;
		private const ushort ButtonCancel = 8;

		private const byte ResourceVersion = 1;
		private const string Title = "Datalogger settings";
		private const ushort UserPassword = 201;
		private const ushort AdminPassword = 510;
		private const ushort DeleteLog = 310;
		private const ushort BoxDeleteLog = 4100;

		private class Item
		{
			public ushort Id, MasterId, Type, Flags, MaxLen, Num;
			public string Name, Unit, Str = "";
			public short Exponent;
		}

		private static readonly List<Item> items = new List<Item>();
		private static readonly Dictionary<ushort, Item> byId = new Dictionary<ushort, Item>();
		private static readonly SortedDictionary<ushort, KeyValuePair<string, ushort>> boxes = new SortedDictionary<ushort, KeyValuePair<string, ushort>>();
		private static readonly Dictionary<ushort, ushort> answers = new Dictionary<ushort, ushort>();
		private static readonly MemoryStream strValue = new MemoryStream();
		private static int strIndex;

		static ConfigMenu()
		{
			Group(1, "Service messages");
			Bool(100, 1, "SMS messages", 0, 0);
			Num(101, 1, "Service message interval", "min", 10);
			Num(102, 1, "Time zone", "", 16);
			Str(120, 1, "SMS receiver", 20, 0, "");
			Str(140, 1, "Send test SMS", 2, 0, "");
			Str(150, 1, "System identity", 20, 0, "Solar plant");
			Bool(521, 1, "Service LED", 0, 1);
			Str(522, 1, "Reset service LED", 2, 0, "");
			Str(523, 1, "Test service LED", 2, 0, "");
			Bool(601, 1, "Fax messages", 0, 0);
			Str(602, 1, "Fax receiver", 20, 0, "");
			Str(603, 1, "Send test fax", 2, 0, "");
			Bool(611, 1, "E-mail messages", 0, 0);
			Str(619, 1, "E-mail receiver", 40, 0, "");
			Str(621, 1, "Send test e-mail", 2, 0, "");
			Group(2, "SMS centre");
			Str(110, 2, "SMS centre number", 20, 0, "");
			Str(130, 2, "SMS centre password", 10, FlagPassword, "");
			Bool(223, 2, "Tone dialling", FlagRadio, 1);
			Bool(224, 2, "Pulse dialling", FlagRadio, 0);
			Group(3, "Modem");
			Num(226, 3, "Maximum dial time", "s", 60);
			Str(227, 3, "Modem init string", 40, 0, "ATZ");
			Bool(228, 3, "Send init string", FlagButton, 0);
			Bool(230, 3, "Internal analogue modem", FlagRadio, 1);
			Bool(231, 3, "External analogue modem", FlagRadio, 0);
			Bool(232, 3, "Internal 56k modem", FlagRadio, 0);
			Bool(233, 3, "External 56k modem", FlagRadio, 0);
			Bool(234, 3, "GSM modem", FlagRadio, 0);
			Group(4, "E-mail");
			Str(613, 4, "Dial-up number", 20, 0, "");
			Str(614, 4, "Dial-up user name", 20, 0, "");
			Str(615, 4, "Dial-up password", 20, FlagPassword, "");
			Str(616, 4, "SMTP server", 40, 0, "");
			Str(617, 4, "Sender address", 40, 0, "");
			Num(618, 4, "Security level", "", 0);
			Str(624, 4, "POP3 user name", 20, 0, "");
			Str(625, 4, "POP3 password", 20, FlagPassword, "");
			Str(626, 4, "POP3 server", 40, 0, "");
			Group(5, "SolarWeb");
			Bool(612, 5, "SolarWeb upload", 0, 0);
			Str(620, 5, "SolarWeb receiver", 40, 0, "");
			Str(622, 5, "Send test mail", 2, 0, "");
			Num(623, 5, "Send hour", "h", 18);
			Group(6, "Logging");
			Bool(DeleteLog, 6, "Delete logged data", FlagButton, 0);
			Bool(500, 6, "Event log", 0, 0);
			Group(7, "Passwords");
			Str(UserPassword, 7, "User password", 10, FlagPassword, "");
			Str(AdminPassword, 7, "Administrator password", 10, FlagPassword, "");

			Box(4096, "The test SMS is being sent.", ButtonOk);
			Box(4097, "No SMS centre number is set.", ButtonOk);
			Box(4098, "No SMS receiver is set.", ButtonOk);
			Box(BoxDeleteLog, "Delete all logged data?", ButtonOk | ButtonCancel);
			Box(4105, "SMS messages are switched off.", ButtonOk);
			Box(4108, "SolarWeb is switched off.", ButtonOk);
			Box(4109, "No fax receiver is set.", ButtonOk);
			Box(4110, "No dial-up number is set.", ButtonOk);
			Box(4111, "No dial-up user name is set.", ButtonOk);
			Box(4112, "No SMTP server is set.", ButtonOk);
			Box(4113, "No sender address is set.", ButtonOk);
			Box(4114, "No receiver address is set.", ButtonOk);
		}

		/// <summary>
		/// Answers f if it is a request of the configuration menu and returns true; false leaves f to the
		/// datalogger.
		/// </summary>
		public static bool Handle(Frame f, Plant plant, Link link)
		{
			switch (f.Id)
			{
				case ResourceRequest:
					if (f.Data.Length != 2)
						return false;
					link.SendBigData(f.Sender, ResourceData, ResourceBytes(), true);
					return true;
				case RefreshRequest:
					if (f.Data.Length != 0)
						return false;
					link.SendBigData(f.Sender, RefreshData, RefreshBytes(plant), true);
					return true;
				case MessageBoxResult:
					if (f.Data.Length != 4)
						return false;
					link.Send(f.With());
					Answered(BitConverter.ToUInt16(f.Data, 0), BitConverter.ToUInt16(f.Data, 2));
					return true;
				case SetNumItem:
					if (f.Data.Length != 4)
						return false;
					SetNum(f, link, BitConverter.ToUInt16(f.Data, 0), BitConverter.ToUInt16(f.Data, 2));
					return true;
				case SetStrItem:
					StrDatagram(f, plant, link);
					return true;
				case ResourceVersionRequest:
					if (f.Data.Length != 0)
						return false;
					link.Send(f.With(ResourceVersion, 0));
					return true;
			}
			return false;
		}

		private static void SetNum(Frame f, Link link, ushort id, ushort value)
		{
			Item item;
			if (!byId.TryGetValue(id, out item) || (item.Type != TypeNumeric && item.Type != TypeBool))
				return;
			// the radio items of a group are one option group: choosing one clears the others
			if (item.Type == TypeBool && (item.Flags & FlagRadio) != 0 && value == 1)
				foreach (Item other in items)
					if (other.MasterId == item.MasterId && other.Type == TypeBool && (other.Flags & FlagRadio) != 0)
						other.Num = 0;
			item.Num = value;
			link.Send(f.With());
			if (id == DeleteLog && value == 1)
				Show(f, link, BoxDeleteLog);
		}

		/// <summary>
		/// The value is item id, length byte and ASCII text, sent in datagrams of index and up to 9 bytes;
		/// a datagram with its index alone ends it. A datagram out of order starts over.
		/// </summary>
		private static void StrDatagram(Frame f, Plant plant, Link link)
		{
			if (f.Data.Length == 0)
				return;
			if (f[0] != strIndex)
			{
				strValue.SetLength(0);
				strIndex = 0;
				if (f[0] != 0)
					return;
			}
			strIndex++;
			if (f.Data.Length > 1)
			{
				strValue.Write(f.Data, 1, f.Data.Length - 1);
				return;
			}
			byte[] value = strValue.ToArray();
			strValue.SetLength(0);
			strIndex = 0;

			Item item;
			if (value.Length < 3 || !byId.TryGetValue(BitConverter.ToUInt16(value, 0), out item) || item.Type != TypeString
				|| value[2] != value.Length - 3 || value[2] > item.MaxLen)
				return;
			string text = Encoding.ASCII.GetString(value, 3, value[2]);
			if (item.Id == UserPassword)
				plant.Datalogger.UserPassword = text;
			else if (item.Id == AdminPassword)
				plant.Datalogger.AdminPassword = text;
			else
				item.Str = text;
			link.Send(f.With());
			TestButton(f, link, item.Id);
		}

		/// <summary>
		/// The test buttons check the settings they need and say what is missing.
		/// </summary>
		private static void TestButton(Frame f, Link link, ushort id)
		{
			ushort box = 0;
			if (id == 140)
				box = Empty(110) ? (ushort)4097 : Empty(120) ? (ushort)4098 : byId[100].Num == 0 ? (ushort)4105 : (ushort)4096;
			else if (id == 603 && Empty(602))
				box = 4109;
			else if (id == 622)
				box = byId[612].Num == 0 ? (ushort)4108 : Empty(613) ? (ushort)4110 : Empty(614) ? (ushort)4111
					: Empty(616) ? (ushort)4112 : Empty(617) ? (ushort)4113 : Empty(620) ? (ushort)4114 : (ushort)0;
			if (box != 0)
				Show(f, link, box);
		}

		private static bool Empty(ushort id)
		{
			return byId[id].Str.Length == 0;
		}

		private static void Show(Frame request, Link link, ushort box)
		{
			link.Send(new Frame(request.Receiver, request.Sender, ShowMessageBox, BitConverter.GetBytes(box)));
		}

		private static void Answered(ushort box, ushort result)
		{
			answers[box] = result;
			// the delete button springs back once its question is answered
			if (box == BoxDeleteLog)
				byId[DeleteLog].Num = 0;
		}

		#region the menu's contents

		private static void Add(Item item)
		{
			item.Flags |= FlagVisible;
			items.Add(item);
			byId[item.Id] = item;
		}

		private static void Group(ushort id, string name)
		{
			Add(new Item { Id = id, Name = name, Type = TypeGroup });
		}

		private static void Str(ushort id, ushort master, string name, ushort maxLen, ushort flags, string value)
		{
			Add(new Item { Id = id, MasterId = master, Name = name, Type = TypeString, Flags = flags, MaxLen = maxLen, Str = value });
		}

		private static void Num(ushort id, ushort master, string name, string unit, ushort value)
		{
			Add(new Item { Id = id, MasterId = master, Name = name, Type = TypeNumeric, Unit = unit, Num = value });
		}

		private static void Bool(ushort id, ushort master, string name, ushort flags, ushort value)
		{
			Add(new Item { Id = id, MasterId = master, Name = name, Type = TypeBool, Flags = flags, Num = value });
		}

		private static void Box(ushort id, string text, int buttons)
		{
			boxes[id] = new KeyValuePair<string, ushort>(text, (ushort)buttons);
		}

		/// <summary>
		/// Version, title, the items (id, master id, name, description, kind, flags, then the maximum length
		/// of a string or the unit and exponent of a number) and the message boxes (id, text, buttons); a
		/// text is a length byte and ASCII.
		/// </summary>
		private static byte[] ResourceBytes()
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write(ResourceVersion);
			Pascal(w, Title);
			w.Write((ushort)items.Count);
			foreach (Item item in items)
			{
				w.Write(item.Id);
				w.Write(item.MasterId);
				Pascal(w, item.Name);
				Pascal(w, item.Name);
				w.Write(item.Type);
				w.Write(item.Flags);
				if (item.Type == TypeString)
					w.Write(item.MaxLen);
				else if (item.Type == TypeNumeric)
				{
					Pascal(w, item.Unit);
					w.Write(item.Exponent);
				}
			}
			w.Write((ushort)boxes.Count);
			foreach (KeyValuePair<ushort, KeyValuePair<string, ushort>> box in boxes)
			{
				w.Write(box.Key);
				Pascal(w, box.Value.Key);
				w.Write(box.Value.Value);
			}
			w.Flush();
			return ms.ToArray();
		}

		/// <summary>
		/// Message id, title, item count, then per item its id, the change mask 1 (value) and the value:
		/// 2 bytes for numeric and bool items, a length byte and ASCII for strings.
		/// </summary>
		private static byte[] RefreshBytes(Plant plant)
		{
			MemoryStream ms = new MemoryStream();
			BinaryWriter w = new BinaryWriter(ms);
			w.Write(RefreshData);
			Pascal(w, Title);
			List<Item> values = items.FindAll(delegate(Item i) { return i.Type != TypeGroup; });
			w.Write((ushort)values.Count);
			foreach (Item item in values)
			{
				w.Write(item.Id);
				w.Write((ushort)1);
				if (item.Id == UserPassword)
					Pascal(w, plant.Datalogger.UserPassword);
				else if (item.Id == AdminPassword)
					Pascal(w, plant.Datalogger.AdminPassword);
				else if (item.Type == TypeString)
					Pascal(w, item.Str);
				else
					w.Write(item.Num);
			}
			w.Flush();
			return ms.ToArray();
		}

		private static void Pascal(BinaryWriter w, string text)
		{
			byte[] bytes = Encoding.ASCII.GetBytes(text ?? "");
			w.Write((byte)bytes.Length);
			w.Write(bytes);
		}

		#endregion
	}
}
