using System;

namespace Torvavel.LocalNetV3.Shared
{
	/// <summary>
	/// One status of the bus master's status stream (LN_WINPC_STATUSSTREAM).
	/// </summary>
	[Serializable]
	public class StatusStreamArgs : EventArgs
	{
		public readonly StatusStreamValue Status;
		public readonly ushort Error;
		public readonly ushort SubError;

		public StatusStreamArgs(StatusStreamValue status, ushort error, ushort subError)
		{
			Status = status;
			Error = error;
			SubError = subError;
		}
	}
}
