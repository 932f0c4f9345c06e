/*
 * Handles incoming messages with id 0x30 that are addressed to this node's type. When such a
 * message arrives with no data, it appends a 0x06 entry, sends the same message object out again
 * and raises PasswordRequired with true. The public event forwards subscriptions to a private
 * backing event, which firePasswordRequired invokes.
 */
using System.Runtime.CompilerServices;

namespace Torvavel.Solar.DatCom.Plugin.Services
{
    using Torvavel.LocalNetV3.Shared;

    public class DaLoPasswordRequiredService : LnService
    {
        private const byte LN_PASSWORD_REQUIRED = 0x30;

        #region Delegates

        public delegate void PasswordRequiredHandler(object sender, bool pwRequired);

        #endregion

        #region Events

        public event PasswordRequiredHandler PasswordRequired
        {
            add
            {
                passwordRequired += value;
            }
            remove
            {
                passwordRequired -= value;
            }
        }

        private event PasswordRequiredHandler passwordRequired;

        #endregion

        #region Constructors

        public DaLoPasswordRequiredService(LnNode node)
            : base(node)
        {
        }

        #endregion

        #region Protected Methods

        protected override bool isMyMessage(LnMessage msg)
        {
            // Both checks must pass: the message id must be 0x30 and the receiver must equal this
            // node's type.
            return msg.MsgId == LN_PASSWORD_REQUIRED && msg.Receiver == node.NodeType;
        }

        protected override void processMessage(LnMessage msg)
        {
            // Only an empty request is acted on, so a message that already carries data, such as
            // this service's own reply, produces neither another reply nor the event.
            if (msg.Data.Count == 0)
            {
                //send back
                msg.Data.Add(new byte[] { 0x06 });
                send(msg);

                this.firePasswordRequired(true);
            }
        }

        #endregion


        #region Private Methods

        private void firePasswordRequired(bool pwRequired)
        {
            // The delegate is copied to a local first, so an unsubscribe between the null check
            // and the call cannot leave it null.
            PasswordRequiredHandler handler = passwordRequired;
            if (handler != null)
            {
                handler(this, pwRequired);
            }
        }


        #endregion
    }
}
