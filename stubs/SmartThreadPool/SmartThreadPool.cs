// Stand-in for the SmartThreadPool library (Amib.Threading), which can't be had here. It does the
// work over System.Threading: work items run on the pool's own threads, at most MaxWorkerThreads at once.
using System;
using System.Collections.Generic;
using System.Threading;

namespace Amib.Threading
{
    /// <summary>
    /// A pool of its own worker threads (background threads). It starts MinWorkerThreads at once and
    /// adds one more, up to MaxWorkerThreads, whenever queued work finds no idle worker. A worker above
    /// MinWorkerThreads that has waited IdleTimeout milliseconds for work ends.
    /// </summary>
    public class SmartThreadPool
    {
        private readonly int m_IdleTimeout;
        private readonly int m_MaxWorkerThreads;
        private readonly int m_MinWorkerThreads;
        private readonly Queue<WorkItem> m_Queue = new Queue<WorkItem>();
        private readonly object m_Lock = new object();
        private int m_Workers;
        private int m_IdleWorkers;

        public SmartThreadPool(STPStartInfo stpStartInfo)
        {
            m_IdleTimeout = stpStartInfo.IdleTimeout;
            m_MaxWorkerThreads = stpStartInfo.MaxWorkerThreads;
            m_MinWorkerThreads = stpStartInfo.MinWorkerThreads;
            lock (m_Lock)
            {
                while (m_Workers < m_MinWorkerThreads && m_Workers < m_MaxWorkerThreads)
                {
                    StartWorker();
                }
            }
        }

        /// <summary>
        /// A group whose work items run on this pool, at most concurrency of them at a time.
        /// </summary>
        public IWorkItemsGroup CreateWorkItemsGroup(int concurrency)
        {
            return new WorkItemsGroup(this, concurrency);
        }

        /// <summary>
        /// Waits until every work item in workItemResults has run, however it ended. Without a
        /// timeout the wait does not give up, so the answer is always true.
        /// </summary>
        public static bool WaitAll(IWorkItemResult[] workItemResults)
        {
            foreach (IWorkItemResult result in workItemResults)
            {
                ((WorkItem)result).WaitDone();
            }
            return true;
        }

        internal void Enqueue(WorkItem item)
        {
            lock (m_Lock)
            {
                m_Queue.Enqueue(item);
                if (m_Queue.Count > m_IdleWorkers && m_Workers < m_MaxWorkerThreads)
                {
                    StartWorker();
                }
                Monitor.Pulse(m_Lock);
            }
        }

        // Called with m_Lock held.
        private void StartWorker()
        {
            m_Workers++;
            Thread thread = new Thread(new ThreadStart(WorkerLoop));
            thread.IsBackground = true;
            thread.Name = "SmartThreadPool worker " + m_Workers;
            thread.Start();
        }

        private void WorkerLoop()
        {
            while (true)
            {
                WorkItem item;
                lock (m_Lock)
                {
                    while (m_Queue.Count == 0)
                    {
                        // Workers up to MinWorkerThreads wait for work without end.
                        int timeout = m_Workers > m_MinWorkerThreads ? Math.Max(m_IdleTimeout, 0) : Timeout.Infinite;
                        m_IdleWorkers++;
                        bool signalled = Monitor.Wait(m_Lock, timeout);
                        m_IdleWorkers--;
                        if (!signalled && m_Queue.Count == 0 && m_Workers > m_MinWorkerThreads)
                        {
                            m_Workers--;
                            return;
                        }
                    }
                    item = m_Queue.Dequeue();
                }
                item.Execute();
            }
        }
    }
}
