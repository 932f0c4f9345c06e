using System;
using System.Threading;
using Torvavel.Tapi.Threading;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// Simple transfer that does nothing. This transfer should no be used
	/// by a node, but it can be used for client applications.
	/// </summary>
	public class SimpleTransfer : LnTransfer
	{
		private LnMessage sentMessage;
		private LnMessage receivedMessage;
		private TimeSpan timeout = TimeSpan.FromMilliseconds(500);
		
		private object runningLock = new object();
		private bool running = false;

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="node"></param>
		public SimpleTransfer(LnNode node) : this(node, null) {
		}

		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="node"></param>
		/// <param name="transferName"></param>
		public SimpleTransfer(LnNode node, string transferName) : base(node, transferName) {
		}
		
		/// <summary>
		/// Sends a message and waits for a response.
		/// </summary>
		/// <param name="msgToSend"></param>
		/// <exception cref="System.InvalidOperationException">Thrown if node has no handler set.</exception>
		public LnMessage Start(LnMessage msgToSend) {
			return Start(msgToSend, timeout);
		}
		
		/// <summary>
		/// Sends a message and waits for a response.
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="timeout"></param>
		/// <exception cref="System.InvalidOperationException">Thrown if node has no handler set.</exception>
		public LnMessage Start(LnMessage msg, TimeSpan timeout) {
			return Start(msg, timeout, 0, -1);
		}
		
		/// <summary>
		/// Sends a message and wais for a response.
		/// </summary>
		/// <param name="msg"></param>
		/// <param name="timeout"></param>
		/// <param name="retries"></param>
		/// <param name="expectedLen"></param>
		/// <exception cref="System.InvalidOperationException">Thrown if node has no handler set.</exception>
		/// <returns></returns>
		public LnMessage Start(LnMessage msg, TimeSpan timeout, int retries, int expectedLen) {
			// wait for other transfers to stop
			lock (runningLock) {
				// Serialises Start calls on this instance: a second caller blocks until the first
				// has finished.
				while (running) {
					Monitor.Wait(runningLock);
				}
				running = true;
			}

			bool goodMsg = false;
			try {
			base.start();

			// Cleared so a previous response is never returned for this request.
			receivedMessage = null;
			
			int numRetries = 0;
			ReturnCode ret = ReturnCode.Unknown;
			do {
				// While the node is inactive nothing is sent, but the timeout is still waited out
				// for each attempt.
				if (node.IsActive) {
					sentMessage = msg;
					send(msg);
				}

				// Waits up to timeout for a response queued by the base class.
				receivedMessage = msgQueue.Dequeue(timeout);
				if (receivedMessage != null) {
					ret = ReturnCode.Ok;
					// Any response counts when expectedLen is -1; otherwise a wrong-length
					// response triggers another attempt.
					goodMsg = expectedLen == -1 || receivedMessage.Data.Count == expectedLen;
				} else {
					ret = ReturnCode.Timeout;
				}
				
				++numRetries;
			} while (!goodMsg && (numRetries <= retries));
			
			// stop the transfer
			stop(ret);
			} finally {
			// notify other transfers that this transfer stopped
			lock (runningLock) {
				running = false;
				// Pulse wakes one waiting Start caller, which is enough because only one may run.
				Monitor.Pulse(runningLock);
			}
			}
			
			// if we didn't get a good message, we will return null
			if (!goodMsg) {
				// A response of the wrong length is discarded, so callers see null for both
				// timeout and bad length.
				receivedMessage = null;
			}
			
			return this.receivedMessage;
		}
		
		/// <summary>
		/// Gets or sets the timeout.
		/// </summary>
		public TimeSpan Timeout {
			get {
				return timeout;
			}
			set {
				timeout = value;
			}
		}
		
		/// <summary>
		/// Gets the last received message.
		/// </summary>
		public LnMessage ReceivedMessage {
			get {
				return receivedMessage;
			}
		}
		
		/// <summary>
		/// Returns true if msg is a response to the sent message.
		/// </summary>
		/// <param name="msg"></param>
		/// <returns></returns>
		protected override bool isMyMessage(LnMessage msg) {
			// A response must come from this node's type and match the receiver and id of the sent
			// message.
			return msg.Sender == node.NodeType &&
				msg.Receiver == sentMessage.Receiver &&
				msg.MsgId == sentMessage.MsgId;
		}
	}
}
