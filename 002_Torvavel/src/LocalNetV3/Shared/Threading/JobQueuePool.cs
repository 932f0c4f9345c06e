/*
 * Sends jobs to JobQueue instances kept per key in a Hashtable guarded by lockObject, so jobs
 * enqueued under the same key share one queue, and a null key gets a fresh key and thus a queue of
 * its own. A new key first reuses an inactive queue before creating one. Each finished job
 * triggers clearIdles, which disposes inactive queues beyond MaxEmptyJobQueues. After Dispose sets
 * stop, further jobs are marked finished with an exception instead of being queued.
 */
using System;
using System.Collections;

namespace Torvavel.LocalNetV3.Shared.Threading
{
	public class JobQueuePool : IDisposable
	{
		#region Fields (6) 

		private string name;
		private int maxEmptyJobQueues = 5;
		private Hashtable queues = new Hashtable();
		private object lockObject = new Object();
		private bool stop;
		private volatile bool disposed = false;

		#endregion Fields 

		#region Constructors (3) 

		public JobQueuePool() : this( "JobQueuePool" ) { }

		public JobQueuePool(string name)
		{
			this.name = name;
		}

		~JobQueuePool()
		{
			Dispose(false);
		}

		#endregion Constructors 

		#region Methods (17) 

		// Public Methods (10) 

		public void CancelAllJobs(object key)
		{
			JobQueue queue = null;
			lock(lockObject)
			{
				if (queues.ContainsKey(key))
				{
					queue = (JobQueue) queues[key];
					queues.Remove(key);
				}
			}
			// The queue is taken out under the lock but disposed outside it, so its disposal never
			// runs while lockObject is held.
			if (queue != null)
			{
				queue.Dispose();
			}
		}

		public Job Enqueue(object key, Job.JobHandler handler)
		{
			return Enqueue(key, handler, null);
		}

		public Job Enqueue(object key, Job.JobHandler handler, object param)
		{
			if (handler == null) throw new ArgumentNullException("handler");
			Job job = createJob(handler, param);
			this.Enqueue(key, job);
			return job;
		}

		public void Enqueue(object key, Job job)
		{
			if (job == null) throw new ArgumentNullException("job");

			JobQueue queue = null;

			// Wenn kein key angegeben wurde, wird ein eigener Queue aufgemacht.
			if (key == null) 
				key = new object();

			lock (lockObject)
			{
				if (!stop)
				{

					if (queues.ContainsKey(key))
					{
						queue = (JobQueue) queues[key];
					}
					else
					{
						// findIdleQueue removes the reused queue's old key entry, so it is
						// registered only under the new key, though its name still carries the old
						// key text.
						queue = findIdleQueue();
						if (queue == null)
							queue = new JobQueue(name + ": " + key.ToString()) ;
						queues[key] = queue;
					}

					// Eventhandler hinzufügen
					job.Finished += new EventHandler(job_Finished);

					queue.Enqueue(job);
				}
				else
				{
					// Enqueue does not throw after disposal; callers learn of it only through the
					// job's finished state.
					job.SetFinished(new Exception("JobQueuePool already disposed!"));
				}
			}
		}

		private void job_Finished(object sender, EventArgs e)
		{
			Job job = (Job) sender;
			// A fresh delegate unsubscribes the earlier one because delegates compare equal by
			// target and method.
			job.Finished -= new EventHandler(job_Finished);
			// This call sits outside any lock here, as clearIdles requires.
			clearIdles();
		}


		public Job EnqueueAndWait(object key, Job.JobHandler handler)
		{
			return EnqueueAndWait(key, handler, null);
		}

		public Job EnqueueAndWait(object key, Job.JobHandler handler, object param)
		{
			Job job = Enqueue(key, handler, param);
			job.Wait();
			return job;
		}

		public void EnqueueAndWait(object key, Job job)
		{
			this.Enqueue(key, job);
			job.Wait();
		}

		public bool IsDisposed
		{
			get
			{
				return disposed;
			}
		}

		public void Dispose()
		{
			Dispose( true );
			GC.SuppressFinalize( this );
		}
		// Private Methods (7) 

		private void Dispose(bool disposing)
		{
			if( !disposed )
			{
				if( disposing )
				{
					// Queues are collected under the lock and disposed after it is released.
					ArrayList jobs = new ArrayList();
					lock(lockObject)
					{
						this.stop = true;
						foreach (DictionaryEntry entry in queues)
						{
							jobs.Add(entry.Value);
						}
						queues.Clear();
					}

					foreach (JobQueue queue in jobs)
					{
						queue.Dispose();
					}
				}
			}
			// This is also set on the finalizer path, where the queues are left untouched.
			disposed = true;
		}

		// Private Methods (3) 

		/// <summary>
		/// Leert alle nicht mehr benutzten JobQueues aus.
		/// </summary>
		/// <remarks>
		/// Darf nicht innerhalb von lock(lockObject) {} aufgerufen werden.
		/// </remarks>
		private void clearIdles()
		{
			ArrayList purged = new ArrayList();
			lock (lockObject)
			{
				int idles = 0;
				foreach (object o in queues)
				{
					DictionaryEntry de = (DictionaryEntry) o;
					JobQueue queue = (JobQueue) de.Value;
					if (!queue.IsActive)
					{
						idles++;
						// With the default of 5 and eight inactive queues, the first five in
						// enumeration order stay and the last three are purged.
						if (idles > maxEmptyJobQueues)
						{
							purged.Add(de);
						}
					}
				}
				// Removal happens after the scan because changing the Hashtable while enumerating
				// it would break the enumerator.
				foreach (object o in purged)
				{
					DictionaryEntry de = (DictionaryEntry) o;
					queues.Remove(de.Key);
				}
			}
			foreach (object o in purged)
			{
				DictionaryEntry de = (DictionaryEntry) o;
				JobQueue queue = (JobQueue) de.Value;
				queue.Dispose();
			}
		}

		/// <summary>
		/// Sucht nach einem JobQueue dessen Job bereits abgearbeitet wird.
		/// </summary>
		/// <remarks>
		/// Darf nur innerhalb eines lock(lockObject) {} aufgerufen werden.
		/// </remarks>
		private JobQueue findIdleQueue()
		{
			JobQueue idleQueue = null;
			foreach (DictionaryEntry de in queues)
			{
				JobQueue queue = (JobQueue) de.Value;
				if (!queue.IsActive)
				{
					// Removing the entry mid-foreach is harmless only because the break stops
					// enumeration at once.
					queues.Remove(de.Key);
					idleQueue = queue;
					break;
				}
			}
			return idleQueue;
		}

		/// <summary>
		/// Erstellt einen Job mit der von der JobQueuePool Klasse gewünschten Eigenschaften.
		/// </summary>
		private Job createJob(Job.JobHandler handler, object param)
		{
			return new Job(handler) {Param = param};
		}

		#endregion Methods 

		#region Properties (2) 

		// Public Properties (2) 

		public int MaxEmptyJobQueues
		{
			get
			{
				return maxEmptyJobQueues;
			}
			set
			{
				// There is no check on the value; with 0 or less, every inactive queue is purged
				// on the next clearIdles.
				maxEmptyJobQueues = value;
			}
		}

		public int JobQueueCount
		{
			get
			{
				lock(lockObject)
				{
					// The count includes inactive queues kept up to MaxEmptyJobQueues.
					return queues.Count;
				}
			}
		}

		#endregion Properties 
	}
}
