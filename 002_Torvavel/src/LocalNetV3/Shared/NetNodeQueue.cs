using System;
using System.Collections;
using log4net;
using System.Runtime.CompilerServices;
using System.Security.Permissions;
using System.Runtime.Remoting.Messaging;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// Buffers LnMessages
	/// </summary>
	public class NetNodeQueue
	{
		#region Logging
		
		private static ILog logger = LogManager.GetLogger(typeof(NetNodeQueue));
		
		#endregion Logging

		private Queue queue = new Queue();

		public delegate void DataAvailableHandler(NetNodeQueue nodeQueue);

		private DataAvailableHandler fp;

		public event DataAvailableHandler DataAvailable
		{
			[MethodImpl(MethodImplOptions.Synchronized)] 
			add { fp += value; }
			[MethodImpl(MethodImplOptions.Synchronized)] 
			remove { fp -= value; }
		}

		/// <summary>
		/// Enqueues a message 
		/// </summary>
		/// <param name="msg">The LnMessage to enqueue</param>
		public void Enqueue(LnMessage msg)
		{
			bool isEmpty;

			lock(queue.SyncRoot)
			{
				// Checked inside the lock together with the enqueue, so exactly one caller sees
				// the empty-to-nonempty change.
				isEmpty = (queue.Count == 0);
				queue.Enqueue(msg);
			}

			// DataAvailable fires only on the empty-to-nonempty change, not per message; consumers
			// must drain until Count is zero or later messages go unnoticed.
			if(isEmpty == true)
			{
				// Raised outside the lock so handlers can call Dequeue without deadlocking.
				FireDataAvailable();
			}
		}
		
		
		/// <summary>
		/// Enqueue several messages at once
		/// </summary>
		/// <param name="msgs">Array of LnMessages to enqueue</param>
		public void Enqueue(LnMessage[] msgs)
		{
			bool isEmpty;

			lock(queue.SyncRoot)
			{
				// With an empty array on an empty queue this still fires DataAvailable though
				// nothing was added.
				isEmpty = (queue.Count == 0);
				for(int i=0; i<msgs.Length; i++)
				{
					LnMessage msg = msgs[i];
					queue.Enqueue(msg);
				}
			}

			if(isEmpty == true)
			{
				FireDataAvailable();
			}
		}
		
		/// <summary>
		/// Dequeues a message 
		/// </summary>
		/// <returns>The dequeued LnMessage.</returns>
		public LnMessage Dequeue()
		{
			LnMessage msg;

			lock(queue.SyncRoot)
			{
				// Throws InvalidOperationException when the queue is empty.
				msg = (LnMessage)queue.Dequeue();
			}

			return msg;
		}

		/// <summary>
		/// Gets the number of elements contained in the queue
		/// </summary>
		public int Count
		{
			get
			{
				lock(queue.SyncRoot) 
				{
					return queue.Count;
				}
			}
		}

		protected void FireDataAvailable()
		{
			if(fp != null)
			{
				fp(this);
			}
		}
	}

}
