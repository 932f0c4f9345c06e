using System;
using System.IO;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
	/// <summary>
	/// A lock that tells whether another process of the program runs, for the single-instance
	/// check of Main: Mono does not share named mutexes between processes, a lock on a file is
	/// (it is released when the process ends).
	/// </summary>
	public static class InstanceLock
	{
		// held for the process lifetime
		private static FileStream lockFile;

		/// <summary>
		/// True when no other process holds the lock of that name; the lock is then held by this
		/// process until it ends.
		/// </summary>
		public static bool TryAcquire(string name)
		{
			FileStream file = null;
			try
			{
				file = new FileStream(Path.Combine(Path.GetTempPath(), name + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
				file.Lock(0, 1);
				lockFile = file;
				return true;
			}
			catch (IOException)
			{
				if (file != null)
					file.Dispose();
				return false;
			}
		}
	}
}
