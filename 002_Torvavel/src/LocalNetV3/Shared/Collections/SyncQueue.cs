/*
 * Provides a thread-safe blocking queue. Consumers wait on the queue's SyncRoot monitor until an
 * item arrives, a timeout runs out or the queue is disposed. Enqueue and Dispose wake all waiters,
 * and getNextObject either removes or only reads the head item. After disposal, new items are
 * dropped and reads return null.
 */
using System;
using System.Threading;
using System.Collections;

using Torvavel.LocalNetV3.Shared.Timers;

namespace Torvavel.LocalNetV3.Shared.Collections
{
    public class SyncQueue : IDisposable
    {
        private Queue queue = new Queue();
        /// <summary>
        /// Set only by Dispose. Once true, Enqueue ignores items and reads return null without
        /// waiting.
        /// </summary>
        private volatile bool stop = false;
        private bool disposed = false;
        /// <summary>
        /// Shared by all instances. Only the difference between two readings is used, so its
        /// starting point does not matter.
        /// </summary>
        private static HiPerfTimer timer = new HiPerfTimer();
        public SyncQueue()
        {
        }
        public void Enqueue(object obj)
        {
            lock (queue.SyncRoot)
            {
                if ( !stop )
                {
                    queue.Enqueue(obj);
                    // PulseAll wakes every waiter. Any consumer that finds the queue already
                    // emptied by another goes back to waiting in its loop.
                    Monitor.PulseAll(queue.SyncRoot);
                }
            }
        }
        public object Dequeue()
        {
            return Dequeue(-1);
        }
        public object Dequeue(TimeSpan timeout)
        {
            // Fractional milliseconds are truncated, so 1.9 ms becomes 1.
            return Dequeue((int)timeout.TotalMilliseconds);
        }
        public object Dequeue(int timeout)
        {
            return getNextObject(timeout, true);
        }
        public object Peek()
        {
            return Peek(-1);
        }
        public object Peek(TimeSpan timeout)
        {
            return Peek((int)timeout.TotalMilliseconds);
        }
        public object Peek(int timeout)
        {
            return getNextObject(timeout, false);
        }
        /// <summary>
        /// Returns null on timeout, after disposal, or when the head item is itself null. A timeout
        /// of -1 waits without limit, while 0 or other negative values check once without waiting.
        /// </summary>
        private object getNextObject(int timeout, bool remove)
        {
            object obj = null;
            lock (queue.SyncRoot)
            {
                if (timeout == -1)
                {
                    while (!stop &&
                        queue.Count == 0)
                    {
                        Monitor.Wait(queue.SyncRoot);
                    }
                }
                else
                {
                    double start = timer.ElapsedMilliseconds;
                    int elapsed = 0;
                    while ( !stop && 
                        queue.Count == 0 &&
                        elapsed < timeout )
                    {
                        // Waits only for the time left. With a timeout of 500 and a wake at 200
                        // ms, the next wait is 300 ms.
                        Monitor.Wait(queue.SyncRoot, (timeout - elapsed));
                        elapsed = (int)(timer.ElapsedMilliseconds - start);
                    }
                }
                
                if (!stop && queue.Count > 0)
                {
                    if (remove)
                    {
                        obj = queue.Dequeue();
                    }
                    else
                    {
                        obj = queue.Peek();
                    }
                }
            }
            return obj;
        }

        public int Count
        {
            get
            {
                lock (queue.SyncRoot)
                {
                    return queue.Count;
                }
            }
        }

        ~SyncQueue()
        {
            Dispose(false);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                // The finalizer path skips this block and only marks the object disposed.
                if (disposing)
                {
                    lock (queue.SyncRoot)
                    {
                        stop = true;
                        queue.Clear();
                        Monitor.PulseAll(queue.SyncRoot);
                    }
                }
            }
            disposed = true;
        }
    }
}
