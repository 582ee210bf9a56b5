/*
 * Reads active suppliers and the newest approved purchase documents from the POS database and
 * shapes them into transfer objects. The supplier list is loaded first, then sorted and capped in
 * memory. The document export runs three queries in order: the documents themselves, their lines,
 * then the stock movements that name those documents as their source. The lines and movements are
 * joined back to each document by id in memory, and dates are marked as UTC.
 */
using System.Globalization;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Sozlesmeler;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.BulutIstemci;

internal static class WebStokKatalogu
{
    /// <summary>
    /// Cap on how many suppliers are returned after the in-memory sort.
    /// </summary>
    public const int AzamiTedarikci = 1000;
    /// <summary>
    /// Cap on how many documents are fetched, counted after ordering by approval time.
    /// </summary>
    public const int AzamiBelge = 50;
    
    public static async Task<IReadOnlyList<TedarikciOzetDto>> TedarikcilerAsync(
        PosDbContext db, CancellationToken ct)
    {
        // Loads every active supplier, then sorts with a culture-specific comparer and applies the
        // cap in memory, so the cap keeps the first names in Turkish order.
        var tedarikciler = await db.Tedarikciler.AsNoTracking()
            .Where(t => t.Aktif)
            .Select(t => new { t.Id, t.Ad })
            .ToListAsync(ct);
        
        return tedarikciler
            .OrderBy(t => t.Ad, StringComparer.Create(CultureInfo.GetCultureInfo("tr-TR"), ignoreCase: true))
            .Take(AzamiTedarikci)
            .Select(t => new TedarikciOzetDto(t.Id, t.Ad))
            .ToList();
    }

    /// <summary>
    /// En son onaylanmış alış belgelerini kalemleri ve bağlı stok hareketlerinin kimlikleriyle birlikte döner.
    /// </summary>
    public static async Task<IReadOnlyList<MalKabulBelgesiDto>> MalKabulBelgeleriAsync(
        PosDbContext db, CancellationToken ct)
    {
        // IgnoreQueryFilters drops the global filters, so the deleted flag must be checked
        // explicitly here and in the line query. The newest approval comes first, and document
        // date breaks ties.
        var belgeler = await db.AlisBelgeleri
            .AsNoTracking()
            .IgnoreQueryFilters()
            .Where(b => !b.Silindi && b.Durum == BelgeDurumu.Onaylandi)
            .OrderByDescending(b => b.OnayZamani)
            .ThenByDescending(b => b.BelgeTarihi)
            .Take(AzamiBelge)
            .Select(b => new
            {
                b.Id, b.BelgeNo, b.BelgeTarihi, b.OnayZamani,
                b.TedarikciId, Tedarikci = b.Tedarikci.Ad,
                TedarikciVergiDairesi = b.Tedarikci.VergiDairesi,
                TedarikciVergiNo = b.Tedarikci.VergiNo,
                TedarikciTelefon = b.Tedarikci.Telefon,
                TedarikciAdres = b.Tedarikci.Adres,
                Personel = b.Personel.AdSoyad,
                b.AraToplam, b.KdvToplam, b.GenelToplam, b.Aciklama
            })
            .ToListAsync(ct);

        // With no documents, the line and movement queries are never sent.
        if (belgeler.Count == 0) return Array.Empty<MalKabulBelgesiDto>();

        var idler = belgeler.Select(b => b.Id).ToList();

        // Barkod takes one of the product's barcodes, or null when it has none.
        var satirRows = await db.AlisBelgeSatirlari.AsNoTracking().IgnoreQueryFilters()
            .Where(s => idler.Contains(s.AlisBelgesiId) && !s.Silindi)
            .Select(s => new
            {
                s.AlisBelgesiId, s.SiraNo, s.UrunId,
                UrunAdi = s.Urun.Ad,
                Barkod = s.Urun.Barkodlar.Select(x => x.Barkod).FirstOrDefault(),
                s.Miktar, Birim = s.Urun.Birim.KisaAd, s.Urun.Birim.OndalikliMi,
                s.BirimFiyat, s.KdvOrani, s.SatirToplami
            })
            .ToListAsync(ct);

        // Groups lines per document and orders each group by SiraNo.
        var satirlar = satirRows.GroupBy(s => s.AlisBelgesiId)
            .ToDictionary(g => g.Key, g => g.OrderBy(s => s.SiraNo).ToList());

        // The null check guards the Value read on KaynakBelgeId.
        var hareketRows = await db.StokHareketleri.AsNoTracking().IgnoreQueryFilters()
            .Where(h => h.KaynakBelgeTuru == KaynakBelgeTuru.AlisBelgesi
                        && h.KaynakBelgeId != null
                        && idler.Contains(h.KaynakBelgeId!.Value))
            .Select(h => new { BelgeId = h.KaynakBelgeId!.Value, h.Id })
            .ToListAsync(ct);

        // Sorted ids give each document a stable movement list.
        var hareketler = hareketRows.GroupBy(h => h.BelgeId)
            .ToDictionary(g => g.Key, g => g.Select(h => h.Id).OrderBy(x => x).ToList());

        // Relabels the kind without shifting the clock, so 10:00 Unspecified becomes 10:00 UTC.
        static DateTime Utc(DateTime t) => t.Kind == DateTimeKind.Utc ? t : DateTime.SpecifyKind(t, DateTimeKind.Utc);

        // A document with no lines gets an empty list. Each line also carries a VAT figure that
        // MalKabulHesabi.Kdv computes from the line total and rate.
        return belgeler.Select(b => new MalKabulBelgesiDto(
                b.Id, b.BelgeNo, Utc(b.BelgeTarihi), b.OnayZamani.HasValue ? Utc(b.OnayZamani.Value) : (DateTime?)null,
                b.TedarikciId, b.Tedarikci, b.AraToplam, b.KdvToplam, b.GenelToplam,
                (satirlar.GetValueOrDefault(b.Id) ?? new()).Select(s => new MalKabulBelgeSatiriDto(
                    s.SiraNo, s.UrunId, s.UrunAdi, s.Barkod, s.Miktar, s.Birim, s.OndalikliMi, s.BirimFiyat, s.KdvOrani, s.SatirToplami,
                    MalKabulHesabi.Kdv(s.SatirToplami, s.KdvOrani))).ToList())
            {
                TedarikciVergiDairesi = b.TedarikciVergiDairesi,
                TedarikciVergiNo = b.TedarikciVergiNo,
                TedarikciTelefon = b.TedarikciTelefon,
                TedarikciAdres = b.TedarikciAdres,
                PersonelAdi = b.Personel,
                Aciklama = b.Aciklama,
                HareketIdleri = hareketler.GetValueOrDefault(b.Id) ?? new List<Guid>()
            })
            .ToList();
    }
}
