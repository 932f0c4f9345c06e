namespace Torvavel.LocalNetV3.Shared.Algorithms {
	/// <summary>
	/// CRC-32 (polynomial 0xEDB88320, reflected) as the ZIP format uses it; ZipCrypt updates its
	/// keys with it one byte at a time.
	/// </summary>
	public static class Crc32 {
		private static readonly uint[] table = createTable();

		/// <summary>
		/// Adds the low byte of b to crc and returns the new value.
		/// </summary>
		public static uint Update(uint crc, uint b) {
			return table[(crc ^ b) & 0xFF] ^ (crc >> 8);
		}

		private static uint[] createTable() {
			uint[] t = new uint[256];
			for (uint n = 0; n < 256; n++) {
				uint c = n;
				for (int k = 0; k < 8; k++) {
					c = (c & 1) != 0 ? 0xEDB88320 ^ (c >> 1) : c >> 1;
				}
				t[n] = c;
			}
			return t;
		}
	}
}
