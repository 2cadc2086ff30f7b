/*
 * Encrypts strings with AES and decrypts them back to bytes. PBKDF2 derives both the key and the
 * IV from encryptionKey plus deviceId and the fixed salt. deviceId must therefore hold the same
 * value when encrypting and when decrypting.
 */
using System;
using System.IO;
using System.Security.Cryptography;


namespace Cyrabex.Common
{
	public class SecurityHelper
	{
		#region Fields

		private static string encryptionKey = "ENCRYPTION_KEY_PLACEHOLDER";
		public static string deviceId = string.Empty;
		private static byte[] salt = System.Text.Encoding.ASCII.GetBytes("SALT_PLACEHOLDER");

		#endregion

		#region Constructors

		public SecurityHelper ()
		{
		}

		#endregion

		#region Methods

		/// <summary>
		/// Text is encoded as UTF-16 before encryption. With the default PKCS7 padding, a
		/// 5-character string gives 10 bytes, padded to 16, which yields 24 Base64 characters. Null
		/// or empty input returns an empty string.
		/// </summary>
		public static string AES_Encrypt (string textToEncrypt)
		{
			if (string.IsNullOrEmpty (textToEncrypt)) {
				return string.Empty;
			}
			string cipherText = string.Empty;
           
			byte[] bytes = System.Text.Encoding.Unicode.GetBytes(textToEncrypt);
            
			using (var RijndaelCipher = new AesManaged ()) {
				Rfc2898DeriveBytes rfc2898 = new Rfc2898DeriveBytes (encryptionKey + deviceId, salt);
				// Key takes the first 32 derived bytes and IV the next 16; AES_Decrypt draws them
				// in the same order.
				RijndaelCipher.Key = rfc2898.GetBytes(32);
				RijndaelCipher.IV = rfc2898.GetBytes(16);
				using (var encryptedStream = new MemoryStream ()) {
					using (var CryptoStream = new CryptoStream(encryptedStream, RijndaelCipher.
						CreateEncryptor(), CryptoStreamMode.Write)) {
						CryptoStream.Write (bytes, 0, bytes.Length);
						CryptoStream.Close ();
					}
					cipherText = Convert.ToBase64String (encryptedStream.ToArray ());
				}
			}
			return cipherText;
		}

		/// <summary>
		/// Returns raw bytes rather than text, which callers decode with Encoding.Unicode. Null or
		/// empty input returns null.
		/// </summary>
		public static byte[] AES_Decrypt (string textToDecrypt)
		{
			if (string.IsNullOrEmpty (textToDecrypt)) {
				return null;
			}
			var cipherBytes = Convert.FromBase64String (textToDecrypt);
			using (var RijndaelCipher = new AesManaged ()) {
				Rfc2898DeriveBytes rfc2898 = new Rfc2898DeriveBytes (encryptionKey + deviceId, salt);
				RijndaelCipher.Key = rfc2898.GetBytes(32);
				RijndaelCipher.IV = rfc2898.GetBytes(16);
				using (var decryptedStream = new MemoryStream ()) {
					using (var CryptoStream = new CryptoStream(decryptedStream, RijndaelCipher.
						CreateDecryptor(), CryptoStreamMode.Write)) {
						CryptoStream.Write (cipherBytes, 0, cipherBytes.Length);
						CryptoStream.Close ();
					}
					return decryptedStream.ToArray ();
				}
			}
		}
		#endregion
	}
}
