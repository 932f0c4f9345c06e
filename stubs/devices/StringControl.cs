// Stand-in for the hardware: a string control (node 3) with its sub nodes, as 011's Strctrl
// transfers talk to it.
using System;
using System.Collections.Generic;

namespace Torvavel.DeviceStandIn
{
	/// <summary>
	/// A string control (device type FE) with four measuring elements (sub nodes 1-4, device type 1), five string lines
	/// each. Requests (the sub node is data[0]):
	///   5A bus init {0, sender, 0} -> {0, sender, 0, (sub node, device type) x 3, 0}, then frames
	///      {index, (sub node, device type) x up to 4[, 0]}; a frame shorter than 10 bytes is the last
	///   5B get config {sub, item} -> {sub, item, value}; 5C set config {sub, item, value} -> the request
	///      and 06. Items: 10 lines (5 bytes, 1: line in use), 11 limit (2, big endian, 1/100 A),
	///      12 max deviation (%), 13 ultrasonic signal (1: on)
	///   5D command {sub, command} (no answer): FF reset (clears the last error), 12 min/max reset (the
	///      day's current sums start again)
	///   5E current sums {sub, 0, type (0 day, 1 year, 2 total)} -> three frames holding five sums of
	///      1/100 Ah (4 bytes each, big endian): {sub, 0, type, 7 bytes}, {sub, 1, 8 bytes}, {sub, 2, 5 bytes}
	///   62 last error {sub} -> four frames {sub, index, ...}: day, month, year - 2000, hour, minute,
	///      the five line currents (1/100 A), their deviations from the median (1/10 %; 2 each, big
	///      endian, continued across the frames) and the median (mA, 4)
	///   63 now data {sub} -> {sub, 0, four line currents (mA, 2 bytes each)}, {sub, 1, fifth current}
	///   FF device version {sub} -> the sub node's version: its communication and measuring firmwares
	///      (CommCtrl, MeasCtrl) and its board, whose name the program shows with the sub node
	/// </summary>
	public class StringControl : Device
	{
		private const byte LnBusInit = 0x5A;
		private const byte LnGetConfig = 0x5B;
		private const byte LnSetConfig = 0x5C;
		private const byte LnCommand = 0x5D;
		private const byte LnCurrentSum = 0x5E;
		private const byte LnLastError = 0x62;
		private const byte LnNowData = 0x63;
		private const double StringCurrent = 8.0;

		private class Element
		{
			public readonly Dictionary<byte, byte[]> Config = new Dictionary<byte, byte[]>();
			public int ErrorCode;
			public DateTime ErrorTime;
			public DateTime SumsResetAt = DateTime.MinValue;
		}

		private readonly SortedDictionary<byte, Element> elements = new SortedDictionary<byte, Element>();

		public StringControl(Plant plant, byte nodeType)
			: base(plant, nodeType, 0xFE, "String Control")
		{
			version = 2; subVersion = 1; build = 9;
			for (byte sub = 1; sub <= 4; sub++)
			{
				Element e = new Element();
				e.Config[0x10] = sub == 4 ? new byte[] { 1, 1, 1, 0, 0 } : new byte[] { 1, 1, 1, 1, 1 };
				e.Config[0x11] = new byte[] { Hi(1200), Lo(1200) };
				e.Config[0x12] = new byte[] { 10 };
				e.Config[0x13] = new byte[] { 0 };
				e.ErrorCode = 0x0100 + sub;
				e.ErrorTime = new DateTime(2024, 5, 17, 14, 5, 0).AddDays(sub);
				elements[sub] = e;
			}
		}

		protected override byte[] VersionOf(byte? subNt)
		{
			if (subNt == null || !elements.ContainsKey(subNt.Value))
				return base.VersionOf(subNt);
			string name = "String Control Element " + subNt.Value;
			return VersionPayload(name, 1, 4, (ushort)(20 + subNt.Value),
				new Module(1, subNt.Value, 2, 1, 4, 20, "CommCtrl"),
				new Module(2, subNt.Value, 2, 1, 2, 7, "MeasCtrl"),
				new Module(3, subNt.Value, 1, 1, 0, 2, "String Control Element"));
		}

		public override void Handle(Frame f, Link link)
		{
			if (f.Id == LnBusInit)
			{
				BusInit(f, link);
				return;
			}
			Element e;
			if (f.Data.Length == 0 || !elements.TryGetValue(f[0], out e))
				return;
			byte sub = f[0];
			switch (f.Id)
			{
				case LnGetConfig:
					{
						byte[] v;
						if (e.Config.TryGetValue(f[1], out v))
							link.Send(f.With(Concat(new byte[] { sub, f[1] }, v)));
						break;
					}
				case LnSetConfig:
					if (f.Data.Length > 2 && e.Config.ContainsKey(f[1]))
					{
						byte[] v = new byte[f.Data.Length - 2];
						Buffer.BlockCopy(f.Data, 2, v, 0, v.Length);
						e.Config[f[1]] = v;
						link.Send(f.Answer(Ack));
					}
					break;
				case LnCommand:
					if (f[1] == 0xFF)
						e.ErrorCode = 0;
					else if (f[1] == 0x12)
						e.SumsResetAt = plant.Now;
					break;
				case LnCurrentSum:
					CurrentSums(f, link, e);
					break;
				case LnLastError:
					LastError(f, link, e);
					break;
				case LnNowData:
					{
						int[] ma = Currents(e, plant.Now);
						link.Send(f.With(sub, 0, Hi(ma[0]), Lo(ma[0]), Hi(ma[1]), Lo(ma[1]), Hi(ma[2]), Lo(ma[2]), Hi(ma[3]), Lo(ma[3])));
						link.Send(f.With(sub, 1, Hi(ma[4]), Lo(ma[4])));
						break;
					}
			}
		}

		private void BusInit(Frame f, Link link)
		{
			List<byte> pairs = new List<byte>();
			foreach (byte sub in elements.Keys)
			{
				pairs.Add(sub);
				pairs.Add(0x01);
			}
			List<byte> data = new List<byte> { 0, f.Sender, 0 };
			int index = 0, pos = 0;
			while (true)
			{
				// pairs up to byte 8; a frame that is followed by another is filled up to 10 bytes
				while (pos < pairs.Count && data.Count + 2 <= Frame.MaxData - 1)
				{
					data.Add(pairs[pos++]);
					data.Add(pairs[pos++]);
				}
				bool more = pos < pairs.Count;
				while (more && data.Count < Frame.MaxData)
					data.Add(0);
				link.Send(f.With(data.ToArray()));
				if (!more)
					return;
				data = new List<byte> { (byte)++index };
			}
		}

		private int[] Currents(Element e, DateTime t)
		{
			byte[] lines = e.Config[0x10];
			int[] ma = new int[5];
			for (int i = 0; i < 5; i++)
				if (i < lines.Length && lines[i] != 0)
					ma[i] = (int)(StringCurrent * 1000 * (1 - 0.02 * i) * SolarModel.Irradiance(t) / 1000);
			return ma;
		}

		private void CurrentSums(Frame f, Link link, Element e)
		{
			DateTime now = plant.Now;
			double psh;
			switch (f[2])
			{
				case 0: psh = SolarModel.Integral(now.Date > e.SumsResetAt ? now.Date : e.SumsResetAt, now); break;
				case 1: psh = SolarModel.Since(new DateTime(now.Year, 1, 1), now); break;
				default: psh = SolarModel.Since(SolarModel.InstallDate, now); break;
			}
			byte[] lines = e.Config[0x10];
			List<byte> sums = new List<byte>();
			for (int i = 0; i < 5; i++)
			{
				int cah = i < lines.Length && lines[i] != 0 ? (int)(StringCurrent * (1 - 0.02 * i) * psh * 100) : 0;
				sums.AddRange(Be32(cah));
			}
			link.Send(f.With(Concat(new byte[] { f[0], 0, f[2] }, sums.GetRange(0, 7).ToArray())));
			link.Send(f.With(Concat(new byte[] { f[0], 1 }, sums.GetRange(7, 8).ToArray())));
			link.Send(f.With(Concat(new byte[] { f[0], 2 }, sums.GetRange(15, 5).ToArray())));
		}

		/// <summary>
		/// The last fault as 011's StrctrlLastError reads it: the time, the five line currents at that
		/// time (1/100 A, one line fell to 40 %), their deviation from the median (1/10 %) and the
		/// median (mA); a reset fault (FF) reports zeros.
		/// </summary>
		private void LastError(Frame f, Link link, Element e)
		{
			byte sub = f[0];
			DateTime t = e.ErrorTime;
			int[] ma = e.ErrorCode == 0 ? new int[5] : Currents(e, t);
			if (e.ErrorCode != 0)
				ma[sub % 5] = ma[sub % 5] * 4 / 10;
			int[] sorted = (int[])ma.Clone();
			Array.Sort(sorted);
			int median = sorted[2];
			int[] c = new int[5], p = new int[5];
			for (int i = 0; i < 5; i++)
			{
				c[i] = ma[i] / 10;
				p[i] = median == 0 ? 0 : (ma[i] - median) * 1000 / median;
			}
			link.Send(f.With(sub, 0, (byte)t.Day, (byte)t.Month, (byte)(t.Year - 2000), (byte)t.Hour, (byte)t.Minute, Hi(c[0]), Lo(c[0]), Hi(c[1])));
			link.Send(f.With(sub, 1, Lo(c[1]), Hi(c[2]), Lo(c[2]), Hi(c[3]), Lo(c[3]), Hi(c[4]), Lo(c[4]), Hi(p[0])));
			link.Send(f.With(sub, 2, Lo(p[0]), Hi(p[1]), Lo(p[1]), Hi(p[2]), Lo(p[2]), Hi(p[3]), Lo(p[3]), Hi(p[4])));
			link.Send(f.With(sub, 3, Lo(p[4]), (byte)(median >> 24), (byte)(median >> 16), (byte)(median >> 8), (byte)median));
		}

		private static byte[] Concat(byte[] a, byte[] b)
		{
			byte[] r = new byte[a.Length + b.Length];
			Buffer.BlockCopy(a, 0, r, 0, a.Length);
			Buffer.BlockCopy(b, 0, r, a.Length, b.Length);
			return r;
		}
	}
}
