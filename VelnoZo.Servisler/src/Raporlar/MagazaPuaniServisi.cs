/*
 * Scores store health from 0 to 100 as the sum of five items, each worth up to 20 points.
 * HesaplaAsync loads three read-only sets: non-cancelled sales from the last 30 days, active
 * products, and the differences of the ten most recently closed shifts. It reduces them to counts
 * and totals and passes these to the static item methods. The item methods are pure, so they can
 * be called directly with plain numbers.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Raporlar;

/// <summary>
/// Mağaza Puanı — sahibin bir bakışta mağazanın sağlık durumu (0–100). 5 boyut:
/// satış trendi, stok sağlığı, kasa disiplini, iade oranı, ürün kartları.
/// </summary>
public sealed class MagazaPuaniServisi
{
    private readonly PosDbContext _db;
    /// <summary>
    /// Clock used for every time window; the constructor falls back to the system clock when none
    /// is supplied.
    /// </summary>
    private readonly TimeProvider _zaman;

    public MagazaPuaniServisi(PosDbContext db, TimeProvider? zaman = null) { _db = db; _zaman = zaman ?? TimeProvider.System; }

    public async Task<MagazaPuani> HesaplaAsync(CancellationToken ct = default)
    {
        // One "now" is taken so the 30-, 14- and 7-day windows all share the same reference point.
        var simdi = _zaman.GetUtcNow().UtcDateTime;
        var son30 = simdi.AddDays(-30);

        // 1) Satışlar (son 30 gün; ciro trendi için bu haftayı geçen hafta ile kıyaslıyoruz)
        var sonSatislar = await _db.Satislar.AsNoTracking()
            .Where(s => s.Durum != SatisDurumu.Iptal && s.Tarih >= son30)
            .Select(s => new { s.Tur, s.Tarih, s.GenelToplam }).ToListAsync(ct);

        // 2) Ürünler (kritik stok + barkod/kategori kalite tarama)
        var urunler = await _db.Urunler.AsNoTracking().Where(u => u.Aktif)
            .Select(u => new { u.MevcutStok, u.KritikStok, u.KategoriId, BarkodVar = u.Barkodlar.Any() }).ToListAsync(ct);

        // 3) Son 10 kapalı vardiya (kasa farkı)
        var farklar = await _db.Vardiyalar.AsNoTracking()
            .Where(v => v.Durum != VardiyaDurumu.Acik && v.Fark != null)
            .OrderByDescending(v => v.KapanisZamani).Take(10).Select(v => v.Fark!.Value).ToListAsync(ct);

        // This week covers the last 7 days, and the previous week covers 14 to 7 days ago. Only
        // Satis-type records count, so returns do not lower the trend.
        var bu = sonSatislar.Where(s => s.Tur == SatisTuru.Satis && s.Tarih >= simdi.AddDays(-7)).Sum(s => s.GenelToplam);
        var onceki = sonSatislar.Where(s => s.Tur == SatisTuru.Satis && s.Tarih < simdi.AddDays(-7) && s.Tarih >= simdi.AddDays(-14)).Sum(s => s.GenelToplam);
        // Math.Abs counts returns by size whether their totals are stored as positive or negative.
        var iade = sonSatislar.Where(s => s.Tur == SatisTuru.Iade).Sum(s => Math.Abs(s.GenelToplam));

        var kalemler = new List<PuanKalemi>
        {
            SatisTrendi(bu, onceki),
            StokSagligi(urunler.Count(u => u.KritikStok > 0), urunler.Count(u => u.KritikStok > 0 && !(u.MevcutStok > u.KritikStok))),
            KasaDisiplini(farklar),
            IadeOrani(sonSatislar.Where(s => s.Tur == SatisTuru.Satis).Sum(s => s.GenelToplam), iade),
            UrunKalitesi(urunler.Count, urunler.Count(u => u.BarkodVar && u.KategoriId != null)),
        };

        // The total is the sum of the item scores, so it can only reach 100 when every item is at
        // its maximum.
        return new MagazaPuani(kalemler.Sum(k => k.Puan), kalemler);
    }

    internal static PuanKalemi SatisTrendi(long buHafta, long gecenHafta)
    {
        const int max = 20;
        // With no data in either week, a neutral half score is given.
        if (buHafta == 0L && gecenHafta == 0L)
            return new PuanKalemi("Satış trendi", 10, max, "Son iki haftada satış yok.", "Satışlar kasadan girildikçe trend hesaplanır.");
        // Sales this week after none last week give a full score and avoid dividing by zero.
        if (gecenHafta == 0L)
            return new PuanKalemi("Satış trendi", max, max, "Bu hafta satış başladı.", null);

        // Change is a percentage of last week. For example, 900 against 1000 gives -10, which
        // still falls in the 15-point band.
        var degisim = (buHafta - gecenHafta) * 100.0 / gecenHafta;
        int puan = degisim >= 0 ? 20 : degisim >= -10 ? 15 : degisim >= -25 ? 10 : 5;
        return new PuanKalemi("Satış trendi", puan, max,
            $"Son 7 gün geçen haftaya göre %{degisim:+0;-0;0}.",
            puan == max ? null : "Yoğun saatlere göre kampanya yapın, QR menüde duyuru banner'ı kullanın, en çok satanları öne çıkarın.");
    }

    internal static PuanKalemi StokSagligi(int takipEdilen, int kritikAlti)
    {
        const int max = 20;
        // When no product has a critical level, the item gets a neutral 10 points instead of a
        // ratio.
        if (takipEdilen == 0)
            return new PuanKalemi("Stok sağlığı", 10, max, "Kritik stok seviyesi tanımlı ürün yok.", "Önemli ürünlere kritik stok seviyesi girin; azalınca uyarı alırsınız.");
        double oran = (double)kritikAlti / takipEdilen;
        // The penalty is doubled, so half or more at or below the critical level gives 0. For
        // example, 2 of 10 gives 0.2, then 1 - 0.4 = 0.6, which is 12 points.
        int puan = (int)Math.Round(max * Math.Max(0.0, 1.0 - oran * 2));
        return new PuanKalemi("Stok sağlığı", puan, max,
            $"{takipEdilen} üründen {kritikAlti} tanesi kritik seviyede ya da altında.",
            puan == max ? null : "Kritik altındaki ürünleri sipariş edin (Ürünler → Kritik stok filtresi).");
    }

    internal static PuanKalemi KasaDisiplini(IReadOnlyList<long> farklar)
    {
        const int max = 20;
        if (farklar.Count == 0)
            return new PuanKalemi("Kasa disiplini", 10, max, "Sayımla kapatılmış vardiya yok.", "Vardiyaları kör sayımla kapatın; kasa farkları izlenir.");
        // Differences are in kuruş and averaged by absolute size, so shortages and surpluses do
        // not cancel each other. They are divided by 100 only for display in ₺.
        double ortKurus = farklar.Average(f => Math.Abs((double)f));
        // The bands are under 1 kuruş, up to 10 ₺ and up to 50 ₺; anything above 50 ₺ scores 4.
        int puan = ortKurus < 1 ? 20 : ortKurus <= 1000 ? 16 : ortKurus <= 5000 ? 10 : 4;
        return new PuanKalemi("Kasa disiplini", puan, max,
            $"Son {farklar.Count} vardiyada ortalama kasa farkı {ortKurus / 100:N2} ₺.",
            puan == max ? null : "Para üstü ve kart / nakit ayrımını kontrol edin; farkları Kasa Devri ekranından inceleyin.");
    }

    internal static PuanKalemi IadeOrani(long satis, long iade)
    {
        const int max = 20;
        // With no sales, the item scores full marks and the division below is skipped.
        if (satis == 0L) return new PuanKalemi("İade oranı", max, max, "Son 30 günde iade yok.", null);
        double oran = iade * 100.0 / satis;
        // For example, 2000 in returns on 50000 in sales is 4%, which scores 10.
        int puan = oran <= 1 ? 20 : oran <= 3 ? 15 : oran <= 6 ? 10 : 5;
        return new PuanKalemi("İade oranı", puan, max,
            $"Son 30 günde iadeler cironun %{oran:0.#}'i.",
            puan == max ? null : "İade nedenlerini inceleyin (Vardiya & Raporlar → fiş geçmişi); sorunlu ürün ya da tedarikçi olabilir.");
    }

    internal static PuanKalemi UrunKalitesi(int toplam, int tam)
    {
        const int max = 20;
        // An empty catalogue scores 0 rather than a neutral value.
        if (toplam == 0)
            return new PuanKalemi("Ürün kartları", 0, max, "Aktif ürün yok.", "Ürünlerinizi ekleyin (Excel ile toplu yükleyebilirsiniz).");
        double oran = (double)tam / toplam;
        // Points scale linearly with the share of cards that have both a barcode and a category.
        // For example, 7 of 10 gives 14.
        int puan = (int)Math.Round(max * oran);
        return new PuanKalemi("Ürün kartları", puan, max,
            $"{toplam} ürünün {tam} tanesinde barkod ve kategori tam.",
            puan == max ? null : "Barkodu ya da kategorisi eksik ürünleri tamamlayın; arama, raporlar ve hızlı menü daha doğru çalışır.");
    }
}
