using System;
using System.Reflection;
using System.Collections;
using log4net;

namespace Torvavel.Solar.DatCom.Plugin.Classes
{
    /// <summary>
    /// scMinMax description
    /// </summary>
    [Serializable]
    public class ScMinMax
    {
        #region "properties"
        /// <summary>
        /// Used to combine a high and a low byte into one value: high × 256 + low.
        /// </summary>
        private const int Multiplikator = 256;
        /// <summary>
        /// for Status and Chanel field
        /// </summary>
        private const byte Bit0To3 = 0x0F;
        /// <summary>
        /// for Literals (Status)
        /// </summary>
        private const byte Bit7 = 0x80;

        /// <summary>
        /// A simple logging class using log4net
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        /// <summary>
        /// arraylist, that contains the answer of ln-transfer message.
        /// </summary>
        private ArrayList answers;

        /// <summary>
        /// TemperaturChannel 0 or 1.
        /// </summary>
        private int channel;
        #endregion

        #region "Getter and Setter"
        public int Channel
        {
            get { return channel; }
            set { channel = value; }
        }
        #endregion

        #region "constructor and destructor "
        /// <summary>
        /// Initializes a new instance of the <see cref="ScMinMax"/> class.
        /// </summary>
        public ScMinMax()
        {
            // An empty list with channel -1 makes TempMinMax try to parse it; that fails, gets
            // logged, and returns null.
            answers = new ArrayList();
            channel = -1;
        }
        #endregion

        #region "public methods "
        /// <summary>
        /// starts an ln-transfer according to protocol LN_GET_SENSORDATA_MIN_MAX.
        /// Receives the answer and stores it  in answers ArrayList.
        /// </summary>
        public void StartLnTransfer(ISolarAccessPlugin node, byte receiver, byte ch)
          {
            try
            {
                // The channel is only stored after the transfer call returns, so a failed call
                // leaves the previous channel in place.
                answers = node.ScSensordataMinMax(receiver, ch);
                channel = ch;
            }
            catch (ObjectDisposedException ex)
            {
                // Rethrown so that callers see a node that has been disposed. Other exceptions
                // pass through unchanged.
                throw ex;
            }
          }

        #endregion

        #region get Values
        /// <summary>
        /// Gets the temperatur min max.
        /// </summary>
        /// <value>The temperatur min max.</value>
        public ScTemperatureMinMax TempMinMax
        {
            get
            {
                // Only channels 0 and 1 are decoded as temperatures. Higher channels return null.
                if (channel <= 1)
                {
                    try
                    {
                        // The channel is taken from the low four bits and the validity flag from
                        // bit 7 of the same byte.
                        int chan = (byte)answers[0] & Bit0To3;
                        //Data 1, Bit 7 : 0 = Temperatur sensor channel is not valid or there is no sensor provided.
                        bool status = (((byte)answers[0] & Bit7) == Bit7);

                        //Format, only 1 channel, because it is a temperature
                        byte unitID = (byte)answers[1];

                        //Day minimum
                        short dayMin = BitConverter.ToInt16(new byte[] { (byte)answers[3], (byte)answers[2] }, 0);

                        //Day maximum
                        short dayMax = BitConverter.ToInt16(new byte[] { (byte)answers[5], (byte)answers[4] }, 0);

                        //Year minimum
                        short yearMin = BitConverter.ToInt16(new byte[] { (byte)answers[12], (byte)answers[11] }, 0);

                        //Year maximum
                        short yearMax = BitConverter.ToInt16(new byte[] { (byte)answers[14], (byte)answers[13] }, 0);

                        //Total minimum
                        short totalMin = BitConverter.ToInt16(new byte[] { (byte)answers[16], (byte)answers[15] }, 0);

                        //Total maximum
                        short totalMax = BitConverter.ToInt16(new byte[] { (byte)answers[18], (byte)answers[17] }, 0);

                        // Each 16-bit value is sent high byte first. The two bytes are swapped in
                        // the array because BitConverter reads little-endian here. For example,
                        // bytes 0x01, 0x2C at indexes 2 and 3 give a day minimum of 300. Indexes 6
                        // to 10 are not used. The values are signed, so 0xFF 0xF6 becomes -10.
                        return new ScTemperatureMinMax(chan, status,unitID,dayMin, dayMax, yearMin, yearMax, totalMin, totalMax);
                    }
                    catch (Exception ex)
                    {
                        // A short or empty answer list causes an index exception here. It is
                        // logged and turned into null.
                        log.Error("ArrayList answers contains no elements: " + ex.Message, ex);
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
        }

        public ScNoneTemperatureMax NoneTemperatureDayMaxValue
        {
            get
            {
                try
                {
                    // The value is answers[1] × 256 + answers[2]. For example, 0x01 and 0xF4 give
                    // 500. The next two bytes are passed on as they are.
                    return new ScNoneTemperatureMax((byte)answers[0] & Bit0To3, (((byte)answers[0] & Bit7) == Bit7), (byte)answers[1] * Multiplikator + (byte)answers[2], (byte)answers[3], (byte)answers[4]);
                }
                catch (Exception ex)
                {
                    log.Error("ArrayList answers contains no elements: " + ex.Message, ex);
                    return null;
                }
            }
        }

        public ScNoneTemperatureMax NoneTemperatureYearMaxValue
        {
            get
            {
                try
                {
                    // Uses the bytes at indexes 9 to 13 of the combined answer list, and skips
                    // index 10.
                    return new ScNoneTemperatureMax((byte)answers[0] & Bit0To3, (((byte)answers[0] & Bit7) == Bit7), (byte)answers[9] * Multiplikator + (byte)answers[11], (byte)answers[12], (byte)answers[13]);
                }
                catch (Exception ex)
                {
                    log.Error("ArrayList answers contains no elements: " + ex.Message, ex);
                    return null;
                }
            }
        }

        public ScNoneTemperatureMax NoneTemperatureTotalMaxValue
        {
            get
            {
                try
                {
                    // Uses the bytes at indexes 14 to 17 of the combined answer list.
                    return new ScNoneTemperatureMax((byte)answers[0] & Bit0To3, (((byte)answers[0] & Bit7) == Bit7), (byte)answers[14] * Multiplikator + (byte)answers[15], (byte)answers[16], (byte)answers[17]);
                }
                catch (Exception ex)
                {
                    log.Error("ArrayList answers contains no elements: " + ex.Message, ex);
                    return null;
                }
            }
        }
        #endregion
    }
}
