/*
 * Requests current sums from the unit at receiver 3 for a given sub address and sum type, and
 * decodes the reply into up to five signed 32-bit values. StartStrctrlGetCurrentsum brackets the
 * exchange with start() and stop(), sends one request with message id 0x5e, then takes three reply
 * messages in turn from the inherited msgQueue. isMyMessage gates the outgoing request on sender,
 * receiver and message id.
 */
using Torvavel.LocalNetV3.Shared;
using System;
using log4net;
using System.Collections;

namespace Torvavel.Solar.DatCom.Plugin
{
    /// <summary>
    /// Class StrctrlGetCurrentcumTransfer
    /// </summary>
    public class StrctrlGetCurrentcumTransfer : LnTransfer
    {
        #region LN_STRCTRL Definition
        /// <summary>
        /// LN_STRCTRL_GET_CURRENTSUM
        /// </summary>
        private const byte LN_STRCTRL_GET_CURRENTSUM = 0x5e;
        /// <summary>
        /// receiver
        /// </summary>
        private const byte receiver = 3;                
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="StrctrlGetCurrentcumTransfer"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public StrctrlGetCurrentcumTransfer(LnNode node)
            : base(node)
        {
        }

        /// <summary>
        /// Starts the strctrl get currentsum.
        /// </summary>
        /// <param name="subNT">The sub nt.</param>
        /// <param name="sumType">Type of the sum.</param>
        /// <returns>System.Int32[].</returns>
        public int[] StartStrctrlGetCurrentsum(byte subNT, byte sumType)
        {
            // Five result slots preset to -1; any slot the decoded reply does not fill keeps -1.
            int[] tmp = new int[] { -1, -1, -1, -1, -1 };
            start();

            // Payload is subNT, a zero byte, then sumType; the sender is this node's own NodeType,
            // matching what isMyMessage compares.
            LnMessage msg = new LnMessage(((NetNode)node).NodeType, receiver, LN_STRCTRL_GET_CURRENTSUM, new byte[]{subNT, 0x00, sumType});
            if (isMyMessage(msg))
            {
                send(msg);
            }
            LnMessage ret = null;
            // At most five Dequeue(10000) calls; the loop stops at the first non-null message.
            for (byte i = 0; (ret == null) && (i < 5); i++)
            {
                ret = msgQueue.Dequeue(10000);
            }
            if (ret != null)
            {
                // The reply spans three messages taken in order from the same queue, and each
                // later wait starts only after the earlier message arrived.
                LnMessage ret2 = null;
                for (byte i = 0; (ret2 == null) && (i < 5); i++)
                {
                    ret2 = msgQueue.Dequeue(10000);
                }
                if (ret2 != null)
                {
                    LnMessage ret3 = null;
                    for (byte i = 0; (ret3 == null) && (i < 5); i++)
                    {
                        ret3 = msgQueue.Dequeue(10000);
                    }
                    if (ret3 != null)
                    {
                        ArrayList dataList = new ArrayList();					
                        // Header bytes are skipped (three in the first message, two in the others)
                        // and the rest are joined into one byte stream.
                        for (int i = 0x03; i < ret.Data.Count; i++)
					    {
						    dataList.Add(ret.Data[i]);						
					    }
                        for (int i = 0x02; i < ret2.Data.Count; i++)
                        {
                            dataList.Add(ret2.Data[i]);             
                        }                        
                        for (int i = 0x02; i < ret3.Data.Count; i++)
                        {
                            dataList.Add(ret3.Data[i]);
                        }

                        byte iii = (0x00);
                        for (int ii = 0; ii < dataList.Count; ii += 4)
                        {
                            // Each 4-byte group is reversed before BitConverter.ToInt32, so on a
                            // little-endian host it is read most significant byte first; e.g. 00
                            // 00 01 02 becomes {02,01,00,00}, giving 258.
                            tmp[iii] = BitConverter.ToInt32(new byte[] { (byte)dataList[ii + 3], (byte)dataList[ii + 2], (byte)dataList[ii + 1], (byte)dataList[ii] }, 0);
                            iii = (byte)(iii + 0x01);
                        }                       
                       
                    }

                }
                // OK is reported once the first message arrived; if the second or third is
                // missing, tmp is returned with every slot still -1.
                stop(ReturnCode.OK);
                return tmp;
            }
            // No first reply after all tries, so the status is Exception and every slot stays -1.
            stop(ReturnCode.Exception);
            return tmp;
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
                && (msg.MsgId == LN_STRCTRL_GET_CURRENTSUM);
        }

        #endregion
    }

}
