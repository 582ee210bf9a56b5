/*
 * Builds the sales catalogue from read-only queries: all categories, active non-deleted products
 * with their non-deleted barcodes, and, when asked for and products exist, product images keyed by
 * product id. Products are then sorted in memory, given a button label and matched to an image.
 */
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Data.Ortak;

namespace VelnoZo.Servisler.MasaSatis;

public sealed class MasaKatalogServisi
{
    private readonly PosDbContext _db;
    public MasaKatalogServisi(PosDbContext db) { _db = db ?? throw new ArgumentNullException(nameof(db)); }

    public async Task<SatisKatalogu> GetirAsync(bool resimlerle = true, CancellationToken ct = default)
    {
        // Categories are not filtered, so ones with no active products are returned too; order is
        // SiraNo, then Ad.
        var kategoriler = await _db.Kategoriler.AsNoTracking()
            .OrderBy(k => k.SiraNo).ThenBy(k => k.Ad)
            .Select(k => new KatalogKategorisi(k.Id, k.Ad, k.Renk, k.SiraNo))
            .ToListAsync(ct);

        // Silinmemiş barkodlar liste olarak aynı sorguda gelir.
        var ham = await _db.Urunler.AsNoTracking()
            .Where(u => !u.Silindi && u.Aktif)
            .Select(u => new
            {
                u.Id, u.Ad, u.KisaAd, u.HizliTusEtiketi, u.KategoriId,
                KategoriRengi = u.Kategori != null ? u.Kategori.Renk : null,
                u.SatisFiyati, BirimKisaAd = u.Birim.KisaAd, Ondalikli = u.Birim.OndalikliMi,
                u.TeraziliMi, u.HizliTusSirasi, u.OzellikAktifMi,
                Barkodlar = u.Barkodlar.Where(b => !b.Silindi).Select(b => b.Barkod).ToList()
            })
            .ToListAsync(ct);

        // Ürün görselleri ayrı sorguda yüklenir.
        var resimler = resimlerle && ham.Count > 0
            ? await _db.UrunGorselleri.AsNoTracking()
                .ToDictionaryAsync(g => g.UrunId, g => g.Veri, ct)
            : new Dictionary<Guid, byte[]>();

        var tr = StringComparer.Create(System.Globalization.CultureInfo.GetCultureInfo("tr-TR"), true);
        // The label falls back from HizliTusEtiketi to KisaAd to Ad, skipping blank values: an
        // etiket of spaces with KisaAd "Çay" gives "Çay". Products with no stored image get null.
        var urunler = ham.OrderBy(u => u.Ad, tr)
            .Select(u => new KatalogUrunu(u.Id, u.Ad,
                string.IsNullOrWhiteSpace(u.HizliTusEtiketi) ? (string.IsNullOrWhiteSpace(u.KisaAd) ? u.Ad : u.KisaAd) : u.HizliTusEtiketi,
                u.KategoriId, u.KategoriRengi, u.SatisFiyati, u.BirimKisaAd, u.Ondalikli, u.TeraziliMi, u.HizliTusSirasi, u.Barkodlar,
                resimler.TryGetValue(u.Id, out var r) ? r : null, u.OzellikAktifMi))
            .ToList();

        return new SatisKatalogu(kategoriler, urunler);
    }
}
