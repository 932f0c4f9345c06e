using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// Keeps a program to one running instance with a named mutex: TryStart takes the mutex and
	/// holds it for the life of the process, IsAlreadyRunning tells whether some process holds it.
	/// Mono on Linux keeps named mutexes inside one process, so a lock on a file of the same name
	/// in the temp folder tells other processes too; it is released when the process ends.
	/// </summary>
	public static class SingletonApp
	{
		private static Mutex mutex;
		// the file locks this process holds, for its lifetime
		private static readonly List<FileStream> lockFiles = new List<FileStream>();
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
			using (FileStream file = OpenLockFile(mutexName))
			{
				try
				{
					file.Lock(0, 1);
					file.Unlock(0, 1);
					return false;
				}
				catch (IOException)
				{
					return true;
				}
			}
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
				if (!TryLock(mutexName))
				{
					m.Close();
					return false;
				}
				mutex = m;
				return true;
			}
		}

		/// <summary>
		/// Locks the file of that name for the life of this process; false if another process
		/// holds it. A program that keeps its own mutex uses this alone for other processes.
		/// </summary>
		public static bool TryLock(string name)
		{
			FileStream file = OpenLockFile(name);
			try
			{
				file.Lock(0, 1);
			}
			catch (IOException)
			{
				file.Dispose();
				return false;
			}
			lock (lockObject)
			{
				lockFiles.Add(file);
			}
			return true;
		}

		private static FileStream OpenLockFile(string name)
		{
			return new FileStream(Path.Combine(Path.GetTempPath(), name.Replace('\\', '_') + ".lock"), FileMode.OpenOrCreate, FileAccess.ReadWrite, FileShare.ReadWrite);
		}
	}
}
