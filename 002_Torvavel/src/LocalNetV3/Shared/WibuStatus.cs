using System;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// Status of the Wibu key check: either ok or an error with its text.
	/// </summary>
	[Serializable]
	public class WibuStatus
	{
		public readonly bool IsOk;
		public readonly string ErrorText;
		
		/// <summary>
		/// Private so callers go through Ok or Error, which keep IsOk and ErrorText consistent; Ok
		/// always carries an empty error text.
		/// </summary>
		WibuStatus(bool isInstalled, string error)
		{
			IsOk = isInstalled;
			ErrorText = error;
		}
		
		public static WibuStatus Ok()
		{
			return new WibuStatus(true, string.Empty);
		}

		public static WibuStatus Error(string error)
		{
			return new WibuStatus(false, error);
		}
	}
}
