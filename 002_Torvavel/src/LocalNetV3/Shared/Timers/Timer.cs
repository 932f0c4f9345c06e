#region Using directives
using System;
using System.Threading;

using log4net;

using Torvavel.LocalNetV3.Shared.Collections;
using Torvavel.LocalNetV3.Shared.Misc;
#endregion

namespace Torvavel.LocalNetV3.Shared.Timers {
	/// <summary>
	/// Helper class for creating multiple timers.
	/// </summary>
	public class Timer {
		/// <summary>
		/// Event argument class
		/// </summary>
		public class ElapsedEventArgs {
			readonly ulong timerId;
		
			public ElapsedEventArgs(ulong timerId) {
				this.timerId = timerId;
			}
		
			public ulong TimerId {
				get {
					return timerId;
				}
			}
		}

		public delegate void ElapsedHandler(ElapsedEventArgs args);

		/// <summary>
		/// Helper class used to store information about the timer
		/// </summary>
        private class TimerData : IComparable {

			/// <summary>
			/// Never NoTimerId, so zero can mean no timer.
			/// </summary>
			public readonly ulong Id;
            public DateTime EndTime;
            public readonly ElapsedHandler ElapsedHandler;

			public TimerData(DateTime endTime, ElapsedHandler elapsedHandler) {
				this.Id = Timer.NoTimerId;
				// Draws again while the generator returns NoTimerId.
				while (this.Id == Timer.NoTimerId)
					this.Id = IDGenerator.GetNextID();
				this.EndTime = endTime;
				this.ElapsedHandler = elapsedHandler;
			}
			
			#region IComparable Members

			int IComparable.CompareTo(object obj) {
				if (obj is ulong)
					return(this.CompareTo((ulong)obj));
				else
					return(this.CompareTo((TimerData)obj));
			}

			#endregion
			
			/// <summary>
			/// Compares with another timer
			/// </summary>
			/// <param name="other">Other timer to compare with</param>
			/// <returns>0 if equal, >0 if this is later, <0 if before</returns>
			public int CompareTo(TimerData other) {
				// Ties on end time are broken by Id, so two timers never compare equal.
				int compareValue = EndTime.CompareTo(other.EndTime);
				if (compareValue == 0)	// The end times are the same, so check Id
					compareValue = this.Id.CompareTo(other.Id);
				return compareValue;
			}

			public int CompareTo(ulong id) {
				return Id.CompareTo(id);
			}
		}
		
		public const ulong NoTimerId = 0;

		#region Private static fields

		/// <summary>The timers</summary>
		private static PriorityQueue timers = new PriorityQueue(PriorityQueue.QueueOrder.Minimum);

		/// <summary>The thread executing timeouts.</summary>
		private static Thread timersThread;
		/// <summary>Tells if the timers thread is running or not</summary>
		private static bool _running = false;
		private static readonly object timersLock = new Object();
		private static readonly ILog logger = LogManager.GetLogger(typeof(Timer));
		#endregion

		#region Static constructor
		
		/// <summary>
		/// Static constructor 
		/// </summary>
		static Timer() {
			// The worker starts on first use of Timer; callers can block on WaitTimersThread until
			// it runs.
			startTimersThread();
		}
		#endregion
		
		#region Private constructor

		/// <summary>
		/// Private constructor since this class only provides static methods.
		/// </summary>
		private Timer() {}
		#endregion

		#region Static methods

		/// <summary>
		/// Waits for the timers thread to be started
		/// </summary>
		static public void WaitTimersThread() {
			lock (timersLock) {
				while (!_running)
					Monitor.Wait(timersLock);
			}
		}

		/// <summary>
		/// Restarts the timers thread
		/// </summary>
		private static void startTimersThread() {
			lock (timersLock) {
				// Cleared before starting so waiters block until the new thread sets it.
				running = false;
				// Replacing the queue discards all pending timers.
				timers = new PriorityQueue(PriorityQueue.QueueOrder.Minimum);
				timersThread = new Thread(new ThreadStart(timersThreadStart));
				timersThread.Name = "Timers thread";
				timersThread.IsBackground = true;
				timersThread.Start();
			}
		}

		/// <summary>
		/// Starts a timer
		/// </summary>
		/// <param name="timeout">Timeout in milliseconds</param>
		/// <param name="elapsedHandler">Event handler</param>
		/// <returns>A unique timer Id</returns>
		static public ulong Start(int timeout, ElapsedHandler elapsedHandler) {
			return Start(TimeSpan.FromMilliseconds(timeout), elapsedHandler);
		}
		/// <summary>
		/// Starts a timer
		/// </summary>
		/// <param name="timeout">Timeout</param>
		/// <param name="elapsedHandler">Event handler</param>
		/// <returns>A unique timer Id</returns>
		static public ulong Start(TimeSpan timeout, ElapsedHandler elapsedHandler) {
			if (elapsedHandler == null) {
				throw new ArgumentNullException("elapsedHandler");
			}
			
			// End time uses wall-clock DateTime.Now, so clock changes shift when timers fire.
			TimerData timerData = new TimerData(DateTime.Now + timeout, elapsedHandler);
			lock (timersLock) {
				timers.Enqueue(timerData);
				// Wakes the worker so it recalculates its wait when a new timer may expire sooner.
				Monitor.Pulse(timersLock);
			}
			return timerData.Id;
		}

		private static bool running {
			set {
				lock (timersLock) {
					_running = value;
					// PulseAll releases every WaitTimersThread caller.
					Monitor.PulseAll(timersLock);
				}
			}
		}

		/// <summary>
		/// The actual timer worker method
		/// </summary>
		private static void timersThreadStart() {
			// If the worker stops after an error, timers no longer fire until startTimersThread
			// runs again.
			running = true;
			while (true) {
				TimerData timerData = null;
				try {
					timerData = nextTimeout();
				} catch (Exception exc) {
					logger.Error(exc.ToString());
					running = false;
					return;
				}
				if (timerData != null) {
					try {
						// Handlers run asynchronously on the thread pool; their exceptions never
						// reach this catch.
						timerData.ElapsedHandler.BeginInvoke(new ElapsedEventArgs(timerData.Id), null, null);
					} catch (Exception exc) {
						logger.Error("Timer callback raised exception: " + exc);
					}
				}
			}
		}

		/// <summary>
		/// Gets the next timer to expire
		/// </summary>
		/// <returns>The information about the timer or null if there are no active timers</returns>
		private static TimerData nextTimeout() {
			TimerData nextTimerData;
			lock (timersLock) {
				nextTimerData = null;
				int wait = getNextTimeout();
				// A wait of zero or less means the earliest timer is due; after a timed wait the
				// loop checks the queue again.
				if (wait > 0)   // Nothing time out now, so wait 'til next expected timeout or event
					Monitor.Wait(timersLock, wait);            
				else {
					nextTimerData = (TimerData)timers.Dequeue();
				}
			}
			return nextTimerData;
		}
		
		/// <summary>
		/// Calculates how long that we can wait before control should be given back to nextTimeout.
		/// This is a maximum time to wait, longer wait times makes the program stop responding since
		/// no timers can be started/stopped while waiting.
		/// </summary>
		private static int getNextTimeout() {
			// Upper bound on sleep with no timers queued; Start pulses the worker earlier.
			int nextTimeoutTime = 10000; // Wait a long time to make sure that we get notified of new timers or restarts, otherwise use the setting below.
			if (timers.Count > 0) {
				TimerData topTimer = (TimerData)timers.Peek();
				// Past-due timers give a negative value and are dequeued immediately.
				nextTimeoutTime = (int)(topTimer.EndTime - DateTime.Now).TotalMilliseconds;
			}
			return(nextTimeoutTime);
		}
		#endregion
	}
}
