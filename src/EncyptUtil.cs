using System;
using System.Security.Cryptography;
using System.Text;

namespace Lion
{
	/// <summary>
	/// AES for whole data tables. The key is SHA-256 of PasswordKey and the IV the first 16 bytes of
	/// SHA-256 of that key, so the same text always encrypts to the same Base64 text.
	/// </summary>
	public class EncyptUtil
	{
		public static string PasswordKey;

		public string EncryptString(string text)
		{
			using (Aes aes = CreateAes())
			{
				byte[] data = Encoding.UTF8.GetBytes(text);
				return Convert.ToBase64String(aes.CreateEncryptor().TransformFinalBlock(data, 0, data.Length));
			}
		}

		public string DescryptString(string text)
		{
			using (Aes aes = CreateAes())
			{
				byte[] data = Convert.FromBase64String(text);
				return Encoding.UTF8.GetString(aes.CreateDecryptor().TransformFinalBlock(data, 0, data.Length));
			}
		}

		static Aes CreateAes()
		{
			// PasswordKey is read on each call, since the tables' static instances exist before
			// GameDataManager.GetKey sets it.
			Aes aes = Aes.Create();
			aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(PasswordKey));
			byte[] iv = new byte[16];
			Array.Copy(SHA256.HashData(aes.Key), iv, 16);
			aes.IV = iv;
			return aes;
		}
	}
}
