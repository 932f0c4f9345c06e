namespace Torvavel.Tapi.Timers
{
	/// <summary>
	/// Uses the Windows API high performance timer to measure small amount of time (microseconds).
	/// </summary>
	public class HiPerfTimer
	{
		private long startTime;
		private long freq;

		/// <summary>
		/// Instantiates a new timer, querying the device for it's performance frequency.
		/// </summary>
		public HiPerfTimer()
		{
			// The frequency is read once and cached, because every elapsed value divides by it.
			freq = HiPerfCounter.Frequency;
			Reset();
		}

		/// <summary>
		/// Resets the timer to zero (sets the start time to now).
		/// </summary>
		public void Reset()
		{
			startTime = HiPerfCounter.Counter;
		}

		/// <summary>
		/// Gets the elapsed time (in seconds) since the timer started.
		/// </summary>
		public double Elapsed
		{
			get
			{
				return ElapsedSeconds;
			}
		}

		/// <summary>
		/// Gets the elapsed time (in days) since the timer started.
		/// </summary>
		public double ElapsedDays
		{
			get
			{
				// Each coarser unit divides the next finer one, so all of them derive from
				// ElapsedSeconds, including overrides of it.
				return ElapsedHours / 24.0;
			}
		}

		/// <summary>
		/// Gets the elapsed time (in hours) since the timer started.
		/// </summary>
		public double ElapsedHours
		{
			get
			{
				return ElapsedMinutes / 60.0;
			}
		}

		/// <summary>
		/// Gets the elapsed time (in minutes) since the timer started.
		/// </summary>
		public double ElapsedMinutes
		{
			get
			{
				return ElapsedSeconds / 60.0;
			}
		}	

		/// <summary>
		/// Gets the elapsed time (in seconds) since the timer started.
		/// </summary>
		public virtual double ElapsedSeconds
		{
			get
			{
				// Raw counts divided by counts per second; e.g. 3,000,000 counts at a frequency of
				// 10,000,000 give 0.3 s.
				return (double)ElapsedCounts / (double)freq;
			}
		}

		/// <summary>
		/// Gets the elapsed time (in milliseconds) since the timer started.
		/// </summary>
		public double ElapsedMilliseconds
		{
			get
			{
				return ElapsedSeconds * 1000.0;
			}
		}

		/// <summary>
		/// Gets the elapsed time (in microseconds) since the timer started.
		/// </summary>
		public double ElapsedMicroseconds
		{
			get
			{
				return ElapsedMilliseconds * 1000.0;
			}
		}

		/// <summary>
		/// Gets the elapsed time (in CPU cycles) since the timer started.
		/// </summary>
		public long ElapsedCounts
		{
			get
			{
				// The counter only ever grows, so this stays non-negative until Reset is called
				// again.
				return HiPerfCounter.Counter - startTime;
			}
		}
	}
}
