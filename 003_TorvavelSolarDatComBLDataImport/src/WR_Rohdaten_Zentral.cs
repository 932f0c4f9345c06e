/*
 * Decodes one central-inverter log entry into named raw values, reading fixed positions of the
 * entry's values through the base getVal helper. Nothing is cached: every property call decodes
 * again from the stored LogEntry. Energie combines four positions (9 to 12), most quantities two
 * adjacent positions, and the two temperatures a single position each. The boolean argument goes
 * to getVal unchanged. Results are raw longs; BCWRZentral applies the unit factors.
 */
using Torvavel.Solar.DatCom.Converter;

namespace Torvavel.Solar.DatCom.BLDataImport
{
    /// <summary>
    /// Keeps the entry in the inherited m_LogEntry and the endian flag in m_Endian.
    /// </summary>
    public class WR_Rohdaten_Zentral : BCBaseRohdaten
    {

        #region Konstruktoren


        /// <summary>
        /// Konstruktor neues Objekt
        /// </summary>
        /// <param name="logEntry"></param>
        public WR_Rohdaten_Zentral(LogEntry logEntry)
        {
            // Only stores the reference; nothing is decoded until a property is read.
            m_LogEntry = logEntry;
        }



        /// <summary>
        /// Chains to the single-argument constructor, then sets m_Endian, which the single-argument
        /// form leaves at its inherited default.
        /// </summary>
        public WR_Rohdaten_Zentral(LogEntry logEntry, bool endian): this(logEntry)
        {
            m_Endian = endian;
        }


        #endregion

        #region Readonly properties

        
        /// <summary>
        /// Energie
        /// </summary>
        public long Energie
        {
            get
            {

                return getVal(9, 10, 11, 12);
            }
        }

        /// <summary>
        /// ACSpannungMean
        /// </summary>
        public long ACSpannungMean
        {
            get
            {

                return getVal(13, 14, false);
            }
        }

        /// <summary>
        /// ACSpannungL1
        /// </summary>
        public long ACSpannungL1
        {
            get
            {

                return getVal(15, 16, false);
            }
        }

        /// <summary>
        /// ACSpannungL2
        /// </summary>
        public long ACSpannungL2
        {
            get
            {

                return getVal(17, 18, false);
            }
        }

        /// <summary>
        /// ACSpannungL3
        /// </summary>
        public long ACSpannungL3
        {
            get
            {

                return getVal(19, 20, false);
            }
        }

        /// <summary>
        /// ACStromL1
        /// </summary>
        public long ACStromL1
        {
            get
            {

                return getVal(21, 22, false);
            }
        }

        /// <summary>
        /// ACStromL2
        /// </summary>
        public long ACStromL2
        {
            get
            {

                return getVal(23, 24, false);
            }
        }

        /// <summary>
        /// ACStromL3
        /// </summary>
        public long ACStromL3
        {
            get
            {

                return getVal(25, 26, false);
            }
        }

        /// <summary>
        /// DCSpannung
        /// </summary>
        public long DCSpannung
        {
            get
            {

                return getVal(27, 28, false);
            }
        }

        /// <summary>
        /// DCStrom
        /// </summary>
        public long DCStrom
        {
            get
            {

                return getVal(29, 30, false);
            }
        }

        /// <summary>
        /// TemperaturInverter
        /// </summary>
        public long TemperaturInverter
        {
            get
            {

                // Reads the single position 31 with the flag true, the same form as
                // TemperaturSchrank.
                return getVal(31, true);
            }
        }

        /// <summary>
        /// TemperaturSchrank
        /// </summary>
        public long TemperaturSchrank
        {
            get
            {

                return getVal(32, true);
            }
        }

        /// <summary>
        /// Logdauer
        /// </summary>
        public long Logdauer
        {
            get
            {

                // Reads fields 7 and 8. BCWRZentral casts this value to int for every insert and
                // divides Energie by it to get power.
                return getVal(7, 8, false);
            }
        }


#endregion


        public override string ToString()
        {
            // Evaluates all thirteen properties, so each call decodes every field again.
            return string.Format("Energie:{0} ACSpannungMean:{1} " +
                        "ACSpannungL1:{2} ACSpannungL2:{3} ACSpannungL3:{4} ACStromL1:{5} ACStromL2:{6} " +
                        "ACStromL3:{7} DCSpannung:{8} DCStrom:{9} TemperaturInverter:{10} " +
                        "TemperaturSchrank:{11} Logdauer:{12}",
                        Energie, ACSpannungMean, ACSpannungL1, ACSpannungL2, ACSpannungL3, ACStromL1,
                        ACStromL2, ACStromL3, DCSpannung, DCStrom, TemperaturInverter, TemperaturSchrank,
                        Logdauer);
        }


    }
}
