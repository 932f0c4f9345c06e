// Stand-in for the SmartThreadPool library (Amib.Threading), which can't be had here. It does the
// work over System.Threading: work items run on the pool's own threads, at most MaxWorkerThreads at once.
using System;
using System.Threading;

namespace Amib.Threading
{
    /// <summary>
    /// One queued callback with its state. Run on a worker thread, it keeps the callback's result or
    /// the exception it threw (an exception does not end the worker thread), then signals that it is done.
    /// </summary>
    internal class WorkItem : IWorkItemResult
    {
        private readonly WorkItemCallback m_Callback;
        private readonly object m_State;
        private readonly WorkItemsGroup m_Group;
        private readonly ManualResetEvent m_Done = new ManualResetEvent(false);
        private object m_Result;
        private Exception m_Exception;

        internal WorkItem(WorkItemCallback callback, object state, WorkItemsGroup group)
        {
            m_Callback = callback;
            m_State = state;
            m_Group = group;
        }

        internal object Result
        {
            get { return m_Result; }
        }

        internal Exception Exception
        {
            get { return m_Exception; }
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
                m_Result = m_Callback(m_State);
            }
            catch (Exception e)
            {
                m_Exception = e;
            }
            finally
            {
                m_Done.Set();
                if (m_Group != null) m_Group.WorkItemDone();
            }
        }
    }
}
