/*
 * Provides one-shot completion for asynchronous calls: the first of Finish, Throw or Cancel
 * records its outcome through setFinishValues under lockObject, wakes the threads blocked in wait,
 * then runs the registered finished handlers outside the lock. Handlers are kept as hashtable
 * keys, so registering the same delegate twice keeps one entry with the last synchronizer given,
 * and a handler registered after completion is invoked at once instead of being stored.
 */
using System;
using System.Threading;
using System.Collections;
using System.ComponentModel;

namespace Torvavel.LocalNetV3.Shared.Remoting
{
	/// <summary/>
	public abstract class AsyncCallBase : IAsyncCall
	{
		protected object lockObject = new object();
		/// <summary>
		/// Maps each handler to the ISynchronizeInvoke it is marshalled through, or to null to call
		/// it directly on the finishing thread.
		/// </summary>
		private Hashtable finishedHandlers = new Hashtable();
		
		/// <summary/>
		protected AsyncCallBase() {}
		
		/// <summary/>
		protected abstract void setFinishValues(object returnValue, Exception exception);
		/// <summary/>
		public abstract bool IsFinished { get; }
		/// <summary/>
		public abstract object ReturnValue { get; }
		/// <summary/>
		public abstract Exception Exception { get; }
		
		/// <summary/>
		public void UnregisterFinishedHandler(AsyncCallFinishedHandler value)
		{
			lock (lockObject) {
				finishedHandlers.Remove(value);
			}
		}
		/// <summary/>
		public void RegisterFinishedHandler(AsyncCallFinishedHandler value)
		{
			lock (lockObject) {
				// Checked under the lock so that a handler cannot be stored after fireFinished has
				// copied the table and then be missed.
				if (IsFinished) {
					value(this);
				} else {
					finishedHandlers[value] = null;
				}
			}
		}
		
		/// <summary/>
		public void RegisterFinishedHandler(AsyncCallFinishedHandler value, ISynchronizeInvoke sync)
		{
			lock (lockObject) {
				if (IsFinished) {
					SynchronizeInvokeServices.SyncCallDelegate(value, new object[] {this});
				} else {
					finishedHandlers[value] = sync;
				}
			}
		}
		
		/// <summary/>
		public bool Cancel(Exception e)
		{
			return finish(null, e);
		}
		
		/// <summary/>
		public bool Throw(Exception e)
		{
			return finish(null, e);
		}
		/// <summary/>
		public bool Throw(string e)
		{
			return finish(null, new Exception(e));
		}
		
		/// <summary/>
		public bool Finish(object returnValue)
		{
			return finish(returnValue, null);
		}
		
		/// <summary/>
		protected bool finish(object returnValue, Exception exception)
		{
			bool oldfinished = false;
			lock (lockObject) {
				// Only the first completion is recorded; later calls return false and fire
				// nothing.
				if (!IsFinished) {
					setFinishValues(returnValue, exception);
					Monitor.PulseAll(lockObject);
					oldfinished = true;
				}
			}
			
			if (oldfinished) {
				fireFinished();
			}
			
			return oldfinished;
		}
		
		/// <summary/>
		protected void wait()
		{
			lock (lockObject) {
				if (!IsFinished) {
					// Wait releases the lock so that finish can take it and pulse.
					Monitor.Wait(lockObject);
				}
			}
		}
		
		/// <summary/>
		protected void fireFinished()
		{
			// A copy of the table is taken under the lock and enumerated without it, so
			// registering or unregistering from another thread does not disturb this loop.
			Hashtable handlers;
			lock (lockObject) {
				handlers = (Hashtable)finishedHandlers.Clone();
			}
			foreach (DictionaryEntry entry in handlers) {
				AsyncCallFinishedHandler handler = (AsyncCallFinishedHandler)entry.Key;
				if (entry.Value != null) {
					SynchronizeInvokeServices.SyncCallMulticastDelegate(handler, new object[] {this});
				} else {
					handler(this);
				}
			}
		}
	}
}
