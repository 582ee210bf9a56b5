using System.Globalization;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Perakende terazi barkodunun çözümü.
/// 13 hane: 2 hane ön ek + PLU + <c>10 - PLU hanesi</c> hane ağırlık/fiyat + 1 kontrol.
/// </summary>
public sealed record TeraziBarkodCozumu(TeraziBarkodTuru Tur, string UrunKodu, long Deger);

public static class TeraziBarkodu
{
    public static readonly IReadOnlyList<string> VarsayilanAgirlikOnEkleri = ["27", "28", "29"];
    public const int VarsayilanPluHanesi = 5;

    /// <summary>
    /// Barkodu ön ekine göre ağırlık/fiyat olarak çözer. Eşleşme yoksa null döner;
    /// normal ürün barkodu bir terazi barkodu gibi de yorumlanmaz.
    /// </summary>
    public static TeraziBarkodCozumu? Coz(
        string barkod,
        IReadOnlyCollection<string> agirlikOnEkleri,
        IReadOnlyCollection<string> fiyatOnEkleri,
        int pluHanesi = VarsayilanPluHanesi)
    {
        // Out-of-range PLU lengths fall back to the default instead of failing.
        if (pluHanesi is < 4 or > 6) pluHanesi = VarsayilanPluHanesi;
        if (barkod is not { Length: 13 } || !barkod.All(char.IsAsciiDigit)) return null;
        var onEk = barkod[..2];
        TeraziBarkodTuru tur;
        if (agirlikOnEkleri.Contains(onEk)) tur = TeraziBarkodTuru.Agirlik;
        else if (fiyatOnEkleri.Contains(onEk)) tur = TeraziBarkodTuru.Fiyat;
        else return null;
        // The checksum is checked only after a prefix matched, so ordinary product barcodes return
        // null without further work.
        if (!Ean13GecerliMi(barkod)) return null;
        // Value digits fill the rest of the ten middle digits; with a 5-digit PLU, "2812345001505"
        // yields code "12345" and value 150.
        var ondalikHane = 10 - pluHanesi;
        var deger = long.Parse(barkod.AsSpan(2 + pluHanesi, ondalikHane), NumberStyles.Integer);
        // A zero value is treated as no match.
        return deger <= 0 ? null : new(tur, barkod.Substring(2, pluHanesi), deger);
    }

    /// <summary>Son hane, önceki 12 hanenin EAN-13 kontrol hanesiyle eşleşiyor mu.</summary>
    public static bool Ean13GecerliMi(string barkod)
    {
        if (barkod.Length != 13 || !barkod.All(char.IsAsciiDigit)) return false;
        return barkod[12] - '0' == KontrolHanesi(barkod.AsSpan(0, 12));
    }

    /// <summary>EAN-13 kontrol hanesi: tek pozisyonlar 1, çift pozisyonlar 3 ile çarpılır.</summary>
    public static int KontrolHanesi(ReadOnlySpan<char> govde)
    {
        if (govde.Length != 12)
            throw new ArgumentException("EAN-13 gövdesi 12 hane olmalıdır.", nameof(govde));
        var toplam = 0;
        for (var i = 0; i < 12; i++)
        {
            var rakam = govde[i] - '0';
            toplam += i % 2 == 0 ? rakam : rakam * 3;
        }
        // The outer modulo turns a remainder of 0 into check digit 0 instead of 10.
        return (10 - toplam % 10) % 10;
    }

    /// <summary>Test ve etiket üretimi için EAN-13 barkod oluşturur.</summary>
    public static string Olustur(string onEk, string urunKodu, long deger)
    {
        if (onEk.Length != 2 || urunKodu.Length is < 4 or > 6 || !urunKodu.All(char.IsAsciiDigit))
            throw new ArgumentException("Geçersiz terazi barkodu bileşenleri.");
        var ondalikHane = 10 - urunKodu.Length;
        // The value must fit the digits left after the product code; a 5-digit code allows 0 to
        // 99999.
        if (deger < 0 || deger >= (long)Math.Pow(10, ondalikHane))
            throw new ArgumentException("Geçersiz terazi barkodu bileşenleri.");
        // The value is zero-padded to a fixed width so the body is always 12 digits.
        var govde = onEk + urunKodu + deger.ToString(new string('0', ondalikHane), CultureInfo.InvariantCulture);
        return govde + KontrolHanesi(govde.AsSpan());
    }

    /// <summary>
    /// PLU normalleştirme: boşluklar ve baş sıfırlar atılır; geriye bir şey kalmazsa "0" döner.
    /// Böylece "00042" ile "42" aynı ürüne düşer.
    /// </summary>
    public static string PluNormallestir(string plu)
    {
        var kisaltilmis = plu.Trim().TrimStart('0');
        return kisaltilmis.Length == 0 ? "0" : kisaltilmis;
    }
}
