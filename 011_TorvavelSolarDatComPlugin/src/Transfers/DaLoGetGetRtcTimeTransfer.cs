using Torvavel.LocalNetV3.Shared;
using System;
using log4net;
using Torvavel.Solar.DatCom.Plugin.Classes;
using Torvavel.Solar.DatCom.Utils;

namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    /// <summary>
    /// Class DaLoGetGetRtcTimeTransfer
    /// </summary>
    public class DaLoGetGetRtcTimeTransfer : LnTransfer
    {
        #region LN_GET Definition
        /// <summary>
        /// LN_GET_RTC_TIME
        /// </summary>
        private const byte LN_GET_RTC_TIME = 0x33;
        /// <summary>
        /// receiver
        /// </summary>
        private const byte receiver = 1;
        /// <summary>
        /// year2000
        /// </summary>
        private const int year2000 = 2000;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="DaLoGetGetRtcTimeTransfer"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public DaLoGetGetRtcTimeTransfer(LnNode node)
            : base(node)
        {

        }

        /// <summary>
        /// Starts the da lo get rtc time.
        /// </summary>
        /// <returns>ReturnValue&lt;DateTime&gt;.</returns>
        public ReturnValue<DateTime> StartDaLoGetRtcTime()
        {
            start();
            // The clock request has no payload; the receiver is fixed at 1.
            LnMessage msg = new LnMessage(((NetNode)node).NodeType, receiver, LN_GET_RTC_TIME, new byte[0]);
            if (isMyMessage(msg))
            {
                send(msg);
            }
            LnMessage ret = null;
            for (byte i = 0; (ret == null) && (i < 5); i++)
            {
                ret = msgQueue.Dequeue(10000);
            }
            // Unlike the config reads, there is no status byte check; any answer holding a
            // valid date is taken.
            if ((ret != null) && (ret.Data.Count >= 6))
            {
                try
                {
                    // Bytes run from seconds at Data[0] to a two-digit year at Data[5], so a year byte
                    // of 24 gives 2024; out-of-range bytes make the DateTime constructor throw.
                    DateTime time = new DateTime(ret.Data[5] + year2000, ret.Data[4], ret.Data[3], ret.Data[2], ret.Data[1], ret.Data[0]);
                    stop(ReturnCode.OK);
                    return new ReturnValue<DateTime>(ReturnCode.OK, time);
                }
                catch (ArgumentOutOfRangeException)
                {
                }
            }
            stop(ReturnCode.Exception);
            return new ReturnValue<DateTime>(ReturnCode.Exception, new DateTime());
        }

        /// <summary>
        /// Determines whether [is my message] [the specified MSG].
        /// </summary>
        /// <param name="msg">The MSG.</param>
        /// <returns><c>true</c> if [is my message] [the specified MSG]; otherwise, <c>false</c>.</returns>
        protected override bool isMyMessage(LnMessage msg)
        {
            return (msg.Sender == ((NetNode)node).NodeType)
                && (msg.Receiver == receiver)                
                && (msg.MsgId == LN_GET_RTC_TIME);
        }
        #endregion
    }

}
