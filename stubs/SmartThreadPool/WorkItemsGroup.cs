// Stand-in for the SmartThreadPool library (Amib.Threading), which can't be had here. It does the
// work over System.Threading: work items run on the pool's own threads, at most MaxWorkerThreads at once.
using System.Collections.Generic;

namespace Amib.Threading
{
    /// <summary>
    /// Hands its work items to the pool in the order they were queued, at most concurrency of them
    /// at a time; the others wait in the group until one of the group's items is done.
    /// </summary>
    internal class WorkItemsGroup : IWorkItemsGroup
    {
        private readonly SmartThreadPool m_Pool;
        private readonly int m_Concurrency;
        private readonly Queue<WorkItem> m_Waiting = new Queue<WorkItem>();
        private readonly object m_Lock = new object();
        private int m_InPool;

        internal WorkItemsGroup(SmartThreadPool pool, int concurrency)
        {
            m_Pool = pool;
            m_Concurrency = concurrency;
        }

        public IWorkItemResult QueueWorkItem(WorkItemCallback callback, object state)
        {
            WorkItem item = new WorkItem(callback, state, this);
            lock (m_Lock)
            {
                if (m_InPool < m_Concurrency)
                {
                    m_InPool++;
                    m_Pool.Enqueue(item);
                }
                else
                {
                    m_Waiting.Enqueue(item);
                }
            }
            return item;
        }

        /// <summary>
        /// Called by a work item of this group when it has run: the next waiting one goes to the pool.
        /// </summary>
        internal void WorkItemDone()
        {
            lock (m_Lock)
            {
                if (m_Waiting.Count > 0)
                {
                    m_Pool.Enqueue(m_Waiting.Dequeue());
                }
                else
                {
                    m_InPool--;
                }
            }
        }
    }
}
