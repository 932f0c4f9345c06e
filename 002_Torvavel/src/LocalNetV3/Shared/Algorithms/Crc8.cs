/*
 * Computes an 8-bit check byte over a sequence of bytes by XOR-ing, for each input byte, the table
 * entry at that byte's index into a running value that starts at zero. An instance keeps its value
 * across Add and AddRange calls until Clear resets it, so a block can be fed in pieces. The static
 * GetCrc overloads build a fresh instance for each call, so separate calls never share state.
 */
using System.Collections.Generic;

namespace Torvavel.LocalNetV3.Shared.Algorithms {
	/// <summary>
	/// MaximCRC8-Calculation as used for the LocalNet
	/// </summary>
	public class Crc8 {
		public void Clear() {
			crc = 0;
		}

		public void Add(byte b) {
			// A byte is always 0 to 255, so it is used directly as the table index without a range
			// check.
			crc ^= crc8_tab[b];
		}

		public void AddRange(byte[] data) {
			AddRange(data, 0, data.Length);
		}

		public void AddRange(byte[] data, int count) {
			AddRange(data, 0, count);
		}

		/// <summary>
		/// No argument checks are made: if offset plus count runs past the array, indexing throws
		/// partway through, after the earlier bytes have already been folded in.
		/// </summary>
		public void AddRange(byte[] data, int offset, int count) {
			for(int i=0; i < count; i++) {
				Add(data[offset + i]);
			}
		}

		public byte Crc {
			get {
				return crc;
			}
		}

		public static byte GetCrc(byte[] data) {
			return GetCrc(data, 0, data.Length);
		}

		public static byte GetCrc(byte[] data, int count) {
			return GetCrc(data, 0, count);
		}

		public static byte GetCrc(byte[] data, int offset, int count) {
			Crc8 crc = new Crc8();
			crc.AddRange(data, offset, count);
			return crc.Crc;
		}

		private byte crc = 0;
		/// <summary>
		/// Public and static, so every instance and every GetCrc call reads this one array.
		/// </summary>
		public static byte[] crc8_tab = { 0, 105, 210, 187, 205, 164, 31, 118, 243, 154, 33, 72, 62, 87, 236, 133, 230, 143, 52, 93, 43, 66, 249, 144, 21, 124, 199, 174, 216, 177, 10, 99, 165, 204, 119, 30, 104, 1, 186, 211, 86, 63, 132, 237, 155, 242, 73, 32, 67, 42, 145, 248, 142, 231, 92, 53, 176, 217, 98, 11, 125, 20, 175, 198, 74, 35, 152, 241, 135, 238, 85, 60, 185, 208, 107, 2, 116, 29, 166, 207, 172, 197, 126, 23, 97, 8, 179, 218, 95, 54, 141, 228, 146, 251, 64, 41, 239, 134, 61, 84, 34, 75, 240, 153, 28, 117, 206, 167, 209, 184, 3, 106, 9, 96, 219, 178, 196, 173, 22, 127, 250, 147, 40, 65, 55, 94, 229, 140, 148, 253, 70, 47, 89, 48, 139, 226, 103, 14, 181, 220, 170, 195, 120, 17, 114, 27, 160, 201, 191, 214, 109, 4, 129, 232, 83, 58, 76, 37, 158, 247, 49, 88, 227, 138, 252, 149, 46, 71, 194, 171, 16, 121, 15, 102, 221, 180, 215, 190, 5, 108, 26, 115, 200, 161, 36, 77, 246, 159, 233, 128, 59, 82, 222, 183, 12, 101, 19, 122, 193, 168, 45, 68, 255, 150, 224, 137, 50, 91, 56, 81, 234, 131, 245, 156, 39, 78, 203, 162, 25, 112, 6, 111, 212, 189, 123, 18, 169, 192, 182, 223, 100, 13, 136, 225, 90, 51, 69, 44, 151, 254, 157, 244, 79, 38, 80, 57, 130, 235, 110, 7, 188, 213, 163, 202, 113, 24 };
	}
}
