using Torvavel.LocalNetV3.Shared;

namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    /// <summary>
    /// Fire-and-forget: no reply is awaited, so success on the device side is never confirmed.
    /// </summary>
    public class DaLoResetTransfer : LnTransfer
    {
        /// <summary>
        /// Destination NodeTpye: 1
        /// </summary>
        private const byte receiver = 1;
        /// <summary>
        /// 9. Daily load file reset
        /// </summary>
        private const byte LN_DALO_RESET = 43;

        /// <summary>
        /// Initializes a new instance of the DaloResetTransfer class.
        /// </summary>
        /// <param name="node"></param>
        public DaLoResetTransfer(LnNode node) : base(node) { }

        /// <summary>
        /// Start a daily load file reset
        /// </summary>
        public void StartDaLoReset()
        {
            start();
            // The reset command carries no payload.
            LnMessage msg = new LnMessage(node.NodeType, receiver, LN_DALO_RESET, new byte[] { });
            if (isMyMessage(msg))
            { send(msg); }
            stop();
        }

        protected override bool isMyMessage(LnMessage msg)
        {
            return msg.Sender == node.NodeType
                && msg.Receiver == receiver
                && msg.MsgId == LN_DALO_RESET;
        }
    }
}
