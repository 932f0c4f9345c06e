using Torvavel.LocalNetV3.Shared;using System;

namespace Torvavel.LocalNetV3.Plugins.ConfigModule
{
    /// <summary>
    /// A base class for asynchron data transfer on local net.
    /// </summary>
    public abstract class LnTransferAsync : LnMessageProcessor
    {
        /// <summary>
        /// A value outside the normal codes marks a transfer that has never run. Because it is not
        /// Busy, the first start() is allowed.
        /// </summary>
        private const ReturnCode NotStarted = unchecked((ReturnCode)(-1));
        /// <summary>
        /// Constructor of data transfer.
        /// </summary>
        /// <param name="node">local net interface.</param>
        public LnTransferAsync(LnNode node)
            : this(node, null)
        {
        }
        private object lockObject = new object();
        /// <summary>
        /// Constructor of data transfer.
        /// </summary>
        /// <param name="node">local net interface.</param>
        /// <param name="debugName">used for debugging</param>
        public LnTransferAsync(LnNode node, string debugName)
            : base(node, debugName)
        {
            this.returnCode = NotStarted;
        }
        /// <summary>
        /// state of data transfer.
        /// </summary>
        public ReturnCode ReturnCode
        {
            get { return this.returnCode; }
        }
        /// <summary>
        /// True if data transfer was successfull.
        /// </summary>
        public bool IsOk
        {
            get { return this.returnCode == ReturnCode.Ok; }
        }

        /// <summary>
        /// method to start data transfer.
        /// </summary>
        protected override void start()
        {
            lock (lockObject)
            {
                // Only Busy blocks a restart. A finished, failed or never-started transfer can be
                // started again.
                if (this.returnCode == ReturnCode.Busy)
                    throw new System.InvalidOperationException("Transfer is already running.");
                this.returnCode = ReturnCode.Busy;
            }
            base.start();
        }

        /// <summary>
        /// method to stop data transfer.
        /// </summary>
        /// <param name="returnCode">returned state of data transfer.</param>
        protected void stop(ReturnCode returnCode)
        {
            lock (lockObject)
            {
                // stop may only follow a running transfer. A second stop throws, so callers must
                // not stop after a timeout has already stopped it.
                if (this.returnCode != ReturnCode.Busy)
                    throw new System.InvalidOperationException("Transfer is already stopped.");
                // The result code is stored under the lock before the base stop runs, so IsOk and
                // ReturnCode show the final state.
                this.returnCode = returnCode;
            }
            this.stop();
        }
        /// <seealso cref="LnService.Dispose(Boolean)"/>
        protected override void Dispose(Boolean disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    lock (lockObject)
                    {
                        // Disposing while busy records Aborted before the base class tears down.
                        if (ReturnCode == ReturnCode.Busy)
                            stop(ReturnCode.Aborted);
                    }
                }
            }
            base.Dispose(disposing);
        }

        private ReturnCode returnCode;
    }
}
