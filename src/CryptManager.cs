using System;
using System.Security.Cryptography;
using System.Text;

/// <summary>
/// Encrypts the match id sent to the server with AES (CBC, random IV put before the cipher text,
/// all in Base64). The key is the SHA-256 of the setting in the GAME_CRYPT_KEY environment
/// variable, or of the default below when it is not set.
/// </summary>
public class CryptManager
{
    public static CryptManager instance = new CryptManager();

    public static string key = Environment.GetEnvironmentVariable("GAME_CRYPT_KEY") ?? "local-development-key";

    public string Encrypt(string text)
    {
        using (Aes aes = Aes.Create())
        {
            aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes(key));
            aes.GenerateIV();
            byte[] cipher = aes.EncryptCbc(Encoding.UTF8.GetBytes(text), aes.IV);
            byte[] result = new byte[aes.IV.Length + cipher.Length];
            aes.IV.CopyTo(result, 0);
            cipher.CopyTo(result, aes.IV.Length);
            return Convert.ToBase64String(result);
        }
    }
}
