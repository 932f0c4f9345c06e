/*
 * Stores a PV system's automatic download schedule as three integer fields and decodes them
 * through read-only properties. Hourly is a bit mask with one bit per hour of the day, and Daily
 * is a bit mask with one bit per weekday. Weekly is a single index from 0 to 6 that Weekday turns
 * into a DayOfWeek. The decoding properties have no setters, so a schedule changes only by writing
 * Hourly, Daily or Weekly and reading the flags back.
 */
using System;

namespace Torvavel.Solar.DatCom.Database
{
	/// <summary>
	/// Mapping Class to represent a table with all order and formatting columns.
	/// </summary>
	[Serializable]
	public class DBAutoDownload : DomainObject<int>
	{
		private DateTime m_downloadTime;
		private int m_downloadInterval;
		private int m_weekly;
		private int m_daily;
		private int m_hourly;
		private DBPVSystem m_PVSystem;

		/// <summary>
		/// Bit n stands for hour n, from bit 0 at midnight to bit 23 at eleven at night. For
		/// example, Noon is 4096, which is 2 to the power 12, and an Hourly value of 4097 sets both
		/// midnight and noon.
		/// </summary>
		private enum TwentyFourHours
		{
			Midnight = 1, OneOClockAM = 2, TwoOClockAM = 4, ThreeOClockAM = 8, FourOClockAM = 16, FiveOClockAM = 32, SixOClockAM = 64,
			SevenOClockAM = 128, EightOClockAM = 256, NineOClockAM = 512, TenOClockAM = 1024, ElevenOClockAM = 2048,
			Noon = 4096, OneOClockPM = 8192, TwoOClockPM = 16384, ThreeOClockPM = 32768, FourOClockPM = 65536, FiveOClockPM = 131072, SixOClockPM = 262144, 
			SevenOClockPM = 524288, EightOClockPM = 1048576,NineOClockPM = 2097152, TenOClockPM = 4194304, ElevenOClockPM = 8388608
		}

		/// <summary>
		/// Bit 0 is Monday and bit 6 is Sunday, so a Daily value of 65 (1 + 64) selects Monday and
		/// Sunday only.
		/// </summary>
		private enum Weekdays
		{
			mo  = 1, tu = 2, we = 4, th = 8, fr = 16, sa = 32, su = 64
		}

		#region Properties
		#region PVSystem
		public DBPVSystem PVSystem
		{
			get
			{
				return m_PVSystem;
			}
			set
			{
				m_PVSystem = value;
			}
		}
		#endregion
		#region Times
		/// <summary>
		/// Holds a day index rather than a mask; Weekday maps 0 to Monday through 6 to Sunday.
		/// </summary>
		public Int32 Weekly
		{
			get
			{
				return m_weekly;
			}
			set
			{
				m_weekly = value;
			}
		}

		/// <summary>
		/// Bit mask over the Weekdays values, read by the Monday to Sunday properties.
		/// </summary>
		public Int32 Daily
		{
			get
			{
				return m_daily;
			}
			set
			{
				m_daily = value;
			}
		}

		/// <summary>
		/// Bit mask over the TwentyFourHours values; bits above 23 affect none of the hour
		/// properties.
		/// </summary>
		public Int32 Hourly
		{
			get
			{
				return m_hourly;
			}
			set
			{
				m_hourly = value;
			}
		}
		

		#endregion
		#region already implemented properties
		public DateTime DownloadTime
		{
			get
			{
				return m_downloadTime;
			}
			set
			{
				m_downloadTime = value;
			}
		}

		public Int32 DownloadInterval
		{
			get
			{
				return m_downloadInterval;
			}
			set
			{
				m_downloadInterval = value;
			}
		}
		#endregion
		#region Daily Properties
		public bool Midnight
		{
			get
			{
				// Each hour property masks Hourly with one bit and compares the result to that
				// bit, so other set bits never change it. With Hourly = 6, Midnight is false while
				// OneOClockAM and TwoOClockAM are true.
				return (Hourly & (Int32)TwentyFourHours.Midnight) == (Int32)TwentyFourHours.Midnight;
			}
		}

		public bool OneOClockAM
		{
			get
			{
				return (Hourly & (Int32)TwentyFourHours.OneOClockAM) == (Int32)TwentyFourHours.OneOClockAM;
			}
		}

		public bool TwoOClockAM
		{
			get
			{
				return (Hourly & (Int32)TwentyFourHours.TwoOClockAM) == (Int32)TwentyFourHours.TwoOClockAM;
			}
		}

		/// <summary>
		/// Reads the three o'clock bit even though its name differs from the enum member it tests;
		/// FourClockAM does the same for four o'clock.
		/// </summary>
		public bool ThreeClockAM
		{
			get
			{
				return (Hourly & (Int32)TwentyFourHours.ThreeOClockAM) == (Int32)TwentyFourHours.ThreeOClockAM;
			}
		}

		public bool FourClockAM
		{
			get
			{
				return (Hourly & (Int32)TwentyFourHours.FourOClockAM) == (Int32)TwentyFourHours.FourOClockAM;
			}
		}

		public bool FiveOClockAM
		{
			get
			{
				return (Hourly & (Int32)TwentyFourHours.FiveOClockAM) == (Int32)TwentyFourHours.FiveOClockAM;
			}
		}

		public bool SixOClockAM
		{
			get
			{
				return (Hourly & (Int32)TwentyFourHours.SixOClockAM) == (Int32)TwentyFourHours.SixOClockAM;
			}
		}

		public bool SevenOClockAM
		{
			get
			{
				return (Hourly & (Int32)TwentyFourHours.SevenOClockAM) == (Int32)TwentyFourHours.SevenOClockAM;
			}
		}

		public bool EightOClockAM
		{
			get
			{
				return (Hourly & (Int32)TwentyFourHours.EightOClockAM) == (Int32)TwentyFourHours.EightOClockAM;
			}
		}

		public bool NineOClockAM
		{
			get
			{
				return (Hourly & (Int32)TwentyFourHours.NineOClockAM) == (Int32)TwentyFourHours.NineOClockAM;
			}
		}

		public bool TenOClockAM
		{
			get
			{
				return (Hourly & (Int32)TwentyFourHours.TenOClockAM) == (Int32)TwentyFourHours.TenOClockAM;
			}
		}

		public bool ElevenOClockAM
		{
			get
			{
				return (Hourly & (Int32)TwentyFourHours.ElevenOClockAM) == (Int32)TwentyFourHours.ElevenOClockAM;
			}
		}

		public bool Noon
		{
			get
			{
				return (Hourly & (Int32)TwentyFourHours.Noon) == (Int32)TwentyFourHours.Noon;
			}
		}

		public bool OneOClockPM
		{
			get
			{
				return (Hourly & (Int32)TwentyFourHours.OneOClockPM) == (Int32)TwentyFourHours.OneOClockPM;
			}
		}

		public bool TwoOClockPM
		{
			get
			{
				return (Hourly & (Int32)TwentyFourHours.TwoOClockPM) == (Int32)TwentyFourHours.TwoOClockPM;
			}
		}

		public bool ThreeOClockPM
		{
			get
			{
				return (Hourly & (Int32)TwentyFourHours.ThreeOClockPM) == (Int32)TwentyFourHours.ThreeOClockPM;
			}
		}

		public bool FourOClockPM
		{
			get
			{
				return (Hourly & (Int32)TwentyFourHours.FourOClockPM) == (Int32)TwentyFourHours.FourOClockPM;
			}
		}

		public bool FiveOClockPM
		{
			get
			{
				return (Hourly & (Int32)TwentyFourHours.FiveOClockPM) == (Int32)TwentyFourHours.FiveOClockPM;
			}
		}

		public bool SixOClockPM
		{
			get
			{
				return (Hourly & (Int32)TwentyFourHours.SixOClockPM) == (Int32)TwentyFourHours.SixOClockPM;
			}
		}

		public bool SevenOClockPM
		{
			get
			{
				return (Hourly & (Int32)TwentyFourHours.SevenOClockPM) == (Int32)TwentyFourHours.SevenOClockPM;
			}
		}

		public bool EightOClockPM
		{
			get
			{
				return (Hourly & (Int32)TwentyFourHours.EightOClockPM) == (Int32)TwentyFourHours.EightOClockPM;
			}
		}

		public bool NineOClockPM
		{
			get
			{
				return (Hourly & (Int32)TwentyFourHours.NineOClockPM) == (Int32)TwentyFourHours.NineOClockPM;
			}
		}

		public bool TenOClockPM
		{
			get
			{
				return (Hourly & (Int32)TwentyFourHours.TenOClockPM) == (Int32)TwentyFourHours.TenOClockPM;
			}
		}

		public bool ElevenOClockPM
		{
			get
			{
				return (Hourly & (Int32)TwentyFourHours.ElevenOClockPM) == (Int32)TwentyFourHours.ElevenOClockPM;
			}
		}
		#endregion
		#region Weekday Properties
		public bool Monday
		{
			get
			{
				// The weekday flags test Daily the same way. With Daily = 31 (1+2+4+8+16), Monday
				// to Friday are true and Saturday and Sunday are false.
				return (Daily & (Int32)Weekdays.mo) == (Int32)Weekdays.mo;
			}
		}

		public bool Tuesday
		{
			get
			{
				return (Daily & (Int32)Weekdays.tu) == (Int32)Weekdays.tu;
			}
		}

		public bool Wednesday
		{
			get
			{
				return (Daily & (Int32)Weekdays.we) == (Int32)Weekdays.we;
			}
		}

		public bool Thursday
		{
			get
			{
				return (Daily & (Int32)Weekdays.th) == (Int32)Weekdays.th;
			}
		}

		public bool Friday
		{
			get
			{
				return (Daily & (Int32)Weekdays.fr) == (Int32)Weekdays.fr;
			}
		}

		public bool Saturday
		{
			get
			{
				return (Daily & (Int32)Weekdays.sa) == (Int32)Weekdays.sa;
			}
		}

		public bool Sunday
		{
			get
			{
				return (Daily & (Int32)Weekdays.su) == (Int32)Weekdays.su;
			}
		}
		#endregion
		#region Weekdays
		public DayOfWeek Weekday
		{
			get
			{
				// The index is mapped case by case because System.DayOfWeek numbers Sunday as 0
				// and Monday as 1, so casting Weekly directly would shift every day by one.
				switch (Weekly)
				{
					case 0: return DayOfWeek.Monday;
					case 1: return DayOfWeek.Tuesday;
					case 2: return DayOfWeek.Wednesday;
					case 3: return DayOfWeek.Thursday;
					case 4: return DayOfWeek.Friday;
					case 5: return DayOfWeek.Saturday;
					case 6: return DayOfWeek.Sunday;
					// Values outside 0 to 6, including negatives, fall back to Monday, the same
					// result as 0.
					default: return DayOfWeek.Monday;
				}
			}
		}
		#endregion
		#endregion


	}
}
