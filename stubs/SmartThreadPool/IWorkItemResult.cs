// Stand-in for the SmartThreadPool library (Amib.Threading), which can't be had here. It does the
// work over System.Threading: work items run on the pool's own threads, at most MaxWorkerThreads at once.
namespace Amib.Threading
{
    /// <summary>
    /// Handle of a queued work item, returned by QueueWorkItem and waited for by
    /// SmartThreadPool.WaitAll.
    /// </summary>
    public interface IWorkItemResult
    {
    }
}
