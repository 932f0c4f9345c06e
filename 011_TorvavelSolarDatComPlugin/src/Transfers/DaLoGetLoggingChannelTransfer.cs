using Torvavel.LocalNetV3.Shared;

namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    /// <summary>
    /// DaLoGetLoggingChannelTransfer description
    /// </summary>
    public class DaLoGetLoggingChannelTransfer : LnTransfer
    {
        #region constants
        /// <summary>
        /// protocol LN_GET_LOGGING_CHANNEL, defined in protocol-document sys_appl_LNconfig.doc
        /// </summary>
        private const byte LN_GET_LOGGING_CHANNEL = 0x30;
        /// <summary>
        /// IG-Node-Type
        /// </summary>
        private const byte receiver = 0x01;
        /// <summary>
        /// Bit 7 from Answer = 1 -> Sensor Valid;
        /// </summary>
        private const byte Bit7 = 0x80;
        #endregion

        #region "constructor and destructor"
        /// <summary>
        /// Initializes a new instance of the <see cref="DaLoGetLoggingChannelTransfer"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public DaLoGetLoggingChannelTransfer(LnNode node)
            : base(node)
        {
        }
        #endregion
        #region "public methods "
        /// <summary>
        /// starts Transfer
        /// </summary>
        /// <param name="FirstNodeType">NodeType</param>
        public int StartDaLoGetLoggingChannel(byte FirstNodeType)
        {
            // Started before sending so that the answer can be queued for the Dequeue loop below.
            start();
            LnMessage msg = new LnMessage(node.NodeType, receiver, LN_GET_LOGGING_CHANNEL, new byte[] { FirstNodeType });
            if (isMyMessage(msg))
            {
                send(msg);
            }
            LnMessage tmpLnMess = null;
            // Up to five waits of 10 seconds each before giving up.
            for (int i = 0; tmpLnMess == null && i < 5; i++)
            {
                tmpLnMess = msgQueue.Dequeue(10000);
            }
            if (tmpLnMess != null)
            {
                stop(ReturnCode.RETURN_OK);
                // Bit 7 of the second data byte is a flag, not part of the channel number. It is
                // stripped so that, for example, 0x83 returns 3.
                if ((tmpLnMess.Data[1] & Bit7) == Bit7)
                {
                    return tmpLnMess.Data[1] - Bit7;
                }
                else
                {
                    return tmpLnMess.Data[1];
                }
            }
            else
            {
                // Returns 0 when there is no answer, so callers cannot tell this apart from a real
                // channel 0.
                stop(ReturnCode.RETURN_NO_ANSWER);
                return 0;
            }
        }
        #endregion
        #region "private methods "
        /// <summary>
        /// By the user activated transfer: checks whether msg-parameter is a answer to send message.
        /// </summary>
        /// <param name="msg">the message</param>
        /// <returns>true, if msg matches the transfermessage</returns>
        protected override bool isMyMessage(LnMessage msg)
        {
            return (msg.Sender == node.NodeType) && (msg.Receiver == receiver) && (msg.MsgId == LN_GET_LOGGING_CHANNEL);
        }
        #endregion
    }
}
