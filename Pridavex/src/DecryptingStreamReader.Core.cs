using System.Collections.Generic;
using System.Security.Cryptography;

/// <summary>
/// An exchange whose answers are AES encrypted (CBC, PKCS7) with the client's key, the key also
/// being the IV.
/// </summary>
internal sealed partial class DecryptingStreamReader
{
    internal DecryptingStreamReader(string baseUrl, IDictionary<string, string> headers, byte[] aesKey) : base(baseUrl, headers)
    {
        algorithm = Aes.Create();
        key = aesKey;
    }
}
