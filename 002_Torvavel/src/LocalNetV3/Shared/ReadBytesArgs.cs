/*
 * Event arguments carrying a byte array, kept as the given reference.
 */
using System;

namespace Torvavel.LocalNetV3.Shared {
	[Serializable]
	public class ReadBytesArgs : EventArgs {
		public readonly byte[] Bytes;

		public ReadBytesArgs(byte[] bytes) {
			Bytes = bytes;
		}
	}

}
