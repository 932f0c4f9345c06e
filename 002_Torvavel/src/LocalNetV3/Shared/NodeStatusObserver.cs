/*
 * Tracks whether a node answers pings and reports changes through StatusChanged. When the node
 * reports a type other than 0xff, the observer sends a ping with that type as sender, starts a
 * timer and waits. A matching reply marks the node enabled, and each timeout resends the ping and
 * keeps waiting; a type of 0xff disables it. State changes run under lockObject, and the state
 * classes are shared singletons acting on the observer passed to them.
 */
using System;
using Torvavel.LocalNetV3.Shared.Timers;
using Torvavel.LocalNetV3.Shared.Threading;

namespace Torvavel.LocalNetV3.Shared
{
	public class NodeStatusObserver 
		: LnService
	{
		#region member + constructor
		private const byte receiver = 1;

		private const byte msgId = 0xfe;
		private const byte MSG_READ_OPTIONS = 0xfe;
		
		/// <summary>
		/// Sender is overwritten with the node type on every start, so replies are matched against
		/// the latest type.
		/// </summary>
		private readonly LnMessage pingMessage 
			= new LnMessage(0x00, receiver, msgId, new byte[]{0x00});

		private object lockObject = new object();

		/// <summary>
		/// Id of the one timer whose expiry still counts; stopTimer only clears it, so a timer
		/// already running fires later and is ignored.
		/// </summary>
		private ulong pingTimerId = 0;

		private System.TimeSpan pingInterval 
			= System.TimeSpan.FromMilliseconds(500);

		private State state = NodeDisabled.Instance;

		public NodeStatusObserver(LnNode node) : base(node)
		{
			node.NodeTypeChanged +=new Remoting.RemotingEventHandler(node_NodeTypeChanged);
		}
		#endregion

		#region event
		private StatusChangedHandler StatusChanged_;

		public event StatusChangedHandler StatusChanged
		{
			[System.Runtime.CompilerServices.MethodImpl(
				System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			add
			{ StatusChanged_ += value; }

			[System.Runtime.CompilerServices.MethodImpl(
				System.Runtime.CompilerServices.MethodImplOptions.Synchronized)]
			remove
			{ StatusChanged_ -= value; }
		}
		#endregion

		#region property
		public System.TimeSpan PingInterval
		{
			get
			{
				lock(lockObject) { return pingInterval; }
			}
			set
			{
				lock(lockObject) { pingInterval = value; }
			}
		}

		public bool NodeActive
		{
			get
			{
				lock(lockObject) { return state == NodeEnabled.Instance; }
			}
		}
		#endregion

		#region private
		private void sendPing()
		{
			send(pingMessage);
			// Restarted after every ping, so while waiting, pings repeat every PingInterval until
			// a reply or a stop.
			startTimer();
		}

		private void startTimer()
		{
			lock(lockObject)
			{
				pingTimerId = Timer.Start(pingInterval, new Timer.ElapsedHandler(pingTimer_Elapsed));
			}
		}

		private void stopTimer()
		{
			lock(lockObject)
			{
				pingTimerId = 0;
			}
		}


		/// <summary>
		/// Only the enabled and disabled states raise StatusChanged, queued as a job with true or
		/// false as its parameter; entering WaitForAnswer changes NodeActive without an event.
		/// </summary>
		private void changeState(State nextState)
		{
			if (state!=nextState)
			{
				this.state = nextState;

				if (state == NodeEnabled.Instance)
				{
					log.Info("StatusChanged to active");
					node.Net.JobQueuePool.Enqueue(this, 
						new Job.JobHandler(onStatusChangedJob), true);
				}
				else if (state == NodeDisabled.Instance)
				{
					log.Info("StatusChanged to offline");
					node.Net.JobQueuePool.Enqueue(this, 
						new Job.JobHandler(onStatusChangedJob), false);
				}
				

			}
		}

		private void onStatusChangedJob(Job job)
		{
			if (StatusChanged_ != null)
			{
				StatusChanged_(node, new StatusChangedArgs((bool)job.Param));
			}
		}

		#endregion

		#region Message-Stuff
		protected override bool isMyMessage(LnMessage msg)
		{
			lock(lockObject)
			{
				// Replies count only while a ping is outstanding.
				return msg.Sender == pingMessage.Sender
					&& msg.Receiver == pingMessage.Receiver
					&& msg.MsgId == pingMessage.MsgId
					&& state == WaitForAnswer.Instance;
			}
		}

		protected override void processMessage(LnMessage msg)
		{
			lock(lockObject)
			{
				state.OnMessage(this);
			}
		}
		#endregion

		#region timerCallback
		private void pingTimer_Elapsed(Timer.ElapsedEventArgs args)
		{
			lock(lockObject)
			{
				// Drops expiries from timers replaced by a newer ping or cleared by stopTimer.
				if (pingTimerId == args.TimerId)
				{
					state.OnTimeout(this);
				}
			}
		}
		#endregion

		#region Nodetype changed

		private void node_NodeTypeChanged(object sender, EventArgs args)
		{
			NodeTypeChangedArgs nodeEventArgs = (NodeTypeChangedArgs)args;
			
			lock(lockObject)
			{
				// 0xff stops observation; any other type restarts it, even from NodeEnabled, which
				// sends a new ping and goes back to waiting.
				if (nodeEventArgs.NodeInfo.NodeType == 0xff)
				{
					state.OnStop(this);
				}
				else
				{
					state.OnStart(this, nodeEventArgs.NodeInfo.NodeType);
				}
			}
		}


		#endregion

		#region state

		/// <summary>
		/// Start and stop act alike in every state; only WaitForAnswer reacts to messages and
		/// timeouts.
		/// </summary>
		private class State
		{
			public virtual void OnStart(NodeStatusObserver nodeStatusObserver, byte nodeType)
			{
				nodeStatusObserver.pingMessage.Sender = nodeType;
				nodeStatusObserver.sendPing();
				changeState(nodeStatusObserver, WaitForAnswer.Instance);
			}

			public virtual void OnStop(NodeStatusObserver nodeStatusObserver)
			{
				nodeStatusObserver.stopTimer();
				changeState(nodeStatusObserver, NodeDisabled.Instance);
			}
			
			public virtual void OnMessage(NodeStatusObserver nodeStatusObserver)
			{}


			public virtual void OnTimeout(NodeStatusObserver nodeStatusObserver)
			{}

			protected void changeState(NodeStatusObserver nodeStatusObserver, State nextState)
			{
				nodeStatusObserver.changeState(nextState);
			}
		}

		private class NodeDisabled : State
		{
			public static readonly NodeDisabled Instance = new NodeDisabled();
		}

		private class NodeEnabled : State
		{
			public static readonly NodeEnabled Instance = new NodeEnabled();
		}

		private class WaitForAnswer : State
		{
			public override void OnMessage(NodeStatusObserver nodeStatusObserver)
			{
				nodeStatusObserver.stopTimer();
				changeState(nodeStatusObserver, NodeEnabled.Instance);
			}
			
			public override void OnTimeout(NodeStatusObserver nodeStatusObserver)
			{
				nodeStatusObserver.sendPing();
			}

			public static readonly WaitForAnswer Instance = new WaitForAnswer();
		}
		#endregion
	}

}
