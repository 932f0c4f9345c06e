/*
 * Defines a call whose outcome arrives later and is settled through Finish with a value, or
 * through Throw or Cancel with an exception. Finished handlers can be registered, optionally with
 * an ISynchronizeInvoke target.
 */
using System;
using System.ComponentModel;

namespace Torvavel.LocalNetV3.Shared.Remoting
{
	public delegate void AsyncCallFinishedHandler(IAsyncCall call);

	public interface IAsyncCall
	{
		void RegisterFinishedHandler(AsyncCallFinishedHandler handler);

		void RegisterFinishedHandler(AsyncCallFinishedHandler handler, ISynchronizeInvoke sync);

		void UnregisterFinishedHandler(AsyncCallFinishedHandler handler);

		bool Cancel(Exception e);

		bool Finish(object returnValue);

		bool Throw(Exception e);

		bool IsFinished
		{
			get;
		}

		object ReturnValue
		{
			get;
		}

		Exception Exception
		{
			get;
		}
	}
}
