using VelnoZo.Servisler.Satislar;

namespace VelnoZo.Sunum.HizliSatis;

/// <summary>
/// Hızlı Satış sepetine teslim edilebilir bir sepet satırı.
/// </summary>
/// <param name="Brut">satır brüt toplamı (miktar × birim fiyat/paket bedeli), vergi dahil (kuruş)</param>
/// <param name="KdvOrani">yüzde</param>
/// <param name="SatirIndirimi">satır bazlı indirim (kuruş), sıfır varsayılan</param>
public readonly record struct SepetHesapGirdisi(
    long Brut,
    int KdvOrani,
    long SatirIndirimi = 0);

/// <summary>Bir satırın, fiş indirimi dağıtımı DAHİL nihai hesap sonucu.</summary>
/// <param name="Brut">satır brüt toplamı</param>
/// <param name="Indirim">satır + fişten paylaştırılan toplam indirim (kuruş)</param>
/// <param name="Net">Brut − Indirim</param>
/// <param name="Kdv">Net'in iç kdv'si</param>
public sealed record SatirHesabi(
    long Brut,
    long Indirim,
    long Net,
    long Kdv);

/// <summary>
/// Bir sepetin tüm toplamları — AraToplam/IndirimToplam/KdvToplam/
/// GenelToplam; <see cref="Satirlar"/> ise fiş indirimi dağıtımı dahil satır
/// bazlı sonuçlar.
/// </summary>
public sealed record SepetToplamlari(
    long AraToplam,
    long IndirimToplam,
    long KdvToplam,
    long GenelToplam,
    IReadOnlyList<SatirHesabi> Satirlar);

/// <summary>
/// Hızlı Satış sepetinin hesap motoru — yan etkisiz statik yardımcı;
/// hesaplar <see cref="Hesaplama"/> çekirdeğini çağırır.
/// </summary>
public static class SepetHesabi
{
    /// <summary>
    /// Bir sepet satırının brüt bedelini hesaplar: paket fiyatı varsa ve
    /// miktar çarpanın tam katıysa paketler üzerinden, değilse (ya da paket
    /// yoksa) kalemin birim fiyatıyla.
    /// </summary>
    /// <param name="miktar">satır toplamı (ana birim/m.)</param>
    /// <param name="birimFiyat">kalemin o anki birim fiyatı</param>
    /// <param name="carpan">kalemin ana birim çarpanı</param>
    /// <param name="paketFiyati">kalem paketliyse paket fiyatı (kuruş); paket yoksa null</param>
    public static long SatirBrutu(long miktar, long birimFiyat, long carpan, long? paketFiyati)
    {
        // Package pricing applies only when the quantity is an exact multiple of the multiplier;
        // e.g. carpan 12, miktar 24 gives 2 × paket fiyatı, while miktar 25 falls back to the unit
        // price. A zero or negative multiplier never reaches the modulo.
        if (paketFiyati is { } pf && carpan > 0 && miktar % carpan == 0)
            return checked(pf * (miktar / carpan));

        return Hesaplama.SatirBrutu(miktar, birimFiyat);
    }

    /// <summary>
    /// Fiş indirimini <see cref="Hesaplama.IndirimDagit"/> ile satırlara
    /// dağıtır, her satırın net tutarını ve <see cref="Hesaplama.IcKdv"/> ile
    /// iç KDV'sini bulur, sepet toplamlarını üretir.
    /// </summary>
    public static SepetToplamlari Hesapla(IReadOnlyList<SepetHesapGirdisi> satirlar, long fisIndirimi)
    {
        ArgumentNullException.ThrowIfNull(satirlar);

        // Fiş indirimi is spread by each line's amount after its own line discount, so lines
        // already discounted carry a smaller share.
        var satirBrutLari = satirlar
            .Select(s => s.Brut - s.SatirIndirimi)
            .ToList();
        // fisPaylari is indexed in step with satirlar below, so the share list must keep the line
        // order and count.
        var fisPaylari = Hesaplama.IndirimDagit(fisIndirimi, satirBrutLari);

        var sonuclar = new List<SatirHesabi>(satirlar.Count);
        long ara = 0;
        long indirim = 0;
        long kdv = 0;
        long genel = 0;
        for (var i = 0; i < satirlar.Count; i++)
        {
            var satir = satirlar[i];
            // The line's total discount combines its own discount and its receipt share, and net
            // and VAT are both taken after both.
            var satirIndirimi = satir.SatirIndirimi + fisPaylari[i];
            var net = satir.Brut - satirIndirimi;
            // VAT is extracted from the net, since Brut is VAT-inclusive.
            var icKdv = Hesaplama.IcKdv(net, satir.KdvOrani);

            sonuclar.Add(new SatirHesabi(satir.Brut, satirIndirimi, net, icKdv));

            // AraToplam sums gross before any discount, so GenelToplam equals AraToplam minus
            // IndirimToplam.
            ara += satir.Brut;
            indirim += satirIndirimi;
            kdv += icKdv;
            genel += net;
        }

        return new SepetToplamlari(ara, indirim, kdv, genel, sonuclar);
    }
}
