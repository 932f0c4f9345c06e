using System.Runtime.InteropServices;

namespace Torvavel.LocalNetV3.Shared.Timers
{
    /// <summary>
    /// Wraps the Windows performance counter; elapsed seconds are the difference of two Counter
    /// values divided by Frequency.
    /// </summary>
    public class HiPerfCounter
    {
        /// <summary>
        /// Frequency of the timer in Hz[1/s]. This means it will get timer += freqency per second, therefore use a double
        /// if you don't need full precision to get milliseconds()
        /// </summary>
        public static long Frequency
        {
            get
            {
                long frequency;
                if (!QueryPerformanceFrequency(out frequency))
                    throw new System.ComponentModel.Win32Exception();
                return frequency;
            }
        }

        /// <summary>
        /// Counter in ticks. This corresponds to the amount of ticks/cycles since the system started.
        /// </summary>
        public static long Counter
        {
            get
            {
                long counter;    
                if (!QueryPerformanceCounter(out counter))
                    throw new System.ComponentModel.Win32Exception();
                return counter;
            }
        }

        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceCounter(out long lpPerformanceCount);

        [DllImport("Kernel32.dll")]
        private static extern bool QueryPerformanceFrequency(out long lpFrequency);
    }
}
