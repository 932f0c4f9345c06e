/*
 * Invokes delegates on the thread each target requires. A multicast delegate is split into its
 * entries. An entry whose ISynchronizeInvoke target needs marshalling is queued via BeginInvoke,
 * and every other entry runs on the caller's thread.
 */
using System;
using System.ComponentModel;
using System.Runtime.Remoting;
using System.Windows.Forms;

namespace Torvavel.LocalNetV3.Shared.Remoting
{
	public class SynchronizeInvokeServices
	{
		public SynchronizeInvokeServices()
		{
		}
		public static void SyncCallMulticastDelegate(MulticastDelegate d, params Object[] args)
		{
			Delegate []ar = d.GetInvocationList();
			foreach (Delegate a in ar) SyncCallDelegate(a, args);
		}
		public static void SyncCallDelegate(Delegate d, params Object[] args)
		{
			if (d.Target is ISynchronizeInvoke)
			{
				ISynchronizeInvoke si =(ISynchronizeInvoke) d.Target;
				if (si.InvokeRequired)
				{
					// Returns without waiting for the call to run on the target's thread.
					si.BeginInvoke(d, args);
                } // invode required
				else // need not to bo syncronized
				{
					d.DynamicInvoke(args);
				}
			} // is ISynchronizeInvoke
			else // has no synchronizeinvoke
			{
					d.DynamicInvoke(args);
			}
		}
	}
}
