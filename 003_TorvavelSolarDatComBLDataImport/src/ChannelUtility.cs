using System;

namespace Torvavel.Solar.DatCom.BLDataImport
{
	/// <summary>
	/// Utility Klasse für Channel Sachen
	/// </summary>
	public class ChannelUtility
	{
		public ChannelUtility()
		{
		}


		/// <summary>
		/// Zählt den Kanal
		/// </summary>
		public static int CountChannelBits(byte ChannelBit, string BitMask)
		{
			byte bitmask = Convert.ToByte(BitMask, 16);
			byte lastMask = 0x01;
			int counter = 0;
			  
			try
			{
				// The byte shift wraps 0x80 to 0, which ends the loop; without that test a
				// ChannelBit of 0xFF would loop forever.
				for (byte aktMask = lastMask; aktMask != 0 && aktMask <= ChannelBit; aktMask<<=1)
				{
					if ( (aktMask & bitmask) > 0)
					{
						counter++;
					}
				}
			}
			catch(Exception e)
			{
				throw new Exception("Fehler in CountChannelBits: " + e.Message);
			}

			// Zero-based position among the active channels, or -1 if none is set: mask "0B" with
			// ChannelBit 0x08 gives 2.
			return counter-1;
		}

		/// <summary>
		/// holt die SolarLog Bytes und gibt die Logdauer in Minuten
		/// zurück
		/// </summary>
		public static int GetLogDauer(string hiByte, string loByte)
		{
			// The bytes are joined as text: "01"+"2C" is 0x012C = 300 s, so 5 minutes.
			int i = Convert.ToInt32(hiByte + loByte, 16);
			decimal d = ((decimal) i) / ((decimal) 60);
			// Halves round to even: 150 s gives 2, 90 s gives 2.
			int singleLogDauerInMinutes = (int) decimal.Round(d, 0);

			return singleLogDauerInMinutes;
		}

		/// <summary>
		/// holt die SolarLog Bytes und gibt die Logdauer in Minuten
		/// zurück
		/// </summary>
		public static int GetLogDauer(int Duration)
		{
			decimal d = ((decimal) Duration) / ((decimal) 60);
			int singleLogDauerInMinutes = (int) decimal.Round(d, 0);

			return singleLogDauerInMinutes;
		}

		/// <summary>
		/// Holt die Soll Abfrage Zeit in Minuten
		/// </summary>
		public static int GetSollAbfrageZeit(string datenByte)
		{
			// Only the low five bits count, so 0 to 31.
			return Convert.ToInt32(datenByte, 16) & 31;
		}

		/// <summary>
		/// Prüft welche Daten im Log Frame sind
		/// </summary>
		public static bool IsError(string datenByte) 
		{
			if ( (Convert.ToInt32(datenByte, 16) & 64) == 64)
				return true;

			return false;
		}

		/// <summary>
		/// Prüft welche Daten im Log Frame sind
		/// </summary>
		public static bool IsDaten(string datenByte) 
		{
			if ( (Convert.ToInt32(datenByte, 16) & 32) == 32)
				return true;

			return false;
		}

		/// <summary>
		/// Prüft welche Daten im Log Frame sind
		/// </summary>
		public static bool IsValidyError(string datenByte) 
		{
			if ( (Convert.ToInt32(datenByte, 16) & 128) == 128)
				return true;

			return false;
		}
	}
}
