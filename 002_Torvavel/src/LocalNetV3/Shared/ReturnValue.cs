using System;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// A value together with the ReturnCode of the transfer that read it; Value is only
	/// meaningful when ReturnCode is Ok.
	/// </summary>
	[Serializable]
	public class ReturnValue<T>
	{
		private readonly ReturnCode returnCode;
		private readonly T value;

		public ReturnValue(ReturnCode returnCode, T value)
		{
			this.returnCode = returnCode;
			this.value = value;
		}

		public ReturnCode ReturnCode
		{
			get { return returnCode; }
		}

		public T Value
		{
			get { return value; }
		}

		public override string ToString()
		{
			return returnCode + ": " + value;
		}
	}
}
