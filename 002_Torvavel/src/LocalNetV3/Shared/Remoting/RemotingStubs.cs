using System;
using System.Reflection;
using System.Runtime.Remoting;
using System.Runtime.Remoting.Channels;
using System.Runtime.Remoting.Contexts;
using System.Runtime.Remoting.Lifetime;
using System.Runtime.Remoting.Metadata;
using System.Runtime.Remoting.Messaging;
using System.Runtime.Remoting.Proxies;
using System.Runtime.Remoting.Services;
using System.Runtime.Serialization.Formatters;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Forms;

using log4net;


namespace Torvavel.LocalNetV3.Shared.Remoting
{
	#region WellKnownStub

	/// <summary>
	/// WellKnownStub is used in the RemotingServer to build and cache stub objects
	/// for all well known objects it hosts.
	/// Well known objects are the ones that are marked with ObjectTags.WellKnown.
	/// </summary>
	public class WellKnownStub : RemotingStub
	{
		/// <summary>
		/// Create a WellKnownStub for one object. 
		/// </summary>
		/// <param name="objId">The object id.</param>
		/// <param name="obj">The object.</param>
		public WellKnownStub(ObjId objId, object obj) : base(objId, obj)
		{
		}


		/// <summary>
		/// Never destroy reference to this object
		/// </summary>
		/// <param name="client">The client</param>
		public override bool RemoveRef(RemotingClient client)
		{
			// The base still records that this client released its reference, but the result is
			// discarded so the stub is never reported as unreferenced and stays cached.
			base.RemoveRef(client);

			// Returning false tells the caller not to drop this stub, even when no client holds it
			// any more.
			return false;
		}
	}
	#endregion


	#region RemotingEventHandlerStub

	/// <summary>
	/// RemotingEventHandlerStub is used to fire remote events.
	/// </summary>
	public class RemotingEventHandlerStub : EventStubBase
	{
		/// <summary>
		/// Create a remoting event handler stub.
		/// </summary>
		/// <param name="eventInfo">The EventInfo object describing the event.</param>
		/// <param name="obj">The object of the target.</param>
		public RemotingEventHandlerStub(EventInfo eventInfo, object obj) : base(eventInfo, obj)
		{
		}


		/// <summary>
		/// Return a handler delegate.
		/// </summary>
		protected override Delegate handler
		{
			get
			{
				// A new delegate is built on each get, all bound to this stub, so every one of
				// them forwards into fireEvent.
				return (Delegate) new RemotingEventHandler(this.OnRemotingEvent);
			}
		}

		
		/// <summary>
		/// Signature must match RemotingEventHandler so it can be bound in the handler property.
		/// </summary>
		private void OnRemotingEvent(object sender, EventArgs args)
		{
			this.fireEvent(sender, args);
		}
	}
	#endregion.. RemotingEventHandlerStub
}
