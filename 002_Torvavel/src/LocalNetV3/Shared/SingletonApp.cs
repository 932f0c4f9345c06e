using System;
using System.Threading;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// Keeps a program to one running instance with a named mutex: TryStart takes the mutex and
	/// holds it for the life of the process, IsAlreadyRunning tells whether some process holds it.
	/// (Mono on Linux keeps named mutexes inside one process, so there other processes do not
	/// see it.)
	/// </summary>
	public static class SingletonApp
	{
		private static Mutex mutex;
		private static readonly object lockObject = new object();

		/// <summary>
		/// True if a process has taken the mutex name.
		/// </summary>
		public static bool IsAlreadyRunning(string mutexName)
		{
			lock (lockObject)
			{
				if (mutex != null)
					return true;
			}
			Mutex existing;
			if (Mutex.TryOpenExisting(mutexName, out existing))
			{
				existing.Close();
				return true;
			}
			return false;
		}

		/// <summary>
		/// Takes the mutex name for this process; false if another process has it.
		/// </summary>
		public static bool TryStart(string mutexName)
		{
			lock (lockObject)
			{
				if (mutex != null)
					return true;
				bool createdNew;
				Mutex m = new Mutex(true, mutexName, out createdNew);
				if (!createdNew)
				{
					m.Close();
					return false;
				}
				mutex = m;
				return true;
			}
		}
	}
}
