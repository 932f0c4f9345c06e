/*
 * Exposes the numeric readings of an inverter log entry. Each property calls the base getVal with
 * fixed field indices, such as 8 to 11 for energy and 6 to 7 for the duration, and is decoded
 * again on every read. The second constructor also stores an endian flag in m_Endian.
 */
using Torvavel.Solar.DatCom.Converter;
using C = Torvavel.Solar.DatCom.Converter.Common;

namespace Torvavel.Solar.DatCom.BLDataImport
{
    public class WR_Rohdaten : BCBaseRohdaten
    {
        public WR_Rohdaten(LogEntry logEntry)
        {
            m_LogEntry = logEntry;
        }

        public WR_Rohdaten(LogEntry logEntry, bool endian)
            : this(logEntry)
        {
            m_Endian = endian;
        }


        public long Energy
        {
            get { return getVal(8, 9, 10, 11); }
        }

        public long ACVoltage
        {
            get { return getVal(12, 13, false); }
        }

        public long DCVoltage
        {
            get { return getVal(14, 15, false); }
        }

        public long DCCurrent
        {
            get { return getVal(16, 17, false); }
        }

        public long Temperature
        {
            // Temperature is the only reading taken from a single field, index 18, with the flag
            // set to true.
            get { return getVal(18, true); }
        }

        public long LogDuration
        {
            get { return getVal(6, 7, false); }
        }


        /// <summary>
        /// Reads every property, so each call decodes all six fields again.
        /// </summary>
        public override string ToString()
        {
            return string.Format("Energy {0} ACVoltage {1} DCVoltage {2} DCCurrent {3} Temperature {4} Duration{5}"
                                 , Energy, ACVoltage, DCVoltage, DCCurrent, Temperature, LogDuration);
        }

    }
}
