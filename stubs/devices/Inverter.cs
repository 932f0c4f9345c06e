// Stand-in for the hardware: an inverter (IG, node types 96-195), as 011's Ig transfers talk to it.
using System;
using System.Collections.Generic;

namespace Torvavel.DeviceStandIn
{
	/// <summary>
	/// An inverter. Requests:
	///   39 get config {item} -> {item, 06, d2, d3, d4, d5} (the item's 4 bytes), {item, 15} for an
	///      unknown item; error counters: {item, 06, counters...}
	///   33 now data {00, mask 31-24, 23-16, 15-8, 7-0} (bit 31 set: then also mask bytes 39-32 and
	///      47-40) or the 8 mask bytes high first -> the request's header with the number of follow-up
	///      frames in the high nibble of data[0], then the values of the mask bits in ascending bit
	///      order (IGSTATUS and year/total energy, cash, time 6 bytes, ISOLATION, IMPEDANCE, T_AMBIENT
	///      3 bytes, the rest 4: value (2 or 4 bytes, big endian), unit id, exponent), continued in
	///      follow-up frames {index, 9 value bytes}
	/// Set config (38) and commands (37) go to receiver 0 as two frames for all addressed inverters:
	///   {tag, masks B1D1..B1D4, item, 4 bytes} and {tag + 128, masks B2D1..B2D9} (HandleBroadcast);
	///   the inverters whose bit is set apply them, and the two frames come back unchanged as the answer.
	/// A set item writes the 4 bytes that its get item reads.
	/// </summary>
	public class Inverter : Device
	{
		private const byte LnGetConfig = 0x39;
		private const byte LnSetConfig = 0x38;
		private const byte LnCommand = 0x37;
		private const byte LnNowData = 0x33;
		private const byte FirstInverter = 96;

		/// <summary>Set item -> the get item that reads the same setting.</summary>
		private static readonly Dictionary<byte, byte> setToGet = new Dictionary<byte, byte>
		{
			{ 1, 0x01 }, { 2, 0x02 }, { 3, 0x03 }, { 4, 0x04 }, { 5, 0x05 }, { 6, 0x06 }, { 7, 0x07 }, { 8, 0x08 },
			{ 9, 0x09 }, { 10, 0x0A }, { 11, 0x0B }, { 12, 0x0C }, { 13, 0x11 }, { 14, 0x12 }, { 15, 0x13 },
			{ 16, 0x24 }, { 17, 0x28 }, { 0x30, 0x40 },
		};

		/// <summary>A set (38) or command (37) whose first frame came and whose second has not, by sender and id.</summary>
		private static readonly Dictionary<int, Frame> pendingFirst = new Dictionary<int, Frame>();

		public readonly int RatedPower;
		private readonly Dictionary<byte, byte[]> config = new Dictionary<byte, byte[]>();
		private readonly byte[] errorCounters = { 3, 0, 1, 0, 0, 2, 0, 1 };
		private int errorCode;
		private bool standby;
		private bool ensEnabled = true;
		private bool vsrEnabled;
		private bool sigcardAlarm;
		private DateTime minMaxResetAt = DateTime.MinValue;

		public Inverter(Plant plant, byte nodeType, byte deviceType, string name, int ratedPower, int pendingWarning)
			: base(plant, nodeType, deviceType, name)
		{
			RatedPower = ratedPower;
			errorCode = pendingWarning;
			version = 3; subVersion = 12; build = 1;
			Set(0x01, 0, 0, 0, 1);            // SMS mode
			Set(0x02, 0, 0, 0, 2);            // BL mode
			Set(0x03, 0, 1, 0, 45);           // currency factor 0.45 (/100)
			Set(0x04, (byte)'E', (byte)'U', (byte)'R', 0);
			Set(0x05, 0, 1, Hi(150), Lo(150));  // DC: MPP on, 150 V
			Set(0x06, Hi(5020), Lo(5020), Hi(4950), Lo(4950));  // AC frequency max, min (1/100 Hz)
			Set(0x07, Hi(264), Lo(264), Hi(196), Lo(196));      // AC voltage max, min
			Set(0x08, 0, 0, Hi(30), Lo(30));  // grid monitoring time s
			Set(0x09, 0, 0, 2, 51);           // irradiation: sensor card 51, channel 2
			Set(0x0A, 0, 0, 1, 51);           // panel temperature: channel 1
			Set(0x0B, 0, 0, 0, 51);           // ambient temperature: channel 0
			Set(0x0C, 0, 0, 3, 51);           // energy meter: channel 3
			Set(0x11, Hi(5030), Lo(5030), Hi(4770), Lo(4770));  // ENS frequency max, min
			Set(0x12, Hi(253), Lo(253), Hi(184), Lo(184));      // ENS voltage max, min
			Set(0x13, 0, 0, 0, 50);           // ENS delta impedance 0.50
			Set(0x14, Hi(5100), Lo(5100), Hi(4700), Lo(4700));  // AC frequency limits
			Set(0x15, Hi(270), Lo(270), Hi(180), Lo(180));      // AC voltage limits
			Set(0x16, Hi(600), Lo(600), Hi(20), Lo(20));        // grid monitoring time limits
			Set(0x17, Hi(270), Lo(270), Hi(180), Lo(180));      // ENS voltage limits
			Set(0x18, 0, 1, 12, 3);           // controller firmware 3.12.1
			Set(0x19, 0, 0, 0x10, 0x01);      // country: Germany/Austria
			Set(0x20, 10, 15, 6, 9);          // ENS time stamp: hour, day, month, year
			Set(0x21, 0, 0, 0, 3);            // ENS id
			Set(0x23, 0, 0, 0, 42);           // firmware build
			Set(0x24, 0, 0, 0, 1);            // master selection: manual master 1, ps 0
			Set(0x28, 0, 0, 0, 1);            // isolation warning
			Set(0x40, 0, 0, Hi(300), Lo(300)); // reconnect time s
		}

		private void Set(byte item, byte d2, byte d3, byte d4, byte d5)
		{
			config[item] = new byte[] { d2, d3, d4, d5 };
		}

		public override void Handle(Frame f, Link link)
		{
			switch (f.Id)
			{
				case LnGetConfig:
					GetConfig(f, link);
					break;
				case LnNowData:
					NowData(f, link);
					break;
			}
		}

		private void GetConfig(Frame f, Link link)
		{
			byte item = f[0];
			if (item == 0x0E || item == 0x0F)
			{
				byte[] counters = item == 0x0E ? errorCounters : new byte[] { 0, 0, 0, 1 };
				link.Send(f.With(Concat(new byte[] { item, Ack }, counters)));
				return;
			}
			if (item == 0x10)
			{
				link.Send(f.With(item, Ack, 0, 0, 0, StatusSummary()));
				return;
			}
			if (item == 0x22)
			{
				// signal card: 0x01 installed, 0x04 alarm output on
				link.Send(f.With(item, Ack, 0, 0, 0, (byte)(0x01 | (sigcardAlarm ? 0x04 : 0))));
				return;
			}
			byte[] v;
			if (config.TryGetValue(item, out v))
				link.Send(f.With(item, Ack, v[0], v[1], v[2], v[3]));
			else
				link.Send(f.With(item, Nak));
		}

		/// <summary>
		/// Status summary (get item 0x10): 0x01 standby, 0x02 a warning waits to be confirmed,
		/// 0x04 ENS active, 0x10 VSR active.
		/// </summary>
		private byte StatusSummary()
		{
			return (byte)((standby ? 0x01 : 0) | (errorCode != 0 ? 0x02 : 0) | (ensEnabled ? 0x04 : 0) | (vsrEnabled ? 0x10 : 0));
		}

		/// <summary>
		/// The set config and command frames to receiver 0; true if f was one of them.
		/// </summary>
		public static bool HandleBroadcast(Plant plant, Frame f, Link link)
		{
			if ((f.Id != LnSetConfig && f.Id != LnCommand) || f.Data.Length != Frame.MaxData)
				return false;
			int key = f.Sender << 8 | f.Id;
			if (f[0] < 128)
			{
				pendingFirst[key] = f;
				return true;
			}
			Frame first;
			if (!pendingFirst.TryGetValue(key, out first) || first[0] + 128 != f[0])
				return true;
			pendingFirst.Remove(key);
			bool anyone = false;
			foreach (Inverter inv in plant.Inverters)
			{
				if (!inv.Addressed(first, f))
					continue;
				anyone = true;
				if (f.Id == LnSetConfig)
					inv.SetConfig(first);
				else
					inv.Command(first[5]);
			}
			if (anyone)
			{
				link.Send(first);
				link.Send(f);
			}
			return true;
		}

		/// <summary>
		/// The inverter's bit in the masks: offset 0-7 (from node type 96) in B1D4 (first frame, byte 4),
		/// 8-15 in B1D3, 16-23 in B1D2, 24-31 in B1D1, 32-39 in B2D9 (second frame, byte 9) ... 96-103 in B2D1.
		/// </summary>
		private bool Addressed(Frame first, Frame second)
		{
			int offset = NodeType - FirstInverter;
			int bit = 1 << (offset % 8);
			int band = offset / 8;
			if (band < 4)
				return (first[4 - band] & bit) != 0;
			if (band < 13)
				return (second[13 - band] & bit) != 0;
			return false;
		}

		private void SetConfig(Frame first)
		{
			byte item;
			if (setToGet.TryGetValue(first[5], out item))
				config[item] = new byte[] { first[6], first[7], first[8], first[9] };
		}

		private void Command(byte command)
		{
			switch (command)
			{
				case 0x01: errorCode = 0; break;                  // confirm warning
				case 0x02: standby = true; break;
				case 0x03: standby = false; break;
				case 0x04: ensEnabled = true; break;
				case 0x05: ensEnabled = false; break;
				case 0x06: minMaxResetAt = plant.Now; break;      // min/max of the day start again
				case 0x07: errorCode = 0; standby = false; break; // reset of the controller
				case 0x08: Array.Clear(errorCounters, 0, errorCounters.Length); break;
				case 0x09: sigcardAlarm = true; break;
				case 0x10: sigcardAlarm = false; break;
				case 0x11: vsrEnabled = true; break;
				case 0x12: vsrEnabled = false; break;
			}
		}

		// ---- values ----

		/// <summary>AC power in W at time t (0 in standby).</summary>
		public double Power(DateTime t)
		{
			if (standby && t >= plant.Now.AddMinutes(-1))
				return 0;
			return RatedPower * 0.85 * SolarModel.Irradiance(t) / 1000;
		}

		private static double AcVoltage(DateTime t)
		{
			return 230 + 4 * Math.Sin(t.TimeOfDay.TotalMinutes / 7);
		}

		private double DcVoltage(DateTime t)
		{
			double irr = SolarModel.Irradiance(t);
			return irr > 0 ? 300 + 60 * irr / 1000 : 0;
		}

		/// <summary>Energy in Wh from `from` to `to`, one-minute steps.</summary>
		public double Energy(DateTime from, DateTime to)
		{
			double wh = 0;
			for (DateTime t = from; t < to; t = t.AddMinutes(1))
				wh += Power(t) / 60;
			return wh;
		}

		private double EnergySince(DateTime first, DateTime now)
		{
			return RatedPower * 0.85 * SolarModel.Since(first, now);
		}

		/// <summary>
		/// The log record of the interval (from, to]: 19 bytes, null if the inverter produced nothing.
		/// </summary>
		public byte[] LogRecord(DateTime from, DateTime to, int interval)
		{
			double wh = Energy(from, to);
			if (wh <= 0)
				return null;
			DateTime mid = from.AddMinutes(interval / 2.0);
			double p = Power(mid), udc = DcVoltage(mid);
			int ws = (int)(wh * 3600);
			int idc = udc > 0 ? (int)(p / 0.95 / udc * 100) : 0;
			int seconds = interval * 60;
			return new byte[] {
				19, NodeType, DeviceType, 0, (byte)(0x20 | (interval & 0x1F)), 0x01,
				Hi(seconds), Lo(seconds), (byte)(ws >> 24), (byte)(ws >> 16), (byte)(ws >> 8), (byte)ws,
				Hi((int)AcVoltage(mid)), Lo((int)AcVoltage(mid)), Hi((int)udc), Lo((int)udc), Hi(idc), Lo(idc),
				(byte)(sbyte)Math.Round(SolarModel.Module(mid)) };
		}

		private void NowData(Frame f, Link link)
		{
			int header;
			long mask;
			if (f.Data.Length == 8)
			{
				header = 5;
				mask = 0;
				for (int i = 0; i < 8; i++)
					mask = mask << 8 | f.Data[i];
			}
			else if (f.Data.Length >= 5)
			{
				header = (f[1] & 0x80) != 0 && f.Data.Length >= 7 ? 7 : 5;
				mask = (long)f[1] << 24 | (long)f[2] << 16 | (long)f[3] << 8 | f[4];
				if (header == 7)
					mask |= (long)f[5] << 32 | (long)f[6] << 40;
			}
			else
				return;

			List<byte> values = new List<byte>();
			DateTime now = plant.Now;
			for (int bit = 0; bit < 48; bit++)
				if ((mask & 1L << bit) != 0)
					values.AddRange(Field(bit, now));

			// the high nibble of data[0] counts at most 15 follow-up frames; values beyond them are left out
			int firstRoom = Frame.MaxData - header;
			if (values.Count > firstRoom + 15 * 9)
				values.RemoveRange(firstRoom + 15 * 9, values.Count - firstRoom - 15 * 9);
			int followUps = values.Count > firstRoom ? (values.Count - firstRoom + 8) / 9 : 0;
			byte[] head = new byte[header];
			Array.Copy(f.Data, head, header);
			head[0] = (byte)(followUps << 4);
			int n = Math.Min(firstRoom, values.Count);
			link.Send(f.With(Concat(head, values.GetRange(0, n).ToArray())));
			for (int i = 0; i < followUps; i++)
			{
				int pos = firstRoom + i * 9;
				int count = Math.Min(9, values.Count - pos);
				link.Send(f.With(Concat(new byte[] { (byte)(i + 1) }, values.GetRange(pos, count).ToArray())));
			}
		}

		private static byte[] Concat(byte[] a, byte[] b)
		{
			byte[] r = new byte[a.Length + b.Length];
			Buffer.BlockCopy(a, 0, r, 0, a.Length);
			Buffer.BlockCopy(b, 0, r, a.Length, b.Length);
			return r;
		}

		/// <summary>
		/// A 4-byte field: 16-bit value, unit id, exponent (4: the unit itself, 7: kilo ...); a value that
		/// does not fit 16 bits takes a higher exponent.
		/// </summary>
		private static byte[] Four(double value, byte unit, int exponent)
		{
			while (Math.Abs(value) > 65535)
			{
				value /= 10;
				exponent++;
			}
			int v = (int)Math.Round(value);
			return new byte[] { Hi(v), Lo(v), unit, (byte)exponent };
		}

		/// <summary>A 6-byte field: 32-bit value, unit id, exponent.</summary>
		private static byte[] Six(double value, byte unit, int exponent)
		{
			int v = (int)Math.Round(value);
			return new byte[] { (byte)(v >> 24), (byte)(v >> 16), (byte)(v >> 8), (byte)v, unit, (byte)exponent };
		}

		private const byte UnitEnergy = 0x01, UnitPower = 0x02, UnitVoltage = 0x03, UnitFrequency = 0x04,
			UnitResistance = 0x05, UnitCurrent = 0x10, UnitTemperature = 0x14, UnitMoney = 0x1A;
		/// <summary>Operating time in minutes and fan speed in 1/min.</summary>
		private const byte UnitMinutes = 0x0B, UnitRpm = 0x0C;
		private const double CashPerKWh = 0.45;

		private byte[] Field(int bit, DateTime now)
		{
			double pac = Power(now), uac = AcVoltage(now), udc = DcVoltage(now);
			DateTime dayStart = now.Date > minMaxResetAt ? now.Date : minMaxResetAt;
			DateTime year = new DateTime(now.Year, 1, 1);
			switch (bit)
			{
				case 0: return Four(pac, UnitPower, 4);
				case 1: return Four(pac / uac * 100, UnitCurrent, 2);
				case 2: return Four(uac, UnitVoltage, 4);
				case 3: return Four(5000 + 2 * Math.Sin(now.Minute), UnitFrequency, 2);
				case 4: return Four(udc > 0 ? pac / 0.95 / udc * 100 : 0, UnitCurrent, 2);
				case 5: return Four(udc, UnitVoltage, 4);
				case 6: return Status(pac);
				case 7: return new byte[] { 85, UnitResistance, 6 };   // isolation 8.5 MOhm
				case 8: return new byte[] { 42, UnitResistance, 2 };   // impedance 0.42 Ohm
				case 9: return Four(Energy(now.Date, now), UnitEnergy, 4);
				case 10: return Four(Energy(now.Date, now) / 1000 * CashPerKWh * 100, UnitMoney, 2);
				case 11: return Four(DayMax(dayStart, now, Power), UnitPower, 4);
				case 12: return Four(DayMax(dayStart, now, t => Power(t) > 0 ? AcVoltage(t) : 0), UnitVoltage, 4);
				case 13: return Four(DayMin(dayStart, now), UnitVoltage, 4);
				case 14: return Four(DayMax(dayStart, now, DcVoltage), UnitVoltage, 4);
				case 15: return Four(OperatingMinutes(now.Date, now), UnitMinutes, 4);
				case 16: return Six(EnergySince(year, now), UnitEnergy, 4);
				case 17: return Six(EnergySince(year, now) / 1000 * CashPerKWh * 100, UnitMoney, 2);
				case 18: return Four(RatedPower * 0.85, UnitPower, 4);
				case 19: return Four(245, UnitVoltage, 4);
				case 20: return Four(214, UnitVoltage, 4);
				case 21: return Four(372, UnitVoltage, 4);
				case 22: return Six(SolarModel.Since(year, now) / 0.6 * 60, UnitMinutes, 4);
				case 23: return Six(EnergySince(SolarModel.InstallDate, now), UnitEnergy, 4);
				case 24: return Six(EnergySince(SolarModel.InstallDate, now) / 1000 * CashPerKWh * 100, UnitMoney, 2);
				case 25: return Four(RatedPower * 0.85, UnitPower, 4);
				case 26: return Four(249, UnitVoltage, 4);
				case 27: return Four(209, UnitVoltage, 4);
				case 28: return Four(381, UnitVoltage, 4);
				case 29: return Six(SolarModel.Since(SolarModel.InstallDate, now) / 0.6 * 60, UnitMinutes, 4);
				case 32: case 33: case 34: return Four(pac / 3 / uac * 100, UnitCurrent, 2);
				case 35: case 36: case 37: return Four(uac + bit - 36, UnitVoltage, 4);
				case 38: return new byte[] { (byte)(sbyte)Math.Round(SolarModel.Ambient(now) + 10), UnitTemperature, 4 };
				case 39: case 40: case 41: case 42: return Four(pac > 0 ? 1800 + 20 * (bit - 39) : 0, UnitRpm, 4);
			}
			return new byte[0];
		}

		/// <summary>
		/// IGSTATUS: state (low four bits; bit 6: delay valid, bit 7: error code valid), delay (2),
		/// error code (2), LED (bits 0-1 colour 0 green 1 orange 2 red, bit 2 flashing).
		/// State 7 feeds in, 6 standby, 11 waits for enough light.
		/// </summary>
		private byte[] Status(double pac)
		{
			int state = standby ? 6 : pac > 0 ? 7 : 11;
			int led = standby ? 1 : errorCode != 0 ? 1 | 4 : pac > 0 ? 0 : 1;
			return new byte[] { (byte)(state | 0x40 | 0x80), 0, 0, Hi(errorCode), Lo(errorCode), (byte)led };
		}

		private static double DayMax(DateTime from, DateTime to, Func<DateTime, double> f)
		{
			double max = 0;
			for (DateTime t = from; t <= to; t = t.AddMinutes(1))
				max = Math.Max(max, f(t));
			return max;
		}

		private double DayMin(DateTime from, DateTime to)
		{
			double min = 0;
			for (DateTime t = from; t <= to; t = t.AddMinutes(1))
				if (Power(t) > 0)
				{
					double u = AcVoltage(t);
					min = min == 0 ? u : Math.Min(min, u);
				}
			return min;
		}

		private double OperatingMinutes(DateTime from, DateTime to)
		{
			int minutes = 0;
			for (DateTime t = from; t < to; t = t.AddMinutes(1))
				if (Power(t) > 0)
					minutes++;
			return minutes;
		}
	}
}
