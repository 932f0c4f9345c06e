// Stand-in for the hardware: the datalogger's flash, in the layout 005's LogDataReader reads
// (documented at the top of 005_TorvavelSolarDatComConverter/src/LogDataReader.cs).
using System;
using System.Collections.Generic;

namespace Torvavel.DeviceStandIn
{
	/// <summary>
	/// Builds the flash the datalogger sends for a download: sector 0 is the header (format 01, sector
	/// size, datalogger unit and serial), from sector 1 on the records: a clock record
	/// {08, 00, yy, mm, dd, hh, mm, ss} before the records it dates, then one record per device whose
	/// logging interval ends at that minute (inverters, the sensor card) while the sun is up, and one error
	/// record of inverter 97 at noon each day, a service message (flags kind, type and send) of state 101
	/// (sub device 1, class 1, number 1). Erased flash (FF) ends the log. The values come from the
	/// same model as the devices' live values, so each record holds what its interval produced.
	/// </summary>
	public static class FlashLog
	{
		public const int SectorSize = 256;

		public static byte[] Build(Plant plant, DateTime first, DateTime now, byte unit)
		{
			List<byte> flash = new List<byte>();
			Datalogger dalo = plant.Datalogger;
			byte[] header = new byte[SectorSize];
			header[0] = 0x01;
			header[2] = SectorSize >> 8;
			header[3] = SectorSize & 0xFF;
			header[13] = unit;
			header[14] = (byte)(dalo.Serial >> 16);
			header[15] = (byte)(dalo.Serial >> 8);
			header[16] = (byte)dalo.Serial;
			flash.AddRange(header);

			for (DateTime day = first.Date; day <= now.Date; day = day.AddDays(1))
			{
				for (DateTime t = day.AddMinutes(1); t <= day.AddDays(1) && t <= now; t = t.AddMinutes(1))
				{
					List<byte[]> records = new List<byte[]>();
					foreach (Inverter inv in plant.Inverters)
					{
						int interval = dalo.IntervalOf(inv.NodeType);
						if ((int)t.TimeOfDay.TotalMinutes % interval == 0)
						{
							byte[] r = inv.LogRecord(t.AddMinutes(-interval), t, interval);
							if (r != null)
								records.Add(r);
						}
						if (inv.NodeType == 97 && t.TimeOfDay == TimeSpan.FromHours(12))
							records.Add(new byte[] { 8, inv.NodeType, inv.DeviceType, 0, 0x40, 0x07, 0x11, 0x01 });
					}
					SensorCard sc = plant.SensorCard;
					int scInterval = dalo.IntervalOf(sc.NodeType);
					if ((int)t.TimeOfDay.TotalMinutes % scInterval == 0)
					{
						byte[] r = sc.LogRecord(t.AddMinutes(-scInterval), t, scInterval);
						if (r != null)
							records.Add(r);
					}
					if (records.Count == 0)
						continue;
					DateTime c = t;
					flash.AddRange(new byte[] { 8, 0, (byte)(c.Year - 2000), (byte)c.Month, (byte)c.Day, (byte)c.Hour, (byte)c.Minute, (byte)c.Second });
					foreach (byte[] r in records)
						flash.AddRange(r);
				}
			}
			// erased flash up to the end of the sector, at least one FF
			do
				flash.Add(0xFF);
			while (flash.Count % SectorSize != 0);
			return flash.ToArray();
		}
	}
}
