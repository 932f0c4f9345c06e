using System;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// Synchronous sibling of LnTransferAsync: the messages it accepts (isMyMessage) are queued
	/// in msgQueue, and the derived transfer waits for them on its own thread with
	/// msgQueue.Dequeue(timeout).
	/// </summary>
	public abstract class LnTransfer : LnMessageProcessor
	{
		/// <summary>
		/// Messages accepted while the transfer runs.
		/// </summary>
		protected LnMessageSyncQueue msgQueue = new LnMessageSyncQueue();

		private ReturnCode returnCode = ReturnCode.Unknown;
		private readonly object lockObject = new object();

		/// <summary>
		/// Constructor.
		/// </summary>
		public LnTransfer(LnNode node) : this(node, null)
		{
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		public LnTransfer(LnNode node, string debugName) : base(node, debugName)
		{
		}

		/// <summary>
		/// Return code of the last transfer; Running while it runs.
		/// </summary>
		public ReturnCode ReturnCode
		{
			get { return returnCode; }
		}

		/// <summary>
		/// True if ReturnCode is Ok.
		/// </summary>
		public bool IsOk
		{
			get { return returnCode == ReturnCode.Ok; }
		}

		/// <summary>
		/// Starts the transfer: drops messages left from an earlier run and attaches to the node.
		/// </summary>
		protected override void start()
		{
			lock (lockObject)
			{
				if (returnCode == ReturnCode.Running)
					throw new InvalidOperationException("Transfer is already running.");
				returnCode = ReturnCode.Running;
			}
			while (msgQueue.Count > 0)
				msgQueue.Dequeue(0);
			base.start();
		}

		/// <summary>
		/// Stops a running transfer with the given return code; a second stop does nothing.
		/// </summary>
		protected void stop(ReturnCode returnCode)
		{
			bool stopped = false;
			lock (lockObject)
			{
				if (this.returnCode == ReturnCode.Running)
				{
					this.returnCode = returnCode;
					stopped = true;
				}
			}
			if (stopped)
				stop();
		}

		/// <summary>
		/// Queues an accepted message for the waiting transfer.
		/// </summary>
		protected override void processMessage(LnMessage msg)
		{
			msgQueue.Enqueue(msg);
		}

		/// <summary>
		/// Transfers do not react on node status changes; a missing answer ends them.
		/// </summary>
		public override void NodeStatusChanged(bool active)
		{
		}

		protected override void Dispose(bool disposing)
		{
			if (!disposed)
			{
				if (disposing)
				{
					if (returnCode == ReturnCode.Running)
						stop(ReturnCode.Canceled);
					msgQueue.Dispose();
				}
			}
			base.Dispose(disposing);
		}
	}
}
