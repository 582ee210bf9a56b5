/*
 * Turns audit records and sale or return receipts into one shared YapilanKaydi shape, marks
 * suspicious candidates on them, and filters them for the page. Denetimden and Fisten build the
 * records, and SapmaKati supplies the price-deviation factor used by both. Isaretle then rewrites
 * each record's Supheler list, first with single-record rules and then with per-staff, per-day
 * count rules. Suz reads the resulting fields to filter and sort.
 */
using System.Globalization;

namespace VelnoZo.Ortak.Denetim;

/// <summary>
/// Yapılanlar kaydından şüpheli adayı işaretleyen kurallar. Denetim günlüğüne <b>dokunmaz</b>; yalnızca akış kaydını işaretler.
/// Sınıflandırma saate bağlı <b>değildir</b> (kayıt zaten gerçekleşmiştir); yargı günü = yerel tarih (<see cref="TimeZoneInfo.Local"/>).
/// </summary>
public static class SupheliIslemKurallari
{
    /// <summary>
    /// Verilen kayıtlar için şüphe bayraklarını <b>yeniden hesaplar</b> (idempotent): önce tüm şüphelerini temizler, sonra kayıtlara göre doldurur.
    /// Eşikler sayaç bazlıdır.
    /// </summary>
    public static void Isaretle(
        IReadOnlyCollection<YapilanKaydi> kayitlar,
        SupheEsikleri? esikler = null,
        TimeZoneInfo? saatDilimi = null)
    {
        // Each threshold rule below checks that its threshold is above zero, so a zero threshold
        // turns that rule off.
        var e = esikler ?? SupheEsikleri.Varsayilan;
        var tz = saatDilimi ?? TimeZoneInfo.Local;
        // All flags are cleared before any are added. A repeated call therefore gives the same
        // flags without duplicates, including those added by the group passes at the end.
        foreach (var k in kayitlar) k.Supheler.Clear();

        foreach (var k in kayitlar)
        {
            // — kayıt üzerindeki şüpheler —
            if (k.Tur == YapilanTuru.Satis && k.Tutar == 0)
                k.Supheler.Add(new SupheBayragi(SupheKurali.SifirTutarliSatis, "0 TL satış"));

            // Requiring BrutTutar above zero keeps the division below from dividing by zero.
            if (k.Tur == YapilanTuru.Satis && k.BrutTutar is > 0 && k.IndirimTutari is > 0 && e.YuksekIndirimYuzdesi > 0)
            {
                // For example, a discount of 2500 kuruş on a gross of 10000 gives 25. With a
                // threshold of 20 it is flagged as "%25".
                var oran = (double)k.IndirimTutari.Value * 100 / k.BrutTutar.Value;
                if (oran >= e.YuksekIndirimYuzdesi)
                    k.Supheler.Add(new SupheBayragi(SupheKurali.YuksekIndirim, $"Yüksek indirim: %{oran:0.#}"));
            }

            // SapmaKati never returns less than 1, so only a threshold above 1 is applied.
            // Otherwise every priced record would match.
            if (k.Tur is YapilanTuru.Satis or YapilanTuru.FiyatDegisikligi
                && k.FiyatSapmaKati is { } sapma
                && e.FiyatSapmaKati > 1 && sapma >= e.FiyatSapmaKati)
                k.Supheler.Add(new SupheBayragi(SupheKurali.AbsurtFiyat, $"Absürt fiyat: liste fiyatından {sapma:0.#} kat uzak"));

            // Only receipt-sourced records are checked. Math.Abs lets negative return totals
            // count, so -600000 against a threshold of 500000 is flagged.
            if (k.Tur is YapilanTuru.Satis or YapilanTuru.Iade
                && k.Kaynak == YapilanKaynagi.Fis
                && k.Tutar is { } toplam && e.YuksekTutarKurus > 0 && Math.Abs(toplam) >= e.YuksekTutarKurus)
                k.Supheler.Add(new SupheBayragi(SupheKurali.YuksekTutar, "Çok yüksek tutar"));

            // A table counts here when it is cancelled, or when it is closed with SatissizKapandi
            // set.
            if (k.Tur == YapilanTuru.MasaIptal || (k.Tur == YapilanTuru.MasaKapandi && k.SatissizKapandi))
                k.Supheler.Add(new SupheBayragi(SupheKurali.SatissizMasa, "Masa satışa dönüşmeden kapandı / iptal edildi"));

            // Adisyon kalemi satırının silinmesi (SatirSilme + VarlikTuru=AdisyonKalemi) şüphelidir; diğer satır silmelerden ayırt edilir.
            if (k.Tur == YapilanTuru.SatirSilme && k.VarlikTuru == "AdisyonKalemi")
                k.Supheler.Add(new SupheBayragi(SupheKurali.SiparisSonrasiSilme, "Siparişten sonra kalem silindi / azaltıldı"));

            // Yalnızca satışsız (elle) çekmece açma hedeflenir.
            if (k.Tur == YapilanTuru.CekmeceAcma && k.VarlikTuru == "CekmeceSatissiz")
                k.Supheler.Add(new SupheBayragi(SupheKurali.SatissizCekmece, "Çekmece satış olmadan açıldı"));
        }

        // — gün/personel başına yoğunluk (personel × saat dilimindeki takvim günü) —
        if (e.SikIndirimGunluk > 0)
        {
            // Records are grouped by staff name and local calendar day. Every record in a
            // qualifying group is flagged, not only those past the threshold. With a threshold of
            // 3, three discounts by one person on one day flag all three, each reporting 3.
            foreach (var g in kayitlar.Where(k => k.Tur == YapilanTuru.Indirim && k.Kaynak == YapilanKaynagi.Denetim)
                                      .GroupBy(k => (k.PersonelAdi, Gun: GunKey(k))).Where(g => g.Count() >= e.SikIndirimGunluk))
            foreach (var k in g)
                k.Supheler.Add(new SupheBayragi(SupheKurali.SikIndirim, $"Sık indirim: {g.Key.PersonelAdi} bu gün {g.Count()} indirim yaptı"));
        }
        if (e.YogunIptalGunluk > 0)
        {
            // IptalIadeMi limits this pass to audit-sourced records, so receipt-sourced returns
            // are not counted.
            foreach (var g in kayitlar.Where(IptalIadeMi).GroupBy(k => (k.PersonelAdi, Gun: GunKey(k))).Where(g => g.Count() >= e.YogunIptalGunluk))
            foreach (var k in g)
                k.Supheler.Add(new SupheBayragi(SupheKurali.YogunIptalIade, $"Yoğun iptal / iade: {g.Key.PersonelAdi} bu gün {g.Count()} kez"));
        }

        // SpecifyKind marks the stored time as UTC so ConvertTimeFromUtc accepts it whatever its
        // Kind was. The key is the invariant yyyy-MM-dd date in the chosen zone, so 22:30 UTC on
        // one day falls on the next day in UTC+3.
        string GunKey(YapilanKaydi k) => TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(k.ZamanUtc, DateTimeKind.Utc), tz).ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
    }

    /// <summary>Yapılanlar sayfasındaki sunucu-tarafı filtresi.</summary>
    public static IReadOnlyList<YapilanKaydi> Suz(IEnumerable<YapilanKaydi> kayitlar, YapilanSuzgeci s)
    {
        // A null text becomes empty, and an empty text disables the text match below.
        var metin = (s.Metin ?? string.Empty).Trim();
        return kayitlar
            .Where(k => string.IsNullOrWhiteSpace(s.Personel) || string.Equals(k.PersonelAdi, s.Personel, StringComparison.CurrentCultureIgnoreCase))
            .Where(k => s.Tur is null || k.Tur == s.Tur)
            .Where(k => !s.SadeceSupheli || k.SupheliMi)
            .Where(k => metin.Length == 0
                        || YapilanAdlari.MetinIcinde(k.Ozet, metin)
                        || YapilanAdlari.MetinIcinde(k.Ayrinti, metin)
                        || YapilanAdlari.MetinIcinde(k.PersonelAdi, metin)
                        || YapilanAdlari.MetinIcinde(k.TurAdi, metin)
                        || YapilanAdlari.MetinIcinde(k.SupheMetni, metin)
                        || YapilanAdlari.MetinIcinde(k.OnaylayanAdi, metin))
            .OrderByDescending(k => k.ZamanUtc).ThenByDescending(k => k.Id)
            .ToList();
    }

    /// <summary>Birim fiyatın liste fiyatından kaç kat uzak olduğu (1'e yakın = normal); yönden bağımsız değer (≥ 1).</summary>
    public static double? SapmaKati(long birimFiyat, long listeFiyati)
        => birimFiyat > 0 && listeFiyati > 0 ? Math.Max((double)birimFiyat / listeFiyati, (double)listeFiyati / birimFiyat) : null;

    /// <summary>Denetim kaynaklı iade, fiş iptali, satır silme veya masa iptali mi.</summary>
    internal static bool IptalIadeMi(YapilanKaydi k)
        => k.Kaynak == YapilanKaynagi.Denetim
           && k.Tur is YapilanTuru.Iade or YapilanTuru.FisIptali or YapilanTuru.SatirSilme or YapilanTuru.MasaIptal;
}

/// <summary>
/// Denetim kayıtlarını ve satış/iade fişlerini ortak <see cref="YapilanKaydi"/> görünümüne dönüştürür.
/// </summary>
public static class YapilanDonusturucu
{
    private static readonly CultureInfo Tr = new("tr-TR");

    private static string Para(long kurus) => ParaBicimi.Tl(kurus);
    /// <summary>
    /// Parses an integer with the invariant culture and gives null for null or non-numeric text.
    /// </summary>
    private static long? Sayi(string? s) => long.TryParse(s, NumberStyles.Integer, CultureInfo.InvariantCulture, out var v) ? v : null;

    /// <summary>Bir denetim kaydını ortak görünüme dönüştürür; tutar/özet/fiyat sapması denetim <b>Islem</b> + <b>VarlikTuru</b> +
    /// <b>eski/yeni değerlerden</b> türetilir.</summary>
    public static YapilanKaydi Denetimden(VelnoZo.Ortak.Sozlesmeler.DenetimKaydiDto d)
    {
        // Only discount records carry an amount, which is parsed from the new value.
        var tur = YapilanAdlari.DenetimdenTur(d.Islem, d.VarlikTuru);
        long? tutar = tur == YapilanTuru.Indirim ? Sayi(d.YeniDeger) : null; // ürün indirim kuruşu
        double? sapma = null;
        // The deviation compares the new price to the old one and is computed only when both parse
        // as integers.
        if (tur == YapilanTuru.FiyatDegisikligi && Sayi(d.EskiDeger) is { } eski && Sayi(d.YeniDeger) is { } yeni)
            sapma = SupheliIslemKurallari.SapmaKati(yeni, eski);
        // With no old or new value there is no detail line. For discount or price changes with a
        // numeric new value, both sides are shown as money, with a non-numeric old value kept raw
        // and a missing one shown as a dash. For example, "1500" and "1800" become Para(1500) →
        // Para(1800). Other cases show the raw strings.
        string? ayrinti = (d.EskiDeger is not null || d.YeniDeger is not null)
            ? ((tur == YapilanTuru.Indirim || tur == YapilanTuru.FiyatDegisikligi)
                && Sayi(d.YeniDeger) is { } y ? $"{(Sayi(d.EskiDeger) is { } x ? Para(x) : d.EskiDeger ?? "—")} → {Para(y)}"
                                               : $"{(d.EskiDeger ?? "—")} → {(d.YeniDeger ?? "—")}")
            : null;

        // SatisId and AdisyonId are filled only when VarlikTuru names that entity, and both stay
        // null otherwise.
        return new YapilanKaydi
        {
            Id = d.Id, ZamanUtc = d.ZamanUtc, Kaynak = YapilanKaynagi.Denetim, Tur = tur,
            PersonelAdi = string.IsNullOrWhiteSpace(d.PersonelAdi) ? "—" : d.PersonelAdi,
            OnaylayanAdi = d.OnaylayanAdi, KasaAdi = d.KasaAdi,
            Ozet = string.IsNullOrWhiteSpace(d.Aciklama) ? YapilanAdlari.IslemAdi(d.Islem) : $"{YapilanAdlari.IslemAdi(d.Islem)}: {d.Aciklama}",
            Ayrinti = ayrinti, Tutar = tutar, FiyatSapmaKati = sapma,
            VarlikTuru = d.VarlikTuru, VarlikId = d.VarlikId,
            SatisId = d.VarlikTuru == "Satis" ? d.VarlikId : null,
            AdisyonId = d.VarlikTuru == "Adisyon" ? d.VarlikId : null,
        };
    }

    /// <summary>Bir satış/iade fişini ortak görünüme dönüştürür (<b>özet/net ciro</b>).</summary>
    public static YapilanKaydi Fisten(Guid id, VelnoZo.Ortak.Sozlesmeler.FisTuru tur, DateTime tarihUtc, string personelAdi, string fisNo, string? kasaAdi,
        long araToplam, long indirimToplam, long genelToplam, int satirSayisi, double? fiyatSapmaKati)
    {
        // Every receipt type other than Iade is treated as a sale.
        var yt = tur == VelnoZo.Ortak.Sozlesmeler.FisTuru.Iade ? YapilanTuru.Iade : YapilanTuru.Satis;
        // Tutar, BrutTutar and IndirimTutari are the fields Isaretle's zero-amount, high-amount
        // and high-discount rules read. Returns also get VarlikTuru "Satis".
        return new YapilanKaydi
        {
            Id = id, ZamanUtc = tarihUtc, Kaynak = YapilanKaynagi.Fis, Tur = yt,
            PersonelAdi = string.IsNullOrWhiteSpace(personelAdi) ? "—" : personelAdi,
            KasaAdi = kasaAdi,
            Ozet = $"{(yt == YapilanTuru.Iade ? "İade" : YapilanTuru.Satis.ToString().Replace("Satis", "Satış", StringComparison.Ordinal))} fişi {fisNo} · {satirSayisi} kalem · {Para(genelToplam)}",
            Ayrinti = indirimToplam > 0 ? $"İndirim {Para(indirimToplam)} (brüt {Para(araToplam)})" : null,
            Tutar = genelToplam, BrutTutar = araToplam, IndirimTutari = indirimToplam,
            FiyatSapmaKati = fiyatSapmaKati, VarlikTuru = "Satis", VarlikId = id, SatisId = id,
        };
    }
}
