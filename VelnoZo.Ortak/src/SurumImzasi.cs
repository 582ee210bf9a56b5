/*
 * Builds a fixed text payload from a release's version, SHA-256 digest, byte size and file name,
 * and signs it with an ECDsa private key into a "keyId:base64" string. Verification splits that
 * string and passes the rebuilt payload, signature bytes, key id and current UTC time to an
 * AnahtarHalkasi, so signer and verifier must build the payload identically.
 */
using System.Security.Cryptography;
using System.Text;

namespace VelnoZo.Ortak;

/// <summary>
/// Sürüm bildirimini (sürüm, SHA-256 özeti, boyut, dosya adı) ECDsa ile imzalar ve güvenilen anahtarlarla
/// doğrular.
/// </summary>
public static class SurumImzasi
{
    private const string Etiket = "VelnoZo-SurumBildirimi/1";

    public static byte[] Icerik(string surum, string sha256, long boyutBayt, string dosyaAdi)
    {
        // Parsable versions are normalised, so "v2.3.2" and "2.3.2+abc" both become "2.3.2" and
        // "2.3" becomes "2.3.0", while others stay as trimmed text. The digest is trimmed and
        // lowercased too, so its hex case does not change the payload.
        var s = Surum.Coz(surum) is { } v ? Surum.Metin(v) : surum.Trim();

        return Encoding.UTF8.GetBytes($"{Etiket}|{s}|{sha256.Trim().ToLowerInvariant()}|{boyutBayt}|{dosyaAdi}");
    }

    /// <summary>İndirme adresinin son bölümü ("%20" gibi kaçışlar çözülerek).</summary>
    public static string DosyaAdi(string indirmeAdresi)
    {
        // Strings that are not absolute URIs fall back to Path.GetFileName.
        if (!Uri.TryCreate(indirmeAdresi, UriKind.Absolute, out var u))
            return Path.GetFileName(indirmeAdresi);

        return Uri.UnescapeDataString(u.Segments.LastOrDefault() ?? string.Empty);
    }

    /// <summary>Sürümden paket dosyasının adı.</summary>
    public static string PaketAdi(string surum)
        => $"VelnoZo-{(Surum.Coz(surum) is { } v ? Surum.Metin(v) : surum)}.zip";

    public static string Imzala(string surum, string sha256, long boyutBayt, string dosyaAdi, ECDsa ozelAnahtar)
        => AnahtarKimligi.Hesapla(ozelAnahtar)
             + ":" + Convert.ToBase64String(ozelAnahtar.SignData(Icerik(surum, sha256, boyutBayt, dosyaAdi), HashAlgorithmName.SHA256,
                 DSASignatureFormat.IeeeP1363FixedFieldConcatenation));

    public static bool Dogrula(string surum, string sha256, long boyutBayt, string dosyaAdi, string imza,
        AnahtarHalkasi anahtarlar)
    {
        // A malformed signature returns false before the key ring is consulted.
        if (Parcala(imza) is not (var anahtar, var baytlar))
            return false;

        return anahtarlar.Dogrula(Icerik(surum, sha256, boyutBayt, dosyaAdi), baytlar, anahtar, DateTime.UtcNow);
    }

    private static (string Anahtar, byte[] Imza)? Parcala(string? imza)
    {
        if (string.IsNullOrWhiteSpace(imza))
            return null;

        var parcalar = imza.Trim().Split(':');
        // Requires exactly one colon with a 16-character hex key id before it.
        if (parcalar.Length != 2 || parcalar[0].Length != 16 || !parcalar[0].All(Uri.IsHexDigit))
            return null;

        try
        {
            var baytlar = Convert.FromBase64String(parcalar[1]);
            // Only 64-byte signatures pass, and the id is lowercased before it reaches the key
            // ring.
            return baytlar.Length == 64 ? (parcalar[0].ToLowerInvariant(), baytlar) : null;
        }
        catch (FormatException)
        {
            return null;
        }
    }
}
