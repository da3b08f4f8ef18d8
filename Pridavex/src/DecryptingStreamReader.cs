/*
 * Decrypts a stream's contents into raw bytes or text using the inherited algorithm and key
 * fields. When decryption fails, it hands the work to the base class reader. Both overrides open
 * the CryptoStream with leaveOpen set to true. After a CryptographicException, a seekable caller
 * stream can therefore be rewound to position 0 and read again by the base implementation.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

internal sealed partial class DecryptingStreamReader : StreamDecryptorBase
{
	protected override byte[] ReadDecryptedBytes(Stream stream, int length)
	{
		try
		{
			if (stream == null || !stream.CanRead)
			{
				return null;
			}
			// The CryptoStream is disposed before the catch block runs, and leaveOpen keeps the
			// caller's stream usable for that rewind.
			using (ICryptoTransform decryptor = algorithm.CreateDecryptor(key, key))
			using (CryptoStream cryptoStream = new CryptoStream(stream, decryptor, CryptoStreamMode.Read, true))
			using (BinaryReader reader = new BinaryReader(cryptoStream))
			{
				return StreamDecryptorBase.ReadBytes(reader, length);
			}
		}
		catch (CryptographicException exception)
		{
			Log.Error(exception);
			if (stream != null && stream.CanSeek)
			{
				// The failed attempt has already consumed bytes, so the fallback must start from
				// the beginning.
				stream.Position = 0L;
				return base.ReadDecryptedBytes(stream, length);
			}
			return null;
		}
	}

	protected override string ReadDecryptedText(Stream stream, long length, Encoding encoding)
	{
		try
		{
			if (stream == null || !stream.CanRead)
			{
				return null;
			}
			using (ICryptoTransform decryptor = algorithm.CreateDecryptor(key, key))
			using (CryptoStream cryptoStream = new CryptoStream(stream, decryptor, CryptoStreamMode.Read, true))
			using (StreamReader reader = new StreamReader(cryptoStream, encoding))
			{
				return StreamDecryptorBase.ReadText(reader, length);
			}
		}
		catch (CryptographicException exception)
		{
			Log.Error(exception);
			if (stream != null && stream.CanSeek)
			{
				stream.Position = 0L;
				return base.ReadDecryptedText(stream, length, encoding);
			}
			return null;
		}
		catch (Exception exception)
		{
			Log.Error(exception);
			return null;
		}
	}
}
