using System;
using Torvavel.Tapi.Timers;
using Torvavel.LocalNetV3.Shared.Misc;
using Torvavel.Tapi.Threading;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// Classes that communicate with an LnNode over the LocalNet protocol
	/// should derive from this class.
	/// </summary>
	public abstract class LnTransferAsync : LnMessageProcessor
	{
		private ReturnCode returnCode;
		private object lockObject = new object();

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="node"></param>
		public LnTransferAsync(LnNode node) : this(node, null) {
		}
		
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="node"></param>
		/// <param name="debugName"></param>
		public LnTransferAsync(LnNode node, string debugName) : base(node, debugName) {
			returnCode = ReturnCode.Unknown;
		}
		
		/// <summary>
		/// Gets the return code of the last transfer. Return code is 
		/// ReturnCode.Unknown if IsRunning is true.
		/// </summary>
		public ReturnCode ReturnCode {
			get {
				return returnCode;
			}
		}
		
		/// <summary>
		/// Gets true if ReturnCode == ReturnCode.Ok.
		/// </summary>
		public bool IsOk {
			get {
				return returnCode == ReturnCode.Ok;
			}
		}

		/// <summary>
		/// Starts the transfer.
		/// </summary>
		protected override void start() {
			// prepare transfer
			lock (lockObject) {
				// Checking and setting Running under one lock stops two concurrent starts from
				// both succeeding.
				if (returnCode == ReturnCode.Running) {
					throw new InvalidOperationException("Transfer is already running.");
				}
				returnCode = ReturnCode.Running;
			}
			
			base.start();
		}
		
		/// <summary>
		/// Stops the transfer.
		/// </summary>
		/// <param name="returnCode"></param>
		protected void stop(ReturnCode returnCode) {
			bool stopped = false;
			lock (lockObject) {
				// Only the first stop of a running transfer records its return code and calls the
				// base stop.
				if (this.returnCode == ReturnCode.Running) {
					this.returnCode = returnCode;
					stopped = true;
				}
			}
			
			if (stopped) {
				stop();
			}
		}
		
		/// <summary>
		/// Disposes resources.
		/// </summary>
		/// <param name="disposing"></param>
		protected override void Dispose(bool disposing) {
			if (!disposed) {
				if (disposing) {
					// cancel running transfers
					lock (lockObject) {
						// stop takes the same lock again, which works because Monitor locks are
						// reentrant.
						if (this.ReturnCode == ReturnCode.Running) {
							stop(ReturnCode.Canceled);
						}
					}
				}
			}
			
			base.Dispose(disposing);
		}
	}
}
