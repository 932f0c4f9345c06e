using System;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// Base Exception class for LocalNet Exceptions.
	/// </summary>
	[Serializable]
	public class LocalNetException : ApplicationException
	{
		/// <summary>
		/// Keeps the original exception as InnerException so lower-level failures can be wrapped.
		/// </summary>
		public LocalNetException(string message, Exception innerException) : base(message, innerException) {}
		public LocalNetException(string message) : base(message) {}
		public LocalNetException() {}
	}
}
