namespace Torvavel.LocalNetV3.Shared
{
    /// <summary>
    /// Base class for a message service. Derive your service from this class.
    /// </summary>
    public abstract class LnService : LnMessageProcessor
    {
        /// <summary>
        /// Creates a new service instance and assigns it to the specified node. The service will be automatically removed from the node when it is destroyed.
        /// </summary>
        /// <param name="node">The node to use</param>
        public LnService(LnNode node)
            : base(node)
        { }

        /// <summary>
        /// Creates a new service instance and assigns it to the specified node. The service will be automatically removed from the node when it is destroyed.
        /// </summary>
        /// <param name="node">The node to use</param>
        /// <param name="debugName">The debug name for logging facilities.</param>
        public LnService(LnNode node, string debugName)
            : base(node, debugName)
        { }

        /// <summary>
        /// Public start function. Override this if your service should be accessible through the node service list.
        /// </summary>
        public virtual void Start()
        {
            // Throws InvalidOperationException if the service is already running.
            start();
        }

        /// <summary>
        /// Public stop function. Override this if your service should be accessible through the node service list.
        /// </summary>
        public virtual void Stop()
        {
            // Throws InvalidOperationException if the service is not running.
            stop();
        }

        /// <summary>
        /// Can be overridden in derived classes in order to handle node status changes.
        /// </summary>
        /// <param name="active">Node active</param>
        public override void NodeStatusChanged(bool active)
        {
        }
    }
}
