/*
 * Event data carrying a success flag and the byte payload it reports.
 */
using System;

namespace Torvavel.LocalNetV3.Shared
{
	public class BigDataFinishedArgs : EventArgs
	{
		public bool Ok;
		public byte[] Data;

		public BigDataFinishedArgs(bool ok, byte[] data)
		{
			Ok = ok;
			Data = data;
		}
	}
}
