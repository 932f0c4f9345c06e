using System;
using System.Threading;

namespace Torvavel.Tapi.Threading
{
    /// <summary>
    /// Executes jobs one after the other in a dedicated thread.
    /// </summary>
    /// <remarks>
    /// This class is thread-safe.
    /// </remarks>
    /// <example>
    /// <code lang="C#">
    /// JobQueue jobs = new JobQueue("TestWorkerThread");
    ///  
    /// jobs.Enqueue(() =>
    /// {
    ///    log.LogMessage(0, "job 1");
    ///    Thread.Sleep(100);
    /// });
    /// jobs.Enqueue(() =>
    /// {
    ///    log.LogMessage(0, "job 2");
    /// });
    /// jobs.Enqueue(() =>
    /// {
    ///    log.LogMessage(0, "job 3");
    /// });
    /// jobs.EnqueueAndWait(() =>
    /// {
    ///    log.LogMessage(0, "job 4");
    /// });
    ///
    /// jobs.Dispose();
    /// threadJobLog.AssertWithMessage(2, "job 1", "job 2", "job 3", "job 4");
    /// </code>
    /// </example>
    public class JobQueue : IDisposable
    {
        /// <summary>
        /// Represents a job to run.
        /// </summary>
        public delegate void Job();

        SyncQueue<Job> queue = new SyncQueue<Job>();
        object lockObject = new object();
        bool disposed = false;
        Job currentJob;
        Thread thread;
        volatile bool stop;
        Job pendingWaits;
        static readonly Job stopMarker = delegate { };

        /// <summary>
        /// Spawns a new thread and creates a new job queue running in that thread.
        /// </summary>
        public JobQueue()
            : this(null)
        { }

        /// <summary>
        /// Spawns a new thread and creates a new job queue running in that thread.
        /// </summary>
        /// <param name="threadName">The name of the dedicated worker thread</param>
        public JobQueue(string threadName)
        {
            thread = new Thread(threadStart);
            if (threadName != null)
                thread.Name = threadName;

            thread.Start();
        }

        private void threadStart()
        {
            while (!stop)
            {
                Job newJob = null;

                newJob = queue.Dequeue();

                // Dispose could be called now, so we must lock and check stop again
                lock (lockObject)
                {
                    if (!stop)
                    {
                        currentJob = newJob;
                    }
                    else
                    {
                        newJob = null;
                    }
                }

                if (newJob != null)
                {
                    try
                    {
                        newJob();
                    }
                    catch (Exception e)
                    {
                        System.Diagnostics.Trace.WriteLine("Job caused an exception. Exception: " + e);
                    }

                    lock (lockObject)
                    {
                        currentJob = null;
                    }
                }
            }
        }

        private void cancelPendingJobs()
        {
            queue.Enqueue(stopMarker);
            while (queue.Count > 1)
            {
                queue.Dequeue();
            }
        }

        /// <summary>
        /// Enqueues a new job to be run.
        /// </summary>
        /// <param name="job">The new job to enqueue.</param>
        public void Enqueue(Job job)
        {
            if (job == null)
                throw new ArgumentNullException("job");

            lock (lockObject)
            {
                if (!stop)
                    queue.Enqueue(job);
            }
        }

        /// <summary>
        /// Enqueues a new job and blocks while waiting for it to be run.
        /// </summary>
        /// <param name="job">The new job to enqueue and wait for.</param>
        /// <remarks>
        /// Do not call this method from within a job. Deadlock will occur.
        /// </remarks>
        public void EnqueueAndWait(Job job)
        {
            if (job == null)
                throw new ArgumentNullException("job");

            Exception ex = null;
            LightManualResetEvent ev = new LightManualResetEvent(false);
            Job release = delegate { ev.Set(); };
            lock (lockObject)
            {
                if (stop)
                    return;
                pendingWaits += release;
            }
            Enqueue(delegate
            {
                lock (lockObject)
                {
                    pendingWaits -= release;
                }
                try
                {
                    job();
                }
                catch (Exception e)
                {
                    ex = e;
                }
                finally
                {
                    ev.Set();
                }
            });
            ev.Wait();

            if (ex != null)
                throw ex;
        }

        /// <summary>
        /// Gets the number of jobs in the queue.
        /// </summary>
        /// <value>Number of jobs</value>
        public int Count { get { return queue.Count; } }
        /// <summary>
        /// Returns whether the queue has pending jobs or if it is still processing a previous job.
        /// </summary>
        /// <value>true if still processing, false otherwise</value>
        public bool IsActive { get { lock (lockObject) { return queue.Count > 0 || currentJob != null; } } }

        ~JobQueue()
        {
            Dispose(false);
        }

        /// <summary>
        /// Disposes the object and waits for a timeout until the worker thread has finished the current job.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        private void Dispose(bool disposing)
        {
            if (!disposed)
            {
                if (disposing)
                {
                    lock (lockObject)
                    {
                        stop = true;
                        cancelPendingJobs();
                        if (pendingWaits != null)
                            pendingWaits();
                        pendingWaits = null;
                        queue.Dispose();
                    }

                    if (Thread.CurrentThread != thread)
                    {
                        if (!thread.Join(5000))
                            System.Diagnostics.Debug.Assert(false);
                    }
                }
                disposed = true;
            }
        }
    }
}
