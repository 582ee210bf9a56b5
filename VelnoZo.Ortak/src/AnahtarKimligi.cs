using System.Security.Cryptography;

namespace VelnoZo.Ortak;

/// <summary>
/// Bir anahtarın açık anahtarından türetilen kimlik: genel anahtar SPKI'sinin SHA-256
/// özetinin ilk 8 baytı, küçük harfli hex olarak. İmzalayan ve doğrulayan aynı hesabı yapar.
/// </summary>
public static class AnahtarKimligi
{
    public static string Hesapla(ECDsa anahtar)
    {
        // Hashing the public key info lets the signer, holding the private key, and the verifier,
        // holding only the PEM, derive the same id.
        var ozet = SHA256.HashData(anahtar.ExportSubjectPublicKeyInfo());
        // Eight bytes give 16 hex characters.
        return Convert.ToHexString(ozet.AsSpan(0, 8)).ToLowerInvariant();
    }

    public static string Hesapla(string pem)
    {
        using var anahtar = ECDsa.Create();
        anahtar.ImportFromPem(pem);
        return Hesapla(anahtar);
    }
}
