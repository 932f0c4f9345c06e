using System;
using Torvavel.LocalNetV3.Shared;
using log4net;

namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    /// <summary>
    /// Class StrctrlGetConfigTransfer
    /// </summary>
    public class StrctrlGetConfigTransfer : LnTransfer
    {
        #region LN_STRCTRL Definition
        /// <summary>
        /// LN_STRCTRL_GET_CONFIG
        /// </summary>
        private const byte LN_STRCTRL_GET_CONFIG = 0x5b;
        /// <summary>
        /// NO_OF_LINES
        /// </summary>
        private const byte NO_OF_LINES = 0x10;
        /// <summary>
        /// LIMIT
        /// </summary>
        private const byte LIMIT = 0x11;
        /// <summary>
        /// MAX_DEVIATION
        /// </summary>
        private const byte MAX_DEVIATION = 0x12;
        /// <summary>
        /// ULTRASONIC_SIGNAL
        /// </summary>
        private const byte ULTRASONIC_SIGNAL = 0x13;
        /// <summary>
        /// receiver
        /// </summary>
        private const byte receiver = 3;                
        /// <summary>
        /// The first data in answer
        /// </summary>
        private const byte FirstDataInAnswer = 2;
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="StrctrlGetConfigTransfer"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public StrctrlGetConfigTransfer(LnNode node)
            : base(node)
        {
        }

        /// <summary>
        /// Starts the strctrl lines getconfig.
        /// </summary>
        /// <param name="subNT">The sub nt.</param>
        /// <returns>System.Int32[].</returns>
        public int[] StartStrctrlLinesGetconfig(byte subNT)
        {
            // Five line values, each -1 unless an answer arrives.
            int[] tmp = new int[] { -1, -1, -1, -1, -1 };
           
            start();
            LnMessage msg = new LnMessage(((NetNode)node).NodeType, receiver, LN_STRCTRL_GET_CONFIG, new byte[]{subNT, NO_OF_LINES});
            if (isMyMessage(msg))
            {
                send(msg);
            }
            LnMessage ret = null;
            for (byte i = 0; (ret == null) && (i < 5); i++)
            {
                ret = msgQueue.Dequeue(10000);
            }
            // These string-monitor answers have no status byte check; any answer that arrives is
            // used.
            if (ret != null)
            {
                stop(ReturnCode.OK);
                for (int i = 0; i < tmp.Length; i++)
                {
					// The line values start at FirstDataInAnswer, so the answer must carry at
					// least seven data bytes.
					tmp[i] = ret.Data[FirstDataInAnswer+i];
                }
                return tmp;
            }
            stop(ReturnCode.Exception);
            return tmp;
        }

        /// <summary>
        /// Starts the strctrl max deviation getconfig.
        /// </summary>
        /// <param name="subNT">The sub nt.</param>
        /// <returns>System.Int32.</returns>
        public int StartStrctrlMaxDeviationGetconfig(byte subNT)
        {
            start();
            LnMessage msg = new LnMessage(((NetNode)node).NodeType, receiver, LN_STRCTRL_GET_CONFIG, new byte[] { subNT, MAX_DEVIATION });
            if (isMyMessage(msg))
            {
                send(msg);
            }
            LnMessage ret = null;
            for (byte i = 0; (ret == null) && (i < 5); i++)
            {
                ret = msgQueue.Dequeue(10000);
            }
            if (ret != null)
            {
                stop(ReturnCode.OK);               
                return ret.Data[2];
            }
            stop(ReturnCode.Exception);
            return -1;
        }

        /// <summary>
        /// Starts the strctrl limit getconfig.
        /// </summary>
        /// <param name="subNT">The sub nt.</param>
        /// <returns>System.Double.</returns>
        public double StartStrctrlLimitGetconfig(byte subNT)
        {
            start();
            LnMessage msg = new LnMessage(((NetNode)node).NodeType, receiver, LN_STRCTRL_GET_CONFIG, new byte[] { subNT, LIMIT });
            if (isMyMessage(msg))
            {
                send(msg);
            }
            LnMessage ret = null;
            for (byte i = 0; (ret == null) && (i < 5); i++)
            {
                ret = msgQueue.Dequeue(10000);
            }
            if (ret != null)
            {
                stop(ReturnCode.OK);
                // The limit is a big-endian 16-bit value in hundredths, for example 0x04 0xB0
                // gives 1200, which is 12.00.
                int tmp = (ret.Data[2] * 256) + ret.Data[3];
                return Convert.ToDouble((int)(tmp)) / 100;
            }
            stop(ReturnCode.Exception);
            return -1;
        }

        /// <summary>
        /// Starts the strctrl ultrasonic getconfig.
        /// </summary>
        /// <param name="subNT">The sub nt.</param>
        /// <returns>System.Boolean.</returns>
        public bool StartStrctrlUltrasonicGetconfig(byte subNT)
        {
            start();
            LnMessage msg = new LnMessage(((NetNode)node).NodeType, receiver, LN_STRCTRL_GET_CONFIG, new byte[] { subNT, ULTRASONIC_SIGNAL });
            if (isMyMessage(msg))
            {
                send(msg);
            }
            LnMessage ret = null;
            for (byte i = 0; (ret == null) && (i < 5); i++)
            {
                ret = msgQueue.Dequeue(10000);
            }
            if (ret != null)
            {
                stop(ReturnCode.OK);                
                // Only 0x01 means on; any other byte, and a timeout, both give false.
                return ret.Data[2] == 0x01;
            }
            stop(ReturnCode.Exception);
            return false;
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
                && (msg.MsgId == LN_STRCTRL_GET_CONFIG);
        }

        #endregion
    }

}
