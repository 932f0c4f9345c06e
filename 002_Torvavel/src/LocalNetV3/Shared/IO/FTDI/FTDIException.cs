/*
 * A serializable exception type with no state of its own; each constructor forwards its arguments
 * unchanged to ApplicationException, so callers can catch this type apart from others.
 */
using System;
using System.Runtime.CompilerServices;
using Microsoft.Win32.SafeHandles;
namespace Torvavel.LocalNetV3.Shared.IO.FTDI
{
	[Serializable]
	public class FTDIException : ApplicationException
	{

		public FTDIException()
			: base()
		{
		}

		public FTDIException(System.String message)
			: base(message)
		{
		}

		/// <summary>
		/// The deserialization constructor rebuilds the exception from SerializationInfo.
		/// </summary>
		public FTDIException(System.Runtime.Serialization.SerializationInfo info, System.Runtime.Serialization.StreamingContext context)
			: base(info, context)
		{
		}

		public FTDIException(System.String message, System.Exception innerException)
			: base(message, innerException)
		{
		}
	}
}
