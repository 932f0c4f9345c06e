/*
 * Writes one sensor card channel's settings to a receiver the caller chooses, using message id 55,
 * and reports whether the device accepted them. getBytes lays out the payload in the same byte
 * order that ScGetSensorTransfer reads from its reply. StartScSetSensor sends the payload, waits
 * for a reply and checks one status byte after the payload.
 */
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Plugin.Classes;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    public class ScSetSensorTransfer : LnTransfer
    {
        /// <summary>
        /// 9. Set sensor
        /// </summary>
        private const byte LN_SET_SENSOR = 55;
            
        /// <summary>
        /// Destination NodeType or NodeId: default also 3
        /// </summary>
        private byte receiver;

        /// <summary>
        /// Initializes a new instance of the ScSetSensorTransfer class.
        /// </summary>
        public ScSetSensorTransfer(LnNode node) : base(node) { }


        /// <summary>
        /// Convert data structure to LN bytearray.
        /// </summary>
        /// <param name="channel">sensor card channel</param>
        /// <returns>byte array to send</returns>
        private static byte[] getBytes(SensorcardChannel channel)
        {
            // Payload length depends on the channel. Channels 0 and 1 send four bytes (channel,
            // status, unit id, factor id); 3 and 4 add four calibration bytes for eight; every
            // other channel also adds the metering range for nine.
            if ((channel.MeasunringChannel == 0) || (channel.MeasunringChannel == 1))
            {
                byte[] startBytes = new byte[4];
                startBytes[0] = System.Convert.ToByte(channel.MeasunringChannel);
                startBytes[1] = System.Convert.ToByte(channel.Status);
                // Unit and factor ids pass through BaseToDecimal and Convert.ToByte, which throws
                // OverflowException for results outside 0 to 255.
                startBytes[2] = System.Convert.ToByte(GeneralMethods.BaseToDecimal(channel.Unit.unitID));
                startBytes[3] = System.Convert.ToByte(GeneralMethods.BaseToDecimal(channel.Unit.factorID));
                return startBytes;
            }
            else if((channel.MeasunringChannel == 3) || (channel.MeasunringChannel==4))
            {
                byte[] calibBytes = System.BitConverter.GetBytes(channel.CalibratingFactor);
                byte[] startBytes = new byte[8];
                startBytes[0] = System.Convert.ToByte(channel.MeasunringChannel);
                startBytes[1] = System.Convert.ToByte(channel.Status);
                startBytes[2] = System.Convert.ToByte(GeneralMethods.BaseToDecimal(channel.Unit.unitID));
                startBytes[3] = System.Convert.ToByte(GeneralMethods.BaseToDecimal(channel.Unit.factorID));
                // The float's bytes are reversed from BitConverter order, so on a little-endian
                // host the most significant byte goes first, matching the layout the get transfer
                // decodes.
                startBytes[4] = calibBytes[3];
                startBytes[5] = calibBytes[2];
                startBytes[6] = calibBytes[1];
                startBytes[7] = calibBytes[0];
                return startBytes;
            }
            else
            {
                byte[] calibBytes = System.BitConverter.GetBytes(channel.CalibratingFactor);
                byte[] startBytes = new byte[9];
                startBytes[0] = System.Convert.ToByte(channel.MeasunringChannel);
                startBytes[1] = System.Convert.ToByte(channel.Status);
                startBytes[2] = System.Convert.ToByte(GeneralMethods.BaseToDecimal(channel.Unit.unitID));
                startBytes[3] = System.Convert.ToByte(GeneralMethods.BaseToDecimal(channel.Unit.factorID));
                startBytes[4] = calibBytes[3];
                startBytes[5] = calibBytes[2];
                startBytes[6] = calibBytes[1];
                startBytes[7] = calibBytes[0];
                startBytes[8] = System.Convert.ToByte(channel.MeteringRange);
                return startBytes;
            }
        }

        /// <summary>
        /// Start setting scSensor
        /// </summary>
        public bool StartScSetSensor(byte rec, SensorcardChannel channel)
        {
            // The receiver is set first because isMyMessage compares against it.
            receiver = rec;

            // The payload is built before start, so a conversion exception leaves the transfer
            // unstarted.
            byte[] sendData = getBytes(channel);
            start();
            LnMessage tx = new LnMessage(node.NodeType, receiver, LN_SET_SENSOR, sendData);
            if (isMyMessage(tx))
            { send(tx); }

            LnMessage rx = null;
            for (byte i = 0; rx == null && i < 5; i++)
            {
                rx = msgQueue.Dequeue(10 * 1000);
            }

            if (rx != null)
            {
                // Success needs the byte whose index equals the payload length to be 0x06. For
                // channel 0 the payload is four bytes, so Data[4] is checked. Any other value, or
                // no reply, returns false with RC_Error.
                if (rx.Data[sendData.Length] == 0x06)
                {
                    stop(ReturnCode.RC_OK);
                    return true;
                }
            }
            
            // error
            stop(ReturnCode.RC_Error);
            return false;
        }
                        
        protected override bool isMyMessage(LnMessage msg)
        {
            return msg.Sender == node.NodeType
                && msg.Receiver == receiver
                && msg.MsgId == LN_SET_SENSOR;
        }
    }
}
