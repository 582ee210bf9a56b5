/*
 * Checks an incoming platform order field by field (platform code, order number, item count, enum
 * values, amounts, text lengths, then each item and its options) and returns null when all pass or
 * the first failing check's message. Checks run in a fixed order and stop at the first failure, so
 * an order with several faults reports only the earliest one.
 */
namespace VelnoZo.Ortak.Platform;

/// <summary>
/// Platformdan akan siparişi doğrular; geçerliyse null, değilse hata metni döner.
/// </summary>
public static class PlatformSiparisKurallari
{
    public const int EnCokKalem = 100;

    public const int EnCokSecenek = 30;

    /// <summary>
    /// Tek bir tutar alanı için üst sınır.
    /// </summary>
    public const long EnCokTutar = 10_000_000;

    public static string? Dogrula(PlatformSiparisDto? s)
    {
        if (s is null) return "Sipariş boş.";

        if (PlatformKodlari.Coz(s.Platform) is null) return "Platform tanınmadı.";

        if (string.IsNullOrWhiteSpace(s.DisSiparisNo) || s.DisSiparisNo.Length > 80)
            return "Sipariş numarası 1–80 karakter olmalı.";

        // The null check comes first so Count is never read on a null list; a count of 0 and any
        // count above 100 are both rejected.
        if (s.Kalemler is null || s.Kalemler.Count is > EnCokKalem or 0)
            return $"Siparişte 1–{EnCokKalem} kalem olmalı.";

        if (!Enum.IsDefined(s.OdemeTuru) || !Enum.IsDefined(s.Teslimat)) return "Ödeme / teslimat türü geçersiz.";

        // Komisyon is nullable, and a relational pattern never matches null, so a missing
        // commission passes.
        if (s.Toplam is < 0 or > EnCokTutar
            || s.AraToplam is < 0 or > EnCokTutar
            || s.Indirim is < 0 or > EnCokTutar
            || s.TeslimatUcreti is < 0 or > EnCokTutar
            || s.Komisyon is < 0 or > EnCokTutar)
            return "Tutar geçersiz.";

        if (Uzun(s.MusteriAdi, 120) || Uzun(s.Telefon, 40) || Uzun(s.Adres, 500) || Uzun(s.AdresTarifi, 300)
            || Uzun(s.Not, 500) || Uzun(s.KisaKod, 40))
            return "Metin alanı çok uzun.";

        foreach (var k in s.Kalemler)
        {
            // A null DisUrunId passes, because null?.Length compared with 100 gives false.
            if (k is null || string.IsNullOrWhiteSpace(k.Ad) || k.Ad.Length > 200
                || k.DisUrunId?.Length > 100)
                return "Kalem adı / kodu geçersiz.";
            if (k.Miktar is <= 0 or > 1_000_000 || k.BirimFiyat is < 0 or > EnCokTutar)
                return $"'{k.Ad}' miktarı / fiyatı geçersiz.";
            if (Uzun(k.Not, 300)) return "Kalem notu çok uzun.";
            // A null option list passes here for the same reason, and the loop then walks an empty
            // list.
            if (k.Secenekler?.Count > EnCokSecenek) return "Kalemde çok fazla seçenek var.";
            foreach (var o in k.Secenekler ?? [])
                if (o is null || string.IsNullOrWhiteSpace(o.Ad) || o.Ad.Length > 120
                    || o.Grup?.Length > 120
                    || o.EkFiyat is < -EnCokTutar or > EnCokTutar)
                    return "Seçenek geçersiz.";
        }
        return null;
    }

    /// <summary>
    /// Null counts as not too long; with n = 120, a 120-character text passes and a 121-character
    /// text fails.
    /// </summary>
    private static bool Uzun(string? s, int n) => s is not null && s.Length > n;
}
