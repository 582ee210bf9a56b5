/*
 * Builds read-only sales reports from the POS database: a per-product net sales summary, a signed
 * line-by-line movement list, a capped list of receipts, and the detail of a single receipt. Every
 * query calls IgnoreQueryFilters and AsNoTracking, so each one applies its own soft-delete and
 * completed-status checks. The receipt list and the receipt detail follow one pattern: read the
 * headers first, then batch-load lines, payments and adisyon data by sale id, and merge them in
 * the static Ozet helper. All dates leave the service normalized through Utc.
 */
using VelnoZo.Ortak;
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.Raporlar;

/// <summary>
/// Satış özeti — satış satırlarından yola çıkılır, iade satırları ayrı toplanarak
/// *ürün bazında net satış* çıkarılır. Hareket listesindeki işaret kuralı: <see cref="SatisTuru.Iade"/> ise −1, değilse +1.
///
/// <para>Kapsam: yalnızca silinmemiş ve tamamlanmış satışlar.</para>
/// </summary>
public sealed class SatisOzetiServisi
{
    /// <summary>
    /// Upper limit for the row count in both HareketleriGetirAsync and FisleriGetirAsync, where
    /// azami is clamped to 1..AzamiHareket. For example, 0 becomes 1 and 5000 becomes 1000.
    /// </summary>
    public const int AzamiHareket = 1000;

    private readonly PosDbContext _db;

    public SatisOzetiServisi(PosDbContext db)
    {
        _db = db ?? throw new ArgumentNullException(nameof(db));
    }

    /// <summary>
    /// Shared base query for the line-level reports. A line counts only if it and its sale are not
    /// deleted, the sale is completed, and the sale date lies in the half-open range [basUtc,
    /// bitUtc). Because query filters are ignored, these conditions are the only filters applied.
    /// </summary>
    private IQueryable<SatisSatiri> Satirlar(DateTime basUtc, DateTime bitUtc) =>
        _db.SatisSatirlari.AsNoTracking().IgnoreQueryFilters()
           .Where(r => !r.Silindi && !r.Satis.Silindi && r.Satis.Durum == SatisDurumu.Tamamlandi
                       && r.Satis.Tarih >= basUtc && r.Satis.Tarih < bitUtc);

    /// <summary>Belirtilen UTC dönemi için özet; ürün adı, boş değilse ürünün <i>güncel</i> adından okunur.</summary>
    public async Task<SatisOzetiRaporu> OzetGetirAsync(
        DateTime basUtc, DateTime bitUtc, CancellationToken ct = default)
    {
        // The whole period is loaded in one projection. Grouping and sums then run in memory.
        // Kategori is null-checked because a product may have no category.
        var ham = await Satirlar(basUtc, bitUtc)
            .Select(r => new
            {
                r.UrunId, r.UrunAdi, GuncelAd = r.Urun.Ad,
                Kategori = r.Urun.Kategori != null ? r.Urun.Kategori.Ad : null,
                Birim = r.Urun.Birim.KisaAd, r.Urun.Birim.OndalikliMi,
                SatisId = r.SatisId, r.Satis.Tur, r.Satis.Tarih,
                Miktar = r.Miktar, Toplam = r.SatirToplami,
            })
            .ToListAsync(ct);

        var urunler = ham
            .GroupBy(r => r.UrunId)
            .Select(g =>
            {
                // The first row of the group supplies name, category and unit. A blank or
                // whitespace current product name falls back to the name stored on the sale line.
                var ilk = g.First();
                var satis = g.Where(r => r.Tur == SatisTuru.Satis).ToList();
                var iade = g.Where(r => r.Tur == SatisTuru.Iade).ToList();
                // First and last dates come from sale-type rows. A product with only returns in
                // the period uses the return rows instead, so Min and Max never run on an empty
                // list.
                var tarihler = satis.Count > 0 ? satis.Select(r => r.Tarih).ToList() : g.Select(r => r.Tarih).ToList();
                // The receipt count is distinct sale ids among sale rows, so a product appearing
                // on two lines of one receipt counts once. Rows are then sorted by NetTutar
                // descending, with ties broken by name compared case-insensitively under tr-TR
                // rules.
                return new UrunSatisOzetiSatiri(
                    g.Key, string.IsNullOrWhiteSpace(ilk.GuncelAd) ? ilk.UrunAdi : ilk.GuncelAd, ilk.Kategori, ilk.Birim, ilk.OndalikliMi,
                    satis.Sum(r => r.Miktar), iade.Sum(r => r.Miktar),
                    satis.Sum(r => r.Toplam), iade.Sum(r => r.Toplam),
                    satis.Select(r => r.SatisId).Distinct().Count(),
                    Utc(tarihler.Min()), Utc(tarihler.Max()));
            })
            .OrderByDescending(u => u.NetTutar)
            .ThenBy(u => u.UrunAdi, StringComparer.Create(new System.Globalization.CultureInfo("tr-TR"), ignoreCase: true))
            .ToList();

        // Distinct (SatisId, Tur) pairs turn lines into documents, so each sale or return receipt
        // is counted once however many lines it has.
        var belgeler = ham.Select(r => new { r.SatisId, r.Tur }).Distinct().ToList();

        // Header totals are sums over the product rows. The last-sale time is cast to nullable so
        // Max returns null when the period has no sale-type rows.
        return new SatisOzetiRaporu(
            basUtc, bitUtc, urunler,
            urunler.Sum(u => u.SatisTutari), urunler.Sum(u => u.IadeTutari),
            belgeler.Count(f => f.Tur == SatisTuru.Satis), belgeler.Count(f => f.Tur == SatisTuru.Iade),
            ham.Where(r => r.Tur == SatisTuru.Satis).Select(r => (DateTime?)Utc(r.Tarih)).Max());
    }

    /// <summary>
    /// Satır bazında hareket listesi. <paramref name="urunId"/> verilirse o ürüne göre daraltır.
    /// <paramref name="azami"/>, 1 ile <see cref="AzamiHareket"/> arasına sıkıştırılır.
    /// </summary>
    public async Task<IReadOnlyList<UrunSatisHareketi>> HareketleriGetirAsync(
        DateTime basUtc, DateTime bitUtc, Guid? urunId = null,
        int azami = 500, CancellationToken ct = default)
    {
        var q = Satirlar(basUtc, bitUtc);
        if (urunId.HasValue)
        {
            var id = urunId.GetValueOrDefault();
            q = q.Where(r => r.UrunId == id);
        }
        // Sorting is newest sale first, then receipt number descending, then line order. It runs
        // before Take, so the cap keeps the newest lines.
        var ham = await q
            .OrderByDescending(r => r.Satis.Tarih).ThenByDescending(r => r.Satis.FisNo).ThenBy(r => r.SiraNo)
            .Take(Math.Clamp(azami, 1, AzamiHareket))
            .Select(r => new
            {
                r.SatisId, r.Satis.FisNo, r.Satis.Tarih, r.Satis.Tur,
                KasaKodu = r.Satis.Kasa.KasaKodu, Personel = r.Satis.Personel.AdSoyad,
                r.UrunId, UrunAdi = r.UrunAdi, r.Urun.Birim.KisaAd, r.Urun.Birim.OndalikliMi,
                r.Miktar, r.BirimFiyat, r.SatirToplami,
            })
            .ToListAsync(ct);

        // The sign flips quantity and line total but not unit price. For example, a return of 2 at
        // 1500 yields Miktar -2, BirimFiyat 1500 and SatirToplami -3000.
        return ham.Select(r =>
        {
            // Satış pozitif, İade negatif.
            int isaret = r.Tur == SatisTuru.Iade ? -1 : 1;
            return new UrunSatisHareketi(
                r.SatisId, r.FisNo, Utc(r.Tarih), r.Tur, r.KasaKodu, r.Personel,
                r.UrunId, r.UrunAdi, r.KisaAd, r.OndalikliMi,
                isaret * r.Miktar, r.BirimFiyat, isaret * r.SatirToplami);
        }).ToList();
    }

    /// <summary>
    /// Header-level counterpart of Satirlar: non-deleted, completed sales only, with no date
    /// condition, so callers add their own range or id filter.
    /// </summary>
    private IQueryable<Satis> Fisler() =>
        _db.Satislar.AsNoTracking().IgnoreQueryFilters()
           .Where(s => !s.Silindi && s.Durum == SatisDurumu.Tamamlandi);

    /// <summary>Fiş listesi: önce bir sayfalık fiş başlıkları, sonra bunların satırları, ödemeleri
    /// ve adisyon bilgileri toplu olarak okunur.</summary>
    public async Task<IReadOnlyList<SatisFisiOzeti>> FisleriGetirAsync(
        DateTime basUtc, DateTime bitUtc, int azami = 500, CancellationToken ct = default)
    {
        var basliklar = await Fisler()
            .Where(s => s.Tarih >= basUtc && s.Tarih < bitUtc)
            .OrderByDescending(s => s.Tarih).ThenByDescending(s => s.FisNo)
            .Take(Math.Clamp(azami, 1, AzamiHareket))
            .Select(s => new FisBasligi(s.Id, s.FisNo, s.Tarih, s.Tur, s.Kasa.KasaKodu, s.Personel.AdSoyad,
                                        s.AraToplam, s.IndirimToplam, s.GenelToplam, s.BelgeTuru, s.GibDurumu))
            .ToListAsync(ct);
        // Returning early skips the three follow-up queries when the page is empty.
        if (basliklar.Count == 0) return Array.Empty<SatisFisiOzeti>();

        var idler = basliklar.Select(f => f.Id).ToList();
        // Only sale id and quantity are read, and only for non-deleted lines. They feed the line
        // count and the total quantity per receipt.
        var kalemSayilari = await _db.SatisSatirlari.AsNoTracking().IgnoreQueryFilters()
            .Where(r => !r.Silindi && idler.Contains(r.SatisId))
            .Select(r => new { r.SatisId, r.Miktar })
            .ToListAsync(ct);
        var odemeler = await OdemelerAsync(idler, ct);
        var adisyonlar = await AdisyonlarAsync(idler, ct);
        // Lookups yield an empty sequence for missing keys. A receipt with no lines or payments
        // therefore gets zero counts and an empty payment list instead of an error.
        var kalemler = kalemSayilari.ToLookup(r => r.SatisId);
        var satisOdemeleri = odemeler.ToLookup(o => o.SatisId);

        // GetValueOrDefault passes null to Ozet when no adisyon is linked to the sale.
        return basliklar.Select(f => Ozet(f, satisOdemeleri[f.Id].ToList(),
            adisyonlar.GetValueOrDefault(f.Id), kalemler[f.Id].Count(), kalemler[f.Id].Sum(k => k.Miktar)))
            .ToList();
    }

    /// <summary>Tek fiş ayrıntısı: başlık özeti, kalemler (seçili özellikleriyle) ve ödemeler.</summary>
    public async Task<SatisFisiDetayi?> FisDetayiGetirAsync(Guid satisId, CancellationToken ct = default)
    {
        // The result is null when the sale does not exist, is deleted, or is not completed.
        var baslik = await Fisler().Where(s => s.Id == satisId)
            .Select(s => new FisBasligi(s.Id, s.FisNo, s.Tarih, s.Tur, s.Kasa.KasaKodu, s.Personel.AdSoyad,
                                        s.AraToplam, s.IndirimToplam, s.GenelToplam, s.BelgeTuru, s.GibDurumu))
            .FirstOrDefaultAsync(ct);
        if (baslik is null) return null;

        // Stok is the product's MevcutStok when the query runs, not the stock at the time of the
        // sale.
        var kalemler = await _db.SatisSatirlari.AsNoTracking().IgnoreQueryFilters()
            .Where(r => r.SatisId == satisId && !r.Silindi).OrderBy(r => r.SiraNo)
            .Select(r => new
            {
                r.SiraNo, r.UrunId, UrunAdi = r.UrunAdi, Birim = r.Urun.Birim.KisaAd, r.Urun.Birim.OndalikliMi,
                r.Miktar, r.BirimFiyat, SatirIndirimi = r.SatirIndirimi, r.SatirToplami, Stok = r.Urun.MevcutStok,
                r.OzelliklerJson
            })
            .ToListAsync(ct);

        var odemeler = await OdemelerAsync(new[] { satisId }, ct);

        // Özel ödeme türlerinin adları da okunur.
        var ozelIdler = odemeler.Where(o => o.OzelOdemeTuruId.HasValue).Select(o => o.OzelOdemeTuruId!.Value).Distinct().ToList();
        // An empty dictionary stands in when no payment uses a custom type, which avoids a query
        // with an empty id list.
        var ozelAdlar = ozelIdler.Count == 0 ? new Dictionary<Guid, string>() :
            await _db.OzelOdemeTurleri.AsNoTracking().IgnoreQueryFilters()
                .Where(t => ozelIdler.Contains(t.Id)).ToDictionaryAsync(t => t.Id, t => t.Ad, ct);

        var adisyonlar = await AdisyonlarAsync(new[] { satisId }, ct);

        // Option extra prices are stored in hundredths: EkFiyat 250 renders as "(+2,50 ₺)" with
        // tr-TR formatting, and options without an extra price show only their name. Payments are
        // ordered by type, and a custom type whose name was not found gets a null name.
        return new SatisFisiDetayi(
            Ozet(baslik, odemeler, adisyonlar.GetValueOrDefault(satisId), kalemler.Count, kalemler.Sum(r => r.Miktar)),
            kalemler.Select(r =>
            {
                // Ek ücreti olan özellikler fiyatıyla birlikte gösterilir.
                var ozellikler = SatirOzellikleri.Oku(r.OzelliklerJson)
                    .Select(o => o.EkFiyat > 0 ? $"{o.Ad} (+{(o.EkFiyat / 100m).ToString("N2", TrKultur)} ₺)" : o.Ad)
                    .ToList();
                return new SatisFisiKalemi(r.SiraNo, r.UrunId, r.UrunAdi, r.Birim, r.OndalikliMi,
                    r.Miktar, r.BirimFiyat, r.SatirIndirimi, r.SatirToplami, r.Stok, ozellikler);
            }).ToList(),
            odemeler
                .OrderBy(o => o.Tur)
                .Select(o => new SatisFisiOdemesi(o.Tur,
                    o.OzelOdemeTuruId.HasValue ? ozelAdlar.GetValueOrDefault(o.OzelOdemeTuruId.Value) : null,
                    o.Tutar, o.AlinanNakit, o.ParaUstu))
                .ToList());
    }

    /// <summary>Verilen satışların silinmemiş tüm ödeme satırları, tek sorguda.</summary>
    private async Task<List<OdemeSatiri>> OdemelerAsync(IReadOnlyCollection<Guid> satisIdleri, CancellationToken ct) =>
        await _db.Odemeler.AsNoTracking().IgnoreQueryFilters()
            .Where(o => !o.Silindi && satisIdleri.Contains(o.SatisId))
            .Select(o => new OdemeSatiri(
                o.SatisId, o.Tur, o.OzelOdemeTuruId, o.Tutar, o.AlinanNakit, o.ParaUstu))
            .ToListAsync(ct);

    /// <summary>Satışlara bağlı adisyonlar: açan personel ile adisyonun nakit ödemelerinde alınan
    /// nakit ve para üstü toplamları.</summary>
    private async Task<Dictionary<Guid, AdisyonBilgisi>> AdisyonlarAsync(
        IReadOnlyCollection<Guid> satisIdleri, CancellationToken ct)
    {
        // Only adisyon rows with a SatisId in the given set are read, together with the name of
        // the staff member who opened them.
        var adisyonlar = await _db.Adisyonlar.AsNoTracking().IgnoreQueryFilters()
            .Where(a => a.SatisId != null && satisIdleri.Contains(a.SatisId.Value))
            .Select(a => new { a.Id, SatisId = a.SatisId.Value, AdSoyad = a.AcanPersonel.AdSoyad })
            .ToListAsync(ct);
        // Returning early skips the payment query when no adisyon matched.
        if (adisyonlar.Count == 0) return new Dictionary<Guid, AdisyonBilgisi>();

        var adisyonIdleri = adisyonlar.Select(a => a.Id).ToList();
        // Only non-deleted cash payments of the matched adisyon rows are read, grouped by adisyon
        // id.
        var nakitler = (await _db.AdisyonOdemeleri.AsNoTracking().IgnoreQueryFilters()
            .Where(o => !o.Silindi && o.Tur == OdemeTuru.Nakit && adisyonIdleri.Contains(o.AdisyonId))
            .Select(o => new { o.AdisyonId, o.Tutar, o.AlinanNakit })
            .ToListAsync(ct))
            .ToLookup(o => o.AdisyonId);

        // When several adisyon rows share one sale, only the first one's staff and cash figures
        // are used. Received cash uses AlinanNakit, falling back to Tutar, and change is max(0,
        // received − Tutar). For example, Tutar 800 with AlinanNakit 1000 gives received 1000 and
        // change 200; with AlinanNakit null it gives 800 and 0.
        return adisyonlar.GroupBy(a => a.SatisId).ToDictionary(g => g.Key, g =>
        {
            var a = g.First();
            var nk = nakitler[a.Id].ToList();
            return new AdisyonBilgisi(a.AdSoyad,
                nk.Sum(o => o.AlinanNakit ?? o.Tutar),
                nk.Sum(o => Math.Max(0L, (o.AlinanNakit ?? o.Tutar) - o.Tutar)));
        });
    }

    /// <summary>
    /// Culture used to format option prices in FisDetayiGetirAsync.
    /// </summary>
    private static readonly System.Globalization.CultureInfo TrKultur =
        System.Globalization.CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>Fiş özeti: nakit, banka ve diğer ödeme türleri ayrı toplanır. Fişin nakit ödemelerinde
    /// alınan nakit kaydı yoksa ve fişe bağlı adisyon varsa, alınan nakit ve para üstü adisyondan okunur.</summary>
    private static SatisFisiOzeti Ozet(FisBasligi f, IReadOnlyList<OdemeSatiri> od, AdisyonBilgisi? adisyon,
                                       int kalemSayisi, long toplamMiktar)
    {
        // Payments split into cash, card and all other types. If an adisyon exists and no cash
        // payment on the receipt recorded AlinanNakit, received cash and change come from the
        // adisyon. Otherwise received cash sums AlinanNakit ?? Tutar over cash payments, and
        // change sums ParaUstu over all payments. For example, cash 500 with AlinanNakit null and
        // no adisyon gives received 500.
        var nakit = od.Where(o => o.Tur == OdemeTuru.Nakit).ToList();
        bool nakitAlindi = nakit.Any(o => o.AlinanNakit != null);
        return new(f.Id, f.FisNo, Utc(f.Tarih), f.Tur, f.KasaKodu, f.Personel, adisyon?.Garson,
            f.AraToplam, f.IndirimToplam, f.GenelToplam,
            nakit.Sum(o => o.Tutar),
            od.Where(o => o.Tur == OdemeTuru.Kart).Sum(o => o.Tutar),
            od.Where(o => o.Tur is not (OdemeTuru.Nakit or OdemeTuru.Kart)).Sum(o => o.Tutar),
            adisyon != null && !nakitAlindi ? adisyon.AlinanNakit : nakit.Sum(o => o.AlinanNakit ?? o.Tutar),
            adisyon != null && !nakitAlindi ? adisyon.ParaUstu : od.Sum(o => o.ParaUstu ?? 0),
            kalemSayisi, toplamMiktar)
        { BelgeTuru = f.BelgeTuru, GibDurumu = f.GibDurumu };
    }

    /// <summary>
    /// An Unspecified value is only relabelled as UTC, with its clock time unchanged. Local values
    /// are converted, and UTC values pass through unchanged.
    /// </summary>
    private static DateTime Utc(DateTime t) =>
        t.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(t, DateTimeKind.Utc) : t.ToUniversalTime();

    /// <summary>
    /// Internal carriers between the queries and Ozet. Amounts are held as long, and a null
    /// AlinanNakit or ParaUstu means nothing was recorded.
    /// </summary>
    private sealed record OdemeSatiri(Guid SatisId, OdemeTuru Tur, Guid? OzelOdemeTuruId, long Tutar, long? AlinanNakit, long? ParaUstu);
    private sealed record FisBasligi(Guid Id, string FisNo, DateTime Tarih, SatisTuru Tur, string KasaKodu, string Personel,
        long AraToplam, long IndirimToplam, long GenelToplam, EBelgeTuru BelgeTuru = EBelgeTuru.Yok, GibDurumu GibDurumu = GibDurumu.Yok);
    private sealed record AdisyonBilgisi(string Garson, long AlinanNakit, long ParaUstu);
}
