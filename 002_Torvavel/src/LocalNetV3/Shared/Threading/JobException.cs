using System;
using System.Runtime.Serialization;

namespace Torvavel.LocalNetV3.Shared.Threading
{
	/// <summary>
	/// Thrown by Job.Wait for a job that failed (the job's exception is the inner exception) or
	/// was canceled.
	/// </summary>
	[Serializable]
	public class JobException : Exception
	{
		public JobException(string message)
			: base(message)
		{
		}

		public JobException(string message, Exception innerException)
			: base(message, innerException)
		{
		}

		protected JobException(SerializationInfo info, StreamingContext context)
			: base(info, context)
		{
		}
	}
}
