using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace Torvavel.Solar.DatCom.SolarAccess.Classes
{
	/// <summary>
	/// Encrypts a file with a password (AES, the key and IV derived from the password with
	/// PBKDF2), e.g. the support file that SupportFile writes for the service.
	/// </summary>
	public static class Encrypt
	{
		private static readonly byte[] Salt = Encoding.ASCII.GetBytes("Solar.access");
		private const int Iterations = 1000;

		/// <summary>
		/// Writes the encrypted content of source to destination (overwritten if it exists).
		/// </summary>
		public static void EncryptFile(string source, string destination, string password)
		{
			using (Rfc2898DeriveBytes keyBytes = new Rfc2898DeriveBytes(password, Salt, Iterations))
			using (Aes aes = Aes.Create())
			{
				aes.Key = keyBytes.GetBytes(32);
				aes.IV = keyBytes.GetBytes(16);

				using (FileStream input = new FileStream(source, FileMode.Open, FileAccess.Read))
				using (FileStream output = new FileStream(destination, FileMode.Create, FileAccess.Write))
				using (CryptoStream crypto = new CryptoStream(output, aes.CreateEncryptor(), CryptoStreamMode.Write))
				{
					input.CopyTo(crypto);
				}
			}
		}
	}
}
