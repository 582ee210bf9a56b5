/*
 * Keeps a lasting link between each product as an external platform sends it in orders and a till
 * product, plus per-option links to that product's features. ListeleAsync parses the item JSON of
 * the last 30 days of platform orders and counts how many orders mention each (platform, product
 * key) pair. It adds stored mappings not seen in that window and, where no mapping exists,
 * suggests a till product by name. KaydetAsync checks permission, validates the product and its
 * options, then inserts or revives the mapping and writes an audit record in one save; SilAsync
 * removes a mapping the same way. Option maps are stored as JSON text and read back through
 * Harita.
 */
using System.Globalization;
using System.Text.Json;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Platform;
using VelnoZo.Servisler.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Platform;

/// <summary>
/// Platform ürün kataloğu ile kasa ürünü arasındaki kalıcı eşlemeyi yönetir.
/// Eşleme anahtarı, sipariş kalemindeki platform ürün kimliğidir
/// (<c>PlatformSiparisKalemi.EslemeAnahtari</c>); seçenek eşlemeleri
/// büyük harfe çevrilmiş seçenek anahtarından kasa ürün özelliğine tutulur.
/// </summary>
public sealed class PlatformUrunEslemeServisi
{
    /// <summary>
    /// Web defaults use camelCase names and case-insensitive property matching. These options both
    /// write and read the option maps and read the order items, so stored JSON must be parsed with
    /// the same settings.
    /// </summary>
    private static readonly JsonSerializerOptions Json =
        new(JsonSerializerDefaults.Web);
    /// <summary>
    /// Turkish culture is used for comparing, sorting and upper-casing, so dotted and dotless i
    /// fold the Turkish way; for example "i".ToUpper(Tr) yields "İ", not "I".
    /// </summary>
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    private readonly PosDbContext _db;
    private readonly TimeProvider _zaman;

    public PlatformUrunEslemeServisi(PosDbContext db, TimeProvider? zaman = null)
    {
        _db = db;
        // A supplied clock fixes what "now" means for the 30-day window; without one the system
        // clock is used.
        _zaman = zaman ?? TimeProvider.System;
    }

    /// <summary>
    /// Son 30 günde gelen siparişlerdeki platform ürünlerini ve kayıtlı eşlemeleri listeler.
    /// <paramref name="platform"/>: platform filtresi; null → tüm platformlar.
    /// Eşlemesi olmayan ürün için kasa ürünü, adı ya da kısa adı Türkçe büyük/küçük
    /// harf duyarsız aynı olan aktif üründen önerilir.
    /// </summary>
    public async Task<IReadOnlyList<PlatformUrunEslemeSatiri>> ListeleAsync(
        string? platform = null, CancellationToken ct = default)
    {
        // The cutoff is exactly 30 days before the current UTC time, and orders arriving at or
        // after it are included.
        var esik = _zaman.GetUtcNow().UtcDateTime.AddDays(-30);

        // Only the platform and raw item JSON are fetched; the JSON is parsed in memory below.
        var siparisler = await _db.PlatformSiparisleri
            .AsNoTracking()
            .Where(p => p.GelisZamani >= esik && (platform == null || p.Platform == platform))
            .Select(p => new { p.Platform, p.KalemlerJson })
            .ToListAsync(ct);

        var eslemeler = await _db.PlatformUrunEslemeleri
            .AsNoTracking()
            .Where(e => platform == null || e.Platform == platform)
            .ToListAsync(ct);

        // Only active products can be matched or suggested, so a mapping pointing at an inactive
        // product yields a row with no till product id.
        var urunler = await _db.Urunler
            .AsNoTracking()
            .Where(u => u.Aktif)
            .Select(u => new { u.Id, u.Ad, u.KisaAd })
            .ToListAsync(ct);

        // Per (platform, product key): the name from the first order seen, the number of orders
        // containing it, and every option seen, keyed by option key.
        var gorulen = new Dictionary<(string Platform, string Kod), (string Ad, int Siparis,
            Dictionary<string, (string Grup, string Ad)> Secenekler)>();
        foreach (var s in siparisler)
        {
            List<PlatformSiparisKalemi> kalemler;
            try
            {
                // A JSON null deserializes to null and is treated as an order with no items.
                kalemler = JsonSerializer.Deserialize<List<PlatformSiparisKalemi>>(s.KalemlerJson, Json) ?? [];
            }
            catch (JsonException)
            {
                // A malformed order is skipped whole, so none of its items are counted.
                continue; // bozuk kalem verisi — atla
            }
            // DistinctBy makes Siparis count orders rather than lines: an order with product A on
            // two lines plus another order with A once gives 2. Only the first duplicate line's
            // options are collected.
            foreach (var kalem in kalemler.DistinctBy(k => k.EslemeAnahtari))
            {
                var anahtar = (s.Platform, kalem.EslemeAnahtari);
                // The tuple is a copy, so the count must be written back below. The options
                // dictionary is shared by reference and fills in place.
                if (!gorulen.TryGetValue(anahtar, out var g))
                    g = (kalem.Ad, 0, new());
                foreach (var o in kalem.Secenekler)
                    g.Secenekler[PlatformSiparisServisi.SecenekAnahtari(o)] = (o.Grup, o.Ad);
                gorulen[anahtar] = (g.Ad, g.Siparis + 1, g.Secenekler);
            }
        }
        // Stored mappings with no recent orders still get a row with zero orders and the stored
        // platform name.
        foreach (var e in eslemeler.Where(e => !gorulen.ContainsKey((e.Platform, e.DisUrunKodu))))
            gorulen[(e.Platform, e.DisUrunKodu)] = (e.DisUrunAdi, 0, new());

        return gorulen
            .Select(x =>
            {
                var (p, kod) = x.Key;
                var esleme = eslemeler.FirstOrDefault(e => e.Platform == p && e.DisUrunKodu == kod);
                var secenekHaritasi = Harita(esleme);
                // With a mapping, the product is found by its id. Without one, the trimmed
                // platform name is compared to Ad or KisaAd, ignoring case, so "Köfte" matches
                // "KÖFTE". The first such product in the list is suggested.
                var urun = esleme is not null
                    ? urunler.FirstOrDefault(u => u.Id == esleme.UrunId)
                    : urunler.FirstOrDefault(u =>
                        string.Compare(u.Ad, x.Value.Ad.Trim(), Tr, CompareOptions.IgnoreCase) == 0
                        || string.Compare(u.KisaAd, x.Value.Ad.Trim(), Tr, CompareOptions.IgnoreCase) == 0);
                // Option rows carry the stored feature id when the map has their key. Rows sort by
                // Eslesti with false first, then by descending order count, then by name.
                return new PlatformUrunEslemeSatiri(p, kod, x.Value.Ad, urun?.Id, urun?.Ad, x.Value.Siparis,
                    x.Value.Secenekler
                        .Select(o => new PlatformSecenekEslemeSatiri(o.Key, o.Value.Grup, o.Value.Ad,
                            secenekHaritasi.TryGetValue(o.Key, out var id) ? id : (Guid?)null))
                        .OrderBy(o => o.Grup, StringComparer.Create(Tr, true))
                        .ThenBy(o => o.Ad, StringComparer.Create(Tr, true))
                        .ToList());
            })
            .OrderBy(s => s.Eslesti)
            .ThenByDescending(s => s.Siparis)
            .ThenBy(s => s.DisUrunAdi, StringComparer.Create(Tr, true))
            .ToList();
    }

    /// <summary>Kasa ürününün aktif özelliklerini grup ve sıra numarasına göre döndürür.</summary>
    public async Task<IReadOnlyList<EslemeOzelligi>> OzelliklerAsync(
        Guid urunId, CancellationToken ct = default) =>
        await _db.UrunOzellikleri
            .AsNoTracking()
            .Where(o => o.UrunId == urunId && o.Aktif)
            .OrderBy(o => o.GrupAdi).ThenBy(o => o.SiraNo)
            .Select(o => new EslemeOzelligi(o.Id, o.GrupAdi, o.Ad))
            .ToListAsync(ct);


    public async Task KaydetAsync(
        string platform, string disUrunKodu, string disUrunAdi,
        Guid urunId, IReadOnlyDictionary<string, Guid?>? secenekler,
        Guid personelId, CancellationToken ct = default)
    {
        // The platform is normalized to its catalogue code when the catalogue knows it; otherwise
        // the given string is used as-is.
        var platformKodu = VelnoZo.Ortak.Platform.PlatformKatalogu.Bul(platform)?.Kod ?? platform;
        // The permission check runs before any validation. The lambda supplies this service's
        // exception type, and Item1 is the staff record used for the audit entry.
        var personel = (await PersonelYetkileri.DogrulaAsync(_db, personelId, null,
            Yetki.UrunYonetimi, "Ürün eşlemesi için Ürün Yönetimi yetkisi gerekir.",
            (y, m) => new PlatformIslemException(m, y), ct)).Item1;

        // Blank or over-120-character keys are rejected, whereas the display name is truncated to
        // 200 characters below.
        if (string.IsNullOrWhiteSpace(disUrunKodu) || disUrunKodu.Length > 120)
            throw new PlatformIslemException("Platform ürün kodu geçersiz.", false);

        var urun = await _db.Urunler.AsNoTracking()
            .FirstOrDefaultAsync(u => u.Id == urunId && u.Aktif, ct)
            ?? throw new PlatformIslemException("Kasa ürünü bulunamadı ya da pasif.", false);

        var harita = new Dictionary<string, Guid>();
        if (secenekler is not null)
        {
            // Null values mean "option left unmapped" and are skipped. All chosen feature ids are
            // checked in one query limited to this product, so an id belonging to another product
            // throws.
            var ozellikId = secenekler.Values.OfType<Guid>().Distinct().ToList();
            var seciliOzellikId = await _db.UrunOzellikleri.AsNoTracking()
                .Where(o => ozellikId.Contains(o.Id) && o.UrunId == urunId).Select(o => o.Id).ToListAsync(ct);
            foreach (var (ic, sec) in secenekler)
            {
                if (sec is not { } o) continue;
                if (!seciliOzellikId.Contains(o))
                    throw new PlatformIslemException("Seçenek, seçilen kasa ürününün özelliği değil.", false);
                // Keys are upper-cased with Turkish rules; two keys differing only in case
                // collapse into one, and the last one wins.
                harita[ic.ToUpper(Tr)] = o;
            }
        }

        // Query filters are bypassed so a soft-deleted row for the same platform and code is
        // reused instead of inserting a second one.
        var esleme = await _db.PlatformUrunEslemeleri
            .IgnoreQueryFilters()
            .FirstOrDefaultAsync(x => x.Platform == platformKodu && x.DisUrunKodu == disUrunKodu, ct);
        // The old product id is recorded only for a live row; a revived row is audited with no
        // previous value.
        var eskiId = esleme is { Silindi: false } ? esleme.UrunId : (Guid?)null;
        if (esleme is not null) esleme.Silindi = false;
        esleme ??= _db.PlatformUrunEslemeleri.Add(new PlatformUrunEslemesi
        {
            Platform = platformKodu, DisUrunKodu = disUrunKodu
        }).Entity;
        esleme.DisUrunAdi = disUrunAdi.Length > 200 ? disUrunAdi[..200] : disUrunAdi;
        esleme.UrunId = urunId;
        // The whole option map is replaced; a null secenekler stores an empty map.
        esleme.SecenekEslemeleriJson = JsonSerializer.Serialize(harita, Json);

        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.PlatformUrunEslemesi,
            PersonelId = personel.Id,
            VarlikTuru = nameof(PlatformUrunEslemesi),
            VarlikId = esleme.Id,
            EskiDeger = eskiId?.ToString(),
            YeniDeger = urunId.ToString(),
            Aciklama = $"{VelnoZo.Ortak.Platform.PlatformKatalogu.Ad(platformKodu)}: '{esleme.DisUrunAdi}' → '{urun.Ad}' ({harita.Count} seçenek)",
        });
        // The mapping and its audit record are saved together.
        await _db.SaveChangesAsync(ct);
    }

    /// <summary>
    /// Platform ürün eşlemesini denetim kaydıyla siler.
    /// </summary>
    public async Task SilAsync(
        string platform, string disUrunKodu, Guid personelId, CancellationToken ct = default)
    {
        var personel = (await PersonelYetkileri.DogrulaAsync(_db, personelId, null,
            Yetki.UrunYonetimi, "Ürün eşlemesi için Ürün Yönetimi yetkisi gerekir.",
            (y, m) => new PlatformIslemException(m, y), ct)).Item1;

        // The platform string is matched as given. A missing mapping returns quietly without an
        // audit record.
        var esleme = await _db.PlatformUrunEslemeleri
            .FirstOrDefaultAsync(x => x.Platform == platform && x.DisUrunKodu == disUrunKodu, ct);
        if (esleme is null)
            return;

        // The removal and its audit entry are committed by the single save below.
        _db.PlatformUrunEslemeleri.Remove(esleme);
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.PlatformUrunEslemesi,
            PersonelId = personel.Id,
            VarlikTuru = nameof(PlatformUrunEslemesi),
            VarlikId = esleme.Id,
            EskiDeger = esleme.UrunId.ToString(),
            Aciklama = $"{VelnoZo.Ortak.Platform.PlatformKatalogu.Ad(platform)}: '{esleme.DisUrunAdi}' eşlemesi kaldırıldı",
        });
        await _db.SaveChangesAsync(ct);
    }

    // Eşlemenin seçenek haritası; eşleme yoksa, boşsa ya da okunamıyorsa boş sözlük.
    private static Dictionary<string, Guid> Harita(PlatformUrunEslemesi? e)
    {
        if (e is null || string.IsNullOrWhiteSpace(e.SecenekEslemeleriJson))
            return new Dictionary<string, Guid>();
        try
        {
            // Deserialize returns null for the JSON literal null, which is also turned into an
            // empty map.
            return JsonSerializer.Deserialize<Dictionary<string, Guid>>(e.SecenekEslemeleriJson, Json)
                ?? new Dictionary<string, Guid>();
        }
        catch (JsonException)
        {
            return new Dictionary<string, Guid>();
        }
    }
}
