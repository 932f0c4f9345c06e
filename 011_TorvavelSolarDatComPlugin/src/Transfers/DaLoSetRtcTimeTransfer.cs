using System;
using Torvavel.LocalNetV3.Shared;

namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    public class DaloSetRtcTimeTransfer : LnTransfer
    {
        /// <summary>
        /// 9. Set RTC time
        /// </summary>
        private const byte LN_SET_RTC_TIME = 50;
        /// <summary>
        /// Destination NodeTpye: 1
        /// </summary>
        private const byte receiver = 1;

        /// <summary>
        /// The device sends a two-digit year offset from this base.
        /// </summary>
        private const int year2000 = 2000;

        /// <summary>
        /// Initializes a new instance of the DaloSetRtcTimeTransfer class.
        /// </summary>
        /// <param name="node"></param>
        public DaloSetRtcTimeTransfer(LnNode node) : base(node) { }

        /// <summary>
        /// Set the dalo RTC time and return the time reported back
        /// </summary>
        public DateTime StartDaLoGetRtcTime(byte sec, byte min, byte hour, byte day, byte month, byte year)
        {
            start();
            // Payload order is sec, min, hour, day, month, year, and the reply is read back in the
            // same order.
            LnMessage tx = new LnMessage(node.NodeType, receiver, LN_SET_RTC_TIME, new byte[] { sec, min, hour, day, month, year });
            if (isMyMessage(tx))
            { send(tx); }

            LnMessage rx = null;
            for (byte i = 0; rx == null && i < 5; i++)
            {
                rx = msgQueue.Dequeue(10 * 1000);
            }

            if ((rx != null) && (rx.Data.Count >= 6))
            {
                try
                {
                    // Reply bytes are sec, min, hour, day, month, two-digit year. Out-of-range values
                    // make DateTime throw.
                    DateTime time = new DateTime( ( rx.Data[5] + year2000 ), ( int ) rx.Data [ 4], ( int ) rx.Data[ 3],( int) rx.Data[ 2], ( int ) rx.Data [ 1], ( int ) rx.Data [ 0]);
                    stop(ReturnCode.RC_OK);
                    return time;
                }
                catch (ArgumentOutOfRangeException)
                {
                }
            }
            // error
            stop( ReturnCode.RC_Error );
            // On timeout or an invalid reply DateTime.MinValue is returned in place of a device time.
            return new DateTime();
        }
          
        protected override bool isMyMessage(LnMessage msg)
        {
            return msg.Sender == node.NodeType
                && msg.Receiver == receiver
                && msg.MsgId == LN_SET_RTC_TIME;
        }
    }
}
