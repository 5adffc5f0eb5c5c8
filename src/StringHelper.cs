/*
 * String helpers: cutting text from either end, taking text between two markers, splitting on a
 * string, and RSA encryption to Base64 and back.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Obsalin
{
	public static class StringHelper
	{
		/// <summary>
		/// A length at or above the text's length returns the text whole; a negative length throws.
		/// </summary>
		public static string Right(string text, int length) => text.Length <= length ? text : text.Substring(text.Length - length);

		public static string Left(string text, int length) => text.Length <= length ? text : text.Substring(0, length);

		/// <summary>
		/// GetBetween("a[b]c", "[", "]") gives "b", and a missing start or end gives "".
		/// </summary>
		public static string GetBetween(string text, string start, string end)
		{
			var from = text.IndexOf(start, StringComparison.Ordinal);
			if (from < 0) return "";
			from += start.Length;
			var to = text.IndexOf(end, from, StringComparison.Ordinal);
			return to < 0 ? "" : text.Substring(from, to - from);
		}

		public static string[] Split(this string text, string separator, StringSplitOptions options) => text.Split(new[] { separator }, options);

		public static string EncryptRSA(this string text, string key)
		{
			// true selects OAEP padding, which limits how long the text may be for the key size.
			using (var rsa = Rsa(key)) return Convert.ToBase64String(rsa.Encrypt(Encoding.UTF8.GetBytes(text), true));
		}

		public static string DecryptRSA(this string text, string key)
		{
			using (var rsa = Rsa(key)) return Encoding.UTF8.GetString(rsa.Decrypt(Convert.FromBase64String(text), true));
		}

		// Any key but one in RSA XML form means the program's own key pair.
		private static RSACryptoServiceProvider Rsa(string key)
		{
			// A named container keeps its key pair between runs, so text encrypted in one run
			// decrypts in the next under the same key store.
			if (!key.StartsWith("<RSAKeyValue>")) return new RSACryptoServiceProvider(new CspParameters { KeyContainerName = "Obsalin" });
			var rsa = new RSACryptoServiceProvider();
			rsa.FromXmlString(key);
			return rsa;
		}
	}
}
