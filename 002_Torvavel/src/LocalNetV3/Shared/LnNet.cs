/*
 * Hosts a set of network nodes in one ordered list and moves queued messages between them on a
 * dedicated background thread. The list holds the router, the common PC node and any nodes added
 * later: created nodes, the v2 router, the dummy bus master and the external licence. Each node's
 * OutQueue signals new data, which wakes the thread. The thread then picks the next non-empty
 * queue in round-robin order, dequeues one message under netLock and picks a receiver with
 * FindRoute. It delivers the message outside the lock. The constructor adds the router first, so
 * it sits at index 0, and debug events are recorded only for messages leaving or reaching that
 * index. The throwing read methods wrap their ReturnValue counterparts in Retrier.Retry, and
 * Dispose stops the thread before disposing every remaining node.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading;
using Torvavel.LocalNetV3.Shared.Nodes;
using Torvavel.LocalNetV3.Shared.Remoting;
using Torvavel.LocalNetV3.Shared.Threading;
using log4net;

namespace Torvavel.LocalNetV3.Shared
{
	[MarshalByRef]
	public class LnNet : ILnNet, IDisposable
	{
		private static readonly ILog logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
		
		public delegate void NodeHandler( LnNet sender, LnNode node );

		/// <summary>
		/// Identifies this net in the thread name, the status log line and ToString.
		/// </summary>
		private readonly string netUrl;
		/// <summary>
		/// Guards the nodes list and dataAvailable, and is also the monitor the net thread waits on
		/// and is pulsed through.
		/// </summary>
		private readonly object netLock = new object();
		/// <summary>
		/// Volatile because it is set by stopNet on a caller's thread and read by the net thread
		/// and by Disposing.
		/// </summary>
		private volatile bool stop = false;

		/// <summary>
		/// Order matters: index 0 is the router, and both the round-robin scan and FindRoute walk
		/// this list cyclically.
		/// </summary>
		private readonly NetNodesList nodes = new NetNodesList();

		private NetRouter router;
		private LnV2Router v2Router;
		private WindowsPcNode commonNode;
		private ExternalLicence externalLicense;

		private Thread netThread;
		/// <summary>
		/// Starts true so the first pass of the net thread scans all queues before it ever waits.
		/// </summary>
		private bool dataAvailable = true;
		private readonly LnServer server;

		private bool disposed = false;
		private readonly IDictionary options;

	    private DummyBusMaster busMaster;

		/// <summary>
		/// The router must be added before the common node so it lands at index 0; the thread
		/// starts last, once both nodes exist.
		/// </summary>
		public LnNet( LnServer server, string netUrl, IDictionary options, IDictionary routerOptions )
		{
            this.options = options;
			logger.Debug( "Created" );
			this.server = server;
			this.netUrl = netUrl;
			createRouter( netUrl, routerOptions );
			createCommonNode();
			start();
		}

	    public ILog Logger
	    {
	        get { return logger; }
	    }

	    public IDictionary Options
	    {
	        get { return options; }
	    }

	    /// <summary>
	    /// A key that is present but holds a value of another type makes the cast throw instead of
	    /// falling back to def.
	    /// </summary>
	    public T GetOption<T>(string optionName, T def)
	    {
	        if (options.Contains(optionName))
	        {
	            return (T) options[optionName];
	        }

	        return def;
	    }

        public JobQueuePool JobQueuePool
		{
			get { return server.JobQueuePool; }
		}

        /// <summary>
        /// Get all local nodes including the CommonNode
        /// </summary>
        public ILnNode[] LocalNodes
        {
            get
            {
                ArrayList nodeList=new ArrayList();
                foreach (NetNode netNode in this.nodes)
                {
                    if (netNode is LnNode)
                    {
                        //if the debug console is running on a client connection over tcp the 
                        //transfer of the NetNode would end in an assambly miss match, becouse the
                        //debug console has no ref. to shared.dll. so only LnNodes will be returend.
                        nodeList.Add(netNode);
                    }
                }

                // ToArray with typeof(ILnNode) already builds an ILnNode[], so the 'as' only types
                // the result.
                return nodeList.ToArray(typeof(ILnNode)) as ILnNode[];
            }
        }

        /// <summary>
        /// Get all local nodes(debug only)
        /// </summary>
        public NetNode[] DebugNodes
        {
            get
            {
                return nodes.ToArray(typeof(NetNode)) as NetNode[];
            }
            
        }

        public IWindowsPcNode CommonNode
		{
			get { return commonNode; }
		}
        
        /// <summary>
        /// Get the node info list for the CommonNode 
        /// </summary>
        public LnNodeInfo[] Nodes
		{
            get { return commonNode.Nodes; }
		}

		/// <summary>
		/// Local LnNodes answer directly with Ok; only when no local node of that type has a
		/// non-null DeviceVersion is the common node asked.
		/// </summary>
		public ReturnValue<DeviceVersion> GetDeviceVersionRv( byte nodeType )
		{
			// for local nodes use the local version to increase performance
			DeviceVersion deviceVersion = LocalGetDeviceVersion( nodeType );
			if ( deviceVersion != null )
			{
				return new ReturnValue<DeviceVersion>( ReturnCode.Ok, deviceVersion );
			}

			// for remote modules we get the version from the commonNode
			ReturnCode rc = commonNode.GetDeviceVersion( nodeType, out deviceVersion );
			return new ReturnValue<DeviceVersion>( rc, deviceVersion );
		}
		
        /// <summary>
        /// Get the DeviceVersion for a sub module 
        /// </summary>
        /// <param name="nodeType"></param>
        /// <param name="subNodeType"></param>
        /// <returns></returns>
        public ReturnValue<DeviceVersion> GetDeviceVersionRv(byte nodeType, byte subNodeType)
        {
            // for local nodes use the local version to increase performance
            DeviceVersion deviceVersion = LocalGetDeviceVersion(nodeType);
            // The local lookup matches on nodeType only; subNodeType is passed on only in the
            // remote query to the common node.
            if (deviceVersion != null)
            {
                return new ReturnValue<DeviceVersion>(ReturnCode.Ok, deviceVersion);
            }

            // for remote modules we get the version from the commonNode
            ReturnCode rc = commonNode.GetDeviceVersion(nodeType, subNodeType, out deviceVersion);
            return new ReturnValue<DeviceVersion>(rc, deviceVersion);
        }

		/// <summary>
		/// Returns the DeviceVersion of the first LnNode whose NodeType matches, or null when there
		/// is none, which sends the caller to the remote path.
		/// </summary>
		private DeviceVersion LocalGetDeviceVersion( byte nodeType )
		{
			foreach ( NetNode netNode in nodes )
			{
				if ( netNode is LnNode )
				{
					LnNode lnNode = (LnNode)netNode;
					if ( lnNode.NodeType == nodeType )
					{
						return lnNode.DeviceVersion;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Takes the first entry with a matching NodeType. Example: with an entry of NodeType 3 and
		/// DeviceType 7, nodeType 3 gives true and 7. With no match it returns false, and
		/// deviceType stays 0xff.
		/// </summary>
		public static bool GetDeviceTypeRv( byte nodeType, out byte deviceType, LnNodeInfo[] nodes )
		{
			bool result = false;
			deviceType = 0xff;

			foreach ( LnNodeInfo nodeInfo in nodes )
			{
				if ( nodeInfo.NodeType == nodeType )
				{
					result = true;
					deviceType = nodeInfo.DeviceType;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// Example: deviceType 2, requested device type 2, requested node types {4,5}: nodeType 5
		/// gives true, nodeType 6 gives false. A device type mismatch gives false before the array
		/// is examined.
		/// </summary>
		public static bool IsNode( byte nodeType, byte deviceType, byte[] requestedNodeTypes, byte requestedDeviceType )
		{
			// device types must match
			if ( deviceType != requestedDeviceType )
			{
				return false;
			}
			return ( Array.IndexOf( requestedNodeTypes, nodeType ) >= 0 );
		}


		public ReturnValue<ulong> ReadOptionsRv( byte nodeType )
		{
			return commonNode.ReadOptionsRv( nodeType );
		}

		public ReturnValue<ulong> ReadOptionsRv( byte nodeType, TimeSpan timeout )
		{
			return commonNode.ReadOptionsRv( nodeType, timeout );
		}

		public ReturnValue<int> ReadPropertyRv( byte nodeType, ushort property )
		{
			int value;
			// The out value is wrapped whatever the return code is, so callers must check
			// ReturnCode before using Value.
			ReturnCode rc = commonNode.ReadProperty( nodeType, property, out value );
			return new ReturnValue<int>( rc, value );
		}

		public DeviceVersion GetDeviceVersion( byte nodeType )
		{
			// The Rv call is handed to Retrier.Retry with 3; if the final ReturnCode is not Ok, a
			// LocalNetException carrying that code is thrown.
			ReturnValue<DeviceVersion> result = Retrier.Retry<DeviceVersion>( delegate()
			{
				return GetDeviceVersionRv( nodeType );
			}, 3 );
			if ( result.ReturnCode != ReturnCode.Ok )
			{
				throw new LocalNetException( string.Format( "Error reading DeviceVersion ({0}).", result.ReturnCode ) );
			}
			return result.Value;
		}
        /// <summary>
        /// Get the DeviceVersion for a sub module 
        /// </summary>
        /// <param name="nodeType"></param>
        /// <param name="subNodeType"></param>
        /// <returns></returns>
        public DeviceVersion GetDeviceVersion(byte nodeType, byte subNodeType)
        {
            ReturnValue<DeviceVersion> result = Retrier.Retry<DeviceVersion>(delegate()
            {
                return GetDeviceVersionRv(nodeType,subNodeType);
            }, 3);
            if (result.ReturnCode != ReturnCode.Ok)
            {
                throw new LocalNetException(string.Format("Error reading DeviceVersion ({0}).", result.ReturnCode));
            }
            return result.Value;
        }

		public ulong ReadOptions( byte nodeType )
		{
			// Same retry-then-throw pattern as GetDeviceVersion, over ReadOptionsRv without a
			// timeout.
			ReturnValue<ulong> result = Retrier.Retry<ulong>( delegate()
			{
				return ReadOptionsRv( nodeType );
			}, 3 );
			if ( result.ReturnCode != ReturnCode.Ok )
			{
				throw new LocalNetException( string.Format( "Error reading options({0}).", result.ReturnCode ) );
			}
			return result.Value;
		}

		public int ReadProperty( byte nodeType, ushort property )
		{
			// Same retry-then-throw pattern, over ReadPropertyRv.
			ReturnValue<int> result = Retrier.Retry<int>( delegate()
			{
				return ReadPropertyRv( nodeType, property );
			}, 3 );
			if ( result.ReturnCode != ReturnCode.Ok )
			{
				throw new LocalNetException( string.Format( "Error reading property({0}).", result.ReturnCode ) );
			}
			return result.Value;
		}

		public bool IsActive
		{
			get { return commonNode.IsActive; }
		}

        /// <summary>
        /// Start busmaster functionality
        /// </summary>
        /// <param name="busInitInterval">delay in ms between config parameter exchanges</param>
        /// <param name="busInitTimeout">timeout in ms till all retries must be done</param>
	    public void StartDummyBusMaster(int busInitInterval, int busInitTimeout)
	    {
	        // Only one bus master exists at a time; while one is running, further calls are
	        // ignored, along with their interval and timeout values.
	        if (this.busMaster == null)
	        {
	            this.busMaster=new DummyBusMaster(this);

	            //register done/abort event handling
	            this.busMaster.Disposed+=new DisposedHandler(node_Disposed);

	            //add the new net node
	            this.addNetNode(this.busMaster);

	            //start sending data stream
	            this.busMaster.Start(busInitInterval,busInitTimeout);
	        }
	    }

	    /// <summary>
	    /// Stop busmaster functionality
	    /// </summary>
	    public void StopDummyBusMaster()
	    {
	        // Stops and disposes the bus master, then clears the field so a later
	        // StartDummyBusMaster can create a new one.
	        if (this.busMaster != null)
	        {
	            this.busMaster.Stop();
	            this.busMaster.Dispose();
	            this.busMaster = null;
	        }
	    }


		public event RemotingEventHandler StatusChanged;
		public event RemotingEventHandler BusConfigChanged;
		public event RemotingEventHandler OptionsChanged;
        public event RemotingEventHandler LicenceKeyAvailableChanged;
        public event RemotingEventHandler DebugEvents;

		public NetRouter Router
		{
			get { return router; }
		}

		public event NodeHandler NodeAdded;
        public event NodeHandler NodeRemoved;

		private void onNodeAdded( LnNode node )
		{
			// Raised only for LnNode instances; addNetNode filters out other NetNode kinds.
			if ( NodeAdded != null )
				NodeAdded( this, node );
		}

		private void onNodeRemoved( LnNode node )
		{
			if ( NodeRemoved != null )
				NodeRemoved( this, node );
		}

		// v2 support

		public ILnV2Router GetV2Router()
		{
			// Each call builds and adds a new LnV2Router and stores it in v2Router, which stopNet
			// disposes.
			v2Router = new LnV2Router( this );
			addNetNode( v2Router );
			return v2Router;
		}

		private void createRouter( string netUrl, IDictionary routerOptions )
		{
			// The handler is attached before the router is added, so the net thread cannot deliver
			// traffic to it before its state changes are observed.
			router = NetRouter.CreateRouter( this, netUrl, routerOptions );
			router.ConnectStateChanged += new RemotingEventHandler(router_ConnectStateChanged);
			logger.Debug("Router State after init: " + router.CurrentConnectState.State + "(Detail: " + router.CurrentConnectState.Detail + ")");
			addNetNode( router );
		}

		private void createCommonNode()
		{
			// Status, bus config and options events of the common node are re-raised as this
			// object's own events.
			commonNode = new WindowsPcNode( this );
			commonNode.StatusChanged += new RemotingEventHandler( commonNode_StatusChanged );
			commonNode.BusConfigChanged += new BusConfigChangedHandler( commonNode_BusConfigChanged );
			commonNode.OptionsChanged += new OptionsChangedHandler( CommonNode_OnOptionsChanged );
			addNetNode( commonNode );
		}

		private void start()
		{
			netThread = new Thread( new ThreadStart( netThreadStart ) );
			netThread.Name = "LnNet Thread (" + netUrl  + ")";
			netThread.Start();
		}

		/// <summary>
		/// Disposes both routers, then sets stop and pulses netLock so a net thread blocked in
		/// Monitor.Wait wakes, sees stop and returns.
		/// </summary>
		private void stopNet()
		{
			if ( v2Router != null )
			{
				v2Router.Dispose();
				v2Router = null;
			}
			router.ConnectStateChanged -= new RemotingEventHandler(router_ConnectStateChanged);
			router.Dispose();
			router = null;
			stop = true;
			lock ( netLock )
			{
				Monitor.Pulse( netLock );
			}
		}

		private void netThreadStart()
		{
			// Buffers debug events; the stopwatch runs only while events are pending and marks the
			// 10 ms flush window.
			List<DebugEvent> events = new List<DebugEvent>();
			// the debug events are sent all 10 ms
			Stopwatch swSendDebugEvents = new Stopwatch();
			int sendDebugEvents = 10;


			int index = 0;

			while ( true )
			{
				try
				{
					int placeHolder;
					NetNode senderNode = null;
					LnMessage msg = null;
					lock ( netLock )
					{
						while ( !stop && !dataAvailable )
						{
						    // Waits only for what remains of the flush window, or indefinitely
						    // (-1) when nothing is pending. Example: 4 ms elapsed gives a 6 ms
						    // wait; 12 ms elapsed gives 0.
						    int time = swSendDebugEvents.IsRunning ? Math.Max(sendDebugEvents - (int) swSendDebugEvents.ElapsedMilliseconds, 0) : -1;                            
						    Monitor.Wait( netLock, time );
                            // Buffered debug events are flushed only from this wait loop, that is,
                            // while the thread is idle or waking up.
                            if (swSendDebugEvents.IsRunning && swSendDebugEvents.ElapsedMilliseconds >= sendDebugEvents)
						    {
						        SendDebugMessages(swSendDebugEvents, events);
						    }

						}
						// Stop is tested after the wait loop, so queued messages are not drained
						// once stop is set.
						if ( stop )
						{
							return;
						}
						// The search starts at the rotating index, so every node's queue gets a
						// turn.
						placeHolder = FindNotEmptyNode( index );
						if ( placeHolder < 0 )
						{
							// No queue has data, so the next iteration waits. Any enqueue after
							// this point sets the flag again through OutQueue_DataAvailable.
							dataAvailable = false;
						}
						else
						{
							// msg has to be removed from the queue so that FindRoute can work properly
							senderNode = nodes[placeHolder];
							msg = senderNode.OutQueue.Dequeue();
						}
					}

					if ( placeHolder >= 0 )
					{

						
						//check if a debug console is connected to the router and fill the buffer
                        if (placeHolder == 0 && DebugEvents!=null)
						{
                            // A message taken from index 0 (the router) is recorded as Received; a
                            // clone is buffered rather than the live message.
                            if (!swSendDebugEvents.IsRunning)
						        swSendDebugEvents.Start();
                            
                            events.Add(new DebugEvent(DebugEvent.Events.Received, msg.Clone()));
						}

						NetNode receiverNode;
						lock ( netLock )
						{
							// Routing runs under the lock because the node list can change through
							// add and remove calls on other threads.
							int receiverIndex = FindRoute( placeHolder, msg );
							// A message routed to index 0 is recorded as Sent.
							if (receiverIndex == 0 && DebugEvents!=null)
							{
                                if (!swSendDebugEvents.IsRunning)
						            swSendDebugEvents.Start();
                                events.Add(new DebugEvent(DebugEvent.Events.Sent, msg.Clone()));
							}
							receiverNode = nodes[receiverIndex];
						}

						// no lock here because otherwise it might create a dead lock ( Router sends to client, client blocks, client wants to send
						// a message -> tries to lock, Router wants to send another message - ... )
						try
						{
							// A failure in one receiver is logged, and the loop goes on with the
							// next message.
							receiverNode.ProcessMessage( msg );
						}
						catch (Exception ex)
						{
							logger.Error(string.Format("ProcessMessage {0}: {1}", msg, ex));
						}
					}
					lock ( netLock )
					{
						// Advances the round-robin start, using the count read under the lock.
						// Example: with 3 nodes, index 2 wraps to 0.
						index = ( index + 1 ) % nodes.Count;
					}
				}
				catch (Exception ex)
				{
					// Catches everything so the net thread keeps running after an unexpected
					// error; only stop ends the loop.
					logger.Error(string.Format("NetThread Exception: {0}", ex));
				}
			}
		}

	    /// <summary>
	    /// Raises DebugEvents asynchronously with an array of the buffered events, clears the
	    /// buffer and resets the stopwatch so the next recorded event starts a new window.
	    /// </summary>
	    private void SendDebugMessages(Stopwatch sw, List<DebugEvent> events)
	    {
	        if (events.Count > 0)
	        {
	                DebugEvents.BeginInvoke(this, new DebugEventsArgs(events.ToArray()), null, null);
	                events.Clear();
	        }
	        sw.Stop();
	        sw.Reset();
	    }

	    /// <summary>
	    /// Checks each queue once, cyclically from startSearch. Example: with 4 nodes and start 2,
	    /// it checks 2, 3, 0, 1. It returns -1 when all are empty.
	    /// </summary>
	    private int FindNotEmptyNode( int startSearch )
		{
			int result = -1;
			int count = nodes.Count;
			for ( int i = 0 ; i < count ; i++ )
			{
				int index = ( startSearch + i ) % count;
				int queueCount = nodes[index].OutQueue.Count;
				if ( queueCount > 0 )
				{
					result = index;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// A Receiver of 0 goes to the node after the sender. Otherwise the walk moves forward
		/// until it reaches a node whose NodeType equals the message's Sender or Receiver, or is 0,
		/// or until it wraps back to startIndex, which then returns the sender's own index.
		/// </summary>
		private int FindRoute( int startIndex, LnMessage msg )
		{
			// never send to the sender of the message so as first candidate use startIndex+1
			int index = ( startIndex + 1 ) % nodes.Count;

			if ( msg.Receiver == 0 )
			{
				index = ( startIndex + 1 ) % nodes.Count;
			}
			else
			{
				NetNode node = nodes[index];
				while (
					node.NodeType != msg.Sender
					&& node.NodeType != msg.Receiver
					&& node.NodeType != 0
					&& index != startIndex // we don't find it
				)
				{
					index = ( index + 1 ) % nodes.Count;
					node = nodes[index];
				}
			}
			return index;
		}

		/// <summary>
		/// Returns an existing node implementing the interface or creates one; a null interface
		/// gives null.
		/// </summary>
		public ILnNode GetNode( Type nodeInterface )
		{
			ILnNode result = null;
			if ( nodeInterface != null )
			{
				result = FindNode( nodeInterface );
				if ( result == null )
				{
					result = CreateNode( nodeInterface );
				}
			}
			return result;
		}

		/// <summary>
		/// Scans only LnNodes without breaking, so when several match, the last one in list order
		/// is returned.
		/// </summary>
		public ILnNode FindNode( Type nodeInterface )
		{
			ILnNode result = null;

			foreach (NetNode node in nodes)
			{
				if ( node is LnNode )
				{
					if ( ImplementsInterface( node.GetType(), nodeInterface ) )
					{
						result = (ILnNode)node;
					}
				}
			}
			return result;
		}

		/// <summary>
		/// Exact type equality against every interface the type implements, inherited ones
		/// included; no assignability check is made.
		/// </summary>
		private static bool ImplementsInterface( Type type, Type ifc )
		{
			bool result = false;
			foreach ( Type ti in type.GetInterfaces() )
			{
				if ( ti == ifc )
				{
					result = true;
					break;
				}
			}
			return result;
		}

		/// <summary>
		/// The Disposed subscription makes a node remove itself from the list when it is disposed.
		/// A failed lookup throws instead of returning null.
		/// </summary>
		public ILnNode CreateNode( Type nodeInterface )
		{
			LnNode result = InternalCreateNode( nodeInterface );
			if ( result == null )
			{
				logger.Debug("Create node for interface " + nodeInterface + " failed!");
				throw new Exception( "Create node for interface: " + nodeInterface + " failed" );
			}
			result.Disposed += new DisposedHandler( node_Disposed );
			addNetNode( result );
			return result;
		}

		/// <summary>
		/// Uses the first registered type implementing the interface and invokes its public
		/// constructor taking an LnNet.
		/// </summary>
		private LnNode InternalCreateNode( Type nodeInterface )
		{
			foreach ( Type nodeType in server.nodeTypes )
			{
				foreach ( Type ifc in nodeType.GetInterfaces() )
				{
					if ( ifc == nodeInterface )
					{
						ConstructorInfo ci = nodeType.GetConstructor(new Type[] { typeof(LnNet) });
						return (LnNode)ci.Invoke( new object[] { this } );
					}
				}
			}
			return null;
		}

		/// <summary>
		/// Subscribes to the queue and adds the node in one locked step, so the thread never sees a
		/// node whose data signal is missing; NodeAdded is raised outside the lock.
		/// </summary>
		private void addNetNode( NetNode node )
		{
			lock ( netLock )
			{
				node.OutQueue.DataAvailable += new NetNodeQueue.DataAvailableHandler( OutQueue_DataAvailable );
				nodes.Add( node );
			}
			if ( node is LnNode )
			{
				onNodeAdded( (LnNode)node );
			}
		}

		private void removeNetNode( NetNode node )
		{
			lock ( netLock )
			{
				// Unsubscribing with a new delegate works because delegates compare equal by
				// target and method.
				node.OutQueue.DataAvailable -= new NetNodeQueue.DataAvailableHandler( OutQueue_DataAvailable );
				nodes.Remove( node );
			}
			if ( node is LnNode )
			{
				onNodeRemoved( (LnNode)node );
			}
		}

		public string NetUrl
		{
			get { return netUrl; }
		}

		public event DisposedHandler Disposed;

		~LnNet()
		{
			// From the finalizer, only the disposed flag is set; the thread and nodes are left
			// alone.
			Dispose( false );
		}

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}

		public bool Disposing
		{
			// Reports the stop flag, which becomes true once stopNet has run.
			get { return stop; }
		}

		/// <summary>
		/// stopNet runs first so the thread exits before nodes are torn down. The loop removes each
		/// node itself if its Dispose did not already do so through node_Disposed, so the list
		/// always shrinks and the loop ends.
		/// </summary>
		private void Dispose( bool disposing )
		{
			if ( !disposed )
			{
				if ( disposing )
				{
					stopNet();

                    //dispose busmaster
                    this.StopDummyBusMaster();


					while ( nodes.Count > 0 )
					{
						NetNode node = nodes[0];
						node.Dispose();
						if ( nodes.Contains( node ) )
						{
							nodes.Remove( node );
						}
					}
					if ( Disposed != null )
					{
						Disposed( this );
					}
					logger.Debug( "Disposed" );
				}
			}
			disposed = true;
		}

		/// <summary>
		/// Any enqueue on any node sets the flag and wakes the waiting net thread.
		/// </summary>
		private void OutQueue_DataAvailable( NetNodeQueue nodeQueue )
		{
			lock ( netLock )
			{
				dataAvailable = true;
				Monitor.Pulse( netLock );
			}
		}

		public override string ToString()
		{
			return "LnNet (" + netUrl + ")";
		}

		private void node_Disposed( IDisposable sender )
		{
			removeNetNode( (NetNode)sender );
		}

		private void commonNode_StatusChanged( object sender, EventArgs args )
		{
			// The common node is expected to raise this event with StatusChangedArgs; other args
			// make the cast throw.
			StatusChangedArgs statusChangedArgs = (StatusChangedArgs)args;
			logger.Info( NetUrl + " status: " + statusChangedArgs.Active );
			fireStatusChanged( statusChangedArgs );
		}

		private void fireStatusChanged( StatusChangedArgs args )
		{
			if ( StatusChanged != null )
			{
				StatusChanged( this, args );
			}
		}

		private void commonNode_BusConfigChanged( object sender, BusConfigChangedArgs args )
		{
			fireBusConfigChanged( args );
		}

		

		private void fireBusConfigChanged( BusConfigChangedArgs args )
		{
			if ( BusConfigChanged != null )
			{
				BusConfigChanged( this, args );
			}
		}

		private void CommonNode_OnOptionsChanged( object sender, OptionsChangedArgs args )
		{
			fireOptionsChanged( args );
		}

		private void fireOptionsChanged( OptionsChangedArgs args )
		{
			if ( OptionsChanged != null )
			{
				OptionsChanged( this, args );
			}
		}

		public ConnectStateChangedArgs GetCurrentConnectState()
		{
			return Router.CurrentConnectState;
		}

		private void router_ConnectStateChanged(object sender, EventArgs args)
		{
			// The router is expected to raise this with ConnectStateChangedArgs; other args make
			// the cast throw.
			ConnectStateChangedArgs connectStateChangedArgs = (ConnectStateChangedArgs)args;
			logger.Debug("ConnectStateChanged: " + connectStateChangedArgs.State + "-" + connectStateChangedArgs.Detail);
			
			fireConnectStateChanged( connectStateChangedArgs );
		}

		public event RemotingEventHandler ConnectStateChanged;

		private void fireConnectStateChanged(ConnectStateChangedArgs args)
		{
			if (ConnectStateChanged != null) ConnectStateChanged(this, args);
		}

		internal void CreateExternalLicense(int torvavelSerialNumber )
		{
			// addNetNode takes netLock again inside this lock, which works because Monitor locks
			// are reentrant on the same thread; only one licence node is created.
			lock ( netLock )
			{
				if ( externalLicense == null )
				{
					externalLicense = new ExternalLicence(this, torvavelSerialNumber);
					addNetNode( externalLicense );
				}
			}
		}

		internal void RemoveExternalLicense()
		{
			lock ( netLock )
			{
				// The node is taken out of routing before it is disposed, and the field is cleared
				// so it can be created again.
				if ( externalLicense != null )
				{
					removeNetNode( externalLicense );
					externalLicense.Dispose();
					externalLicense = null;
				}
			}
		}
	}
}
