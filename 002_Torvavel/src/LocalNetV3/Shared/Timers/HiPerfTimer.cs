namespace Torvavel.LocalNetV3.Shared.Timers {
	using System;

	/// <summary>
	/// High Performance Timer is a wrapper class around the High Performance Counter.
	/// </summary>
	/// <remarks>
	/// <para>
	/// The aim of the timer is to provide a very fast and simple reusable programming interface for 
	/// measuring code and logging results.
	/// </para>
	/// </remarks>
	/// <code>
	///		HiPerfTimer t = new HiPerfTimer();
	/// 
	///		Run(100000);
	/// 
	///		Console.WriteLine("elapsed time = " + t.ElapsedMilliseconds + " ms");
	/// </code>
	/// <seealso cref="HiPerfCounter"/>
	public class HiPerfTimer {
		/// <summary>
		/// startTime is a raw counter reading, and freq is the number of counts per second captured
		/// at construction.
		/// </summary>
		long startTime;
		long freq;

		/// <summary>
		/// Create a new high performance timer.  It will be started directly after intializing.
		/// </summary>
		public HiPerfTimer() {
			// The frequency is read once and reused for every elapsed-time calculation.
			this.freq = HiPerfCounter.Frequency;
			this.Reset();
		}

		/// <summary>
		/// Hard reset the timer
		/// </summary>
		public void Reset() {
			this.startTime = HiPerfCounter.Counter; 
		}

		/// <summary>
		/// Elapsed seconds since the start of the timer
		/// </summary>
		public double Elapsed {
			get {
				return this.ElapsedSeconds;
			}
		} // property Elapsed

		/// <summary>
		/// Elapsed days since the start of the timer
		/// </summary>
		public double ElapsedDays {
			// Each coarser unit is derived from the next finer one, so mocked seconds carry
			// through every unit. For example, 172800 s gives 2880 min, then 48 h, then 2 days.
			get {
				return this.ElapsedHours / 24.0;
			}
		} // ElapsedDays

		/// <summary>
		/// Elapsed hours since the start of the timer
		/// </summary>
		public double ElapsedHours {
			get {
				return this.ElapsedMinutes / 60.0;
			}

		} // property ElapsedHours

		/// <summary>
		/// Elapsed minutes since the start of the timer
		/// </summary>
		public double ElapsedMinutes {
			get {
				return this.ElapsedSeconds / 60.0;
			}

		} // property ElapsedMinutes
		
		/// <summary>
		/// Once Test_SetElapsedSeconds is called, the timer reports a fixed time for the rest of
		/// its life. Reset does not clear it, and ElapsedCounts still reads the real counter.
		/// </summary>
		private bool mocking = false;
		private double mocking_secs = 0.0;

		/// <summary>
		/// Elapsed seconds since the start of the timer
		/// </summary>
		public double ElapsedSeconds {
			// Seconds equals counts divided by frequency. For example, 5,000,000 counts at
			// 10,000,000 counts/s gives 0.5 s.
			get {
				if (mocking) {
					return mocking_secs;
				}
				else
					return  (double)this.ElapsedCounts / this.freq;
			}
		} // property ElapsedSeconds

		/// <summary>
		/// Used in automated unit tests.
		/// </summary>
		/// <param name="secs">Elapsed seconds to report from now on.</param>
		internal void Test_SetElapsedSeconds(double secs) {
			mocking = true;
			mocking_secs = secs;
		}

		/// <summary>
		/// Elapsed millisecond since the start of the timer
		/// </summary>
		public double ElapsedMilliseconds {
			get {
				return (this.ElapsedSeconds * 1000.0);
			}
		}

		/// <summary>
		/// Elapsed microsecond since the start of the timer
		/// </summary>
		public double ElapsedMicroseconds {
			get {
				// Derived from milliseconds, so 0.5 s gives 500 ms, which gives 500000 µs.
				return (this.ElapsedMilliseconds * 1000.0);
			}
		} // property ElapsedMicroseconds

		/// <summary>
		/// Elapsed counts since the start of the timer
		/// </summary>
		public long ElapsedCounts {
			get {
				return HiPerfCounter.Counter - this.startTime; 
			}
		}
	}
}
