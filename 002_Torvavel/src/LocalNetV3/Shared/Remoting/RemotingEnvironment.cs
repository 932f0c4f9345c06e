using System;
using System.Collections.Generic;
using System.Reflection;
using Torvavel.LocalNetV3.Shared.Misc;
using log4net;

namespace Torvavel.LocalNetV3.Shared.Remoting
{
	/// <summary>
	/// Holds the stubs of the objects one side serves to its peers. Every ObjId made here carries
	/// EnvId, so a peer that sends an ObjId back can tell its own objects from proxies. A stub is
	/// dropped and disposed (disposing its object) when the last client releases it; well known
	/// stubs are never dropped.
	/// </summary>
	public class RemotingEnvironment
	{
		private static readonly ILog logger = LogManager.GetLogger(typeof(RemotingEnvironment));

		private readonly Guid envId = Guid.NewGuid();

		/// <summary>
		/// Keyed by ObjId.Id; a well known object's id is the name it was registered under.
		/// </summary>
		private readonly Dictionary<string, RemotingStub> stubs = new Dictionary<string, RemotingStub>();

		public Guid EnvId
		{
			get { return envId; }
		}

		public void RegisterWellKnownObject(string name, object obj)
		{
			lock (stubs)
			{
				stubs[name] = new WellKnownStub(new ObjId(envId, name), obj);
			}
		}

		/// <summary>
		/// Returns the stub serving obj, made on first use, and counts client as holding it.
		/// </summary>
		public RemotingStub Marshal(RemotingClient client, object obj)
		{
			RemotingStub stub;
			lock (stubs)
			{
				stub = GetStubByObject(obj);
				if (stub == null)
				{
					string id = IDGenerator.GetNextID().ToString();
					stub = new RemotingStub(new ObjId(envId, id), obj);
					stubs[id] = stub;
				}
				stub.AddRef(client);
			}
			return stub;
		}

		public RemotingStub GetStubById(string id)
		{
			RemotingStub stub;
			lock (stubs)
			{
				stubs.TryGetValue(id, out stub);
			}
			return stub;
		}

		internal WellKnownStub GetWellKnownStub(string name)
		{
			return GetStubById(name) as WellKnownStub;
		}

		internal RemotingStub GetStubByObject(object obj)
		{
			lock (stubs)
			{
				foreach (RemotingStub stub in stubs.Values)
				{
					if (ReferenceEquals(stub.Object, obj))
					{
						return stub;
					}
				}
			}
			return null;
		}

		/// <summary>
		/// The client no longer holds the object named by objId: its events stop, and the stub is
		/// dropped if no other client holds it.
		/// </summary>
		internal void Release(RemotingClient client, ObjId objId)
		{
			RemotingStub stub = GetStubById(objId.Id);
			if (stub != null)
			{
				release(client, stub);
			}
		}

		/// <summary>
		/// Releases everything a client held, when its connection ends.
		/// </summary>
		internal void ReleaseClient(RemotingClient client)
		{
			List<RemotingStub> held = new List<RemotingStub>();
			lock (stubs)
			{
				foreach (RemotingStub stub in stubs.Values)
				{
					if (stub.HasReference(client))
					{
						held.Add(stub);
					}
				}
			}
			foreach (RemotingStub stub in held)
			{
				release(client, stub);
			}
		}

		private void release(RemotingClient client, RemotingStub stub)
		{
			foreach (EventInfo eventInfo in stub.Object.GetType().GetEvents())
			{
				stub.RemoveEventHandler(client, eventInfo.Name);
			}
			bool drop;
			lock (stubs)
			{
				drop = stub.RemoveRef(client);
				if (drop)
				{
					stubs.Remove(stub.ObjId.Id);
				}
			}
			if (drop)
			{
				// Disposed outside the lock: disposing the object may take a while.
				try
				{
					stub.Dispose();
				}
				catch (Exception ex)
				{
					logger.Error(ex);
				}
			}
		}
	}
}
