using System;
using System.Runtime.Serialization;


namespace Torvavel.LocalNetV3.Shared
{
	#region public class DataOverflowException : SystemException

	/// <summary>
	/// To be thrown when settings data overflows into following data.
	/// </summary>
	[Serializable]
	public class DataOverflowException : SystemException
	{
		#region Constructors

		/// <summary>
		/// Create a DataOverflowException.
		/// </summary>
		public DataOverflowException() : base() {}


		/// <summary>
		/// Create a DataOverflowException.
		/// </summary>
		/// <param name="message">The message.</param>
		public DataOverflowException(string message) : base(message) {}


		/// <summary>
		/// Create a DataOverflowException.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="innerException">The exception that was caught.</param>
		public DataOverflowException(string message, Exception innerException) : base(message, innerException) {}


		/// <summary>
		/// Create a DataOverflowException from serialized data.
		/// </summary>
		/// <param name="info">The serialization info.</param>
		/// <param name="context">The streaming context.</param>
		public DataOverflowException(SerializationInfo info, StreamingContext context) : base(info, context) {}

		#endregion Constructors
	}
	#endregion public class DataOverflowException : SystemException
}
