/*
 * Reads the settings of one sensor card channel. It sends message id 56 with the channel number to
 * a receiver the caller chooses, waits for the reply and decodes it into a SensorcardChannel. The
 * result holds channel, status and unit, plus a calibrating factor and metering range for higher
 * channels. It returns null if no reply arrives; if the unit lookup fails, it returns a partly
 * filled object.
 */
using System;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Plugin.Classes;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    public class ScGetSensorTransfer : LnTransfer
    {
        /// <summary>
        /// 9. Get sensor
        /// </summary>
        private const byte LN_GET_SENSOR = 56;
            
        /// <summary>
        /// Destination NodeType or NodeId: default also 3
        /// </summary>
        private byte receiver;

        /// <summary>
        /// Initializes a new instance of the ScGetSensorTransfer class.
        /// </summary>
        public ScGetSensorTransfer(LnNode node) : base(node) { }

        #region Interface Methods
        /// <summary>
        /// Start getting scSensor
        /// </summary>
        public SensorcardChannel StartScGetSensor(byte rec, byte channel)
        {
            // The receiver is stored before start and isMyMessage, since isMyMessage compares
            // against this field.
            receiver = rec;

            SensorcardChannel scSensor = new SensorcardChannel();

            start();
            LnMessage tx = new LnMessage(node.NodeType, receiver, LN_GET_SENSOR, new byte[] { channel });
            if (isMyMessage(tx))
            { send(tx); }

            LnMessage rx = null;
            for (byte i = 0; rx == null && i < 5; i++)
            {
                rx = msgQueue.Dequeue(10 * 1000);
            }

            if (rx != null)
            {
                Resource.ResourceText.InitializeResources();

                // The transfer is closed as successful before decoding, so a later lookup failure
                // does not change the return code.
                stop(ReturnCode.RC_OK);

                scSensor.MeasunringChannel = rx.Data[0];

                // Channels 0 to 5 map to ChannelID 340 to 345; any other number gets -1.
                switch (scSensor.MeasunringChannel)
                {
                    case 0:
                        scSensor.ChannelID = Convert.ToInt32(340);
                        break;
                    case 1:
                        scSensor.ChannelID = Convert.ToInt32(341);
                        break;
                    case 2:
                        scSensor.ChannelID = Convert.ToInt32(342);
                        break;
                    case 3:
                        scSensor.ChannelID = Convert.ToInt32(343);
                        break;
                    case 4:
                        scSensor.ChannelID = Convert.ToInt32(344);
                        break;
                    case 5:
                        scSensor.ChannelID = Convert.ToInt32(345);
                        break;
                    default:
                        scSensor.ChannelID = Convert.ToInt32(-1);
                        break;
                }


                scSensor.Status = rx.Data[1];
                string factorID;
                // The factor byte has bit 7, or else bit 6, removed before conversion. For
                // example, 0x83 (131) becomes 3 and 0x45 (69) becomes 5; values 1 to 63 pass
                // unchanged, and 0 is read as factor "4".
                if (rx.Data[3] > 127)
                {
                    factorID = GeneralMethods.DecimalToBase(rx.Data[3] - 128);
                }
                else if ((rx.Data[3] <= 127) && rx.Data[3] > 63)
                {
                    factorID = GeneralMethods.DecimalToBase(rx.Data[3] - 64);
                }
                else if (rx.Data[3] != 0)
                {
                    factorID = GeneralMethods.DecimalToBase(rx.Data[3]);
                }
                else
                {
                    factorID = "4";
                }

                try
                {
                    Resource.ResourceXML.InitializeResources();
                    DataUnitFactory dataUnitFactory = DataUnitFactory.Instance(
                    Resource.ResourceXML.GetXML("Torvavel.Solar.DatCom.Resource.XML.DataUnits.xml"));
                    // The unit id comes from Data[2]. If the lookup throws, the object is returned
                    // with only channel, ChannelID and status set.
                    scSensor.Unit = dataUnitFactory.getDataUnit(GeneralMethods.DecimalToBase(rx.Data[2]), factorID);
                }
                catch (Exception)
                {
                    return scSensor;
                }
                
                if (scSensor.MeasunringChannel > 1)
                {
                    // Data[4] to Data[7] hold the float with the most significant byte first. The
                    // bytes are reversed so that BitConverter reads the float correctly on a
                    // little-endian host.
                    Byte[] tempCalibratingFactor = new byte[] { rx.Data[7], rx.Data[6], rx.Data[5], rx.Data[4] };
                    scSensor.CalibratingFactor = BitConverter.ToSingle(tempCalibratingFactor, 0);
                    // Channels 3 and 4 carry no metering range; channel 2 and channels above 4
                    // read it from Data[8].
                    if ((scSensor.MeasunringChannel != 3) && scSensor.MeasunringChannel != 4)
                    {
                        scSensor.MeteringRange = rx.Data[8];
                    }
                }
                return scSensor;
            }
            
            // error
            stop(ReturnCode.RC_Error);
            return null;
        }
        #endregion
                
        protected override bool isMyMessage(LnMessage msg)
        {
            return msg.Sender == node.NodeType
                && msg.Receiver == receiver
                && msg.MsgId == LN_GET_SENSOR;
        }
    }
}
