using System;
using System.Threading;
using Microsoft.Win32.SafeHandles;

namespace Torvavel.Tapi
{
	/// <summary>
	/// A WaitHandle over an event handle that TAPI owns (lineInitializeEx hands it out): it can
	/// only be waited on, and closing it leaves the handle to TAPI.
	/// </summary>
	public class WaitOnlyEvent : WaitHandle
	{
		public WaitOnlyEvent(IntPtr handle)
		{
			SafeWaitHandle = new SafeWaitHandle(handle, false);
		}
	}
}
