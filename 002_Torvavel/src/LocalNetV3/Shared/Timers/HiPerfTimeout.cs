namespace Torvavel.LocalNetV3.Shared.Timers
{
	/// <summary>
	/// Timeout Klasse die eine genauere Funktionalität anbietet als System.Diagnostics.Timer
	/// Hierbei wird direkt die performance Counter Funktionalität der CPU genutzt anstatt die Windows Library zu verwenden.
	/// </summary>
	public class HiPerfTimeout
	{
		#region Fields (2) 

		private int timeout;
		private HiPerfTimer t = new HiPerfTimer();
		private bool started = false;

		#endregion Fields 

		#region Constructors (2) 

		public HiPerfTimeout()
		{
		}

		public HiPerfTimeout(int timeout)
		{
			Start( timeout );
		}

		#endregion Constructors 

		#region Methods (3) 

		// Public Methods (3) 

		public void Start(int timeout)
		{
			started = true;
			this.timeout = timeout;
			// Elapsed time counts from this call.
			t.Reset();
		}

		#endregion Methods 

		#region Properties (2) 

		// Public Properties (2) 

		public bool Timeout
		{
			get
			{
				// Stays false until Start has been called. After that it turns true once the
				// elapsed milliseconds reach the timeout, so a timeout of zero or less is due at
				// once.
				return started ? t.ElapsedMilliseconds >= timeout : false;
			}
		}

		public int TimeoutValue
		{
			get
			{
				return timeout;
			}
		}

		#endregion Properties 
	}
}
