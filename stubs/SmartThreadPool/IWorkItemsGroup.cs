// Stand-in for the SmartThreadPool library (Amib.Threading), which can't be had here. It does the
// work over System.Threading: work items run on the pool's own threads, at most MaxWorkerThreads at once.
namespace Amib.Threading
{
    /// <summary>
    /// A group of work items that share a pool, made by SmartThreadPool.CreateWorkItemsGroup.
    /// </summary>
    public interface IWorkItemsGroup
    {
        /// <summary>
        /// Queues callback(state) to run on the pool and returns at once.
        /// </summary>
        IWorkItemResult QueueWorkItem(WorkItemCallback callback, object state);
    }
}
