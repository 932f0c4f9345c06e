using System;
using Torvavel.LocalNetV3.Shared.Collections;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// Message class for thread synchronization.
	/// A sending thread enqueues an LnMessage, a recieving thread waits for an item blocked (optional with timeout).
	/// 
	///		thread1 - waiting for responses from thread2/3	    thread2/3 - sending messages to 1
	///		    |											    |
	///		    -------------------------------------------------
	///		
	/// Implemented by using a BlockingQueue.
	/// </summary>
	public class LnMessageSyncQueue : IDisposable
	{
		/// <summary>
		/// Items are stored as object and cast back on Dequeue; Enqueue accepting only LnMessage
		/// keeps those casts valid.
		/// </summary>
		private SyncQueue queue = new SyncQueue();

		/// <summary>
		/// Contructs a LnMessageSyncQueue.
		/// </summary>
		public LnMessageSyncQueue()
		{
		}


		/// <summary>
		/// Gets LnMessage. This method blocks until an LnMessage is set.
		/// </summary>
		/// <returns></returns>
		public LnMessage Dequeue()
		{
			return (LnMessage) queue.Dequeue();
		}

		/// <summary>
		/// Gets LnMessage. This method blocks until an LnMessage is set or a timout reached.
		/// </summary>
		/// <param name="timeout">In milliseconds.</param>
		/// <returns>Null in case of timeout.</returns>
		public LnMessage Dequeue(int timeout)
		{
			// A null result passes through the cast, so a timeout returns null rather than
			// throwing.
			return (LnMessage) queue.Dequeue(timeout);
		}

		/// <summary>
		/// Gets LnMessage. This method blocks until an LnMessage is set or a timout reached.
		/// </summary>
		/// <param name="timeout">Time to wait.</param>
		/// <returns>Null in case of timeout.</returns>
		public LnMessage Dequeue(TimeSpan timeout)
		{
			return (LnMessage) queue.Dequeue(timeout);
		}

		/// <summary>
		/// Enqueue a LnMessage and wakes up the waiting thread.
		/// </summary>
		public void Enqueue(LnMessage msg)
		{
			queue.Enqueue(msg);
		}

		/// <summary>
		/// Number of Items in the queue.
		/// </summary>
		public int Count
		{
			get{return queue.Count;}
		}

		#region destructor/dispose
		~LnMessageSyncQueue()
		{
			Dispose(false);
		}

		/// <summary>
		/// Release all resources. After that calling any methods may cause unexpected results.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			System.GC.SuppressFinalize(this);
		}
		private bool disposed = false;
		private void Dispose(bool disposing)
		{
			if(!this.disposed)
			{
				if(disposing)
				{
					// The inner queue is disposed only from Dispose(), not from the finalizer,
					// where it may already have been finalized.
					queue.Dispose();
				}
			}
			// Set outside the check, so repeated calls do nothing more.
			disposed = true;
		}
		#endregion
	}
}
