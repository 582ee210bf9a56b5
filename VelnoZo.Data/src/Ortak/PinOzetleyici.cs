using System.Globalization;
using System.Security.Cryptography;
using System.Text;

namespace VelnoZo.Data.Ortak;

/// <summary>
/// PIN değerini hiçbir zaman düz metin olarak saklamaz. Kayıtlara yalnızca
/// <c>PBKDF2-SHA256$150000$TuzBase64$OzetBase64</c> biçimindeki özet yazılır.
/// </summary>
public static class PinOzetleyici
{
    /// <summary>
    /// The stored form is prefix, iterations, salt and hash joined by '$'. Ayristir accepts exactly
    /// these four parts in this order.
    /// </summary>
    public const string Onek = "PBKDF2-SHA256";
    /// <summary>
    /// Hashes with fewer iterations than this are flagged by YenidenOzetlenmeli. The parser still
    /// reads any count between EnAzYineleme and EnFazlaYineleme.
    /// </summary>
    public const int Yineleme = 150000;
    public const int EnAzYineleme = 100000;
    public const int EnFazlaYineleme = 5000000;
    public const int TuzUzunlugu = 16;
    public const int OzetUzunlugu = 32;
    public const int EnKisaPin = 4;
    public const int EnUzunPin = 8;
    public const string PinKuraliMesaji = "PIN 4-8 haneli olmalı ve yalnızca rakamlardan oluşmalıdır.";

    /// <summary>
    /// Kasada kullanılan PIN kuralı: <see cref="EnKisaPin"/>-<see cref="EnUzunPin"/> hane, yalnızca rakam.
    /// </summary>
    public static bool PinGecerliMi(string? pin) =>
        pin is not null && pin.Length is >= EnKisaPin and <= EnUzunPin && pin.All(char.IsAsciiDigit);

    /// <summary>İstenen PIN üzerinden rastgele tuzlu özet üretir; aynı PIN her çağrıda farklı özet verir.</summary>
    public static string Ozetle(string pin) => Ozetle(pin, Yineleme);

    /// <summary>Açık yineleme sayısıyla rastgele tuzlu özet üretir.</summary>
    public static string Ozetle(string pin, int yineleme)
    {
        if (!PinGecerliMi(pin)) throw new ArgumentException(PinKuraliMesaji, nameof(pin));
        // These are the same bounds Ayristir enforces, so every hash written here can be read
        // back.
        if (yineleme is < EnAzYineleme or > EnFazlaYineleme) throw new ArgumentOutOfRangeException(nameof(yineleme));

        // A fresh random salt is used on every call, so the same PIN never yields the same stored
        // string.
        var tuz = RandomNumberGenerator.GetBytes(TuzUzunlugu);
        var ozet = Turet(pin, tuz, yineleme);
        return string.Join('$',
            Onek, yineleme.ToString(CultureInfo.InvariantCulture), Convert.ToBase64String(tuz), Convert.ToBase64String(ozet));
    }

    public static bool Dogrula(string? pin, string? saklananOzet)
    {
        // An unreadable stored value fails before the PIN is checked or any derivation runs.
        if (!Ayristir(saklananOzet, out var yineleme, out var tuz, out var ozet)) return false;
        if (!PinGecerliMi(pin)) return false;
        // The comparison takes fixed time, so its duration does not depend on how many leading
        // bytes match.
        return CryptographicOperations.FixedTimeEquals(Turet(pin!, tuz, yineleme), ozet);
    }

    /// <summary>
    /// Kayda yazılacak değer bir PIN özeti mi?
    /// </summary>
    public static bool OzetMi(string? deger) => Ayristir(deger, out _, out _, out _);

    /// <summary>
    /// Kayıtlı özet çözülemiyor ya da bugünkü yineleme beklentisinin altında mı?
    /// </summary>
    public static bool YenidenOzetlenmeli(string? saklananOzet) =>
        !Ayristir(saklananOzet, out var yineleme, out _, out _) || yineleme < Yineleme;

    private static byte[] Turet(string pin, byte[] tuz, int yineleme) =>
        Rfc2898DeriveBytes.Pbkdf2(Encoding.UTF8.GetBytes(pin), tuz, yineleme, HashAlgorithmName.SHA256, OzetUzunlugu);

    /// <summary>Bilinmeyen ya da yapısı bozuk bir değer her zaman reddedilir.</summary>
    private static bool Ayristir(string? deger, out int yineleme, out byte[] tuz, out byte[] ozet)
    {
        yineleme = 0;
        tuz = [];
        ozet = [];

        // Null and empty values are rejected. The 256-character cap limits splitting and decoding
        // work on oversized input.
        if (string.IsNullOrEmpty(deger) || deger.Length > 256) return false;
        var bolumler = deger.Split('$');
        if (bolumler.Length != 4 || !string.Equals(bolumler[0], Onek, StringComparison.Ordinal)) return false;
        // NumberStyles.None rejects signs, spaces and separators, so only plain digits parse.
        if (!int.TryParse(bolumler[1], NumberStyles.None, CultureInfo.InvariantCulture, out yineleme)
            || yineleme is < EnAzYineleme or > EnFazlaYineleme)
        {
            return false;
        }

        // A salt that does not fit in 64 bytes fails to decode and is rejected. Salts shorter than
        // 16 bytes are also refused, and the hash must be exactly 32 bytes.
        Span<byte> tamponTuz = stackalloc byte[64], tamponOzet = stackalloc byte[64];
        if (!Convert.TryFromBase64String(bolumler[2], tamponTuz, out var tuzUzunlugu) || tuzUzunlugu < TuzUzunlugu) return false;
        if (!Convert.TryFromBase64String(bolumler[3], tamponOzet, out var ozetUzunlugu) || ozetUzunlugu != OzetUzunlugu) return false;

        tuz = tamponTuz[..tuzUzunlugu].ToArray();
        ozet = tamponOzet[..ozetUzunlugu].ToArray();
        return true;
    }
}
