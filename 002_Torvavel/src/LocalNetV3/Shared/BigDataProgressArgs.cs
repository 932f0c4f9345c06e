using System;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// arguments class is thrown on BigDataProgress event.
	/// It contains the MaxProgress, Progress and Data information.
	/// Data usually is instance of LnMessage.
	/// </summary>
	public class BigDataProgressArgs : EventArgs
	{
		/// <summary>
		/// Progress is expected to run from zero up to MaxProgress; Data is left untyped so any
		/// payload can ride along.
		/// </summary>
		public ulong MaxProgress;
		public ulong Progress;
		public Object Data;
	}
}
