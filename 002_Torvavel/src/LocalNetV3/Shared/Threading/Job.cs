/*
 * Holds a delegate to run elsewhere and lets callers block until it completes, rethrowing any
 * failure. Execute runs the handler and records an exception but does not mark the job done.
 * SetFinished must follow to set the flag, wake waiters and raise the finished event. Both event
 * properties add to one handler list, under different locks.
 */
using System;
using System.Runtime.CompilerServices;
using System.Threading;

namespace Torvavel.LocalNetV3.Shared.Threading
{
    public class Job
    {
        public delegate void JobHandler(Job job);

        private object finishedLock = new object();
        private bool finished;
        /// <summary>
        /// Volatile because the executing thread writes it and other threads read it in Wait and
        /// the Exception property.
        /// </summary>
        private volatile Exception exception;
        private object lockObject = new object();
        private EventHandler cl;

        private JobHandler jobHandler;
        private object param;

        public event EventHandler finishedHandlers
        {
            // Synchronized locks the Job instance itself, not lockObject.
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            add
            {
                cl += value;
            }
            [MethodImplAttribute(MethodImplOptions.Synchronized)]
            remove
            {
                cl -= value;
            }
        }

        public event EventHandler Finished
        {
            add
            {
                lock (lockObject)
                    cl += value;
            }

            remove
            {
                lock (lockObject)
                    cl -= value;
            }
        }

        public Job(JobHandler jobHandler)
        {
            this.jobHandler = jobHandler;
        }

        public Job(JobHandler jobHandler, object param)
        {
            this.jobHandler = jobHandler;
            this.param = param;
        }

        public object Param
        {
            get { return param; }
            set { param = value; }
        }

        public bool Wait()
        {
            // -1 is Timeout.Infinite, so this waits until SetFinished runs.
            return Wait(-1);
        }

        public bool Wait(int timeout)
        {
            lock (finishedLock)
            {
                // The flag is checked before waiting, so a job that has already finished returns
                // at once and no pulse is missed; Monitor.Wait releases finishedLock while
                // blocked.
                if (!finished)
                    Monitor.Wait(finishedLock, timeout);

                // After a timeout, finished is false and nothing is thrown, even if an exception
                // was already recorded.
                if (finished && exception != null)
                    throw new JobException("Job caused an exception", exception);

                return finished;
            }
        }

        internal void Execute()
        {
            try
            {
                Thread.MemoryBarrier();
                jobHandler(this);
                Thread.MemoryBarrier();
            }
            catch (Exception e)
            {
                System.Diagnostics.Trace.WriteLine("Job caused an exception. Exception: " + e);
                // The exception is stored, not rethrown; Wait raises it as a JobException once the
                // job is marked finished.
                exception = e;
            }
        }

        internal void SetFinished()
        {
            lock (finishedLock)
            {
                finished = true;
                // PulseAll wakes every waiter, and the Finished handlers then run while
                // finishedLock is still held.
                Monitor.PulseAll(finishedLock);
                fireJobFinished();
            }
        }

        internal void SetFinished(Exception e)
        {
            lock (finishedLock)
            {
                finished = true;
                // Replaces any exception that Execute recorded.
                exception = e;
                Monitor.PulseAll(finishedLock);
                fireJobFinished();
            }
        }

        public Exception Exception
        {
            get { return exception; }
            set { exception = value; }
        }

        private void fireJobFinished()
        {
            EventHandler cloned;
            // Handlers run on this snapshot outside lockObject.
            lock (lockObject)
                cloned = cl;
             
            //copy for threadsafety

            if (cloned != null)
                cloned(this, EventArgs.Empty);
        }

        public override string ToString()
        {
            return "Job: " + jobHandler.Method.Name;
        }
    }
}
