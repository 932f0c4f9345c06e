/*
 * Decodes one channel's reading from a hex-encoded log entry, following the channel description
 * from XML. The constructor does all the work: it checks whether the channel bit is set in the
 * mask at entry 8, reads the log duration and a sensor error flag, locates the channel's four
 * bytes after the header, and converts the raw number with a unit and exponent factor from the
 * DataUnits resource. Results are read back through the properties.
 */
#region

using System;
using Torvavel.Solar.DatCom.Converter;
using Torvavel.Solar.DatCom.Utils;
using Torvavel.Solar.DatCom.Resource;

#endregion

namespace Torvavel.Solar.DatCom.BLDataImport
{
    public class SCReader
    {
        #region log4net

        protected static readonly log4net.ILog log =
            log4net.LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        #endregion

        #region Fields

        private Torvavel.Solar.DatCom.Converter.LogEntry m_logEntry;
        private kanal m_xmlChannel;
        private bool m_IsChannelSet;
        private string m_UnitID;
        private string m_GFDStatus = "";
        private double m_Value;
        private int m_LogDuration;

        #endregion

        #region Properties

        public bool IsChannelSet
        {
            get { return m_IsChannelSet; }
            set { m_IsChannelSet = value; }
        }

        public string GFDStatus
        {
            get { return m_GFDStatus; }
            set { m_GFDStatus = value; }
        }

        public string UnitID
        {
            get { return m_UnitID; }
            set { m_UnitID = value; }
        }

        public double Value
        {
            get { return m_Value; }
            set { m_Value = value; }
        }

        #endregion

        #region Constructors

        /// <summary>
        /// Decoding happens here, so a malformed entry makes the constructor throw after logging
        /// the error.
        /// </summary>
        public SCReader(Torvavel.Solar.DatCom.Converter.LogEntry logEntry, kanal xmlChannel)
        {
            m_logEntry = logEntry;
            m_xmlChannel = xmlChannel;
            ReadSCLogEntry();
        }

        public int LogDuration
        {
            get { return m_LogDuration; }
            set { m_LogDuration = value; }
        }
        #endregion

        private void ReadSCLogEntry()
        {
            byte kanalBit;
            byte errorKanalBit;
            string DataExponent;
            DataUnitFactory du;

            kanalBit = Convert.ToByte(m_xmlChannel.startposition);
            errorKanalBit = Convert.ToByte(m_xmlChannel.errorstartposition);

            du = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml"));

            try
            {
                // Entry 8 is a hex mask of the channels present; when this channel's bit is clear,
                // IsChannelSet is false and GFDStatus, UnitID and Value keep their defaults ("",
                // null, 0).
                if ((kanalBit & Convert.ToByte(m_logEntry.Values[8].ToString(), 16)) == 0)
                {
                    // Kanal ist nicht im SerialMask gesetzt
                    m_IsChannelSet = false;
                    return;
                }
                else
                {
                    // Kanal ist im SerialMask gesetzt
                    m_IsChannelSet = true;
                }

                m_LogDuration = ChannelUtility.GetLogDauer(m_logEntry.Values[6].ToString(), m_logEntry.Values[7].ToString());

                // Subtraction binds tighter than &, so the error bit is tested against the entry 5
                // byte minus 9, not against the raw byte.
                if ((errorKanalBit & Convert.ToByte(m_logEntry.Values[5].ToString(), 16) - 9) != 0)
                {
                    m_GFDStatus = "GFD_SensorError";
                }
                else
                {
                    m_GFDStatus = "GFD_Valid";
                }

                // Kanaloffset ermitteln
                int kanaloffset;

                Hex2Dez h2d = new Hex2Dez();
                // get the position of the channel and ad this the kanaloffset
                kanaloffset = GetKanalOffset(kanalBit, m_logEntry.Values[8].ToString());
                // Every present channel takes four entries starting at index 9; a zero-based slot
                // of 2 gives 17, so the data bytes are 17 and 18, the unit is 19 and the exponent
                // byte is 20.
                kanaloffset = 9 + (kanaloffset * 4);

                h2d.Byte0 = m_logEntry.Values[kanaloffset].ToString();
                h2d.Byte1 = m_logEntry.Values[kanaloffset + 1].ToString();

                // UnitID ermitteln
                m_UnitID = string.Format("{0:X}", Convert.ToByte(m_logEntry.Values[kanaloffset + 2].ToString(), 16));

                // Exponent ermitteln
                String tmpLoggerdatenexponent = m_logEntry.Values[kanaloffset + 3].ToString();
                // Only the low nibble is kept: "A3" gives 3, which becomes the string "3".
                Int32 loggerdatenexponent = Convert.ToByte(tmpLoggerdatenexponent, 16) & 0xF;

                DataExponent = string.Format("{0:X}", loggerdatenexponent);

                // A zero exponent is replaced by "4" before the unit lookup.
                if (DataExponent == null || DataExponent.Equals("0"))
                {
                    DataExponent = "4";
                }



                if (m_xmlChannel.endian.CompareTo("bigEndian") == 0)
                {
                    h2d.BigEndian = true;
                }
                else
                {
                    h2d.BigEndian = false;
                }

                double tmpvalue = ConvertValue(h2d, m_xmlChannel);

                DataUnit dunit;

                dunit = du.getDataUnit(m_UnitID, DataExponent);


                // The raw value, signed or unsigned as the channel type says, is scaled by the
                // factor found for this unit and exponent pair.
                m_Value = tmpvalue * dunit.ConversionFactor;
            }
            catch (Exception ex)
            {
                log.Error("Fehler in sc_standard.KanalAuslesen: " + ex.Message);
                throw;
            }
        }

		/// <summary>
		/// Counts the mask bits from bit 0 up to and including the channel bit and returns that
		/// count minus one, which is the channel's zero-based slot among the present channels. For
		/// mask 0x0B and channel bit 0x08 the loop visits 1, 2, 4 and 8, counts three set bits and
		/// returns 2.
		/// </summary>
		private int GetKanalOffset(byte ChannelBit, string BitMask)
		{
			byte BestimmInLByte = Convert.ToByte(BitMask, 16);
			int actChannel = 0x01;
			int count = 0;

			try
			{
				for (actChannel = 0x01; actChannel <= ChannelBit; actChannel = actChannel << 1)
				{
					if ((actChannel & BestimmInLByte) > 0)
					{
						count++;
					}
				}
			}
			catch (Exception e)
			{
				log.Error("Fehler in CountChannelBits: " + e.Message);
				throw;
			}

			return count - 1;
		}

		/// <summary>
		/// Unknown type strings fall back to the unsigned conversion, the same as "unsigned".
		/// </summary>
		private double ConvertValue(Hex2Dez h2d, kanal xmlChannel)
		{
			switch (xmlChannel.typ)
			{
				case "signed8":
					return h2d.toSigned8();
				case "signed16":
					return h2d.toSigned16();
				case "unsigned":
					return h2d.toInt();
				default:
					return h2d.toInt();
			}
		}

		public override string ToString()
		{
			return string.Format(
			  "Channel Set:{0} GFDStatus:{1} UnitID:{2} Value:{3} LogDuration:{4}",
			  IsChannelSet, GFDStatus, UnitID, Value, LogDuration);
		}
	}

	public class PVSystemNotFoundException : Exception
	{
		public PVSystemNotFoundException(string message) : base(message) { }
	}
}
