using VelnoZo.Ortak.WebPos;

namespace VelnoZo.Servisler.Satislar;

/// <summary>
/// Fiyat/KDV/indirim hesapları. Para tutarları <c>long</c>, oranlar
/// 10000 = %100 ölçeğinde <c>int</c> olarak verilir.
/// </summary>
public static class Hesaplama
{
    /// <summary>
    /// Rates use this scale: 1800 is 18%, 10000 is 100%.
    /// </summary>
    private const int YuzdeYuz = 10000; // 100.00 * 100

    /// <summary>Brüt = Miktar * Fiyat.</summary>
    public static long SatirBrutu(long miktar, long birimFiyat)
    {
        if (miktar < 0) throw new ArgumentOutOfRangeException(nameof(miktar));
        if (birimFiyat < 0) throw new ArgumentOutOfRangeException(nameof(birimFiyat));
        // Negative inputs are refused here before the shared calculation runs.
        return SepetHesabi.SatirBrutu(miktar, birimFiyat);
    }

    /// <summary>Paket fiyatını birim fiyata çevirir.</summary>
    public static long BirimFiyataCevir(long paketFiyati, long paketMiktari)
    {
        if (paketMiktari <= 0) throw new ArgumentOutOfRangeException(nameof(paketMiktari));
        return SepetHesabi.BirimFiyataCevir(paketFiyati, paketMiktari);
    }

    /// <summary>
    /// KDV dahil tutarın içindeki KDV: B*r/(10000+r), yarım-yukarı yuvarlanmış,
    /// 128 bit ara sonuçla.
    /// </summary>
    public static long IcKdv(long kdvDahilTutar, int oran)
    {
        if (kdvDahilTutar < 0) throw new ArgumentOutOfRangeException(nameof(kdvDahilTutar));
        if (oran < 0) throw new ArgumentOutOfRangeException(nameof(oran));
        if (kdvDahilTutar == 0 || oran == 0) return 0;
        // Half-up rounding is done as (2*B*r + d) / (2*d). Example: B=11800, r=1800 gives d=11800
        // and (42480000+11800)/23600 = 1800.
        Int128 bolen = YuzdeYuz + oran;
        return (long)(((Int128)kdvDahilTutar * oran * 2 + bolen)
                      / (bolen * 2));
    }

    /// <summary>
    /// İndirimi tutarlar oranında dağıtır; tam bölmeden eksik kalan kuruşları
    /// en büyük kalanı olan satırlara (eşitlikte dizin sırasıyla) birer birer verir.
    /// </summary>
    public static long[] IndirimDagit(long indirim, IReadOnlyList<long> tutarlar)
    {
        ArgumentNullException.ThrowIfNull(tutarlar);
        if (indirim < 0) throw new ArgumentOutOfRangeException(nameof(indirim));
        var pay = new long[tutarlar.Count];
        // A zero discount returns all-zero shares without checking the amounts.
        if (indirim == 0) return pay;

        var toplam = 0L;
        foreach (var tutar in tutarlar)
        {
            if (tutar < 0) throw new ArgumentOutOfRangeException(nameof(tutarlar));
            // The total is checked so an overflowing sum throws instead of wrapping.
            toplam = checked(toplam + tutar);
        }
        if (indirim > toplam)
            throw new ArgumentOutOfRangeException(nameof(indirim), "İndirim, toplam tutarı aşamaz.");

        var kalanlar = new (int Dizin, Int128 Kalan)[tutarlar.Count];
        var paySum = 0L;
        for (var i = 0; i < tutarlar.Count; i++)
        {
            // indirim <= toplam ve tutarlar[i] <= toplam olduğundan
            // indirim*tutarlar[i]/toplam <= indirim; 128 bit taşmıyor.
            var carpim = (Int128)indirim * tutarlar[i];
            // Floor division can leave the shares short of the discount by fewer than N cents,
            // where N is the number of amounts.
            pay[i] = (long)(carpim / toplam);
            kalanlar[i] = (i, carpim % toplam);
            paySum += pay[i];
        }

        // Example: 10 split over 1,1,1 gives 3,3,3 and remainders 1,1,1; the single missing cent
        // goes to index 0, giving 4,3,3.
        var eksik = indirim - paySum; // 0..N-1 arası
        // Ordering by remainder and then index makes the result deterministic for identical
        // inputs.
        foreach (var kalan in kalanlar
                     .OrderByDescending(k => k.Kalan)
                     .ThenBy(k => k.Dizin)
                     .Take((int)eksik))
            pay[kalan.Dizin] += 1;
        return pay;
    }

    /// <summary>
    /// Tutarın pay/payda oranı, yarım-yukarı ⌊tutar*pay/payda + 1/2⌋.
    /// </summary>
    public static long Oransal(long tutar, long pay, long payda)
    {
        if (tutar < 0) throw new ArgumentOutOfRangeException(nameof(tutar));
        if (payda <= 0) throw new ArgumentOutOfRangeException(nameof(payda));
        if (pay < 0 || pay > payda)
            throw new ArgumentOutOfRangeException(nameof(pay));
        // A full share returns the amount unchanged.
        if (pay == payda)
            return tutar;
        // Example: 100 * 1/3 gives (200+3)/6 = 33; 100 * 1/2 gives (100+2)/4 = 25, wait: 50 via
        // (100*1*2+2)/4 = 202/4 = 50.
        return (long)(((Int128)tutar * pay * 2 + payda) / ((Int128)payda * 2));
    }

    /// <summary>
    /// <paramref name="pay"/>'ın <paramref name="payda"/>'a oranı, yarım-yukarı
    /// ⌊pay*10000/payda + 1/2⌋. <paramref name="payda"/> sıfır/negatifse 0;
    /// sonuç <c>int</c>'e sığmazsa taşma istisnası.
    /// </summary>
    public static int OranHesapla(long pay, long payda)
    {
        if (payda <= 0) return 0;
        // Example: 1/3 gives (10000+1)/3 = 3333, i.e. 33.33%.
        var sonuc = ((Int128)pay * YuzdeYuz + payda / 2) / payda;
        // Very large ratios throw OverflowException instead of being truncated.
        return checked((int)sonuc);
    }

    /// <summary>
    /// İndirimin toplama oranı limit oranını aşıyor mu.
    /// </summary>
    public static bool OranLimitiAsiyor(long indirim, long toplam, int limitOrani)
    {
        // Çarpımlar Int64'e sığmayabilir; 128 bitte karşılaştırılır.
        return (Int128)indirim * YuzdeYuz > (Int128)limitOrani * toplam;
    }
}
