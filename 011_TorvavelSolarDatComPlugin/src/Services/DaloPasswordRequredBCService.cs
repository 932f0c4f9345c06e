using Torvavel.LocalNetV3.Shared;

namespace Torvavel.Solar.DatCom.Plugin.Services
{
    /// <summary>
    /// DaloPasswordRequired description
    /// </summary>
    public class DaloPasswordRequredBCService : LnService
    {
        #region constants
        /// <summary>
        /// LN-Protocoll definition
        /// </summary>
        private const byte LN_PASSWORD_REQUIRED_BC = 0x3A;
        #endregion

        #region "constructor"
        /// <summary>
        /// Initializes a new instance of the <see cref="DaloPasswordRequredBCService"/> class.
        /// </summary>
        /// <param name="node">The node.</param>
        public DaloPasswordRequredBCService(LnNode node) : base(node)
        {
        }
        #endregion

        #region "private methods "
        /// <summary>
        /// Checks whether the incoming message is asked for by this service.
        /// </summary>
        /// <param name="msg">message to check.</param>
        /// <returns>true, if msg matches the service message</returns>
        protected override bool isMyMessage(LnMessage msg)
        {
            // Only broadcasts of this message ID, sent to receiver 0, are handled.
            return ((msg.MsgId == LN_PASSWORD_REQUIRED_BC)) && (msg.Receiver == 0);
        }

        /// <summary>
        /// processes a received message.
        /// </summary>
        /// <param name="msg">message to process.</param>
        protected override void processMessage(LnMessage msg)
        {
            // Only a request with no data is answered. The same message object gets the byte 6
            // added and is sent back before the event is raised.
            if (msg.Data.Count == 0)
            {
                msg.Data.Add(new byte[] { 6 });
                send(msg);
                firePasswordRequired(true);

            }
        }
        #endregion

        #region "events and delegates"

        /// <summary>
        /// Defines the eventhandler to be provided by the user of this class.
        /// </summary>
        /// <param name="sender">Object providing the event.</param>
        /// <param name="pwRequired">password required flag.</param>
        public delegate void PasswordRequiredHandler(object sender, bool pwRequired);

        /// <summary>
        /// The event to be defined by the user.
        /// </summary>
        private event PasswordRequiredHandler passwordRequired;

        /// <summary>
        /// Defines PasswordRequired to be a public event, encapsulating
        /// passwordRequired.
        /// </summary>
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

        /// <summary>
        /// Calls the method(s) encapsulating the event.
        /// </summary>
        /// <param name="pwRequired">password required flag.</param>
        private void firePasswordRequired(bool pwRequired)
        {
            // Raises the event only if at least one handler is attached when such a
            // message arrives.
            PasswordRequiredHandler handler = passwordRequired;
            if (handler != null) handler(this, pwRequired);
        }
        #endregion
    }
}
