using System;
using Torvavel.LocalNetV3.Shared;

namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    /// <summary>
    /// DaLoGetIdTransfer description
    /// </summary>
    public class DaLoGetIdTransfer : LnTransfer
    {
        #region constants
        /// <summary>
        /// protocol LN_GET_ID, defined in protocol-document sys_appl_LNconfig.doc
        /// </summary>
        private const byte LN_GET_ID = 0x35;
        /// <summary>
        /// IG-Node-Type
        /// </summary>
        private const byte receiver = 0x01;
        #endregion

        #region "constructor and destructor"
        /// <summary>
        /// Initializes a new instance of the <see cref="DaLoGetIdTransfer"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public DaLoGetIdTransfer(LnNode node)
            : base(node)
        {
        }
        #endregion
        #region "public methods "
        /// <summary>
        /// starts Transfer
        /// </summary>
        public string StartDaLoGetId()
        {
            start();
            // The request carries no data bytes.
            LnMessage msg = new LnMessage(node.NodeType, receiver, LN_GET_ID, new byte[0]);
            if (isMyMessage(msg))
            {
                send(msg);
            }
            LnMessage tmpLnMess = null;
            for (int i = 0; tmpLnMess == null && i < 5; i++)
            {
                tmpLnMess = msgQueue.Dequeue(10000);
            }
            if (tmpLnMess != null)
            {
                stop(ReturnCode.RETURN_OK);
                // Three answer bytes are copied into the low positions of a 4-byte buffer. The top
                // byte stays 0, so ToInt32 reads a 24-bit value in the machine's byte order, which
                // is little-endian on .NET Framework on x86.
                byte[] tempByteArr = new byte[4];
                tempByteArr[0] = tmpLnMess.Data[1];
                tempByteArr[1] = tmpLnMess.Data[2];
                tempByteArr[2] = tmpLnMess.Data[3];

                int opt = BitConverter.ToInt32(tempByteArr, 0);
                // The result is the first byte, a dot, and then the 24-bit number. For example,
                // data {2, 0x10, 0x27, 0x00} gives "2.10000".
                return String.Format("{0}.{1}", tmpLnMess.Data[0], opt);


            }
            else
            {
                stop(ReturnCode.RETURN_NO_ANSWER);
                // This fixed string stands for "no answer", not for a real ID.
                return ("0.0");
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
            return (msg.Sender == node.NodeType) && (msg.Receiver == receiver) && (msg.MsgId == LN_GET_ID);
        }
        #endregion
    }
}
