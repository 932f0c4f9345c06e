using System;
using System.Threading;
using System.Collections.Generic;
using Torvavel.Tapi.Timers;

namespace Torvavel.Tapi.Threading
{
	/// <summary>
	/// A synchronized queue class. Instances of this class are threadsafe.
	/// </summary>
	public class SyncQueue<T> : IDisposable
	{
		private Queue<T> queue = new Queue<T>();
		private object lockObject = new object();
		/// <summary>
		/// Created lazily by WaitHandle; while null, Enqueue and Dequeue skip signalling it.
		/// </summary>
		private ManualResetEvent dataAvailable;
		private volatile bool stop;
		private bool disposed = false;
		static HiPerfTimer timer = new HiPerfTimer();
		
		/// <summary>
		/// Enqueues an element into the back of the queue.
		/// </summary>
		/// <param name="obj"></param>
		public void Enqueue(T obj) {
			lock (lockObject) {
				// After Dispose, enqueued items are silently dropped.
				if (!stop) {
					queue.Enqueue(obj);
					
					if (dataAvailable != null) {
						dataAvailable.Set();
					}
					
					// PulseAll wakes every waiter, since Peek waiters do not consume the item.
					Monitor.PulseAll(lockObject);
				}
			}
		}
		
		/// <summary>
		/// Dequeues an element from the front of the queue.
		/// </summary>
		/// <returns></returns>
		public T Dequeue() {
			return Dequeue(-1);
		}
		
		/// <summary>
		/// Dequeues an element from the front of the queue.
		/// </summary>
		/// <returns></returns>
		public T Dequeue(TimeSpan timeout) {
			return Dequeue((int)timeout.TotalMilliseconds);
		}
		/// <summary>
		/// Dequeues an element from the front of the queue.
		/// </summary>
		/// <param name="timeout">Timeout in milliseconds.</param>
		/// <returns></returns>
		public T Dequeue(int timeout) {
			return getNextObject(timeout, true);
		}
		
		/// <summary>
		/// Returns the element at the front of the queue, but it isn't removed from the queue.
		/// </summary>
		/// <returns></returns>
		public T Peek() {
			return Peek(-1);
		}
		/// <summary>
		/// Returns the element at the front of the queue, but it isn't removed from the queue.
		/// </summary>
		/// <param name="timeout"></param>
		/// <returns></returns>
		public T Peek(TimeSpan timeout) {
			return Peek((int)timeout.TotalMilliseconds);
		}
		/// <summary>
		/// Returns the element at the front of the queue, but it isn't removed from the queue.
		/// </summary>
		/// <returns></returns>
		public T Peek(int timeout) {
			return getNextObject(timeout, false);
		}
		
		private T getNextObject(int timeout, bool remove) {
			T obj = default(T); // NULL for ref and nullable types, 0 for primitive types
			
			lock (lockObject) {
				// -1 waits indefinitely; other values are milliseconds.
				if (timeout == -1) {
					while (!stop && this.queue.Count == 0) {
						Monitor.Wait(lockObject);
					}
				} else {
					double start = timer.ElapsedMilliseconds;
					int elapsed = 0; // milliseconds
					while (!stop && this.queue.Count == 0 && elapsed < timeout) {
						// Waits only the remaining time, so spurious wakeups do not extend the
						// total timeout.
						Monitor.Wait(lockObject, timeout - elapsed);
						elapsed = (int)(timer.ElapsedMilliseconds - start);
					}
				}
				
				// Timeout, an empty queue or a stopped queue all return default(T), which callers
				// cannot tell from a queued default value.
				if (!stop && this.queue.Count > 0) {
					if (remove) {
						obj = this.queue.Dequeue();
						// The event is reset only when the queue empties, so it stays signalled
						// while items remain.
						if (queue.Count == 0 && dataAvailable != null) {
							dataAvailable.Reset();
						}
					} else {
						obj = queue.Peek();
					}
				}
			}
			
			return obj;
		}
		
		/// <summary>
		/// Returns the number of elements currently in the queue.
		/// </summary>
		public int Count {
			get {
				lock (lockObject) {
					return queue.Count;
				}
			}
		}

		/// <summary>
		/// Returns a WaitHandle that is set if the queue has data available.
		/// This method can return different objects, although both wait handles
		/// have the same behavior.
		/// </summary>
		public WaitHandle WaitHandle {
			get {
				lock (lockObject) {
					if (dataAvailable == null) {
						bool set = queue.Count > 0;
						// Starts signalled if items are already queued when the handle is first
						// requested.
						dataAvailable = new ManualResetEvent(set);
					}
					return dataAvailable;
				}
			}
		}
		
		/// <summary/>
		~SyncQueue() {
			Dispose(false);
		}

		/// <summary/>
		public void Dispose() {
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		
		/// <summary/>
		private void Dispose(bool disposing) {
			if (!disposed) {
				if (disposing) {
					lock (lockObject) {
						// Stopping wakes all waiters, and each of them returns default(T).
						stop = true;
						queue.Clear();
						Monitor.PulseAll(lockObject);
					}
				}
			}
			// The finalizer path only marks disposal; the event is not closed on either path.
			disposed = true;
		}
	}
}
