/*
 * Fetches the last error record for a sub node type. It sends message id 98 to node type 3 and
 * then collects four reply messages. From their bytes it rebuilds an index, a timestamp, a timer,
 * an error code and nine 16-bit measurements. Multi-byte values are big-endian, and several of
 * them straddle two messages.
 */
using System;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Plugin.Classes;

namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    public class StrctrlGetLastErrorTransfer : LnTransfer
    {
        private const byte LN_STRCTRL_LAST_ERROR = 98;
        /// <summary>
        /// Destination NodeTpye: 3
        /// </summary>
        private const byte receiver = 3;

        /// <summary>
        /// Initializes a new instance of the StrctrlGetLastErrorTransfer class.
        /// </summary>
        /// <param name="node"></param>
        public StrctrlGetLastErrorTransfer(LnNode node) : base(node) { }

        #region Interface Methods
        /// <summary>
        /// gets strctrl last error for a given subNT
        /// </summary>
        public StrctrlLastError StartStrctrlGetLastError(byte subNT)
        {
            start();
            LnMessage tx = new LnMessage(node.NodeType, receiver, LN_STRCTRL_LAST_ERROR, new byte[] { (byte)subNT });
            if (isMyMessage(tx))
            { send(tx); }

            // The first reply carries the index, the date fields, the error code and the high byte
            // of u1.
            LnMessage rxAck = null;
            for (byte i = 0; rxAck == null && i < 5; i++)
            {
                rxAck = msgQueue.Dequeue(10 * 1000);
            }

            if(rxAck != null)
            {
                LnMessage rx1 = null;
                LnMessage rx2 = null;
                LnMessage rxTime = null;

                // Each round dequeues three messages, and the loop stops once rx1 is non-null; rx2
                // and rxTime come from that same round.
                for (byte i = 0; rx1 == null && i < 5; i++)
                {
                    rx1 = msgQueue.Dequeue(10 * 1000);
                    rx2 = msgQueue.Dequeue(10 * 1000);
                    rxTime = msgQueue.Dequeue(10 * 1000);
                }

                if (rx1 != null && rx2 != null && rxTime != null)
                {
                    stop(ReturnCode.RC_OK);

                    Byte index = rxAck.Data[0];
                    // The year is 2000 plus Data[4], followed by month Data[3], day Data[2], hour
                    // Data[5], minute Data[6] and seconds 0. Invalid values make the DateTime
                    // constructor throw after stop has already run.
                    DateTime lastErrorTime = new DateTime( Convert.ToInt32( 2000+rxAck.Data[4]), Convert.ToInt32(rxAck.Data[3]), Convert.ToInt32(rxAck.Data[2]), Convert.ToInt32(rxAck.Data[5]), Convert.ToInt32(rxAck.Data[6]), 0);

                    // Data[3] to Data[6] of the last message form a big-endian 32-bit timer,
                    // reversed for BitConverter on a little-endian host.
                    Byte[] tempTimer = new byte[] { rxTime.Data[6], rxTime.Data[5], rxTime.Data[4], rxTime.Data[3] };
                    double timer = BitConverter.ToInt32(tempTimer, 0);

                    double errorCode = rxAck.Data[7]*256+rxAck.Data[8];
                    // Each pair is given as {low, high}. The high byte is the last data byte of
                    // one message and the low byte opens the next; for example, u1 takes
                    // rxAck.Data[9] as high and rx1.Data[2] as low.
                    double u1 = BitConverter.ToInt16(new byte[] { rx1.Data[2], rxAck.Data[9] }, 0);
                    double u2 = BitConverter.ToInt16(new byte[] { rx1.Data[4], rx1.Data[3] }, 0);
                    double u3 = BitConverter.ToInt16(new byte[] { rx1.Data[6], rx1.Data[5] }, 0);
                    double gride = BitConverter.ToInt16(new byte[] { rx1.Data[8], rx1.Data[7] }, 0);
                    double i1 = BitConverter.ToInt16(new byte[] { rx2.Data[2], rx1.Data[9] }, 0);
                    double i2 = BitConverter.ToInt16(new byte[] { rx2.Data[4], rx2.Data[3] }, 0);
                    double i3 = BitConverter.ToInt16(new byte[] { rx2.Data[6], rx2.Data[5] }, 0);
                    double pin = BitConverter.ToInt16(new byte[] { rx2.Data[8], rx2.Data[7] }, 0);
                    double pac = BitConverter.ToInt16(new byte[] { rxTime.Data[2], rx2.Data[9] }, 0);
                    return new StrctrlLastError(index, lastErrorTime, timer, errorCode, u1, u2, u3, gride, i1, i2, i3, pin, pac);
                }
                else
                {
                    // If a follow-up message is missing, the transfer still closes with RC_OK, but
                    // no record is returned.
                    stop(ReturnCode.RC_OK);
                    return null;
                }
            }
            else
            {
                // error
                stop(ReturnCode.RC_Error);
                return null;
            }
        }
        #endregion

        protected override bool isMyMessage(LnMessage msg)
        {
            return msg.Sender == node.NodeType
                && msg.Receiver == receiver
                && msg.MsgId == LN_STRCTRL_LAST_ERROR;
        }
    }
}
