using System;

namespace Torvavel.LocalNetV3.Shared
{
    /// <summary>
    /// Base class for a message service. Derive your service from this class.
    /// </summary>
    public abstract class LnMessageProcessor : IDisposable, ILnMessageProcessor
    {
        /// <summary>
        /// The LocalNet node
        /// </summary>
        protected LnNode node;

        /// <summary>
        /// The logger of this instance
        /// </summary>
        protected log4net.ILog log;

        /// <summary>
        /// Can be overridden in derived classes in order to handle node status changes.
        /// </summary>
        /// <param name="active">Node active</param>
        public abstract void NodeStatusChanged(bool active);

        /// <summary>
        /// Creates a new service instance and assigns it to the specified node. The service will be automatically removed from the node when it is destroyed.
        /// </summary>
        /// <param name="node">The node to use</param>
        public LnMessageProcessor(LnNode node)
            : this(node, null)
        { }

        /// <summary>
        /// Volatile, because it may be read without taking lockObject.
        /// </summary>
        protected volatile bool active = false;

        private object lockObject = new object();

        private string debugName = null;

        protected bool disposed = false;

        /// <summary>
        /// Will be called to determine whether a received message should be processed by this service or not.
        /// </summary>
        /// <param name="msg">The message</param>
        /// <returns>true if this service should receive the message, false otherwise</returns>
        protected abstract bool isMyMessage(LnMessage msg);

        /// <summary>
        /// Will be called to process messages. Do not call directly.
        /// </summary>
        /// <param name="msg">The message to process</param>
        protected abstract void processMessage(LnMessage msg);

        /// <summary>
        /// Creates a new service instance and assigns it to the specified node. The service will be automatically removed from the node when it is destroyed.
        /// </summary>
        /// <param name="node">The node to use</param>
        /// <param name="debugName">The debug name for logging facilities.</param>
        public LnMessageProcessor(LnNode node, string debugName)
        {
            this.node = node;

            this.debugName = debugName;
            // The logger name is the net URL followed by DebugName. DebugName is virtual, so an
            // override runs here before the derived constructor body.
            this.log = log4net.LogManager.GetLogger(node.Net.NetUrl + DebugName);
        }

        /// <summary>
        /// Passes a received message to the service for processing.
        /// </summary>
        /// <param name="msg">The message to process</param>
        /// <returns>true if service is processing the message, false otherwise</returns>
        public bool ProcessMessage(LnMessage msg)
        {
            bool msgProcessed = false;
            // Only accepted messages are logged and processed. False tells the caller the message
            // was not taken.
            if (isMyMessage(msg))
            {
                log.Debug(String.Format("Rcv: {0}", msg));
                processMessage(msg);
                msgProcessed = true;
            }
            return msgProcessed;
        }

        #region Logging related
        /// <summary>
        /// The debug name will be used e.g. for log output etc.
        /// </summary>
        /// <value>The debug name of this instance.</value>
        public virtual string DebugName { get { return debugName ?? this.GetType().Name; } }
        #endregion

        /// <summary>
        /// Starts this service.
        /// </summary>
        protected virtual void start()
        {
            // The lock makes the check and the registration one step, so a second start without a
            // stop throws.
            lock (lockObject)
            {
                if (!active)
                {
                    active = true;
                    node.AddMessageProcessor(this);

                    log.Debug(String.Format("Start: {0}", DebugName));
                }
                else
                    throw new InvalidOperationException("MessageProcessor already running.");
            }
        }

        /// <summary>
        /// Stops this service
        /// </summary>
        protected virtual void stop()
        {
            // Stopping an instance that is not running throws, so callers must not stop twice.
            lock (lockObject)
            {
                if (active)
                {
                    active = false;
                    node.RemoveMessageProcessor(this);
                    log.Debug(String.Format("Stop: {0}", DebugName));
                }
                else
                    throw new InvalidOperationException("MessageProcessor is not running.");
            }
        }

        /// <summary>
        /// Sends a message on the local net
        /// </summary>
        /// <param name="msg">The message to send</param>
        protected void send(LnMessage msg)
        {
            log.Debug(String.Format("Snd: {0}", msg));

            if (node == null)
                throw new InvalidOperationException("Message processor not started.");
            node.SendMessage(msg);
        }

        ~LnMessageProcessor()
        {
            // False keeps the finalizer thread from touching the node.
            Dispose(false);
        }

        /// <summary>
        /// Disposes all resources
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// If overridden, call the base method at the end when deriving your own class. But do not try to dispose managed resources when parameter disposing == false
        /// </summary>
        /// <param name="disposing">Set to true when called through Dispose() and set to false when called by the finalizer thread.</param>
        protected virtual void Dispose(bool disposing)
        {
            // Removal from the node happens on explicit disposal, whether or not start was ever
            // called.
            if (!disposed)
            {
                if (disposing)
                {
                    //dispose managed ressources
                    node.RemoveMessageProcessor(this);
                }
            }

            disposed = true;
        }
    }
}
