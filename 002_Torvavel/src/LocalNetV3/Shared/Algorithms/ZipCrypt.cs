namespace Torvavel.LocalNetV3.Shared.Algorithms
{
	/// <summary>
	/// Creates a Zip Crypto Stream.
	/// </summary>
	/// <remarks>
	/// Additionally, refer to the Pkzip Specification for details on how this
	/// works.
	/// </remarks>
	public class ZipCrypt
	{
		// keys
		private uint[] keys = new uint[3];

		// create Zip Crypto
		private ZipCrypt(byte[] code) {
			// Fixed starting keys; the code bytes are then fed through UpdateKeys to derive the
			// key state.
			keys[0] = 0x12345678;
			keys[1] = 0x23456789;
			keys[2] = 0x34567890;

			// initialize keys
			foreach (byte b in code) {
				UpdateKeys(b);
			}
		}
		
		/// <summary>
		/// Encrypts the bytes with Zip crypto. 
		/// </summary>
		/// <param name="code"></param>
		/// <param name="bytes"></param>
		/// <returns></returns>
		public static byte[] Encrypt(byte[] code, byte[] bytes) {
			// Works on a copy, so the caller's array is left unchanged.
			byte[] enc = (byte[])bytes.Clone();
			ZipCrypt zc = new ZipCrypt(code);
			zc.Encrypt(enc);
			return enc;
		}
		
		/// <summary>
		/// Decrypts the bytes with Zip crypto. 
		/// </summary>
		/// <param name="code"></param>
		/// <param name="bytes"></param>
		/// <returns></returns>
		public static byte[] Decrypt(byte[] code, byte[] bytes) {
			byte[] dec = (byte[])bytes.Clone();
			ZipCrypt zc = new ZipCrypt(code);
			zc.Decrypt(dec);
			return dec;
		}

		// get deciphered byte
		private byte DecryptByte() {
			// Only the low 16 bits of keys[2] are used; OR with 2 keeps the product from being
			// zero.
			ushort temp = (ushort)(keys[2] | 2);
			return (byte)(((uint)(temp * (temp ^ 1)) >> 8) & 0xFF);
		}

		// update keys
		private byte UpdateKeys(byte b) {
			keys[0] = Crc32.Update(keys[0], b);
			keys[1] += keys[0] & 0xFF;
			keys[1] = keys[1] * 134775813 + 1;
			// Feeds the top byte of keys[1] into the CRC of keys[2].
			keys[2] = Crc32.Update(keys[2], keys[1] >> 24);

			return b;
		}
		
		// encrypt bytes
		private void Encrypt(byte[] bytes) {
			for (int i = 0; i < bytes.Length; ++i) {
				byte b = bytes[i];
				// The keystream byte must be taken before the keys are updated with the plaintext
				// byte.
				int temp = DecryptByte();
				UpdateKeys(b);
				bytes[i] = (byte)(temp ^ b);
			}
		}
		
		// decrypt bytes
		private void Decrypt(byte[] bytes) {
			for (int i = 0; i < bytes.Length; ++i) {
				byte b = bytes[i];
				byte c = (byte)(b ^ DecryptByte());
				// Keys are updated with the recovered plaintext, matching Encrypt, so both sides
				// stay in step.
				bytes[i] = UpdateKeys(c);
			}
		}
	}
}
