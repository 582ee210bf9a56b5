/*
 * Read-only reporting queries over the point-of-sale database. YerelGunAraligi turns a local day
 * range into UTC bounds that fit the half-open `>= start, < end` comparisons used by the dashboard
 * and the filters. The dashboard loads completed sales and returns in one query, then splits and
 * totals them in memory, including payment-type and channel breakdowns. Receipt listing pages a
 * filtered query. Receipt detail and shift listing project entities into summary records. Every
 * query uses AsNoTracking, so loaded entities are not tracked for saving.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Satislar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Raporlar;

public sealed class RaporServisi
{
    private readonly PosDbContext _db;

    /// <summary>
    /// A null context is rejected at construction, so later queries never need their own null
    /// check.
    /// </summary>
    public RaporServisi(PosDbContext db) => _db = db ?? throw new ArgumentNullException(nameof(db));

    /// <summary>Yerel gün aralığını UTC sınır değerine çevirir.</summary>
    public static (DateTime BaslangicUtc, DateTime BitisUtc) YerelGunAraligi(DateTime ilkGun, DateTime sonGun,
        TimeZoneInfo? saatDilimi = null)
    {
        var tz = saatDilimi ?? TimeZoneInfo.Local;
        // Reversed input is swapped rather than rejected. For example, first day the 5th and last
        // day the 3rd gives the range from the 3rd 00:00 to the 6th 00:00 local time.
        if (sonGun.Date < ilkGun.Date) (ilkGun, sonGun) = (sonGun, ilkGun);
        // Kind is forced to Unspecified so ConvertTimeToUtc reads the value as wall-clock time in
        // tz. A Local or Utc kind that does not match tz would make the conversion throw.
        var bas = DateTime.SpecifyKind(ilkGun.Date, DateTimeKind.Unspecified);
        // The end is midnight after the last day, an exclusive bound, so the whole last day is
        // included.
        var bit = DateTime.SpecifyKind(sonGun.Date.AddDays(1), DateTimeKind.Unspecified);
        return (TimeZoneInfo.ConvertTimeToUtc(bas, tz), TimeZoneInfo.ConvertTimeToUtc(bit, tz));
    }

    // --------------------------------------------------------------- gösterge

    public async Task<GostergeOzeti> GostergeOzetiGetirAsync(DateTime baslangicUtc, DateTime bitisUtc,
        CancellationToken ct = default)
    {
        // Satış ve iade ayrı tutulur.
        var aralik = await _db.Satislar.AsNoTracking().Where(s => s.Tarih >= baslangicUtc && s.Tarih < bitisUtc
            && s.Durum != SatisDurumu.Acik)
            .Select(s => new
            {
                s.Tur,
                s.Durum,
                s.GenelToplam,
                s.IndirimToplam,
                s.Kanal,
                Odemeler = s.Odemeler.Select(o => new { o.Tur, o.Tutar }).ToList()
            })
            .ToListAsync(ct);

        // Open sales are already dropped by the query. Here only completed sales and completed
        // returns are kept, while cancelled ones are only counted further down.
        var satislar = aralik.Where(a => a.Tur == SatisTuru.Satis && a.Durum == SatisDurumu.Tamamlandi).ToList();
        var iadeler = aralik.Where(a => a.Tur == SatisTuru.Iade && a.Durum == SatisDurumu.Tamamlandi).ToList();

        // Return totals are kept apart and subtracted, giving net as brut minus iade.
        long brut = satislar.Sum(s => s.GenelToplam);
        long iade = iadeler.Sum(s => s.GenelToplam);

        // Each payment is tagged as gross or return, then grouped by payment type in key order. A
        // type with 100 in sale payments and 30 in return payments yields 100, 30, 70.
        var odemeDagilimi = satislar.SelectMany(s => s.Odemeler).Select(o => new { o.Tur, Brut = o.Tutar, Iade = 0L })
            .Concat(iadeler.SelectMany(s => s.Odemeler).Select(o => new { o.Tur, Brut = 0L, Iade = o.Tutar }))
            .GroupBy(x => x.Tur).OrderBy(g => g.Key)
            .Select(g => new OdemeDagilimSatiri(g.Key, g.Sum(x => x.Brut), g.Sum(x => x.Iade),
                g.Sum(x => x.Brut) - g.Sum(x => x.Iade))).ToList();

        // These two counts ignore the date range and reflect the current state.
        var kritikStok = await _db.Urunler.AsNoTracking().CountAsync(u => u.Aktif && u.MevcutStok <= u.KritikStok, ct);
        var acikVardiya = await _db.Vardiyalar.AsNoTracking().CountAsync(v => v.Durum == VardiyaDurumu.Acik, ct);

        // Average ticket rounds half up through integer division. Brut 1000 over 3 sales gives
        // (1000+1)/3 = 333, and zero sales gives 0 instead of dividing by zero.
        return new GostergeOzeti(baslangicUtc, bitisUtc, brut, iade, brut - iade,
            satislar.Sum(s => s.IndirimToplam),
            satislar.Count,
            iadeler.Count,
            aralik.Count(a => a.Durum == SatisDurumu.Iptal),
            satislar.Count == 0 ? 0 : (brut + satislar.Count / 2) / satislar.Count,
            odemeDagilimi,
            kritikStok,
            acikVardiya)
        {
            KanalDagilimi = KanalDagilimi(satislar.Select(s => (s.Kanal, s.GenelToplam)),
                iadeler.Select(s => (s.Kanal, s.GenelToplam)))
        };
    }

    /// <summary>Kanal dağılımı KanalAdlari sırasıyla sıralanır; yalnız işlem olan kanallar döner.</summary>
    public static IReadOnlyList<KanalDagilimSatiri> KanalDagilimi(IEnumerable<(SatisKanali Kanal, long Tutar)> satislar,
        IEnumerable<(SatisKanali Kanal, long Tutar)> iadeler)
    {
        // Only sales add 1 to the count, so a channel with only returns still appears, with count
        // 0. Groups are ordered by KanalAdlari.Sira.
        return satislar.Select(x => new { x.Kanal, Sayi = 1, Brut = x.Tutar, Iade = 0L })
            .Concat(iadeler.Select(x => new { x.Kanal, Sayi = 0, Brut = 0L, Iade = x.Tutar }))
            .GroupBy(x => x.Kanal).OrderBy(g => KanalAdlari.Sira(g.Key))
            .Select(g => new KanalDagilimSatiri(g.Key, g.Sum(x => x.Sayi), g.Sum(x => x.Brut), g.Sum(x => x.Iade),
                g.Sum(x => x.Brut - x.Iade))).ToList();
    }

    // ------------------------------------------------------------------ fiş

    public async Task<SayfaliSonuc<FisOzeti>> FisleriGetirAsync(FisSorgusu sorgu, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(sorgu);
        // A size of 0 becomes 1 and 1000 becomes 500, and any page below 1 becomes 1.
        var boyut = Math.Clamp(sorgu.SayfaBoyutu, 1, 500);
        var sayfa = Math.Max(1, sorgu.Sayfa);

        var q = _db.Satislar.AsNoTracking().Where(s => s.Durum != SatisDurumu.Acik);
        if (sorgu.Baslangic is { } bas) q = q.Where(s => s.Tarih >= bas);
        if (sorgu.Bitis is { } bit) q = q.Where(s => s.Tarih < bit);
        if (sorgu.KasaId is { } kasaId) q = q.Where(s => s.KasaId == kasaId);
        if (!string.IsNullOrWhiteSpace(sorgu.FisNo))
        {
            // Matching is a substring search on the trimmed, uppercased text.
            var no = sorgu.FisNo.Trim().ToUpperInvariant();
            q = q.Where(s => s.FisNo.Contains(no));
        }

        // The total is counted over all filters before paging.
        var toplam = await q.CountAsync(ct);
        // FisNo breaks ties on equal dates so paging is stable. Page 3 with size 50 skips 100
        // rows.
        var kayitlar = await q.OrderByDescending(s => s.Tarih).ThenByDescending(s => s.FisNo)
            .Skip((sayfa - 1) * boyut).Take(boyut)
            .Select(s => new FisOzeti(s.Id, s.FisNo, s.Tur, s.Durum, s.Tarih, s.Kasa.KasaKodu, s.Personel.AdSoyad,
                s.Musteri != null ? s.Musteri.Ad : null, s.GenelToplam))
            .ToListAsync(ct);

        // The clamped page and size are returned, not the requested ones.
        return new SayfaliSonuc<FisOzeti>(kayitlar, toplam, sayfa, boyut);
    }

    public async Task<FisDetayi?> FisDetayiGetirAsync(Guid satisId, CancellationToken ct = default)
    {
        // Split query loads the Satirlar and Odemeler collections in separate queries instead of
        // one joined row set multiplied by both.
        var s = await _db.Satislar.AsNoTracking()
            .Include(x => x.Kasa).Include(x => x.Personel).Include(x => x.Musteri)
            .Include(x => x.Satirlar).Include(x => x.Odemeler).Include(x => x.IadeKaynakSatis)
            .AsSplitQuery().FirstOrDefaultAsync(x => x.Id == satisId, ct);
        if (s is null) return null;

        // Lines are ordered by SiraNo and payments by type. The source receipt number is filled
        // only when IadeKaynakSatis is set.
        return new FisDetayi(
            new FisOzeti(s.Id, s.FisNo, s.Tur, s.Durum, s.Tarih, s.Kasa.KasaKodu, s.Personel.AdSoyad,
                s.Musteri?.Ad, s.GenelToplam),
            s.IadeKaynakSatis?.FisNo, s.AraToplam, s.IndirimToplam, s.KdvToplam,
            s.Satirlar.OrderBy(r => r.SiraNo).Select(r => new FisDetaySatiri(r.SiraNo, r.UrunAdi, r.Miktar,
                r.BirimFiyat, r.SatirIndirimi, r.SatirToplami, r.KdvOrani)).ToList(),
            s.Odemeler.OrderBy(o => o.Tur).Select(o => new FisDetayOdemesi(o.Tur, o.Tutar, o.ParaUstu)).ToList(),
            s.Aciklama);
    }

    // --------------------------------------------------------------- vardiya

    public async Task<IReadOnlyList<VardiyaOzeti>> VardiyalariGetirAsync(VardiyaSorgusu? sorgu = null,
        CancellationToken ct = default)
    {
        // A null query falls back to default filters and limit.
        sorgu ??= new VardiyaSorgusu();
        var q = _db.Vardiyalar.AsNoTracking().AsQueryable();
        if (sorgu.KasaId is { } kasaId) q = q.Where(v => v.KasaId == kasaId);
        if (sorgu.Durum is { } durum) q = q.Where(v => v.Durum == durum);
        // The date filters apply to the opening time only.
        if (sorgu.Baslangic is { } bas) q = q.Where(v => v.AcilisZamani >= bas);
        if (sorgu.Bitis is { } bit) q = q.Where(v => v.AcilisZamani < bit);

        // Newest shifts come first, capped between 1 and 2000 rows.
        return await q.OrderByDescending(v => v.AcilisZamani).Take(Math.Clamp(sorgu.AzamiKayit, 1, 2000))
            .Select(v => new VardiyaOzeti(v.Id, v.KasaId, v.Kasa.KasaKodu, v.Kasa.Ad, v.Durum,
                v.AcanPersonel.AdSoyad, v.KapatanPersonel != null ? v.KapatanPersonel.AdSoyad : null, v.AcilisZamani,
                v.KapanisZamani, v.AcilisNakdi, v.BeklenenNakit, v.SayilanNakit, v.Fark))
            .ToListAsync(ct);
    }
}
