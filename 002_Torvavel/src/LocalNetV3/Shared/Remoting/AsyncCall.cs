/*
 * Holds the outcome of a call that completes once: finish stores the return value or exception
 * through setFinishValues under the base lock. The ReturnValue and Exception getters block in wait
 * until then, and ReturnValue rethrows any stored exception instead of returning.
 */
using System;

namespace Torvavel.LocalNetV3.Shared.Remoting
{
	/// <summary/>
	public class AsyncCall : AsyncCallBase
	{
		private bool isFinished;
		private object returnValue;
		private Exception exception;
		
		/// <summary/>
		public AsyncCall() : base() {
			isFinished = false;
			returnValue = null;
			exception = null;
		}
		
		/// <summary>
		/// Returns false and stores nothing when the call has already finished.
		/// </summary>
		internal bool Finish(object returnValue, Exception exception) {
			return finish(returnValue, exception);
		}
		
		protected override void setFinishValues(object returnValue, Exception exception)
		{
			this.returnValue = returnValue;
			this.exception = exception;
			isFinished = true;
		}

		/// <summary/>
		public override bool IsFinished {
			get {
				lock (lockObject) {
					return isFinished;
				}
			}
		}
		/// <summary/>
		public override object ReturnValue {
			get {
				wait();
				if (exception != null) throw exception;
				return returnValue;
			}
		}
		/// <summary/>
		public override Exception Exception {
			get {
				wait();
				return exception;
			}
		}
	}
}
