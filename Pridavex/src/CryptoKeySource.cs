using System.Security.Cryptography;
using System.Text;
using Pridavex.CoreSocial.API.Model;

/// <summary>
/// The AES key made from the game secret: the first 16 bytes of SHA-256 over its UTF-8 bytes
/// (AES-128, CBC, PKCS7; the key is also the IV). ID is the game's ID.
/// </summary>
internal sealed class CryptoKeySource
{
    internal CryptoKeySource(Game game)
    {
        ID = game.ID;
        byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(game.Secret ?? string.Empty));
        Key = new byte[16];
        System.Array.Copy(hash, Key, Key.Length);
    }

    public string ID { get; private set; }
    internal byte[] Key { get; private set; }
}
