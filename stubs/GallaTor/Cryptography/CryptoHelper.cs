// Remplacement écrit à partir des appelants : chiffrement AES du jeton de démarrage.
using System.Security.Cryptography;
using System.Text;

namespace GallaTor.Cryptography;

/// <summary>
/// Chiffrement AES (CBC, PKCS7) dont la clé se tire d'un secret du serveur et de la demande du client.
/// </summary>
public static class CryptoHelper
{
    /// <summary>
    /// Chiffre <paramref name="data"/> ; la clé est le SHA-256 de « secret|code|requestId|installPath ».
    /// Rend en base 64 le vecteur d'initialisation (16 octets) suivi du texte chiffré.
    /// </summary>
    public static string Encrypt(string data, string secret, string applicationCode, Guid requestId, string installPath)
    {
        using var aes = Aes.Create();
        aes.Key = SHA256.HashData(Encoding.UTF8.GetBytes($"{secret}|{applicationCode}|{requestId}|{installPath}"));
        var iv = RandomNumberGenerator.GetBytes(16);
        return Convert.ToBase64String([.. iv, .. aes.EncryptCbc(Encoding.UTF8.GetBytes(data), iv)]);
    }
}
