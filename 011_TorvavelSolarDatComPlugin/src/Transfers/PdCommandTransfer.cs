/*
 * Sends a one-byte command with message id 0x33 from this node to a chosen receiver, then blocks
 * until a reply arrives. StartPdCommand stores the receiver that isMyMessage filters on, starts
 * the transfer, sends, and polls msgQueue for the reply. Any reply stops the transfer with
 * Success, and a timeout stops it with Fail.
 */
namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    using Torvavel.LocalNetV3.Shared;

    public class PdCommandTransfer : LnTransfer
    {
        #region Constants

        private const byte LN_GDA_COMMAND = 0x33;

        #endregion

        #region Fields

        private byte receiver;

        #endregion

        #region Constructors

        public PdCommandTransfer(LnNode node)
            : base(node)
        {
        }

        #endregion

        #region Public Methods

        public bool StartPdCommand(byte rec, byte command)
        {
            // This must be set before sending, because isMyMessage compares against this field.
            this.receiver = rec;

            this.start();
            LnMessage msg = new LnMessage(
                this.node.NodeType,
                this.receiver,
                LN_GDA_COMMAND,
                new byte[] { command });

            
            if (isMyMessage(msg))
            {
                base.send(msg);
            }

            LnMessage responseMessage = null;
            // The loop waits up to five times for 10 seconds each, so it gives up after roughly 50
            // seconds with no reply.
            for (int i = 0; responseMessage == null && i < 5; i++)
            {
                responseMessage = this.msgQueue.Dequeue(10000);//10 sec
            }

            if (responseMessage != null)
            {
                this.stop(ReturnCode.Success); //RC_SUCCESS
                // A reply of any kind counts as Success for the transfer, but the method returns
                // true only when the second data element is 0x06.
                return responseMessage.Data[1] == 0x06;
            }
            else
            {
                this.stop(ReturnCode.Fail); //RC_FAIL
            }
            return false;
        }

        #endregion

        #region Protected Methods

        protected override bool isMyMessage(LnMessage msg)
        { 
            return msg.Sender == this.node.NodeType && msg.Receiver == this.receiver && msg.MsgId ==  LN_GDA_COMMAND;
        }

        #endregion
    }
}
