using System;
using System.Collections.Generic;
using Torvavel.LocalNetV3.Shared.DataStructures;
using Torvavel.LocalNetV3.Shared.Remoting;
using Torvavel.LocalNetV3.Shared.Threading;
using Torvavel.LocalNetV3.Shared.Timers;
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

    /// <summary>
    ///   A LocalNet node inside the server: a NetNode with a node type claimed in the bus init,
    ///   message processors (services and transfers) and a device version.
    ///   Messages reach it on the LnNet thread; it passes each to its processors and forwards
    ///   foreign and broadcast messages along the ring, as DummyBusMaster does. A bus init gets
    ///   the node's own (node type, device type) pair appended before it is forwarded.
    ///   The node is active once the bus master answers its ping (NodeStatusObserver); without a
    ///   bus init for the net option "BusInitTimeout" (ms) it loses its node type (0xFF).
    /// </summary>
    [MarshalByRef]
    public abstract class LnNode : NetNode, ILnNode
    {
        #region Constants
        /// <summary>
        ///   Node type of a node that has none (no bus init yet).
        /// </summary>
        public const byte NoNodeType = 0xFF;
        /// <summary>
        /// Receiver 0 addresses all nodes.
        /// </summary>
        private const byte Broadcast = 0;
        private const int DefaultBusInitTimeout = 5000;
        #endregion

        #region Fields
        /// <summary>
        ///   Logger of the node, named after its class.
        /// </summary>
        protected readonly ILog logger;
        private readonly byte[] nodeTypes;
        private readonly byte deviceType;
        /// <summary>
        /// Volatile because the net thread, job threads and timer callbacks all read and write it.
        /// </summary>
        private volatile byte nodeType = NoNodeType;
        private readonly DeviceVersion deviceVersion = new DeviceVersion();
        private readonly List<LnMessageProcessor> processors = new List<LnMessageProcessor>();
        private readonly object lockObject = new object();
        private readonly List<byte> busInitNodeTypes = new List<byte>();
        private readonly int busInitTimeout;
        /// <summary>
        /// Id of the latest bus init timer. Earlier timers still fire, but a mismatched id makes
        /// them no-ops, so no cancel is needed.
        /// </summary>
        private ulong busInitTimerId = Timer.NoTimerId;
        private readonly NodeStatusObserver statusObserver;
        #endregion

        #region C'tor
        /// <summary>
        ///   Creates the node.
        /// </summary>
        /// <param name="net">The net the node lives in.</param>
        /// <param name="nodeTypes">Node types the node may claim, first free one wins.</param>
        /// <param name="deviceType">Device type the node reports in the bus init.</param>
        protected LnNode(LnNet net, byte[] nodeTypes, byte deviceType)
            : base(net)
        {
            logger = LogManager.GetLogger(GetType());
            this.nodeTypes = nodeTypes;
            this.deviceType = deviceType;
            deviceVersion.Name = GetType().Name;
            // 5000 ms unless the net option is set.
            busInitTimeout = net.GetOption(NetOptions.BusInitTimeout, DefaultBusInitTimeout);
            statusObserver = new NodeStatusObserver(this);
            statusObserver.StatusChanged += OnStatusChanged;
            statusObserver.Start();
        }
        #endregion

        #region Public members
        /// <summary>
        ///   Node type claimed in the last bus init, NoNodeType if none.
        /// </summary>
        public override byte NodeType
        {
            get { return nodeType; }
        }

        /// <summary>
        ///   Node type and device type.
        /// </summary>
        public LnNodeInfo NodeInfo
        {
            get { return new LnNodeInfo(nodeType, deviceType); }
        }

        /// <summary>
        ///   True while the node has a node type and the bus master answered.
        /// </summary>
        public bool IsActive
        {
            get { return !disposed && statusObserver.NodeActive; }
        }

        /// <summary>
        ///   Name shown for the node.
        /// </summary>
        public virtual string Name
        {
            get { return GetType().Name; }
        }

        /// <summary>
        ///   Version of this node; derived nodes fill it in their c'tor.
        /// </summary>
        public DeviceVersion DeviceVersion
        {
            get { return deviceVersion; }
        }

        /// <summary>
        ///   Processors currently attached.
        /// </summary>
        public ILnMessageProcessor[] MessageProcessors
        {
            get { lock (lockObject) return processors.ToArray(); }
        }

        public event RemotingEventHandler StatusChanged;
        public event RemotingEventHandler NodeTypeChanged;

        /// <summary>
        ///   Sends request and waits up to timeout for its answer.
        /// </summary>
        /// <returns>The answer, null on timeout.</returns>
        public LnMessage SimpleTransfer(LnMessage request, TimeSpan timeout)
        {
            using (SimpleTransfer transfer = new SimpleTransfer(this))
            {
                return transfer.Start(request, timeout);
            }
        }

        /// <summary>
        ///   Attaches a processor; called by LnMessageProcessor.start.
        /// </summary>
        public void AddMessageProcessor(LnMessageProcessor processor)
        {
            lock (lockObject)
            {
                // Adding the same processor twice is ignored.
                if (!processors.Contains(processor))
                    processors.Add(processor);
            }
        }

        /// <summary>
        ///   Detaches a processor; called by LnMessageProcessor.stop and Dispose.
        /// </summary>
        public void RemoveMessageProcessor(LnMessageProcessor processor)
        {
            lock (lockObject)
                processors.Remove(processor);
        }

        /// <summary>
        ///   Puts msg on the net.
        /// </summary>
        public void SendMessage(LnMessage msg)
        {
            OutQueue.Enqueue(msg);
        }

        /// <summary>
        ///   Handles a message the net routed to this node.
        /// </summary>
        public override void ProcessMessage(LnMessage msg)
        {
            // Bus inits that carry data are handled and forwarded in modified form; one without
            // data takes the normal route.
            if (msg.Receiver == Broadcast && msg.MsgId == LNConstants.LnBusinit && msg.Data.Count > 0)
            {
                processBusInit(msg);
                return;
            }

            passToProcessors(msg);

            // Read once, so the forwarding check uses a single value even if a timeout changes the
            // node type meanwhile.
            byte myNodeType = nodeType;
            // Own messages end here when they come round again; messages for other nodes and
            // broadcasts travel on.
            if (msg.Sender != myNodeType && (msg.Receiver == Broadcast || msg.Receiver != myNodeType))
            {
                SendMessage(msg);
            }
        }
        #endregion

        #region Protected members
        /// <summary>
        ///   Called on a job thread when the node becomes active or inactive.
        /// </summary>
        protected virtual void OnStatusChanged(object sender, StatusChangedArgs args)
        {
            // Works on a snapshot. An exception is logged and the remaining processors still get
            // the status.
            foreach (LnMessageProcessor processor in MessageProcessors)
            {
                try
                {
                    processor.NodeStatusChanged(args.Active);
                }
                catch (Exception e)
                {
                    logger.Error("NodeStatusChanged: " + e);
                }
            }
            // Copied to a local so an unsubscribe between the check and the call cannot cause a
            // null call.
            RemotingEventHandler handler = StatusChanged;
            if (handler != null)
                handler(this, args);
        }

        /// <summary>
        ///   Called on a job thread when the node type changed.
        /// </summary>
        protected virtual void OnNodeTypeChanged(NodeTypeChangedArgs args)
        {
            RemotingEventHandler handler = NodeTypeChanged;
            if (handler != null)
                handler(this, args);
        }

        protected override void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    // Clearing the id makes a pending bus init timer a no-op.
                    lock (lockObject)
                        busInitTimerId = Timer.NoTimerId;
                    // Losing the node type also ends the status observer's pinging.
                    if (nodeType != NoNodeType)
                    {
                        nodeType = NoNodeType;
                        // Raised synchronously here, unlike setNodeType, which queues the event.
                        OnNodeTypeChanged(new NodeTypeChangedArgs(NodeInfo));
                    }
                    statusObserver.StatusChanged -= OnStatusChanged;
                    statusObserver.Dispose();
                }
            }
            base.Dispose(disposing);
        }
        #endregion

        #region Private members
        private void passToProcessors(LnMessage msg)
        {
            foreach (LnMessageProcessor processor in MessageProcessors)
            {
                try
                {
                    // The first processor returning true consumes the message, and later ones do
                    // not see it. The snapshot lets processors add or remove themselves meanwhile.
                    if (processor.ProcessMessage(msg))
                        break;
                }
                catch (Exception e)
                {
                    logger.Error(string.Format("ProcessMessage {0}: {1}", msg, e));
                }
            }
        }

        /// <summary>
        ///   A bus init frame: data[0] is the frame index, then (node type, device type) pairs.
        ///   Full frames pass unchanged; the last frame (with room) gets this node's pair.
        /// </summary>
        private void processBusInit(LnMessage msg)
        {
            // Processors see the frame before this node's pair is added.
            passToProcessors(msg);
            // Every bus init frame restarts the timeout.
            restartBusInitTimer();

            LnMessage fwd = msg.Clone();
            byte newNodeType;
            lock (lockObject)
            {
                // Index 0 starts a new round, so node types from the previous round are forgotten.
                if (fwd.Data[0] == 0)
                    busInitNodeTypes.Clear();
                // Only the node type of each pair is collected; a trailing odd byte such as the
                // filler is skipped. For example, [0, 67,1, 68,1] adds 67 and 68.
                for (int i = 1; i + 1 < fwd.Data.Count; i += 2)
                    busInitNodeTypes.Add(fwd.Data[i]);
                // A full frame is forwarded unchanged and the node type stays as it is; the claim
                // happens in a later frame with room.
                if (fwd.Data.Count >= fwd.Data.MaxCount)
                {
                    SendMessage(fwd);
                    return;
                }
                newNodeType = chooseNodeType();
                if (newNodeType != NoNodeType)
                    busInitNodeTypes.Add(newNodeType);
            }

            if (newNodeType != NoNodeType)
            {
                // With one free byte left a pair cannot fit, so a filler byte closes this frame and
                // the pair goes into a new frame with the next index.
                if (fwd.Data.Count == fwd.Data.MaxCount - 1)
                {
                    // For example, with MaxCount 8 and 7 used, the filler fills the frame. The new
                    // frame's index is read from the old frame, since arguments are evaluated
                    // before fwd is replaced.
                    fwd.Data.Add(new byte[] { 0x00 });
                    SendMessage(fwd);
                    fwd = new LnMessage(fwd.Sender, fwd.Receiver, fwd.MsgId, new byte[] { (byte)(fwd.Data[0] + 1) });
                }
                fwd.Data.Add(new byte[] { newNodeType, deviceType });
            }
            SendMessage(fwd);
            // Set after forwarding. The result is NoNodeType when every candidate is already
            // taken.
            setNodeType(newNodeType);
        }

        /// <summary>
        ///   Keeps the current node type if it is still free, else takes the first free candidate.
        /// </summary>
        private byte chooseNodeType()
        {
            // The current type is kept only if it is still a candidate and no earlier node in this
            // round claimed it.
            if (nodeType != NoNodeType && !busInitNodeTypes.Contains(nodeType) && Array.IndexOf(nodeTypes, nodeType) >= 0)
                return nodeType;
            foreach (byte candidate in nodeTypes)
            {
                if (!busInitNodeTypes.Contains(candidate))
                    return candidate;
            }
            return NoNodeType;
        }

        private void setNodeType(byte newNodeType)
        {
            // No change events after disposal.
            if (nodeType == newNodeType || disposed)
                return;
            nodeType = newNodeType;
            logger.Debug("NodeType: " + newNodeType);
            NodeTypeChangedArgs args = new NodeTypeChangedArgs(NodeInfo);
            // Queued so handlers do not run on the net thread.
            JobQueuePool.Enqueue(this, delegate { OnNodeTypeChanged(args); });
        }

        private void restartBusInitTimer()
        {
            // Started outside the lock; only the id is stored under it.
            ulong id = Timer.Start(busInitTimeout, busInitTimer_Elapsed);
            lock (lockObject)
                busInitTimerId = id;
        }

        private void busInitTimer_Elapsed(Timer.ElapsedEventArgs args)
        {
            lock (lockObject)
            {
                // A timer from an earlier restart: ignored.
                if (args.TimerId != busInitTimerId)
                    return;
                busInitTimerId = Timer.NoTimerId;
            }
            logger.Debug("BusInit timeout");
            setNodeType(NoNodeType);
        }
        #endregion
    }
}
