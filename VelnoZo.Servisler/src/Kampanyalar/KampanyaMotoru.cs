/*
 * Decides which promotion rule applies to a sale line and how much it takes off, and also
 * validates rules and summarises them for display. EnIyi passes each rule through KapsamUygun and
 * ZamanUygun, prices it with IndirimHesapla, and keeps the largest positive discount, using
 * Oncelikli to break ties. Amounts are kuruş, quantities are thousandths of a unit, percentages
 * are hundredths of a percent, and weekdays form a seven-bit mask. TanimHatasi checks a rule's
 * fields, and Ozet, Saat and GunlerMetni turn those fields into list text.
 */
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Satislar;

namespace VelnoZo.Servisler.Kampanyalar;

// =====================================================================================
//  Kampanya (promosyon) motoru.
//  Saf statik kod: tutarlar tam sayı (birim = kuruş, miktar = 1/1000).
// =====================================================================================

public static class KampanyaMotoru
{
    /// <summary>
    /// Minutes in a day. It is the default window end and the largest end minute that validation
    /// accepts.
    /// </summary>
    public const int GunDakikasi = 1440;

    /// <summary>Tarih haftanın kaçıncı gününde (DayOfWeek 0=Pazar → sistemde 0=Pazartesi).</summary>
    public static int GunBiti(DayOfWeek gun) => 1 << ((int)gun + 6) % 7;

    /// <summary>
    /// Yerel (store) zamanı verilen satır için en iyi kampanya.
    /// En büyük indirim kazanır; eşitlikte önce öncelik, sonra ad (tutarlılık için).
    /// </summary>
    public static KampanyaSonucu? EnIyi(IEnumerable<KampanyaKurali> kurallar, KampanyaSatiri satir,
        DateTime yerelZaman)
    {
        // Stays null when no active, in-scope, in-time rule gives a positive discount.
        KampanyaSonucu? enIyi = null;
        KampanyaKurali? enIyiKural = null;
        foreach (KampanyaKurali k in kurallar)
        {
            if (!k.Aktif || !KapsamUygun(k, satir) || !ZamanUygun(k, yerelZaman)) continue;
            long indirim = IndirimHesapla(k, satir);
            // A zero discount is skipped, so a rule that saves nothing can never win.
            if (indirim <= 0) continue;
            if (enIyi == null
                || indirim > enIyi.Indirim
                || (indirim == enIyi.Indirim && Oncelikli(k, enIyiKural!)))
            {
                enIyi = new KampanyaSonucu(k.Id, k.Ad, indirim);
                // The whole rule is kept next to the result because Oncelikli needs it to break
                // the next tie.
                enIyiKural = k;
            }
        }
        return enIyi;
    }

    /// <summary>
    /// For equal discounts, the higher Oncelik wins, then the ordinally smaller name, then the
    /// smaller Id. The winner therefore does not depend on the order of the rule list.
    /// </summary>
    private static bool Oncelikli(KampanyaKurali a, KampanyaKurali b)
    {
        if (a.Oncelik != b.Oncelik) return a.Oncelik > b.Oncelik;
        int ad = string.Compare(a.Ad, b.Ad, StringComparison.Ordinal);
        return ad != 0 ? ad < 0 : a.Id.CompareTo(b.Id) < 0;
    }

    /// <summary>
    /// Product scope overrides category scope. A rule with neither matches every line, and a
    /// category rule never matches a line that has no category.
    /// </summary>
    public static bool KapsamUygun(KampanyaKurali k, KampanyaSatiri s)
    {
        if (k.UrunId != null) return k.UrunId == s.UrunId;
        if (k.KategoriId != null) return s.KategoriId != null && k.KategoriId == s.KategoriId;
        return true;
    }

    public static bool ZamanUygun(KampanyaKurali k, DateTime yerel)
    {
        // Minute of the day, with seconds ignored: 14:45:30 gives 885.
        int dakika = yerel.Hour * 60 + yerel.Minute;

        // Saat aralığı. Gece yarısını aşan aralıkta (ör. 22:00–06:00) başlangıç dakikası
        // bitişten büyük olur ve dakika ikiye ayrılır: gece yarısından sonraki parça bir
        // önceki günün aralığı sayılır — 01:30 Cumartesi'de "Cuma gecesi kampanyası" içinde.
        DateTime gun = yerel.Date;
        // Equal bounds mean no window, so the rule runs all day. A single missing bound defaults
        // to 0 or 1440, so a start-only rule runs from the start until midnight.
        if ((k.BaslangicDakika != null || k.BitisDakika != null)
            && k.BaslangicDakika != k.BitisDakika)
        {
            int baslangic = k.BaslangicDakika ?? 0;
            int bitis = k.BitisDakika ?? GunDakikasi;
            // A plain window excludes its end: 540–720 matches 11:59 but not 12:00. For a wrapping
            // window of 1320–360, 23:00 counts for today, 01:30 (90) for yesterday, and 07:00
            // falls outside.
            if (baslangic < bitis)
            {
                if (dakika < baslangic || dakika >= bitis) return false;
            }
            else if (dakika >= baslangic)
                gun = yerel.Date;
            else if (dakika < bitis)
                gun = yerel.Date.AddDays(-1);
            else
                return false;
        }

        // Gunler 0 means every day. Otherwise the window's day must have its bit set: GunBiti maps
        // Monday (1) to (1+6)%7=0 and Sunday (0) to bit 6.
        if (k.Gunler != 0 && (k.Gunler & GunBiti(gun.DayOfWeek)) == 0) return false;

        // Validity dates are inclusive and are checked against the window's day, so a late-night
        // wrap uses the previous date.
        DateOnly tarih = DateOnly.FromDateTime(gun);
        if (k.GecerlilikBaslangic is { } bas && tarih < bas) return false;
        if (k.GecerlilikBitis is { } bit && tarih > bit) return false;
        return true;
    }

    /// <summary>
    /// Bir satırın indirimi (kuruş). Sonuç hiçbir zaman satır brütünü geçmez (fiyat negatif
    /// olamaz).
    /// </summary>
    public static long IndirimHesapla(KampanyaKurali k, KampanyaSatiri s)
    {
        if (s.Miktar <= 0 || s.BirimFiyat <= 0) return 0;
        long brut = Hesaplama.SatirBrutu(s.Miktar, s.BirimFiyat);
        // A fixed price only counts when it is below the unit price, and the discount is the line
        // gross minus the gross at that price. The threshold is in whole units while Miktar is in
        // thousandths, so a threshold of 3 needs Miktar ≥ 3000.
        long indirim = k.Tur switch
        {
            KampanyaTuru.YuzdeIndirim => Yuzde(brut, k.Deger),
            KampanyaTuru.SabitFiyat =>
                k.Deger > 0 && k.Deger < s.BirimFiyat
                    ? brut - Hesaplama.SatirBrutu(s.Miktar, k.Deger) : 0,
            KampanyaTuru.XAlYOde => XAlYOde(k, s),
            KampanyaTuru.AdetUstuYuzde =>
                k.EsikAdet > 0 && s.Miktar >= k.EsikAdet * 1000L
                    ? Yuzde(brut, k.Deger) : 0,
            _ => 0,
        };
        // Keeps the discount between 0 and the line gross.
        return Math.Clamp(indirim, 0, brut);
    }

    /// <summary>
    /// oran is in hundredths of a percent, capped at 10000 (100%). For example, brut 1999 at 1000
    /// gives 199.9, which rounds to 200; halves round away from zero.
    /// </summary>
    private static long Yuzde(long brut, long oran) =>
        oran <= 0 ? 0 : (long)Math.Round(
            (decimal)(brut * Math.Min(oran, 10000L)) / 10000m,
            MidpointRounding.AwayFromZero);

    /// <summary>
    /// X al Y öde. Ondalıklı (kg) üründe grup adedi anlamsız olduğundan kampanya uygulanmaz —
    /// aksi halde bir kilogramlık satırdan bir parça bedavaya çıkardı.
    /// </summary>
    private static long XAlYOde(KampanyaKurali k, KampanyaSatiri s)
    {
        if (s.OndalikliMi || k.AlAdet < 2 || k.OdeAdet < 1 || k.OdeAdet >= k.AlAdet) return 0;
        // Integer division drops partial units. For "3 al 2 öde", 7000 gives 7 units, 2 groups and
        // 2 free units, which are priced at the unit price.
        long miktar = s.Miktar / 1000L;
        long gruplar = miktar / k.AlAdet;
        long bedava = gruplar * (k.AlAdet - k.OdeAdet);
        return bedava <= 0 ? 0 : Hesaplama.SatirBrutu(bedava * 1000L, s.BirimFiyat);
    }

    /// <summary>Kural düzenlemede yapılan bir hata veya null.</summary>
    public static string? TanimHatasi(KampanyaKurali k)
    {
        // Checks run in order and the first failing message is returned. A start must be 0–1439,
        // but an end may be 1440 (midnight).
        if (string.IsNullOrWhiteSpace(k.Ad)) return "Kampanya adı boş olamaz.";
        if (k.BaslangicDakika is < 0 or >= GunDakikasi || k.BitisDakika is < 0 or > GunDakikasi)
            return "Saat aralığı geçersiz.";
        // Both bounds are required together, even though ZamanUygun would accept a single one.
        if ((k.BaslangicDakika == null) != (k.BitisDakika == null))
            return "Saat aralığında başlangıç ve bitiş birlikte girilmelidir.";
        if (k.Gunler is < 0 or > 0b1111111) return "Gün seçimi geçersiz.";
        if (k.GecerlilikBaslangic is { } a && k.GecerlilikBitis is { } b && b < a)
            return "Bitiş tarihi başlangıçtan önce olamaz.";

        // A fixed price must also be tied to a product or a category.
        return k.Tur switch
        {
            KampanyaTuru.YuzdeIndirim when k.Deger is <= 0 or > 10000L
                => "İndirim yüzdesi 0 ile 100 arasında olmalıdır.",
            KampanyaTuru.SabitFiyat when k.Deger <= 0
                => "Sabit fiyat sıfırdan büyük olmalıdır.",
            KampanyaTuru.SabitFiyat when k.UrunId == null && k.KategoriId == null
                => "Sabit fiyat kampanyası bir ürün ya da kategori için tanımlanmalıdır.",
            KampanyaTuru.XAlYOde when k.AlAdet < 2 || k.OdeAdet < 1 || k.OdeAdet >= k.AlAdet
                => "\"X al Y öde\": X ≥ 2 ve 1 ≤ Y < X olmalıdır (ör. 2 al 1 öde, 3 al 2 öde).",
            KampanyaTuru.AdetUstuYuzde when k.EsikAdet < 2
                => "Adet eşiği en az 2 olmalıdır.",
            KampanyaTuru.AdetUstuYuzde when k.Deger is <= 0 or > 10000L
                => "İndirim yüzdesi 0 ile 100 arasında olmalıdır.",
            _ => null,
        };
    }

    /// <summary>Listede gösterilen kısa özet, örn. "Her gün · %10 indirim".</summary>
    public static string Ozet(KampanyaKurali k)
    {
        // Deger/100 turns 1000 into "%10", and turns a fixed price in kuruş into lira with two
        // decimals.
        string deger = k.Tur switch
        {
            KampanyaTuru.YuzdeIndirim => $"%{k.Deger / 100m:0.##} indirim",
            KampanyaTuru.SabitFiyat => $"{k.Deger / 100m:N2} ₺ sabit fiyat",
            KampanyaTuru.XAlYOde => $"{k.AlAdet} al {k.OdeAdet} öde",
            KampanyaTuru.AdetUstuYuzde => $"{k.EsikAdet}+ adette %{k.Deger / 100m:0.##}",
            _ => string.Empty,
        };
        // The time range is left out when a bound is missing or both are equal, matching the
        // all-day case in ZamanUygun.
        string aralik = k.BaslangicDakika is { } a && k.BitisDakika is { } b && a != b
            ? " " + Saat(a) + "–" + Saat(b) : string.Empty;
        return GunlerMetni(k.Gunler) + aralik + " · " + deger;
    }

    /// <summary>
    /// The %24 makes an end of 1440 display as 00:00.
    /// </summary>
    public static string Saat(int dakika) => $"{dakika / 60 % 24:00}:{dakika % 60:00}";

    private static readonly string[] GunKisaAdlari = ["Pzt", "Sal", "Çar", "Per", "Cum", "Cmt", "Paz"];

    public static string GunlerMetni(int gunler)
    {
        // Bits 0–4 are Monday–Friday and bits 5–6 the weekend. Any other mask is listed
        // Monday-first: 0b0000101 gives "Pzt,Çar".
        if (gunler is 0 or 0b1111111) return "Her gün";
        if (gunler == 0b0011111) return "Hafta içi";
        if (gunler == 0b1100000) return "Hafta sonu";
        return string.Join(",", Enumerable.Range(0, 7).Where(i => (gunler & 1 << i) != 0)
            .Select(i => GunKisaAdlari[i]));
    }
}
