using System;
using Torvavel.LocalNetV3.Shared.Threading;
using log4net;

namespace Torvavel.LocalNetV3.Shared
{
    /// <summary>
    ///    Arguments containing new node type.
    /// </summary>
    [Serializable]
    public class NodeTypeChangedArgs : EventArgs
    {
        #region Public Members
        /// <summary>
        ///   Node Information.
        /// </summary>
        public LnNodeInfo NodeInfo;
        #endregion
        #region C'tor
        /// <summary>
        ///   Default c'tor.
        /// </summary>
        /// <param name="nodeInfo">New node type.</param>
        public NodeTypeChangedArgs(LnNodeInfo nodeInfo)
        { NodeInfo = nodeInfo; }
        #endregion
    }

    /// <summary>
    ///    Arguments containing debug events.
    /// </summary>
    [Serializable]
    public class DebugEventsArgs : EventArgs
    {
        #region Public Members
        /// <summary>
        ///    Debug event  containing a single LnMessage.
        /// </summary>
        public readonly DebugEvent[] Events;
        #endregion
        #region C'tor
        /// <summary>
        ///   Default c'tor
        /// </summary>
        /// <param name="events">Underlying events.</param>
        public DebugEventsArgs(DebugEvent[] events)
        { Events = events; }
        #endregion
    }
    /// <summary>
    ///   Debug event containing single LnMessage.
    /// </summary>
    [Serializable]
    public struct DebugEvent
    {
        /// <summary>
        ///   Possible events.
        /// </summary>
        public enum Events
        {
            /// <summary>
            ///   Message sent.
            /// </summary>
            Sent,
            /// <summary>
            ///   Message Received.
            /// </summary>
            Received
        }

        #region Public Members
        /// <summary>
        ///   Underlying Event.
        /// </summary>
        public readonly Events Event;
        /// <summary>
        ///   Associated Message.
        /// </summary>
        public readonly LnMessage Message;
        #endregion
        #region C'tor
        /// <summary>
        ///   Default c'tor.
        /// </summary>
        /// <param name="event">Event: Sent or Received</param>
        /// <param name="message">Message associated with event.</param>
        public DebugEvent(Events @event, LnMessage message)
        { Event = @event; Message = message; }
        #endregion
    }

    /// <summary>
    ///   EventArgs of WibuKey events.
    /// </summary>
    [Serializable]
    public class LicenceKeyStatusArgs : EventArgs
    {
        /// <summary>
        ///   Url of Net this WibuKey is connected to.
        /// </summary>
        public readonly string NetUrl;
        /// <summary>
        ///   Serial of wibu key.
        /// </summary>
        public readonly int SerNr;
        /// <summary>
        ///   True if connected, false if not.
        /// </summary>
        public readonly bool Available;

        /// <summary>
        ///   Default c'tor.
        /// </summary>
        /// <param name="netUrl">Url of Net</param>
        /// <param name="serNr">Serial Number</param>
        /// <param name="avaialbe">Status.</param>
        public LicenceKeyStatusArgs(string netUrl, int serNr, bool avaialbe)
        { NetUrl = netUrl; SerNr = serNr; Available = avaialbe; }
    }
}
