// Stand-in for the SmartThreadPool library (Amib.Threading), which can't be had here. It does the
// work over System.Threading: work items run on the pool's own threads, at most MaxWorkerThreads at once.
using System;
using System.Threading;

namespace Amib.Threading
{
    /// <summary>
    /// One queued callback with its state. Run on a worker thread (an exception the callback throws
    /// does not end the worker thread), then signals that it is done.
    /// </summary>
    internal class WorkItem : IWorkItemResult
    {
        private readonly WorkItemCallback m_Callback;
        private readonly object m_State;
        private readonly WorkItemsGroup m_Group;
        private readonly ManualResetEvent m_Done = new ManualResetEvent(false);

        internal WorkItem(WorkItemCallback callback, object state, WorkItemsGroup group)
        {
            m_Callback = callback;
            m_State = state;
            m_Group = group;
        }

        /// <summary>
        /// Waits until the work item has run.
        /// </summary>
        internal void WaitDone()
        {
            m_Done.WaitOne();
        }

        internal void Execute()
        {
            try
            {
                m_Callback(m_State);
            }
            catch (Exception)
            {
            }
            finally
            {
                m_Done.Set();
                m_Group.WorkItemDone();
            }
        }
    }
}
