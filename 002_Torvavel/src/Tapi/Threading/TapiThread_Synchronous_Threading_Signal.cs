/*
 * Implements a lightweight event on a monitor: Set marks the flag and wakes one waiter in
 * auto-reset mode or all waiters in manual mode, and waits consume the flag when auto-reset is on.
 */
using System.Threading;
using Torvavel.Tapi.Timers;

namespace Torvavel.Tapi.Threading {
	public class LightEventBase {
		private bool set;
		private bool autoReset;
		protected object lockObject = new object();

		public LightEventBase(bool initialState, bool autoReset) {
			this.set = initialState;
			this.autoReset = autoReset;
		}

		public void Set() {
			lock (lockObject) {
				set = true;
				if (autoReset) {
					Monitor.Pulse(lockObject);
				}
				else {
					Monitor.PulseAll(lockObject);
				}
			}
		}

		public void Reset() {
			lock (lockObject) {
				set = false;
			}
		}

		/// <summary>
		/// Blocks until set; an auto-reset flag is cleared before returning.
		/// </summary>
		public bool Wait() {
			lock (lockObject) {
				// Loops because a woken waiter can find that another auto-reset waiter has already
				// cleared the flag.
				while (!set) {
					Monitor.Wait(lockObject);
				}
				if (autoReset) {
					set = false;
				}
				return true;
			}
		}

		public bool Wait(int milliseconds) {
			HiPerfTimer timer = new HiPerfTimer();
			lock (lockObject) {
				int remainingMilliseconds;
				do {
					// Recomputed after every wake: for a 100 ms wait, if ElapsedMilliseconds reads
					// 40, the next wait lasts 60 ms.
					remainingMilliseconds = (int)(milliseconds - timer.ElapsedMilliseconds);
					if (!set && remainingMilliseconds > 0) {
						Monitor.Wait(lockObject, remainingMilliseconds);
					}
				} while (!set && remainingMilliseconds > 0);
				bool result = set;
				// Clears an auto-reset flag whenever the wait succeeds.
				if (set && autoReset) {
					set = false;
				}
				return result;
			}
		}
	}

	/// <summary>
	/// Never auto-resets, so the flag stays set until Reset is called.
	/// </summary>
	public class LightManualResetEvent : LightEventBase {
		public LightManualResetEvent(bool initialState) : base(initialState, false) {
		}
	}

}
