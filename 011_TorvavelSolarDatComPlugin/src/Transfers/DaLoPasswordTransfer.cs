/*
 * Sends a password to node type 1 as numbered frames with message id 45, then a closing frame that
 * carries the frame count. It then waits for a one-byte reply and ends the transfer with RC_OK or
 * RC_Error.
 */
using Torvavel.LocalNetV3.Shared;
using System;
using System.Collections.Generic;
using System.Text;

namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    public class DaLoPasswordTransfer : LnTransfer
    {
        #region Constants
        /// <summary>
        /// 9. Daily load password
        /// </summary>
        private const byte LN_PASSWORD = 45;
        /// <summary>
        /// Destination NodeTpye: 1
        /// </summary>
        private const byte receiver = 1;
        #endregion

        /// <summary>
        /// Initializes a new instance of the DaLoPasswordTransfer class.
        /// </summary>
        /// <param name="node"></param>
        public DaLoPasswordTransfer(LnNode node) : base(node) { }
        /// <summary>
        /// Each frame holds an index byte plus up to nine characters. Lengths below 10, including
        /// empty, need one frame, 10 to 18 need two, and 19 or more need three, so the frame array
        /// holds at most 27 characters.
        /// </summary>
        private int CalculateNoOfMessages(String password)
        {
            if(password.Length < 10)
            { return 1; }
            if (password.Length >= 10 && password.Length < 19)
            { return 2; }
            return 3;
        }
        #region Interface Methods
        /// <summary>
        /// Send a daily load password
        /// </summary>
        public byte StartDaLoPassword(String password)
        {
            start();

            List<byte> lnData = new List<byte>();

            byte[] temp;
            byte fNo = 1;

            // Index 0 leads the first frame.
            lnData.Add(0);
            LnMessage[] frames = new LnMessage[CalculateNoOfMessages(password)];

            foreach (char chr in password)
            {
                // Only element 0 of the char's bytes is sent, which is the low byte on a
                // little-endian host.
                temp = BitConverter.GetBytes(chr);
                
                // A frame is flushed before the character that would make it eleven bytes. For 12
                // characters, frame 0 gets index 0 plus nine characters and frame 1 gets index 1
                // plus three.
                if(lnData.Count >= 10)
                {
                    frames[fNo-1] = new LnMessage(node.NodeType, receiver, LN_PASSWORD, lnData.ToArray());
                    lnData = new List<byte>();
                    lnData.Add(fNo);
                    fNo++;
                }
                
                lnData.Add(temp[0]);
            }
            frames[fNo-1] = new LnMessage(node.NodeType, receiver, LN_PASSWORD, lnData.ToArray());             
            
            foreach (LnMessage msg in frames)
            {
                if (isMyMessage(msg))
                { send(msg); }                
            }

            // After the loop, fNo equals the number of frames, and it is sent alone as the closing
            // message.
            LnMessage fErr = new LnMessage(node.NodeType, receiver, LN_PASSWORD, new byte[] { fNo });

            if (isMyMessage(fErr))
            {
                send(fErr);
            }

            LnMessage err = null;
            // This makes up to five Dequeue calls and stops at the first non-null message.
            for (byte i = 0; err == null && i < 5; i++)
            {
                err = msgQueue.Dequeue(10*1000);
            }

            if (err != null)
            {
                stop(ReturnCode.RC_OK);
                //success
                return err.Data[0];
            }
            else
            {
                // error
                stop(ReturnCode.RC_Error);
                return 0;
            }
        }
        #endregion

        protected override bool isMyMessage(LnMessage msg)
        {
            return msg.Sender == node.NodeType
                && msg.Receiver == receiver
                && msg.MsgId == LN_PASSWORD;
        }
    }
}
