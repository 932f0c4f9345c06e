using System.Collections.Generic;
using Torvavel.LocalNetV3.Shared;

namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    /// <summary>
    /// DaLoMasterPasswordTransfer description
    /// </summary>
    public class DaLoMasterPasswordTransfer : LnTransfer
    {
        #region constants
        /// <summary>
        /// protocol LN_MASTER_PASSWORD, defined in protocol-document sys_appl_LNconfig.doc
        /// </summary>
        private const byte LN_MASTER_PASSWORD = 0x38;
        /// <summary>
        /// IG Protocol-Header.
        /// </summary>
        private const byte receiver = 0x01;
        #endregion

        #region "constructor and destructor"
        /// <summary>
        /// Initializes a new instance of the <see cref="DaLoMasterPasswordTransfer"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public DaLoMasterPasswordTransfer(LnNode node)
            : base(node)
        {
        }
        #endregion
        #region "private methods "

        /// <summary>
        /// calculates the number of messages to send on the basis of the password length
        /// </summary>
        /// <param name="password">the password to use</param>
        /// <returns>the number of messages to send</returns>
        private static int CalculateNoOfMessages(string password)
        {
            // One message holds up to 9 characters after its sequence byte. So 1–9 characters give
            // 1 message, 10–18 give 2, and 19 or more give 3. This must match how the loop below
            // splits the password.
            int len = password.Length;
            if (len < 10)
            {
                return 1;
            }
            else if (len >= 10 && len < 19)
            {
                return 2;
            }
            else
            {
                return 3;
            }
        }
        #endregion

        #region "public methods "
        /// <summary>
        /// Starts Transfer
        /// </summary>
        /// <param name="password"> the password to use as a string</param>
        public byte StartDaLoMasterPassword(string password)
        {
            start();
            List<byte> tmpByteList = new List<byte>();
            byte count = 1;
            // Sequence byte of the first message.
            tmpByteList.Add(0x00);
            LnMessage[] tmpMsg = new LnMessage[CalculateNoOfMessages(password)];

            // Only the low byte of each UTF-16 character is sent, so characters above 0xFF lose
            // their high byte.
            foreach (char c in password)
            {
                //Cast char to byte
                byte[] tmpByteArr = System.BitConverter.GetBytes(c);

                // When a message already holds 10 bytes (1 sequence byte plus 9 characters), it is
                // closed and a new one is started with the next sequence number. For example, a
                // 12-character password gives message 0 with 9 characters and message 1 with 3.
                if (tmpByteList.Count >= 10)
                {
                    tmpMsg[count - 1] = new LnMessage(node.NodeType, receiver, LN_MASTER_PASSWORD, tmpByteList.ToArray());
                    tmpByteList = new List<byte>();
                    tmpByteList.Add(count);
                    count++;
                }
                tmpByteList.Add(tmpByteArr[0]);
            }

            // Closes the last, possibly partial, message. For an empty password this is message 0
            // carrying only the sequence byte.
            tmpMsg[count - 1] = new LnMessage(node.NodeType, receiver, LN_MASTER_PASSWORD, tmpByteList.ToArray());
            
            foreach (LnMessage msg in tmpMsg)
            {
                if (isMyMessage(msg))
                {
                    send(msg);
                }
            }

            // After the password parts, a closing message is sent that carries only the number of
            // parts sent.
            LnMessage msg1 = new LnMessage(node.NodeType, receiver, LN_MASTER_PASSWORD, new byte[] { count });
            if (isMyMessage(msg1))
            {
                send(msg1);
            }

            LnMessage tmpLnMess = null;
            for (byte i = 0; tmpLnMess == null && i < 5; i++)
            {
                tmpLnMess = msgQueue.Dequeue(10000);
            }
            if (tmpLnMess != null)
            {
                stop(ReturnCode.RETURN_OK);
                // The device's first answer byte is returned as the result code. 0 also means that
                // no answer came.
                return tmpLnMess.Data[0];
            }
            else
            {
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
            return (msg.Sender == node.NodeType) && (msg.Receiver == receiver) && (msg.MsgId == LN_MASTER_PASSWORD);
        }
        #endregion
    }
}
