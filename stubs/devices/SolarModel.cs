// Stand-in for the hardware: the weather and sun the stand-in's devices report, computed from a clock.
using System;
using System.Collections.Generic;

namespace Torvavel.DeviceStandIn
{
	/// <summary>
	/// Irradiance follows the sun from 06:00 to 20:00 (a half sine wave), scaled per day by a cloud factor
	/// that is fixed for each date, so every value the devices report (live values, sums, the log) comes
	/// from the same model and is the same whenever it is asked for.
	/// </summary>
	public static class SolarModel
	{
		public static readonly DateTime InstallDate = new DateTime(2020, 1, 1);
		private static readonly Dictionary<DateTime, double> dayIntegrals = new Dictionary<DateTime, double>();

		/// <summary>Cloud factor of a day, 0.55 to 1.0.</summary>
		public static double Cloud(DateTime day)
		{
			double x = Math.Sin((day.Date - InstallDate).TotalDays * 12.9898) * 43758.5453;
			return 0.55 + 0.45 * (x - Math.Floor(x));
		}

		/// <summary>Irradiance in W/m² at time t.</summary>
		public static double Irradiance(DateTime t)
		{
			double h = t.TimeOfDay.TotalHours;
			if (h <= 6 || h >= 20)
				return 0;
			return 1000 * Math.Sin(Math.PI * (h - 6) / 14) * Cloud(t);
		}

		/// <summary>Ambient temperature in °C.</summary>
		public static double Ambient(DateTime t)
		{
			return 8 + 12 * Irradiance(t) / 1000 + 3 * Math.Sin(2 * Math.PI * t.DayOfYear / 365.0);
		}

		/// <summary>Module temperature in °C.</summary>
		public static double Module(DateTime t)
		{
			return Ambient(t) + 25 * Irradiance(t) / 1000;
		}

		/// <summary>Irradiation from 00:00 up to t (a whole day if t is the next midnight), in kWh/m².</summary>
		public static double Integral(DateTime from, DateTime to)
		{
			double sum = 0;
			for (DateTime t = from; t < to; t = t.AddMinutes(1))
				sum += Irradiance(t) / 1000 / 60;
			return sum;
		}

		/// <summary>Irradiation of a whole day in kWh/m² (peak sun hours).</summary>
		public static double DayIntegral(DateTime day)
		{
			day = day.Date;
			lock (dayIntegrals)
			{
				double v;
				if (!dayIntegrals.TryGetValue(day, out v))
				{
					v = Integral(day, day.AddDays(1));
					dayIntegrals[day] = v;
				}
				return v;
			}
		}

		/// <summary>Irradiation from the first day up to now, in kWh/m².</summary>
		public static double Since(DateTime first, DateTime now)
		{
			double sum = 0;
			for (DateTime d = first.Date; d < now.Date; d = d.AddDays(1))
				sum += DayIntegral(d);
			return sum + Integral(now.Date, now);
		}
	}
}
