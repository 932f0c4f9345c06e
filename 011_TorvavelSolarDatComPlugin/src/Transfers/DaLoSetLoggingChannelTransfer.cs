/*
 * Sends one logging-channel request to fixed address 1 and waits for the reply. The request is
 * marked started, sent, then polled for an answer, and is stopped as TIMEOUT or OK before the
 * method returns.
 */
using Torvavel.LocalNetV3.Shared;

namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    public class DaLoSetLoggingChannelTransfer : LnTransfer
    {
        private const byte LN_SET_LOGGING_CHANNEL = 49;

        private const byte receiver = 1;

        public DaLoSetLoggingChannelTransfer(LnNode node)
            : base(node)
        {
        }

        public bool StartDaLoSetLoggingChannel(byte MinNodeType, byte MaxNodeType, byte rythm)
        {
            this.start();

            // get send parameters
            byte sender = node.NodeType;
            int _msgId = LN_SET_LOGGING_CHANNEL;

            // prepare message
            LnMessage m = new LnMessage(sender, receiver, (byte)_msgId, new byte[] { MinNodeType, MaxNodeType, rythm });

            //send
            if (isMyMessage(m))
                base.send(m);

            // wait for answer
            LnMessage mAnswer = null;
            // Polls Dequeue(10000) up to five times and leaves the loop on the first answer; five
            // null results count as a timeout.
            for (byte attempt = 0; mAnswer == null && attempt < 5; attempt++)
                mAnswer = msgQueue.Dequeue(10000);
            if (mAnswer == null)
            {
                // Timeout
                base.stop(ReturnCode.TIMEOUT);
                return false;
            }
            else
            {
                // finished
                base.stop(ReturnCode.OK);

                // The transfer is stopped as OK even when reply byte 3 is not 0x06, in which case
                // the method returns false.
                return (mAnswer.Data[3] == 0x06); // logging interval set ?
            }
        }

        /// <summary>
        /// The outgoing message is built with these same sender, receiver and id values, so it
        /// passes this check.
        /// </summary>
        protected override bool isMyMessage(LnMessage msg)
        {
            return (msg.Sender == node.NodeType &&
                msg.Receiver == receiver &&
                msg.MsgId == LN_SET_LOGGING_CHANNEL);
        }
    }
}
