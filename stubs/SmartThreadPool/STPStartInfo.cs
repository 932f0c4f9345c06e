// Stand-in for the SmartThreadPool library (Amib.Threading), which can't be had here. It does the
// work over System.Threading: work items run on the pool's own threads, at most MaxWorkerThreads at once.
namespace Amib.Threading
{
    /// <summary>
    /// Settings of a SmartThreadPool, read when the pool is made.
    /// </summary>
    public class STPStartInfo
    {
        private int m_IdleTimeout = 60 * 1000;
        private int m_MaxWorkerThreads = 25;
        private int m_MinWorkerThreads = 0;
        private string m_PerformanceCounterInstanceName;

        /// <summary>
        /// Milliseconds a worker thread above MinWorkerThreads waits for work before it ends.
        /// </summary>
        public int IdleTimeout
        {
            get { return m_IdleTimeout; }
            set { m_IdleTimeout = value; }
        }

        /// <summary>
        /// Most worker threads the pool runs at once.
        /// </summary>
        public int MaxWorkerThreads
        {
            get { return m_MaxWorkerThreads; }
            set { m_MaxWorkerThreads = value; }
        }

        /// <summary>
        /// Worker threads the pool starts at once and keeps while idle.
        /// </summary>
        public int MinWorkerThreads
        {
            get { return m_MinWorkerThreads; }
            set { m_MinWorkerThreads = value; }
        }

        /// <summary>
        /// Name of the Windows performance counter instance. There are no such counters here: the
        /// name is kept and not used.
        /// </summary>
        public string PerformanceCounterInstanceName
        {
            get { return m_PerformanceCounterInstanceName; }
            set { m_PerformanceCounterInstanceName = value; }
        }
    }
}
