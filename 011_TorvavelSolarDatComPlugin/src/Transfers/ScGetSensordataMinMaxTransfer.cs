using System.Collections;
using Torvavel.LocalNetV3.Shared;
using Torvavel.Solar.DatCom.Plugin.Classes;
using Torvavel.Solar.DatCom.Plugin.Services;

namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    /// <summary>
    /// ScGetSensordataMinMax-Transfer-Class
    /// </summary>
    public class ScGetSensordataMinMaxTransfer : LnTransfer
    {
        #region constants
        /// <summary>
        /// protocol LN_GET_SENSORDATA_MIN_MAX, defined in protocol-document sys_appl_LNconfig.doc
        /// </summary>
        private const byte LN_GET_SENSORDATA_MIN_MAX = 0x33;
        #endregion

        #region properties
        /// <summary>
        /// we start the transfer for a particular NodeType = receiver
        /// </summary>
        private byte receiver;
        #endregion

        #region "constructor and destructor"
        /// <summary>
        /// Initializes a new instance of the <see cref="ScGetSensordataMinMaxTransfer"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public ScGetSensordataMinMaxTransfer(LnNode node)
            : base(node)
        {
        }
        #endregion
        #region "public methods "
        /// <summary>
        /// Get Min-Max-Values for a Sensordatachannel
        /// </summary>
        /// <param name="rec">Receiver</param>
        /// <param name="channel">Channel</param>
        /// <returns>ArrayList of answers</returns>
        public ArrayList StartScSensordataMinMax(byte rec, byte channel)
        {
            // Stored in a field because isMyMessage compares the outgoing message against it. It
            // must be set before the message is built and checked.
            receiver = rec;
            ArrayList ret = new ArrayList();
            // The transfer is started before sending, so that answers arrive in msgQueue while
            // this method waits.
            start();
            LnMessage msg = new LnMessage(node.NodeType, receiver, LN_GET_SENSORDATA_MIN_MAX, new byte[] { channel });
            if (isMyMessage(msg))
            {
                send(msg);
            }
            LnMessage tmpLnMess = null;
            // Waits up to five times for 10 seconds each, so at most about 50 seconds for the
            // first answer.
            for (int i = 0; tmpLnMess == null && i < 5; i++)
            {
                tmpLnMess = msgQueue.Dequeue(10000);
            }
            if (tmpLnMess != null)
            {
                // The min/max answer can come as two messages. A second one is awaited for up to
                // another 50 seconds, and a missing second part is accepted.
                LnMessage tmpLnMess1 = null;
                for (int i = 0; tmpLnMess1 == null && i < 5; i++)
                {
                    tmpLnMess1 = msgQueue.Dequeue(10000);
                }
                // The data bytes of both messages are joined in arrival order into one flat list.
                // ScMinMax reads this list by fixed index.
                for (int i = 0; i < tmpLnMess.Data.Count; i++)
                {
                    ret.Add(tmpLnMess.Data[i]);
                }
                if (tmpLnMess1 != null)
                {
                    for (int i = 0; i < tmpLnMess1.Data.Count; i++)
                    {
                        ret.Add(tmpLnMess1.Data[i]);
                    }
                }
                stop(ReturnCode.RETURN_OK);
                return ret;
            }
            // With no first answer the returned list is empty, and RETURN_NO_ANSWER is reported.
            stop(ReturnCode.RETURN_NO_ANSWER);
            return ret;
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
            return (msg.Sender == node.NodeType) && (msg.Receiver == receiver) && (msg.MsgId == LN_GET_SENSORDATA_MIN_MAX);
        }
        #endregion
    }
}
