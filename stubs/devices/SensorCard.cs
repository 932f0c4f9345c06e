// Stand-in for the hardware: a sensor card (node types 51-60), as 011's Sc transfers talk to it.
using System;
using System.Collections.Generic;

namespace Torvavel.DeviceStandIn
{
	/// <summary>
	/// A sensor card with six channels: 0 temperature 1 (ambient), 1 temperature 2 (module),
	/// 2 irradiation, 3 digital 1 (energy counter), 4 digital 2, 5 current. Requests:
	///   37 set sensor {channel, status, unit, factor[, calibration factor (float, big endian)[, range]]}
	///      -> the request and 06; the card keeps the bytes
	///   38 get sensor {channel} -> {channel, status, unit, factor, calibration (4), range}
	///   32 now value {channel} -> {channel, 1 (0: channel off), value (2, big endian), unit, factor}
	///   33 min/max {channel} -> two frames of 10 bytes: temperatures (0, 1): {channel | 80, unit,
	///      day min (2), day max (2), 5 unused, year min (2), year max (2), total min (2), total max (2), 0};
	///      the others: {channel | 80, day max (2), unit, factor, 4 unused, year max high, 0, year max low,
	///      unit, factor, total max (2), unit, factor, 0, 0}
	/// </summary>
	public class SensorCard : Device
	{
		private const byte LnSetSensor = 0x37;
		private const byte LnGetSensor = 0x38;
		private const byte LnNowValue = 0x32;
		private const byte LnMinMax = 0x33;
		public const int Channels = 6;

		private readonly byte[][] channels = new byte[Channels][];

		public SensorCard(Plant plant, byte nodeType)
			: base(plant, nodeType, 0x01, "Sensor Card")
		{
			version = 2; subVersion = 3; build = 5;
			channels[0] = Config(0, 1, 0x14, 4, 1f, 0);
			channels[1] = Config(1, 1, 0x14, 4, 1f, 0);
			channels[2] = Config(2, 1, 0x1B, 4, 1f, 1);
			channels[3] = Config(3, 1, 0x0E, 4, 1f, 0);
			channels[4] = Config(4, 0, 0x0E, 4, 1f, 0);
			channels[5] = Config(5, 0, 0x10, 2, 1f, 2);
		}

		private static byte[] Config(byte channel, byte status, byte unit, byte factor, float calibration, byte range)
		{
			byte[] c = BitConverter.GetBytes(calibration);
			return new byte[] { channel, status, unit, factor, c[3], c[2], c[1], c[0], range };
		}

		public override void Handle(Frame f, Link link)
		{
			byte ch = f[0];
			if (ch >= Channels || f.Data.Length == 0)
				return;
			byte[] c = channels[ch];
			switch (f.Id)
			{
				case LnSetSensor:
					Buffer.BlockCopy(f.Data, 0, c, 0, Math.Min(f.Data.Length, c.Length));
					c[0] = ch;
					link.Send(f.Answer(Ack));
					break;
				case LnGetSensor:
					link.Send(f.With((byte[])c.Clone()));
					break;
				case LnNowValue:
					{
						int v = c[1] != 0 ? (int)Math.Round(Value(ch, plant.Now)) : 0;
						link.Send(f.With(ch, (byte)(c[1] != 0 ? 1 : 0), Hi(v), Lo(v), c[2], (byte)(c[3] & 0x3F)));
						break;
					}
				case LnMinMax:
					MinMax(f, link, ch);
					break;
			}
		}

		/// <summary>The channel's value at time t, in its unit.</summary>
		private double Value(int ch, DateTime t)
		{
			switch (ch)
			{
				case 0: return SolarModel.Ambient(t);
				case 1: return SolarModel.Module(t);
				case 2: return SolarModel.Irradiance(t);
				case 3:
					{
						// energy counted in the last quarter hour, Wh
						double wh = 0;
						foreach (Inverter inv in plant.Inverters)
							wh += inv.Power(t) / 4;
						return wh;
					}
				case 5: return 2 * SolarModel.Irradiance(t) / 1000 * 100;
			}
			return 0;
		}

		private void MinMax(Frame f, Link link, byte ch)
		{
			DateTime now = plant.Now;
			double dayMin = double.MaxValue, dayMax = double.MinValue;
			for (DateTime t = now.Date; t <= now; t = t.AddMinutes(1))
			{
				double v = Value(ch, t);
				dayMin = Math.Min(dayMin, v);
				dayMax = Math.Max(dayMax, v);
			}
			byte[] c = channels[ch];
			byte head = (byte)(ch | (c[1] != 0 ? 0x80 : 0));
			byte unit = c[2], factor = (byte)(c[3] & 0x3F);
			byte[] d;
			if (ch <= 1)
			{
				int dmin = (int)Math.Round(dayMin), dmax = (int)Math.Round(dayMax);
				int ymin = -12 + ch * 2, ymax = 34 + ch * 20, tmin = -18 + ch * 2, tmax = 38 + ch * 22;
				d = new byte[] { head, unit, Hi(dmin), Lo(dmin), Hi(dmax), Lo(dmax), 0, 0, 0, 0,
					0, Hi(ymin), Lo(ymin), Hi(ymax), Lo(ymax), Hi(tmin), Lo(tmin), Hi(tmax), Lo(tmax), 0 };
			}
			else
			{
				int dmax = (int)Math.Round(dayMax);
				int ymax = Math.Max(dmax, (int)Math.Round(Value(ch, new DateTime(now.Year, 6, 21, 13, 0, 0))));
				int tmax = ymax + 37;
				d = new byte[] { head, Hi(dmax), Lo(dmax), unit, factor, 0, 0, 0, 0, Hi(ymax),
					0, Lo(ymax), unit, factor, Hi(tmax), Lo(tmax), unit, factor, 0, 0 };
			}
			byte[] first = new byte[10], second = new byte[10];
			Buffer.BlockCopy(d, 0, first, 0, 10);
			Buffer.BlockCopy(d, 10, second, 0, 10);
			link.Send(f.With(first));
			link.Send(f.With(second));
		}

		/// <summary>
		/// The log record of the interval (from, to] while the sun is up: {length, node type, device type,
		/// 0, 20 | interval, 01, duration (2), channel mask, then per channel that is on, lowest first:
		/// value (2), unit, exponent}; null at night.
		/// </summary>
		public byte[] LogRecord(DateTime from, DateTime to, int interval)
		{
			if (SolarModel.Irradiance(from) <= 0 && SolarModel.Irradiance(to) <= 0)
				return null;
			List<byte> r = new List<byte>();
			int seconds = interval * 60;
			int mask = 0;
			for (int ch = 0; ch < Channels; ch++)
				if (channels[ch][1] != 0)
					mask |= 1 << ch;
			r.AddRange(new byte[] { 0, NodeType, DeviceType, 0, (byte)(0x20 | (interval & 0x1F)), 0x01, Hi(seconds), Lo(seconds), (byte)mask });
			DateTime mid = from.AddMinutes(interval / 2.0);
			for (int ch = 0; ch < Channels; ch++)
				if ((mask & 1 << ch) != 0)
				{
					int v = (int)Math.Round(Value(ch, mid));
					r.AddRange(new byte[] { Hi(v), Lo(v), channels[ch][2], (byte)(channels[ch][3] & 0x3F) });
				}
			r[0] = (byte)r.Count;
			return r.ToArray();
		}
	}
}
