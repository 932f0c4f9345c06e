// Stand-in for the SmartThreadPool library (Amib.Threading), which can't be had here. It does the
// work over System.Threading: work items run on the pool's own threads, at most MaxWorkerThreads at once.
namespace Amib.Threading
{
    /// <summary>
    /// The work a work item does. state is the object given to QueueWorkItem; no caller reads the
    /// return value.
    /// </summary>
    public delegate object WorkItemCallback(object state);
}
