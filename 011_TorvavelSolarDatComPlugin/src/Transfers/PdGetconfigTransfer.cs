/*
 * Reads single configuration items from a display unit by sending a one-byte selector under
 * message id 0x38 and decoding the matching reply. Every public method follows the same sequence:
 * store the target in the receiver field, start(), send the request if isMyMessage accepts it,
 * wait on msgQueue for up to five Dequeue(10000) calls, then accept the reply only when Data[1] is
 * 0x01. After that it calls stop() with OK or Exception and returns either the decoded value or a
 * marker value. The receiver field is shared state; isMyMessage reads it, so each method
 * overwrites it before anything else.
 */
using Torvavel.Solar.DatCom.Utils;
using log4net;
using System;
using System.Text;
using Torvavel.Solar.DatCom.Plugin.Classes;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Resource;

namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    /// <summary>
    /// Class PdGetconfigTransfer
    /// </summary>
    public class PdGetconfigTransfer : LnTransfer
    {
        #region LN_GET Definition
        /// <summary>
        /// LN_GDA_GETCONFIG
        /// </summary>
        private const byte LN_GDA_GETCONFIG = 0x38;
        /// <summary>
        /// CURRENT_METER
        /// </summary>
        private const byte CURRENT_METER = 1;
        /// <summary>
        /// SYSTEM_FACTOR
        /// </summary>
        private const byte SYSTEM_FACTOR = 2;
        /// <summary>
        /// CURRENCY_FACTOR
        /// </summary>
        private const byte CURRENCY_FACTOR = 3;
        /// <summary>
        /// ENERGY_OFFSET
        /// </summary>
        private const byte ENERGY_OFFSET = 4;
        /// <summary>
        /// DISPLAY_TYP
        /// </summary>
        private const byte DISPLAY_TYP = 5;
        /// <summary>
        /// PREFERED_VALUE
        /// </summary>
        private const byte PREFERED_VALUE = 6;
        /// <summary>
        /// CURRENCY
        /// </summary>
        private const byte CURRENCY = 7;
        /// <summary>
        /// DISPLAY_VALUES
        /// </summary>
        private const byte DISPLAY_VALUES = 16;
        /// <summary>
        /// DISPLAY_INTERVALL
        /// </summary>
        private const byte DISPLAY_INTERVALL = 17;
        /// <summary>
        /// receiver
        /// </summary>
        private byte receiver;
        #endregion

        #region Log
        /// <summary>
        /// The log
        /// </summary>
        private static readonly ILog log = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="PdGetconfigTransfer"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public PdGetconfigTransfer(LnNode node)
            : base(node)
        {

        }

        /// <summary>
        /// Starts the pd current meter getconfig.
        /// </summary>
        /// <param name="rec">The rec.</param>
        /// <returns>System.Int32[].</returns>
        public int[] StartPdCurrentMeterGetconfig(byte rec)
        {
            // Must be set before start() and isMyMessage, which filter on this field.
            receiver = rec;
            // Seven slots preset to -1; they are returned unchanged when no valid reply arrives.
            int[] tmp = new int[] { -1, -1, -1, -1, -1, -1, -1 };            
            start();
            // The payload is just the item selector; the reply echoes it and then places its
            // status byte at Data[1].
            LnMessage msg = new LnMessage(((NetNode)node).NodeType, receiver, LN_GDA_GETCONFIG, new byte[] { CURRENT_METER });
            if (isMyMessage(msg))
            {
                send(msg);
            }
            LnMessage ret = null;
            // The loop ends at the first non-null message, so it waits through at most five
            // timeouts.
            for (int i = 0; (ret == null) && (i < 5); i++)
            {
                ret = msgQueue.Dequeue(10000);
            }
            // Data[1] equal to 0x01 marks a valid reply, and && ensures Data is not read when ret
            // is null.
            if ((ret != null) && (ret.Data[1] == 0x01))
            {
                // The status is set to OK before the payload is copied out.
                stop(ReturnCode.OK);
                // Data[2] through Data[8] are copied as unsigned byte values (0 to 255) into slots
                // 0 through 6.
                tmp[0] = ret.Data[2];
                tmp[1] = ret.Data[3];
                tmp[2] = ret.Data[4];
                tmp[3] = ret.Data[5];
                tmp[4] = ret.Data[6];
                tmp[5] = ret.Data[7];
                tmp[6] = ret.Data[8];
                return tmp;
            }
            stop(ReturnCode.Exception);
            return tmp;
        }

        /// <summary>
        /// Starts the pd energy offset getconfig.
        /// </summary>
        /// <param name="rec">The rec.</param>
        /// <returns>PdEnergyOffset.</returns>
        public PdEnergyOffset StartPdEnergyOffsetGetconfig(byte rec)
        {
            receiver = rec;
            start();
            // Requests the energy offset item; its reply holds a 16-bit value followed by two unit
            // bytes.
            LnMessage msg = new LnMessage(((NetNode)node).NodeType, receiver, LN_GDA_GETCONFIG, new byte[] { ENERGY_OFFSET });
            if (isMyMessage(msg))
            {
                send(msg);
            }
            LnMessage ret = null;
            for (byte i = 0; (ret == null) && (i < 5); i++)
            {
                ret = msgQueue.Dequeue(10000);
            }
            if ((ret != null) && (ret.Data[1] == 0x01))
            {
                stop(ReturnCode.OK);

                // Resources are initialised before GetXML is asked for the data-unit XML.
                ResourceXML.InitializeResources();
                DataUnitFactory factory;
                DataUnit tmpPower;
                tmpPower = null;
                try
                {
                    // A missing or failing XML leaves factory null, and the unit lookup below is
                    // then skipped.
                    factory = DataUnitFactory.Instance(ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml"));
                }
                catch (Exception e)
                {
                    factory = null;
                    log.Warn("File Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml not found" + e.Message, e);
                }

                try
                {
                    if (factory != null)
                    {
                        // Data[4] is passed through DecimalToBase and Data[5] through
                        // CalculateExponent, and together they select the unit.
                        tmpPower = factory.getDataUnit(GeneralMethods.DecimalToBase(ret.Data[4]), GeneralMethods.CalculateExponent(ret.Data[5]));
                    }
                }
                catch (Exception e)
                {
                    // A failed lookup only logs a warning; the offset is still returned, with a
                    // null unit.
                    log.Warn("Unit not fount: unitID= " + ret.Data[4] + "+ factorID=" + ret.Data[5] + e.Message, e);
                    tmpPower = null;
                }

                // Data[2] is the high byte and Data[3] the low byte, e.g. 0x01 and 0x2C give 256 +
                // 44 = 300.
                PdEnergyOffset tmp = new PdEnergyOffset(((ret.Data[2] * 256) + ret.Data[3]), tmpPower);
                return tmp;
            }

            stop(ReturnCode.Exception);

            // Failure returns a default-constructed PdEnergyOffset rather than null.
            return new PdEnergyOffset();
        }

        /// <summary>
        /// Starts the pd displaytyp getconfig.
        /// </summary>
        /// <param name="rec">The rec.</param>
        /// <returns>ReturnValue&lt;System.Byte&gt;.</returns>
        public ReturnValue<byte> StartPdDisplaytypGetconfig(byte rec)
        {
            receiver = rec;
            start();
            LnMessage msg = new LnMessage(((NetNode)node).NodeType, receiver, LN_GDA_GETCONFIG, new byte[] { DISPLAY_TYP });
            if (isMyMessage(msg))
            {
                send(msg);
            }
            LnMessage ret = null;
            for (byte i = 0; (ret == null) && (i < 5); i++)
            {
                ret = msgQueue.Dequeue(10000);
            }
            if ((ret != null) && (ret.Data[1] == 0x01))
            {
                stop(ReturnCode.OK);
                // This is called only on the success path, before the display type byte Data[2] is
                // returned.
                ResourceText.InitializeResources();
                return new ReturnValue<byte>(ReturnCode.OK, ret.Data[2]);
            }
            stop(ReturnCode.Exception);
            // A failure carries Exception together with the value 0.
            return new ReturnValue<byte>(ReturnCode.Exception, 0);
        }

        /// <summary>
        /// Starts the pd system fact getconfig.
        /// </summary>
        /// <param name="rec">The rec.</param>
        /// <returns>System.Single.</returns>
        public float StartPdSystemFactGetconfig(byte rec)
        {
            receiver = rec;
            start();
            LnMessage msg = new LnMessage(((NetNode)node).NodeType, receiver, LN_GDA_GETCONFIG, new byte[] { SYSTEM_FACTOR });
            if (isMyMessage(msg))
            {
                send(msg);
            }
            LnMessage ret = null;
            for (byte i = 0; (ret == null) && (i < 5); i++)
            {
                ret = msgQueue.Dequeue(10000);
            }
            if ((ret != null) && (ret.Data[1] == 0x01))
            {
                stop(ReturnCode.OK);
                // Data[2] through Data[5] are passed in the same order to BitConverter.ToSingle,
                // which uses host byte order; on a little-endian host, bytes 00 00 80 3F give 1.0.
                byte[] tmpByte = new byte[4];
                tmpByte[0] = ret.Data[2];
                tmpByte[1] = ret.Data[3];
                tmpByte[2] = ret.Data[4];
                tmpByte[3] = ret.Data[5];
                return Convert.ToSingle(BitConverter.ToSingle(tmpByte, 0));
            }
            stop(ReturnCode.Exception);
            // Failure returns -1.
            return -1;
        }

        /// <summary>
        /// Starts the pd currency fact getconfig.
        /// </summary>
        /// <param name="rec">The rec.</param>
        /// <returns>System.Single.</returns>
        public float StartPdCurrencyFactGetconfig(byte rec)
        {
            receiver = rec;
            start();
            LnMessage msg = new LnMessage(((NetNode)node).NodeType, receiver, LN_GDA_GETCONFIG, new byte[] { CURRENCY_FACTOR });
            if (isMyMessage(msg))
            {
                send(msg);
            }
            LnMessage ret = null;
            for (byte i = 0; (ret == null) && (i < 5); i++)
            {
                ret = msgQueue.Dequeue(10000);
            }
            if ((ret != null) && (ret.Data[1] == 0x01))
            {
                stop(ReturnCode.OK);
                // Same 4-byte float layout as the system factor, read from Data[2] through
                // Data[5].
                byte[] tmpByte = new byte[4];
                tmpByte[0] = ret.Data[2];
                tmpByte[1] = ret.Data[3];
                tmpByte[2] = ret.Data[4];
                tmpByte[3] = ret.Data[5];
                return Convert.ToSingle(BitConverter.ToSingle(tmpByte, 0));
            }
            stop(ReturnCode.Exception);
            // Failure returns -1.
            return -1;
        }

        /// <summary>
        /// Starts the pd currency getconfig.
        /// </summary>
        /// <param name="rec">The rec.</param>
        /// <returns>System.String.</returns>
        public string StartPdCurrencyGetconfig(byte rec)
        {
            receiver = rec;
            byte[] tmpByte = new byte[3];
            start();
            LnMessage msg = new LnMessage(((NetNode)node).NodeType, receiver, LN_GDA_GETCONFIG, new byte[] { CURRENCY });
            if (isMyMessage(msg))
            {
                send(msg);
            }
            LnMessage ret = null;
            for (byte i = 0; (ret == null) && (i < 5); i++)
            {
                ret = msgQueue.Dequeue(10000);
            }
            if ((ret != null) && (ret.Data[1] == 0x01))
            {
                stop(ReturnCode.OK);
                // The three currency characters are stored last-first, so Data[4], Data[3] and
                // Data[2] are written into that order; e.g. Data[2..4] = 'R','U','E' reads as
                // "EUR".
                tmpByte[0] = ret.Data[4];
                tmpByte[1] = ret.Data[3];
                tmpByte[2] = ret.Data[2];
                return Encoding.ASCII.GetString(tmpByte, 0, 3);
            }
            stop(ReturnCode.Exception);
            // Failure returns the string "-1", not null.
            return "-1";
        }

        /// <summary>
        /// Starts the pd prefered value getconfig.
        /// </summary>
        /// <param name="rec">The rec.</param>
        /// <returns>System.Int32.</returns>
        public int StartPdPreferedValueGetconfig(byte rec)
        {
            receiver = rec;
            start();
            LnMessage msg = new LnMessage(((NetNode)node).NodeType, receiver, LN_GDA_GETCONFIG, new byte[] { PREFERED_VALUE });
            if (isMyMessage(msg))
            {
                send(msg);
            }
            LnMessage ret = null;
            for (byte i = 0; (ret == null) && (i < 5); i++)
            {
                ret = msgQueue.Dequeue(10000);
            }
            if ((ret != null) && (ret.Data[1] == 0x01))
            {
                stop(ReturnCode.OK);             
                // A single byte, so a successful value is 0 to 255 and the -1 below cannot clash
                // with it.
                return ret.Data[2];
            }
            stop(ReturnCode.Exception);
            return -1;
        }

        /// <summary>
        /// Starts the pd display values getconfig.
        /// </summary>
        /// <param name="rec">The rec.</param>
        /// <returns>ReturnValue&lt;System.Int32[]&gt;.</returns>
        public ReturnValue<int[]> StartPdDisplayValuesGetconfig(byte rec)
        {
            receiver = rec;
            // Eight slots preset to -1; the same array is returned on both paths, so on failure it
            // is all -1.
            int[] tmp = new int[] { -1, -1, -1, -1, -1, -1, -1, -1 };
            start();
            LnMessage msg = new LnMessage(((NetNode)node).NodeType, receiver, LN_GDA_GETCONFIG, new byte[] { DISPLAY_VALUES });
            if (isMyMessage(msg))
            {
                send(msg);
            }
            LnMessage ret = null;
            for (byte i = 0; (ret == null) && (i < 5); i++)
            {
                ret = msgQueue.Dequeue(10000);
            }
            if ((ret != null) && (ret.Data[1] == 0x01))
            {
                stop(ReturnCode.OK);
                // Data[2] through Data[9] are copied into slots 0 through 7.
                tmp[0] = ret.Data[2];
                tmp[1] = ret.Data[3];
                tmp[2] = ret.Data[4];
                tmp[3] = ret.Data[5];
                tmp[4] = ret.Data[6];
                tmp[5] = ret.Data[7];
                tmp[6] = ret.Data[8];
                tmp[7] = ret.Data[9];
                return new ReturnValue<int[]>(ReturnCode.OK, tmp);
            }
            stop(ReturnCode.Exception);
            return new ReturnValue<int[]>(ReturnCode.Exception, tmp);
        }

        /// <summary>
        /// Starts the pd text getconfig.
        /// </summary>
        /// <param name="rec">The rec.</param>
        /// <param name="command">The command.</param>
        /// <returns>System.String.</returns>
        public string StartPdTextGetconfig(byte rec, byte command)
        {
            receiver = rec;
            byte[] tmpByte = new byte[8];
            start();
            // The caller supplies the selector byte, so one method serves every text item.
            LnMessage msg = new LnMessage(((NetNode)node).NodeType, receiver, LN_GDA_GETCONFIG, new byte[] { command });
            if (isMyMessage(msg))
            {
                send(msg);
            }
            LnMessage ret = null;
            for (byte i = 0; (ret == null) && (i < 5); i++)
            {
                ret = msgQueue.Dequeue(10000);
            }
            if ((ret != null) && (ret.Data[1] == 0x01))
            {
                stop(ReturnCode.OK);
              
                // The eight text bytes are stored reversed: Data[9] becomes the first character
                // and Data[2] the last.
                tmpByte[0] = ret.Data[9];
                tmpByte[1] = ret.Data[8];
                tmpByte[2] = ret.Data[7];
                tmpByte[3] = ret.Data[6];
                tmpByte[4] = ret.Data[5];
                tmpByte[5] = ret.Data[4];
                tmpByte[6] = ret.Data[3];
                tmpByte[7] = ret.Data[2];
                // Decoded as ASCII with a fixed length of 8, so any padding bytes stay in the
                // string.
                return Encoding.ASCII.GetString(tmpByte, 0, 8);
            }
            stop(ReturnCode.Exception);
            // Failure returns an empty string.
            return "";
        }

        /// <summary>
        /// Starts the pd display intervall getconfig.
        /// </summary>
        /// <param name="rec">The rec.</param>
        /// <returns>System.Int32.</returns>
        public int StartPdDisplayIntervallGetconfig(byte rec)
        {
            receiver = rec;
            start();
            LnMessage msg = new LnMessage(((NetNode)node).NodeType, receiver, LN_GDA_GETCONFIG, new byte[] { DISPLAY_INTERVALL });
            if (isMyMessage(msg))
            {
                send(msg);
            }
            LnMessage ret = null;
            for (byte i = 0; (ret == null) && (i < 5); i++)
            {
                ret = msgQueue.Dequeue(10000);
            }
            if ((ret != null) && (ret.Data[1] == 0x01))
            {
                stop(ReturnCode.OK);                

                // The interval is the single byte Data[2] (0 to 255); -1 below marks failure.
                return ret.Data[2];                             
            }
            stop(ReturnCode.Exception);
            return -1;
        }
        /// <summary>
        /// Determines whether [is my message] [the specified MSG].
        /// </summary>
        /// <param name="msg">The MSG.</param>
        /// <returns><c>true</c> if [is my message] [the specified MSG]; otherwise, <c>false</c>.</returns>
        protected override bool isMyMessage(LnMessage msg)
        {
            // The receiver comparison uses the field, so matching follows whichever target the
            // last call stored.
            return (msg.Sender == ((NetNode)node).NodeType)
                && (msg.Receiver == receiver)                
                && (msg.MsgId == LN_GDA_GETCONFIG);
        }

        #endregion
    }

}
