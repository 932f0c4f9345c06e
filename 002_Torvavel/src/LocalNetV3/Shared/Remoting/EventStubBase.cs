/*
 * Relays one event of one object to registered RemotingClient instances. The subclass's handler is
 * attached when the first client is added and detached when the last one leaves, and fireEvent
 * passes each raised event to every client.
 */
using System;
using System.Collections;
using System.Reflection;

namespace Torvavel.LocalNetV3.Shared.Remoting {

	public abstract class EventStubBase {

		private EventInfo eventInfo;
		private Object obj;
		private ArrayList clients = new ArrayList();
		protected abstract Delegate handler {
			get;
		}

		public EventStubBase(EventInfo eventInfo, Object obj) {
			this.eventInfo = eventInfo;
			this.obj = obj;
		}

		public void AddClient(RemotingClient client) {
			if(clients.Count == 0) {
				// handler must return the same delegate each time, or RemoveEventHandler will not
				// detach it.
				eventInfo.AddEventHandler(obj, handler);
			}
			if(!clients.Contains(client)) {
				clients.Add(client);
			}
		}

		public void RemoveClient(RemotingClient client) {
			if(clients.Contains(client)) {
				clients.Remove(client);
				if(clients.Count == 0) {
					eventInfo.RemoveEventHandler(obj, handler);
				}
			}
		}

		public EventInfo EventInfo {
			get {
				return eventInfo;
			}
		}

		protected void fireEvent(object sender, EventArgs args) {
			// A client added or removed while this loop runs makes the enumerator throw
			// InvalidOperationException.
			foreach(RemotingClient client in clients) {
				client.FireEvent(obj, eventInfo, sender, args);
			}
		}
	}
}
