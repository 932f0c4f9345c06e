using System;
using System.Threading;
using System.Diagnostics;
using Torvavel.LocalNetV3.Shared.Collections;

namespace Torvavel.LocalNetV3.Shared.Threading
{
	/// <summary>
	/// A <see cref="JobQueue"/> manages multiple <see cref="Job">'s</see> running in a seperate Thread.
	/// Each queue has its own thread.
	/// </summary>
	public class JobQueue : IDisposable
	{
		private SyncQueue queue = new SyncQueue();
		private Thread thread;
		private Job currentJob;
		private object lockObject = new object();
		private volatile bool stop;

		/// <summary>
		/// Contructs and starts a JobQueue.
		/// </summary>
		public JobQueue() : this(null)
		{
		}

		/// <summary>
		/// Contructs and starts a JobQueue.
		/// </summary>
		public JobQueue(string threadName)
		{
			// IsBackground stays false, so this thread keeps the process alive until Dispose stops
			// the loop.
			this.thread = new Thread(new ThreadStart(this.threadStart));
			if (threadName != null)
			{
				this.thread.Name = threadName;
			}
			this.thread.Start();
		}
		
		private void threadStart()
		{
			while (!this.stop)
			{
				// The result may be null; it is checked before use.
				Job NextJob = (Job) queue.Dequeue();

				lock(this.lockObject)
				{
					// Stop is checked again under the lock because Dispose may have run while
					// Dequeue blocked; a job taken then is cancelled, not run, and currentJob is
					// set only while the queue still runs.
					if (!this.stop)
					{
						this.currentJob = NextJob;
					}
					else
					{
						if (NextJob != null)
						{
							cancelJob(NextJob);
						}
						NextJob = null;
					}
				}
				
				if (NextJob != null)
				{
					// Runs outside the lock so Enqueue, IsActive and Dispose are not held up by a
					// long job.
					NextJob.Execute();

					lock(this.lockObject)
					{
						// Set current job to null before calling SetFinished to avoid race conditions.
						this.currentJob = null;
					}
					
					// Waiters released here, such as EnqueueAndWait, already see currentJob
					// cleared and IsActive false for this job.
					NextJob.SetFinished();
					NextJob = null;
				}
			}
		}

		private void cancelJob(Job job)
		{
			// Cancelled jobs are still finished, with a JobException, so callers blocked in Wait
			// return.
			job.SetFinished(new JobException("Job Canceled."));
		}

		private void cancelPendingJobs()
		{
			while (queue.Count > 0)
			{
				Job JobToCancel = (Job) queue.Dequeue();
				cancelJob(JobToCancel);
			}
		}

		/// <summary>
		/// Enqueues a <see cref="Job"/> to execute.
		/// </summary>
		public void Enqueue(Job job)
		{
			if (job == null)
			{
				throw new ArgumentNullException("job");
			}
			
			// Uses the same lock as Dispose, so a job is either queued before the pending jobs are
			// cancelled or cancelled here; no job is left without SetFinished.
			lock(this.lockObject)
			{
				if (!this.stop)
				{
					queue.Enqueue(job);		
				}
				else
				{
					cancelJob(job);
				}
			}
		}

		/// <summary>
		/// Enqueues a <see cref="Job"/> to execute.
		/// <param name="handler">Delegate of type <see cref="Job.JobHandler"/> to execute.</param>
		/// <param name="param">User defined parameter.</param> 
		/// </summary>
		public Job Enqueue(Job.JobHandler handler, object param)
		{
			if (handler == null)
			{
				throw new ArgumentNullException("handler");
			}

			Job job = createJob(handler, param);
			Enqueue(job);
			return job;
		}

		/// <summary>
		/// Enqueues a <see cref="Job"/> to execute.
		/// <param name="handler">Delegate of type <see cref="Job.JobHandler"/> to execute.</param>
		/// </summary>
		public Job Enqueue(Job.JobHandler handler)
		{
			if (handler == null)
			{
				throw new ArgumentNullException("handler");
			}

			Job job = createJob(handler, null);
			Enqueue(job);
			return job;
		}

		private static Job createJob(Job.JobHandler handler, object param)
		{
			Job job = new Job(handler);
			job.Param = param;
			return job;
		}

		/// <summary>
		/// Enqueues a <see cref="Job"/> to execute and waits until it is finished.
		/// </summary>
		public void EnqueueAndWait(Job job)
		{
			if (job == null)
			{
				throw new ArgumentNullException("job");
			}

			Enqueue(job);
			// Must not be called from a job on this queue's own thread: the new job could not
			// start until the running job returns.
			job.Wait();
		}

		/// <summary>
		/// Enqueues a <see cref="Job"/> to execute and waits until it is finished.
		/// <param name="handler">Delegate of type <see cref="Job.JobHandler"/> to execute.</param>
		/// <param name="param">User defined parameter.</param> 
		/// </summary>
		public Job EnqueueAndWait(Job.JobHandler handler, object param)
		{
			if (handler == null)
			{
				throw new ArgumentNullException("handler");
			}

			Job job = createJob(handler, param);
			EnqueueAndWait(job);
			return job;
		}


		/// <summary>
		/// Enqueues a <see cref="Job"/> to execute and waits until it is finished.
		/// <param name="handler">Delegate of type <see cref="Job.JobHandler"/> to execute.</param>
		/// </summary>
		public Job EnqueueAndWait(Job.JobHandler handler)
		{
			if (handler == null)
			{
				throw new ArgumentNullException("handler");
			}

			Job job = createJob(handler, null);
			EnqueueAndWait(job);
			return job;
		}
		
		/// <summary>
		/// Gets the count of pending operations.
		/// </summary>
		public int Count 
		{
			// Read without lockObject, and excludes the job that is executing.
			get {return this.queue.Count;}
		}

		/// <summary>
		/// Gets whether jobs are pending or a job is executing.
		/// </summary>
		public bool IsActive
		{
			get 
			{
				lock(this.lockObject)
				{
					return ((this.queue.Count > 0) || (currentJob != null));
				}			
			}
		}

		#region destructor/dispose
		~JobQueue()
		{
			// With disposing false nothing is stopped or cancelled; only disposed is set.
			Dispose(false);
		}

		/// <summary>
		/// Stops the queue and releases all resources.
		/// </summary>
		public void Dispose()
		{
			Dispose(true);
			GC.SuppressFinalize(this);
		}
		private bool disposed = false;
		private void Dispose(bool disposing)
		{
			if (!this.disposed)
			{
				if (disposing)
				{
					lock(this.lockObject)
					{
						this.stop = true;
						
						cancelPendingJobs();

						this.queue.Dispose();
					}
					
					// If we're the thread of execution, JobQueue.Dispose() is being called
					// from within a job. In that case, we can't wait - otherwise we must wait
					// until the queue thread ends for real.
					if (Thread.CurrentThread != this.thread && !this.thread.Join(5000))
					{
						Debug.Assert(false, this.currentJob + " blocked.");
					}
				}
				this.disposed = true;
			}
		}
		#endregion
	}

}
