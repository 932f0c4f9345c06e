using log4net;
using Torvavel.LocalNetV3.Shared.Threading;
using System;
using System.Collections.Generic;
using System.IO;
using System.Net.Sockets;
using System.Reflection;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;

namespace Torvavel.LocalNetV3.Shared.Remoting {
	/// <summary>
	/// One end of a remoting link. Both ends are alike: each answers requests for the objects of
	/// its RemotingEnvironment and sends requests through its RemotingProxy objects. The
	/// RemotingServer makes one per accepted connection, sharing its environment; a program that
	/// connects makes its own with Start(host, port).
	/// <br>Messages are RemotingMessageData objects put through a BinaryFormatter with the
	/// RemotingSurrogateSelector, so objects marked MarshalByRef travel as ObjIds and arrive as
	/// proxies. Responses are handled on the socket's thread, requests each on a queue of
	/// JobQueuePool, one-way messages (events, releases) in order on this client's queue.</br>
	/// </summary>
	public class RemotingClient : IDisposable {
		private static readonly ILog logger = LogManager.GetLogger(typeof(RemotingClient));

		public delegate void StatusChangedHandler(RemotingClient sender, bool connected);

		private readonly object lockObj = new object();
		private readonly RemotingEnvironment environment;
		private readonly RemotingTcpClient tcpClient = new RemotingTcpClient();
		private readonly JobQueuePool jobQueuePool = new JobQueuePool("RemotingClient JobQueuePool");
		private readonly RemotingProxiesCollection proxies = new RemotingProxiesCollection();
		private readonly Dictionary<ulong, AsyncCall> pendingCalls = new Dictionary<ulong, AsyncCall>();
		private StatusChangedHandler statusChanged;
		private bool disposed = false;

		public RemotingClient()
			: this(new RemotingEnvironment())
		{}

		/// <summary>
		/// The server hands in its environment, so all its connections serve the same objects.
		/// </summary>
		internal RemotingClient(RemotingEnvironment environment) {
			this.environment = environment;
			tcpClient.MessageReceived += new RemotingTcpClient.MessageReceivedHandler(TcpClient_MessageReceived);
			tcpClient.StatusChanged += new RemotingTcpClient.StatusChangedHandler(TcpClient_StatusChanged);
		}

		~RemotingClient() {
			Dispose(false);
		}

		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}

		private void Dispose(bool disposing) {
			lock (lockObj) {
				if (disposed) {
					return;
				}
				disposed = true;
			}
			if (disposing) {
				tcpClient.Dispose();
				failPendingCalls("Remoting client disposed.");
				environment.ReleaseClient(this);
				jobQueuePool.Dispose();
			}
		}

		public void Start(string hostname, int port) {
			tcpClient.Start(hostname, port);
		}

		internal void Start(Socket s) {
			tcpClient.Start(s);
		}

		public RemotingEnvironment Environment {
			get { return environment; }
		}

		public JobQueuePool JobQueuePool {
			get { return jobQueuePool; }
		}

		/// <summary>
		/// True when the link to the peer is up, false when it is lost; after a loss the link is
		/// rebuilt by itself and true follows again.
		/// </summary>
		public event StatusChangedHandler StatusChanged {
			add {
				lock (lockObj) {
					statusChanged += value;
				}
			}
			remove {
				lock (lockObj) {
					statusChanged -= value;
				}
			}
		}

		private void fireStatusChanged(bool connected) {
			StatusChangedHandler handler;
			lock (lockObj) {
				handler = statusChanged;
			}
			try {
				if (handler != null) {
					handler(this, connected);
				}
			}
			catch (Exception e) {
				logger.Error(e);
			}
		}

		#region calls to the peer

		/// <summary>
		/// Returns (a proxy for) the object the peer registered under name.
		/// </summary>
		public object GetWellKnownObject(string name) {
			return returnValue(request(new WellKnownObjectData(name)));
		}

		/// <summary>
		/// Calls method on the peer's object objId and returns its result; an exception thrown
		/// there is thrown here as RemotingException1 with the peer's text.
		/// </summary>
		public object RemotingCall(ObjId objId, MethodBase method, object[] inArgs) {
			return returnValue(request(new MethodCallData(objId, method, inArgs)));
		}

		public void RegisterEvent(ObjId objId, string eventName, bool register) {
			bool found = (bool)returnValue(request(new RegisterEventData(objId, eventName, register)));
			if (!found) {
				logger.Warn("Event " + eventName + " of " + objId + " cannot be sent.");
			}
		}

		public RemotingProxy GetProxy(ObjId objId) {
			return proxies.FindById(objId);
		}

		public RemotingProxy CreateProxy(Type type, ObjId objId) {
			RemotingProxy proxy;
			lock (proxies) {
				proxy = proxies.FindById(objId);
				if (proxy == null) {
					proxy = new RemotingProxy(this, type, objId);
					proxies.Add(proxy);
				}
			}
			return proxy;
		}

		/// <summary>
		/// Tells the peer that this side no longer uses the object behind proxy.
		/// </summary>
		public void ReleaseProxy(RemotingProxy proxy) {
			lock (proxies) {
				if (proxies.Contains(proxy)) {
					proxies.Remove(proxy);
				}
			}
			try {
				tcpClient.Send(RemotingMessage.CreateOneWayMessage(serialize(new ReleaseProxyData(proxy.ObjId))));
			}
			catch (Exception e) {
				logger.Debug("Release of " + proxy.ObjId + " not sent: " + e.Message);
			}
		}

		/// <summary>
		/// Called by the event stubs when the event of obj is raised: sends it to the peer.
		/// </summary>
		public void FireEvent(object obj, EventInfo eventInfo, object sender, EventArgs args) {
			RemotingStub stub = environment.GetStubByObject(obj);
			if (stub == null) {
				return;
			}
			try {
				RemotingEventMessage msg = new RemotingEventMessage(stub.ObjId, eventInfo.Name, sender, args);
				tcpClient.Send(RemotingMessage.CreateOneWayMessage(serialize(msg)));
			}
			catch (Exception e) {
				// The raiser of the event is not disturbed by a lost link.
				logger.Error(e);
			}
		}

		private RemotingMessageData request(RemotingMessageData data) {
			RemotingMessage msg = RemotingMessage.CreateRequest(serialize(data));
			AsyncCall call = new AsyncCall();
			lock (pendingCalls) {
				pendingCalls[msg.TransId] = call;
			}
			bool sent = false;
			try {
				sent = tcpClient.Send(msg);
			}
			finally {
				if (!sent) {
					lock (pendingCalls) {
						pendingCalls.Remove(msg.TransId);
					}
				}
			}
			if (!sent) {
				throw new RemotingException1("Not connected.");
			}
			return (RemotingMessageData)call.ReturnValue;
		}

		private static object returnValue(RemotingMessageData data) {
			ExceptionData ed = data as ExceptionData;
			if (ed != null) {
				throw new RemotingException1(ed.Exception);
			}
			return ((ReturnData)data).ReturnValue;
		}

		private void failPendingCalls(string reason) {
			List<AsyncCall> calls;
			lock (pendingCalls) {
				calls = new List<AsyncCall>(pendingCalls.Values);
				pendingCalls.Clear();
			}
			foreach (AsyncCall call in calls) {
				call.Throw(new RemotingException1(reason));
			}
		}

		#endregion

		#region messages from the peer

		private void TcpClient_StatusChanged(RemotingTcpClient sender, bool connected) {
			if (!connected) {
				failPendingCalls("Connection lost.");
			}
			fireStatusChanged(connected);
		}

		private void TcpClient_MessageReceived(RemotingTcpClient sender) {
			RemotingMessage msg;
			while ((msg = sender.Dequeue()) != null) {
				switch (msg.MsgType) {
					case RemotingMessage.Response:
						onResponse(msg);
						break;
					case RemotingMessage.Request:
						jobQueuePool.Enqueue(null, new Job.JobHandler(onRequest), msg);
						break;
					case RemotingMessage.OneWayMsg:
						jobQueuePool.Enqueue(this, new Job.JobHandler(onOneWayMessage), msg);
						break;
					default:
						logger.Warn("Unknown remoting message type " + msg.MsgType);
						break;
				}
			}
		}

		private void onResponse(RemotingMessage msg) {
			AsyncCall call;
			lock (pendingCalls) {
				if (pendingCalls.TryGetValue(msg.TransId, out call)) {
					pendingCalls.Remove(msg.TransId);
				}
			}
			if (call == null) {
				logger.Warn("Response to unknown request " + msg.TransId);
				return;
			}
			try {
				call.Finish(deserialize(msg.Data));
			}
			catch (Exception e) {
				call.Throw(e);
			}
		}

		private void onRequest(Job job) {
			RemotingMessage msg = (RemotingMessage)job.Param;
			RemotingMessageData result;
			try {
				result = answer(deserialize(msg.Data));
			}
			catch (Exception e) {
				result = new ExceptionData(e.ToString());
			}
			byte[] data;
			try {
				data = serialize(result);
			}
			catch (Exception e) {
				data = serialize(new ExceptionData(e.ToString()));
			}
			try {
				tcpClient.Send(RemotingMessage.CreateResponse(msg.TransId, data));
			}
			catch (Exception e) {
				logger.Debug("Response not sent: " + e.Message);
			}
		}

		private RemotingMessageData answer(RemotingMessageData data) {
			MethodCallData mcd = data as MethodCallData;
			if (mcd != null) {
				return getStub(mcd.ObjId).OnMethodCallMessage(this, mcd);
			}
			RegisterEventData red = data as RegisterEventData;
			if (red != null) {
				RemotingStub stub = getStub(red.ObjId);
				bool found = red.Register ? stub.AddEventHandler(this, red.EventName) : stub.RemoveEventHandler(this, red.EventName);
				return new ReturnData(found);
			}
			WellKnownObjectData wkd = data as WellKnownObjectData;
			if (wkd != null) {
				WellKnownStub stub = environment.GetWellKnownStub(wkd.Name);
				if (stub == null) {
					throw new RemotingException1("No well known object " + wkd.Name + ".");
				}
				// Serializing the object marshals it through the environment, which counts this
				// client as holding it.
				return new ReturnData(stub.Object);
			}
			throw new RemotingException1("Unknown request " + data);
		}

		private RemotingStub getStub(ObjId objId) {
			RemotingStub stub = (objId.EnvId == environment.EnvId) ? environment.GetStubById(objId.Id) : null;
			if (stub == null) {
				throw new RemotingException1("No object " + objId + ".");
			}
			return stub;
		}

		private void onOneWayMessage(Job job) {
			RemotingMessage msg = (RemotingMessage)job.Param;
			try {
				RemotingMessageData data = deserialize(msg.Data);
				RemotingEventMessage em = data as RemotingEventMessage;
				if (em != null) {
					RemotingProxy proxy = GetProxy(em.ObjId);
					if (proxy != null) {
						proxy.FireEvent(em.EventName, em.Sender, em.Args);
					}
				}
				ReleaseProxyData rpd = data as ReleaseProxyData;
				if (rpd != null) {
					environment.Release(this, rpd.ObjId);
				}
			}
			catch (Exception e) {
				logger.Error(e);
			}
		}

		#endregion

		#region serialization

		private BinaryFormatter createFormatter() {
			return new BinaryFormatter(new RemotingSurrogateSelector(), new StreamingContext(StreamingContextStates.Remoting, this));
		}

		private byte[] serialize(RemotingMessageData data) {
			using (MemoryStream ms = new MemoryStream()) {
				createFormatter().Serialize(ms, data);
				return ms.ToArray();
			}
		}

		private RemotingMessageData deserialize(byte[] data) {
			using (MemoryStream ms = new MemoryStream(data)) {
				return (RemotingMessageData)createFormatter().Deserialize(ms);
			}
		}

		#endregion
	}
}
