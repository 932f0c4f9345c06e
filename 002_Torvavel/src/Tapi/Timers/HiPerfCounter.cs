/*
 * Reads the Windows high-resolution performance counter and its tick rate through Kernel32,
 * throwing Win32Exception when a query fails; elapsed seconds are a counter difference divided by
 * Frequency.
 */
using System.Runtime.InteropServices;
using System.ComponentModel;

namespace Torvavel.Tapi.Timers {
	public class HiPerfCounter {
		[DllImport("Kernel32.dll", EntryPoint="QueryPerformanceCounter")]
		static extern bool QueryPerformanceCounter(out long lpPerformanceCount);
		[DllImport("Kernel32.dll", EntryPoint="QueryPerformanceFrequency")]
		static extern bool QueryPerformanceFrequency(out long lpFrequency);
		
		public HiPerfCounter() {}
		
		public static long Frequency {
			get {
				long f;	
				// Frequency is queried again on each access rather than cached.
				if (!QueryPerformanceFrequency(out f)) {
					throw new Win32Exception();
				}
				return f;
			}
		}
		
		public static long Counter {
			get {
				long c;
				if (!QueryPerformanceCounter(out c)) {
					throw new Win32Exception();
				}
				return c;
			}
		}
	}
}
