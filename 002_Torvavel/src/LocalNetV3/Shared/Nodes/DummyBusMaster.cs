/*
 * Acts as a second bus master at node type 1 that passes traffic on but only sends bus inits of
 * its own when no other bus master is heard. Start arms a timeout, and if it expires before a bus
 * init from another device type arrives, the node becomes enabled and sends bus inits every
 * busInitInterval. ProcessMessage rebuilds the list of known nodes from bus-init broadcasts and
 * drops other messages whose sender or receiver is unknown. It queues the rest on OutQueue, adding
 * its own entry to bus inits that have room.
 */
using System;
using System.Collections.Generic;

using Torvavel.LocalNetV3.Shared;
using Torvavel.LocalNetV3.Shared.Remoting;
using Torvavel.LocalNetV3.Shared.Timers;
using Torvavel.LocalNetV3.Shared.Collections;

using log4net;

namespace Torvavel.LocalNetV3.Shared.Nodes {
	/// <summary>
	/// Zweiter Busmaster
	/// ohne Funktion
	/// tut nur so als ob
	/// </summary>
	[MarshalByRef]
	public class DummyBusMaster : NetNode {
		private static readonly ILog logger = LogManager.GetLogger(typeof(DummyBusMaster));

		public const byte Broadcast = 0;
		public const byte LNBusInit = 0;
		private const byte nodeType = 1;
		public const byte DeviceType = 20;
		public static readonly byte[] NodeTypes = { nodeType };

		/// <summary>
		/// Written by timer callbacks and ProcessMessage and read by SendBusInit and ToString,
		/// hence volatile.
		/// </summary>
		private volatile bool enabled = false;
		private int busInitTimeout = 0;
		private ulong busInitTimeoutId = 0;
		private object lockObject = new object();
		private int busInitInterval = 0;
		/// <summary>
		/// Filled across a chain of bus-init messages and copied into nodes only when the chain
		/// ends, so nodes never holds a half-built list.
		/// </summary>
		private readonly List<byte> newNodes = new List<byte>();
		private byte msgIndex = 0;
		private List<byte> nodes = new List<byte>();
		

		/// <summary>
		/// Initializes a new instance of the DummyBusMaster class.
		/// </summary>
		public DummyBusMaster(LnNet net)
			: base(net) {
		}

		public void Start(int busInitInterval, int busInitTimeout) {
			this.busInitInterval = busInitInterval;
			this.busInitTimeout = busInitTimeout;
			enabled = false;
			StartBusInitTimeoutTimer();
		}

		public void Stop() {
			// Does not cancel a pending timeout; if that fires, enabled turns true but SendBusInit
			// sends nothing while the interval is 0.
			busInitInterval = 0; //disable businits
		}

		#region NetNode
		public override byte NodeType {
			get {
				return DummyBusMaster.nodeType;
			}
		}

		public override void ProcessMessage(LnMessage msg) {
			if(msg.Sender == DummyBusMaster.nodeType) {
				//BusInit from other busmaster
				if(IsBusInitFromOtherBusMaster(msg)) {
					System.Diagnostics.Trace.WriteLine("Other BusInit");
					enabled = false; //I'm not active anymore
					//start timeouttimer
					StartBusInitTimeoutTimer();
				} else if(msg.Receiver == DummyBusMaster.Broadcast && msg.MsgId == DummyBusMaster.LNBusInit) {
					//build nodeslist
					if(msg.Data[0] == 0) {
						// Index 0 starts a new chain and discards any partial one.
						newNodes.Clear();
						msgIndex = 0;
					}
					// Out-of-sequence messages are skipped. Example: a lone init with data [0, 1,
					// 20] has index 0, adds 1 from the pair at positions 1 and 2, and, being under
					// 10 bytes, ends the chain with nodes = [1].
					if(msg.Data[0] == msgIndex) {
						msgIndex++;
						// Takes the first byte of each two-byte pair after the index; a trailing
						// odd byte is skipped.
						for(int i = 1; i + 1 < msg.Data.Count; i += 2) {
							newNodes.Add(msg.Data[i]);
						}
						// A message shorter than 10 bytes is the last of the chain.
						if(msg.Data.Count < 10) {
							//finished
							nodes = new List<byte>(newNodes);
						}
					}
				}
			} else {
				//check if sender and receiver are valid
				bool invalidSender = !nodes.Contains(msg.Sender);
				// A broadcast receiver is always accepted; any other receiver must be in the node
				// list.
				bool invalidReceiver = msg.Receiver != DummyBusMaster.Broadcast && !nodes.Contains(msg.Receiver);
				if(msg.Receiver == DummyBusMaster.nodeType) {
					//always send to busmaster
				}
				if(invalidSender || invalidReceiver) {
					System.Diagnostics.Trace.WriteLine("Throwing away -"
						+ (invalidSender ? " unknown sender" : "")
						+ (invalidReceiver ? " unknown receiver" : "")
						+ ": " + msg);
				} else {

					if(msg.Receiver == DummyBusMaster.Broadcast && msg.MsgId == DummyBusMaster.LNBusInit
						&& msg.Data.Count < msg.Data.MaxCount) {
						AppendMyDataAndSend(msg);
					} else {
						SendMessage(msg);
					}
				}
			}
		}
		#endregion

		#region private
		private void StartBusInitTimeoutTimer() {
			// Each start yields a new id and only the latest is kept, so an earlier timer that
			// fires later is ignored; this is how a restart replaces the previous timeout.
			ulong id = Timer.Start(busInitTimeout, OnBusInitTimeout);
			lock(lockObject) {
				busInitTimeoutId = id;
			}
		}

		private void OnBusInitTimeout(Timer.ElapsedEventArgs args) {
			bool timerOk = false;
			lock(lockObject) {
				timerOk = args.TimerId == busInitTimeoutId;
			}

			if(timerOk) {
				System.Diagnostics.Trace.WriteLine("BusInitTimeout");
				enabled = true;
				SendBusInit();
			} else {
				//some other timer already fired ?!?
				//could happen if there are many threads and the timer callback is slow
			}
		}

		private static bool IsBusInitFromOtherBusMaster(LnMessage msg) {
			// Matches a chain-starting bus init from node type 1 with a device type other than
			// this one's, so this node's own bus inits never disable it.
			return msg.Receiver == LNBusInit
				&& msg.MsgId == LNBusInit
				&& msg.Data.Count >= 3
				&& msg.Data[0] == 0
				&& msg.Data[1] == nodeType
				&& msg.Data[2] != DeviceType;
		}

		private void AppendMyDataAndSend(LnMessage msg) {
			// With one byte left the two-byte entry cannot fit: a zero byte fills the message, it
			// is sent, and a new message with the next index carries the entry.
			if(msg.Data.Count == msg.Data.MaxCount - 1) {
				msg.Data.Add(new byte[] { 0x00 }); //dummy for "insert"
				SendMessage(msg);
				// The byte cast wraps, so index 255 is followed by 0.
				byte newIndex = (byte)(msg.Data[0] + 1);
				msg = new LnMessage(msg.Sender, msg.Receiver, msg.MsgId, new byte[] { newIndex });
			}
			msg.Data.Add(new byte[] { NodeInfo.NodeType, NodeInfo.DeviceType });
			SendMessage(msg);
		}
		#endregion

		public LnNodeInfo NodeInfo {
			get {
				return new LnNodeInfo(DummyBusMaster.nodeType, DummyBusMaster.DeviceType);
			}
		}

		public event RemotingEventHandler NodeTypeChanged;
		public event RemotingEventHandler StatusChanged;

		public ILnMessageProcessor[] MessageProcessors {
			get {
				return new ILnMessageProcessor[0];
			}
		}

		public bool IsActive {
			get { return true; }
		}

		private void SendBusInit() {
			// Checked on every tick, so clearing enabled or setting the interval to 0 ends the
			// repeating chain at the next firing.
			if(enabled && busInitInterval > 0) {
				byte index = 0;
				LnMessage msg = new LnMessage(DummyBusMaster.nodeType, DummyBusMaster.LNBusInit,
					DummyBusMaster.LNBusInit, new byte[] { index, DummyBusMaster.nodeType, DummyBusMaster.DeviceType });
				SendMessage(msg);
				// This timer's id is not stored, so the chain can only end through the check
				// above.
				Timer.Start(busInitInterval, delegate(Timer.ElapsedEventArgs args) {
					SendBusInit();
				});
			}
		}

		private void SendMessage(LnMessage msg) {
			logger.Debug("Send: " + msg);
			OutQueue.Enqueue(msg);
		}

		protected override void Dispose(bool disposing) {
			if(disposing) {
				Stop();
			}
			base.Dispose(disposing);
		}

		public override string ToString() {
			return "DummyBusMaster: " + (enabled ? "active" : "idle");
		}
	}
}
