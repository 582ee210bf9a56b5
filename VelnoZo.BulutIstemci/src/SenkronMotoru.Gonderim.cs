/*
 * Pushes locally changed data to the cloud in time windows. It reads a stored watermark and loops
 * up to the current time minus YazmaPayi. Each round loads completed receipts one page at a time,
 * plus the products, customers, stock movements, account movements and shifts that changed in the
 * same window. It sends them as one package, sums the counts in the reply, and saves the new
 * watermark. The QR menu setting rides along: it is removed if it belongs to another business,
 * attached to a package at most once, and requested separately when no reply brought it back.
 */
using System.Globalization;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Sozlesmeler;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.BulutIstemci;

public sealed partial class SenkronMotoru
{
    /// <summary>
    /// Son gönderim filigranından bu yana değişen kayıtları sayfalar hâlinde buluta gönderir.
    /// Her sayfadan sonra filigran ilerletilir; dolu bir fiş sayfası kalmadığında döngü biter.
    /// </summary>
    public async Task<(int YeniFis, int GuncellenenKart, int YeniHareket)> CalistirAsync(
        string cihazAnahtari, string? hwid, CancellationToken ct)
    {
        // The watermark is stored as round-trip "O" text. Missing or unparsable text gives
        // DateTime.MinValue, so the first run covers all history.
        var filigranMetni = await _depo.OkuAsync("Bulut.GonderFiligrani", ct);
        var filigran = DateTime.TryParse(filigranMetni, CultureInfo.InvariantCulture,
            DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var d) ? d : DateTime.MinValue;
        // Rows whose update time falls within the last YazmaPayi are left for a later run, since
        // the window never reaches past this bound.
        var ust = _zaman.GetUtcNow().UtcDateTime - YazmaPayi;
        int yeniFis = 0, guncellenenKart = 0, yeniHareket = 0;
        bool qrGonderildi = false;
        bool qrAlindi = false;

        // Başka bir işletmeye ait kalmış QR menü ayarı bu işletmenin buluta gönderilmez.
        var kapiSonucu = await _kapi.YerelDurumAsync(ct);
        // With no local business id, Guid.Empty is passed.
        await _qrDepo.BaskaIsletmeninseSilAsync(kapiSonucu.Icerik?.IsletmeId ?? Guid.Empty, ct);

        // Besides this condition, the loop also stops at the short-page break at the end of the
        // body.
        while (filigran < ust)
        {
            // Each round opens and disposes its own context.
            await using var ctx = await _fabrika.CreateDbContextAsync(ct);
            var alt = filigran;

            var fisler = await ctx.Satislar.AsNoTracking()
                .Where(s => s.Durum == SatisDurumu.Tamamlandi && s.GuncellemeZamani > alt && s.GuncellemeZamani <= ust)
                .OrderBy(s => s.GuncellemeZamani)
                .Take(FisSayfasi)
                .Include(s => s.Kasa)
                .Include(s => s.Personel)
                .Include(s => s.Satirlar)
                .Include(s => s.Odemeler)
                .AsSplitQuery()
                .ToListAsync(ct);

            // Sayfa doluysa bu turun üst sınırı son fişin zamanıdır; diğer tablolar da aynı pencereyle okunur.
            var turUstu = fisler.Count == FisSayfasi ? fisler[^1].GuncellemeZamani : ust;
            // The next round starts strictly after turUstu, so receipts sharing that timestamp but
            // beyond the page would never be sent. Pulling them in here can grow the page past
            // FisSayfasi.
            if (fisler.Count == FisSayfasi)
            {
                // Receipts sharing the last timestamp that did not fit in the page are added to this page.
                var sonIdler = fisler.Where(s => s.GuncellemeZamani == turUstu).Select(s => s.Id).ToList();
                fisler.AddRange(await ctx.Satislar.AsNoTracking()
                    .Where(s => s.Durum == SatisDurumu.Tamamlandi && s.GuncellemeZamani == turUstu && !sonIdler.Contains(s.Id))
                    .Include(s => s.Kasa)
                    .Include(s => s.Personel)
                    .Include(s => s.Satirlar)
                    .Include(s => s.Odemeler)
                    .AsSplitQuery()
                    .ToListAsync(ct));
            }

            // These two queries are not run here. They are composed as subqueries into the product
            // query below, and IgnoreQueryFilters keeps rows that the filters would otherwise
            // hide.
            var degisenBarkodlu = ctx.UrunBarkodlari.IgnoreQueryFilters()
                .Where(b => b.GuncellemeZamani > alt && b.GuncellemeZamani <= turUstu)
                .Select(b => b.UrunId);
            var degisenGorselli = ctx.UrunGorselleri.IgnoreQueryFilters()
                .Where(g => g.GuncellemeZamani > alt && g.GuncellemeZamani <= turUstu)
                .Select(g => g.UrunId);
            // A product is sent when it, one of its barcodes or images, or its category changed in
            // the window, unless it is marked deleted.
            var urunler = await ctx.Urunler.IgnoreQueryFilters().AsNoTracking()
                .Where(u => !u.Silindi && ((u.GuncellemeZamani > alt && u.GuncellemeZamani <= turUstu)
                    || degisenBarkodlu.Contains(u.Id) || degisenGorselli.Contains(u.Id)
                    || (u.Kategori != null && u.Kategori.GuncellemeZamani > alt && u.Kategori.GuncellemeZamani <= turUstu)))
                .Include(u => u.Birim)
                .Include(u => u.KdvOrani)
                .Include(u => u.Kategori)
                .Include(u => u.Barkodlar)
                .Include(u => u.Ozellikler)
                .Include(u => u.KafeKategori)
                .AsSplitQuery()
                .ToListAsync(ct);

            var musteriler = await ctx.Musteriler.AsNoTracking()
                .Where(m => m.GuncellemeZamani > alt && m.GuncellemeZamani <= turUstu).ToListAsync(ct);
            var hareketler = await ctx.StokHareketleri.AsNoTracking()
                .Where(h => h.GuncellemeZamani > alt && h.GuncellemeZamani <= turUstu).ToListAsync(ct);
            var cariler = await ctx.CariHareketler.AsNoTracking()
                .Where(h => h.GuncellemeZamani > alt && h.GuncellemeZamani <= turUstu).ToListAsync(ct);
            // Open shifts are included in every round regardless of the window, as are shifts with
            // a receipt updated in it.
            var vardiyalar = await ctx.Vardiyalar.AsNoTracking()
                .Where(v => (v.GuncellemeZamani > alt && v.GuncellemeZamani <= turUstu)
                    || v.Durum == VardiyaDurumu.Acik
                    || v.Satislar.Any(s => s.GuncellemeZamani > alt && s.GuncellemeZamani <= turUstu))
                .Include(v => v.Kasa)
                .ToListAsync(ct);

            var vardiyaOzetleri = await OzetleriOku(vardiyalar.Select(v => v.Id).ToList(), ctx, ct);
            var gorseller = await GorselVerileriniYukleAsync(ctx, urunler.Select(u => u.Id).ToList(), alt, turUstu, ct);

            var urunIdleri = urunler.Select(u => u.Id).ToList();
            // Rows are sorted by SiraNo before grouping. GroupBy keeps source order within each
            // group, so each product's ingredient list keeps that order.
            var receteSatirlari = await ctx.UrunReceteleri.AsNoTracking()
                .Where(r => urunIdleri.Contains(r.UrunId))
                .OrderBy(r => r.SiraNo)
                .Select(r => new { r.UrunId, r.MalzemeUrunId, r.Miktar })
                .ToListAsync(ct);
            var receteler = receteSatirlari
                .GroupBy(r => r.UrunId)
                .ToDictionary(g => g.Key,
                    g => (IReadOnlyList<ReceteKalemiDto>)g.Select(r => new ReceteKalemiDto(r.MalzemeUrunId, r.Miktar)).ToList());

            var grupSatirlari = await ctx.UrunOzellikGruplari.AsNoTracking()
                .Where(g => urunIdleri.Contains(g.UrunId)).ToListAsync(ct);
            // Option groups are ordered by name per product.
            var gruplar = grupSatirlari
                .GroupBy(g => g.UrunId)
                .ToDictionary(g => g.Key,
                    g => (IReadOnlyList<OzellikGrubuDto>)g.OrderBy(x => x.GrupAdi)
                        .Select(x => new OzellikGrubuDto(x.GrupAdi, x.EnAz, x.EnCok)).ToList());

            var paket = new SenkronGonderIstegi(
                fisler.Select(FisDto).ToList(),
                urunler.Select(u => UrunDto(u, gorseller, receteler, gruplar)).ToList(),
                musteriler.Select(MusteriDto).ToList(),
                hareketler.Select(h => new StokHareketiDto(h.Id, h.UrunId, h.Tur.ToString(), h.Miktar, Utc(h.Tarih), h.Aciklama)
                {
                    KaynakBelgeId = h.KaynakBelgeTuru == KaynakBelgeTuru.Satis ? h.KaynakBelgeId : null
                }).ToList(),
                cariler.Select(h => new CariHareketDto(h.Id, h.MusteriId, h.Tur.ToString(), h.Tutar, Utc(h.OlusturmaZamani), h.Aciklama)).ToList(),
                vardiyalar.Select(v => VardiyaDto(v, vardiyaOzetleri)).ToList());

            // Bekleyen QR menü ayarı turda yalnız bir kez pakete eklenir.
            if (!qrGonderildi && await _qrDepo.BekliyorMuAsync(ct))
                paket = paket with { QrMenu = await _qrDepo.OkuAsync(ct) };

            // An empty package is not sent, but the watermark below still advances past the
            // window.
            if (paket.Fisler.Count + paket.Urunler.Count + paket.Musteriler.Count + paket.StokHareketleri.Count
                + paket.CariHareketleri.Count + paket.Vardiyalar.Count + (paket.QrMenu != null ? 1 : 0) > 0)
            {
                var yanit = await _api.GonderAsync(paket, cihazAnahtari, hwid, ct);
                if (yanit.QrMenu is { } qrCevabi)
                    await _qrDepo.BuluttanAlAsync(qrCevabi, paket.QrMenu != null, ct);
                qrGonderildi |= paket.QrMenu != null;
                qrAlindi |= yanit.QrMenu != null;
                yeniFis += yanit.YeniFis;
                guncellenenKart += yanit.GuncellenenKart;
                yeniHareket += yanit.YeniHareket;
            }

            // The watermark is saved after each round. If a later round throws, the next run
            // resumes from the last completed window.
            filigran = turUstu;
            await _depo.YazAsync("Bulut.GonderFiligrani", filigran.ToString("O", CultureInfo.InvariantCulture), ct);

            // A short page means the window already reached ust. A full or extended page forces
            // another round from turUstu.
            if (fisler.Count < FisSayfasi) break;
        }

        // Buluttan QR menü ayarı gelmediyse ayrı, boş bir paketle istenir.
        if (!qrAlindi && (await _qrDepo.BekliyorMuAsync(ct) || await _qrDepo.OkuAsync(ct) == null))
        {
            // The pending state is checked again. A pending setting is sent, and otherwise QrMenu
            // is null and the package only asks for the cloud copy.
            var qrAyari = await _qrDepo.BekliyorMuAsync(ct) ? await _qrDepo.OkuAsync(ct) : null;
            var yanit = await _api.GonderAsync(new SenkronGonderIstegi([], [], [], [], [], []) { QrMenu = qrAyari },
                cihazAnahtari, hwid, ct);
            if (yanit.QrMenu is { } qrCevabi)
                await _qrDepo.BuluttanAlAsync(qrCevabi, qrAyari != null, ct);
        }

        // These are the sums of the counts returned by all package replies. The separate QR
        // request adds nothing to them.
        return (yeniFis, guncellenenKart, yeniHareket);
    }
}
