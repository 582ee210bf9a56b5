/*
 * Builds product detail data: it returns the newest image per product as Base64 text, links a
 * product to a category whose name matches under Turkish case-insensitive rules, creating one if
 * none matches, and copies menu, allergen and cafe-mode fields from a DTO onto the entity. Each
 * group of DTO fields is applied only when its gating nullable value is set.
 */
using System.Globalization;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Sozlesmeler;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.BulutIstemci;

public sealed partial class SenkronMotoru
{
    private async Task<Dictionary<Guid, string>> GorselVerileriniYukleAsync(PosDbContext db, List<Guid> urunIdleri, DateTime alt, DateTime ust, CancellationToken ct)
    {
        // An empty id list returns an empty map without querying.
        if (urunIdleri.Count == 0) return new Dictionary<Guid, string>();
        // IgnoreQueryFilters lets deleted images through; DateTime.MinValue as the lower bound
        // disables the time window, otherwise only updates in (alt, ust] count.
        var gorseller = await db.UrunGorselleri.IgnoreQueryFilters().AsNoTracking()
            .Where(g => urunIdleri.Contains(g.UrunId) && (alt == DateTime.MinValue || g.GuncellemeZamani > alt && g.GuncellemeZamani <= ust))
            .Select(g => new { g.UrunId, g.Silindi, g.Veri, g.GuncellemeZamani })
            .ToListAsync(ct);
        return gorseller.GroupBy(g => g.UrunId).ToDictionary(gr => gr.Key, gr =>
        {
            // Live images sort before deleted ones, then newest first, e.g. deleted at 10:00 and
            // live at 09:00 yields the 09:00 image; an empty string appears only when every
            // returned row is deleted.
            var f = gr.OrderByDescending(x => !x.Silindi).ThenByDescending(x => x.GuncellemeZamani).First();
            return f.Silindi ? string.Empty : Convert.ToBase64String(f.Veri!);
        });
    }

    private static async Task KategoriBaglaAsync(PosDbContext db, Urun u, UrunDto g, CancellationToken ct)
    {
        if (string.IsNullOrWhiteSpace(g.KategoriAdi)) return;
        var tr = CultureInfo.GetCultureInfo("tr-TR");
        var ad = g.KategoriAdi.Trim();
        // Names are compared in memory with tr-TR rules, so a DTO name "İÇECEK" matches a stored
        // "içecek".
        Guid? mevcutId = (await db.Kategoriler.Select(k => new { k.Id, k.Ad }).ToListAsync(ct))
            .FirstOrDefault(k => string.Compare(k.Ad, ad, tr, CompareOptions.IgnoreCase) == 0)?.Id;
        if (mevcutId is not null) { u.KategoriId = mevcutId; return; }
        // Looks at categories added to this context but not yet saved, so the same name twice
        // before saving creates one category.
        Kategori? varsa = db.Kategoriler.Local.FirstOrDefault(k => string.Compare(k.Ad, ad, tr, CompareOptions.IgnoreCase) == 0);
        if (varsa is null)
        {
            // DTO category details are used only when their name matches the trimmed name.
            KategoriDto? d = g.Kategori is not null && string.Compare(g.Kategori.Ad, ad, tr, CompareOptions.IgnoreCase) == 0 ? g.Kategori : null;
            // With no categories the max is null, giving 0, so the new category gets order 1
            // unless the DTO supplies a positive one.
            int sira = await db.Kategoriler.Select(k => (int?)k.SiraNo).MaxAsync(ct) ?? 0;
            varsa = db.Kategoriler.Add(new Kategori { Ad = ad, Renk = d?.Renk, Ikon = d?.Ikon, SiraNo = d?.SiraNo is > 0 ? d.SiraNo : sira + 1, HizliSatistaGoster = d?.HizliSatistaGoster ?? true }).Entity;
        }
        u.Kategori = varsa;
    }

    private static async Task UrunMenuAlanlariUygulaAsync(PosDbContext db, Urun u, UrunDto g, CancellationToken ct)
    {
        if (g.QrMenudeGoster is { } qr)
        {
            u.QrMenudeGoster = qr;
            u.QrAciklama = string.IsNullOrWhiteSpace(g.QrAciklama) ? null : g.QrAciklama.Trim();
            u.AlerjenEtiketleri = string.IsNullOrWhiteSpace(g.AlerjenEtiketleri) ? null : g.AlerjenEtiketleri.Trim();
            u.TukendiMi = g.TukendiMi ?? false;
        }

        if (g.Alerjenler is { } a)
        {
            u.AlerjenBayraklari = MenuBilgileri.AlerjenTemizle(a);
            u.DiyetBayraklari = MenuBilgileri.DiyetTemizle(g.DiyetEtiketleri ?? 0);
            u.Icindekiler = MenuBilgileri.IcindekilerTemizle(g.Icindekiler);
            u.Kalori = MenuBilgileri.KaloriTemizle(g.Kalori);
        }

        if (g.KafeModundaGoster is { } km)
        {
            u.KafeModundaGoster = km;
            u.KafeKartRengi = string.IsNullOrWhiteSpace(g.KafeKartRengi) ? null : g.KafeKartRengi.Trim();
            u.KafeSiraNo = g.KafeSiraNo;
            // A blank name clears the cafe category, and a name with no match also leaves it null.
            if (string.IsNullOrWhiteSpace(g.KafeKategoriAdi)) u.KafeKategoriId = null;
            else
            {
                CultureInfo tr = CultureInfo.GetCultureInfo("tr-TR");
                var k = (await db.Kategoriler.Select(i => new { i.Id, i.Ad }).ToListAsync(ct)).FirstOrDefault(i => string.Compare(i.Ad, g.KafeKategoriAdi.Trim(), tr, CompareOptions.IgnoreCase) == 0);
                u.KafeKategoriId = k?.Id;
            }
        }
    }
}
