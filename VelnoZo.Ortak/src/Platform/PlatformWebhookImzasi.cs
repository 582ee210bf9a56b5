using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace VelnoZo.Ortak.Platform;

/// <summary>
/// İstekleri HMAC-SHA256 ile imzalayan ve doğrulayan yardımcı.
///
/// Başlık: <c>X-VelnoZo-Imza: t=&lt;unix-saniye&gt;,v1=&lt;hex&gt;</c>
/// İmzalanan ileti: <c>&lt;unix-saniye&gt; + "." + &lt;ham gövde&gt;</c>.
/// </summary>
public static class PlatformWebhookImzasi
{
    /// <summary>HTTP başlık adı.</summary>
    public const string Baslik = "X-VelnoZo-Imza";

    /// <summary>
    /// <see cref="Dogrula"/> tarafında kabul edilen zaman damgası penceresi.
    /// </summary>
    public static readonly TimeSpan TekrarPenceresi = TimeSpan.FromMinutes(5);

    /// <summary>Yeni bir cihaz sırrı üretir.</summary>
    public static string SirUret() => "bbw_" + Base64Url(RandomNumberGenerator.GetBytes(32));

    /// <summary>Rastgele bir anahtar üretir.</summary>
    public static string AnahtarUret() => Base64Url(RandomNumberGenerator.GetBytes(24));

    /// <summary>
    /// Anahtarın 16–64 karakter olduğunu ve yalnız ASCII harf, rakam, '-' veya '_' içerdiğini doğrular.
    /// </summary>
    public static bool AnahtarBicimiGecerli(string? anahtar) => anahtar is [_, _, .._]
        && anahtar.Length is >= 16 and <= 64
        && anahtar.All(c => char.IsAsciiLetterOrDigit(c) || c is '-' or '_');

    /// <summary>Bir gövdeyi imzalayıp başlık değerini verir.</summary>
    public static string Imzala(string sir, long unixSaniye, ReadOnlySpan<byte> govde)
        => $"t={unixSaniye.ToString(CultureInfo.InvariantCulture)},v1={Convert.ToHexStringLower(Hesapla(sir, unixSaniye, govde))}";

    /// <summary>Metin gövdeyi UTF-8 olarak imzalar.</summary>
    public static string Imzala(string sir, DateTimeOffset zaman, string govde)
        => Imzala(sir, zaman.ToUnixTimeSeconds(), Encoding.UTF8.GetBytes(govde));

    /// <summary>
    /// Gelen imzayı doğrular: biçim, zaman damgası (±pencere) ve sabit-zamanlı eşleşme.
    /// </summary>
    public static ImzaSonucu Dogrula(string? baslik, string? sir, ReadOnlySpan<byte> govde, DateTimeOffset simdi)
    {
        // The 1024-character cap bounds the splitting and parsing work done on an untrusted
        // header.
        if (string.IsNullOrWhiteSpace(baslik) || baslik.Length > 1024 || string.IsNullOrEmpty(sir))
            return ImzaSonucu.Bicimsiz;

        long? zaman = null;
        var imzalar = new List<byte[]>();
        foreach (var parca in baslik.Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries))
        {
            var ayrac = parca.IndexOf('=');
            // Rejects a part with no '=' and a part with an empty key.
            if (ayrac <= 0) return ImzaSonucu.Bicimsiz;
            var anahtar = parca[..ayrac];
            var deger = parca[(ayrac + 1)..];
            if (anahtar == "t")
            {
                // NumberStyles.None rejects signs and whitespace, so a negative timestamp is
                // malformed. A repeated t overwrites the earlier value.
                if (!long.TryParse(deger, NumberStyles.None, CultureInfo.InvariantCulture, out var t))
                    return ImzaSonucu.Bicimsiz;
                zaman = t;
            }
            else if (anahtar == "v1")
            {
                // 64 hex characters decode to 32 bytes, the length of an HMAC-SHA256 output.
                if (deger.Length != 64) return ImzaSonucu.Bicimsiz;
                try { imzalar.Add(Convert.FromHexString(deger)); }
                catch (FormatException) { return ImzaSonucu.Bicimsiz; }
            }
            // Bilinmeyen anahtarlar yok sayılır.
        }

        // Only one to four v1 values are accepted. A header without t is rejected before any HMAC
        // is computed.
        if (zaman is null || imzalar.Count is 0 or > 4) return ImzaSonucu.Bicimsiz;
        // The window is symmetric. With now = 1000, t = 700 passes and t = 699 is ZamanAsimi.
        if (Math.Abs(simdi.ToUnixTimeSeconds() - zaman.Value) > (long)TekrarPenceresi.TotalSeconds)
            return ImzaSonucu.ZamanAsimi;

        var beklenen = Hesapla(sir, zaman.Value, govde);
        // The loop never exits early, so the time taken does not reveal which candidate matched.
        var eslesti = false;
        foreach (var aday in imzalar)
            eslesti |= CryptographicOperations.FixedTimeEquals(aday, beklenen);
        return eslesti ? ImzaSonucu.Gecerli : ImzaSonucu.Hatali;    // her aday karşılaştırılır
    }

    private static byte[] Hesapla(string sir, long unixSaniye, ReadOnlySpan<byte> govde)
    {
        // This prefix must match the t text written by Imzala byte for byte, so both use the
        // invariant culture.
        var onEk = Encoding.ASCII.GetBytes(unixSaniye.ToString(CultureInfo.InvariantCulture) + ".");
        var ileti = new byte[onEk.Length + govde.Length];
        onEk.CopyTo(ileti, 0);
        govde.CopyTo(ileti.AsSpan(onEk.Length));
        return HMACSHA256.HashData(Encoding.UTF8.GetBytes(sir), ileti);
    }

    /// <summary>
    /// Base64url without padding. 32 bytes give 43 characters and 24 bytes give 32, so AnahtarUret
    /// output always passes AnahtarBicimiGecerli.
    /// </summary>
    private static string Base64Url(byte[] b) => Convert.ToBase64String(b).TrimEnd('=').Replace('+', '-').Replace('/', '_');
}
