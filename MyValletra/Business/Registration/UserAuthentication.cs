/*
 * Encrypts strings into Base64 tokens and back with AES in CBC mode, under a key hashed from the
 * EncryptionKey setting. Each token is the IV followed by the ciphertext, so Decrypt needs nothing
 * but the token and the same setting.
 */
using System;
using System.Configuration;
using System.Security.Cryptography;
using System.Text;

namespace MyValletra.Business.Registration
{
	/// <summary>
	/// Encrypts the tokens that the site hands out, with AES under the key that the setting EncryptionKey holds.
	/// </summary>
	public class UserAuthentication
	{
		public static string Encrypt2String( string text )
		{
			using( Aes aes = CreateAes() )
			{
				byte[] plain = Encoding.UTF8.GetBytes( text );
				byte[] encrypted = aes.EncryptCbc( plain, aes.IV );
				// The IV goes in front so that Decrypt can split it off again. For example, 5
				// bytes of text pad to one 16-byte block, giving a 32-byte token before Base64.
				byte[] token = new byte[ aes.IV.Length + encrypted.Length ];
				aes.IV.CopyTo( token, 0 );
				encrypted.CopyTo( token, aes.IV.Length );
				return Convert.ToBase64String( token );
			}
		}

		public static string Decrypt( string token )
		{
			using( Aes aes = CreateAes() )
			{
				byte[] bytes = Convert.FromBase64String( token );
				// BlockSize is in bits, so 128 / 8 gives the 16 IV bytes at the start of the
				// token.
				int ivLength = aes.BlockSize / 8;
				byte[] plain = aes.DecryptCbc( new ReadOnlySpan<byte>( bytes, ivLength, bytes.Length - ivLength ), new ReadOnlySpan<byte>( bytes, 0, ivLength ) );
				return Encoding.UTF8.GetString( plain );
			}
		}

		private static Aes CreateAes()
		{
			Aes aes = Aes.Create();
			// SHA-256 turns a setting of any length into the 32 bytes of an AES-256 key.
			aes.Key = SHA256.HashData( Encoding.UTF8.GetBytes( ConfigurationManager.AppSettings[ "EncryptionKey" ] ) );
			return aes;
		}
	}
}
