using Torvavel.LocalNetV3.Shared;
using log4net;

namespace Torvavel.Solar.DatCom.Plugin.Transfers
{
    /// <summary>
    /// Class StrctrlCmdTransfer
    /// </summary>
    public class StrctrlCmdTransfer : LnTransfer
    {
        #region LN_STRCTRL
        /// <summary>
        /// LN_STRCTRL_CMD
        /// </summary>
        private const byte LN_STRCTRL_CMD = 0x5d;
        /// <summary>
        /// receiver
        /// </summary>
        private const byte receiver = 3;        
        #endregion

        #region Constructor
        /// <summary>
        /// Initializes a new instance of the <see cref="StrctrlCmdTransfer"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public StrctrlCmdTransfer(LnNode node)
            : base(node)
        {
        }

        /// <summary>
        /// Starts the strctrl CMD.
        /// </summary>
        /// <param name="subNT">The sub nt.</param>
        /// <param name="cmd">The CMD.</param>
        public void StartStrctrlCmd(byte subNT, byte cmd)
        {
            start();
            // The command is sent once with no wait for an answer, so OK only means the send was
            // tried.
            LnMessage msg = new LnMessage(((NetNode)node).NodeType, receiver, LN_STRCTRL_CMD, new byte[]{subNT, cmd});
            if (isMyMessage(msg))
            {
                send(msg);
            }
            // stop reports OK even when the filter blocked the send, since no answer or check
            // follows.
            stop(ReturnCode.OK);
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
                && (msg.MsgId == LN_STRCTRL_CMD);
        }

        #endregion
    }

}
