using System.Globalization;
using System.Text.RegularExpressions;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>Kasa ekranındaki kafe menüsünü besler. Hangi ürünün
/// menüye alınacağı (<see cref="Urun.KafeModundaGoster"/>), hangi menü altında duracağı
/// (<see cref="Urun.KafeKategoriId"/>, boşken ürün kendi kategorisinin menüsüne düşer), rengi ve
/// sırası oradan okunur. Menü değişiklikleri her zaman denetimlidir.</summary>
public sealed class KafeServisi
{
    /// <summary>
    /// Anchored, so only a '#' followed by exactly six hex digits passes: "#1D70D8" matches, while
    /// "1D70D8" or "#1D70D8FF" do not.
    /// </summary>
    private static readonly Regex RenkDeseni = new("^#[0-9A-Fa-f]{6}$", RegexOptions.Compiled);
    /// <summary>
    /// Case-insensitive Turkish-culture comparer used for every alphabetical ordering of product
    /// labels, so letters such as Ç, İ and Ş sort by Turkish rules.
    /// </summary>
    private static readonly StringComparer Tr = StringComparer.Create(CultureInfo.GetCultureInfo("tr-TR"), ignoreCase: true);

    private readonly PosDbContext _db;
    private readonly TimeProvider _zaman;

    /// <summary>
    /// If no clock is passed, the system clock is used. The clock only affects the 30-day sales
    /// window in MenuGetirAsync.
    /// </summary>
    public KafeServisi(PosDbContext db, TimeProvider? zaman = null)
    {
        _db = db ?? throw new ArgumentNullException(nameof(db));
        _zaman = zaman ?? TimeProvider.System;
    }

    /// <summary>Bilinen bir kategori menüsüne düşmeyen ürünlerin toplandığı sanal menünün adı.</summary>
    public const string DigerMenuAdi = "Diğer";

    /// <summary>Kafe menüsünü, her menüdeki ürünleri istenen sırayla döndürür:
    /// <list type="bullet">
    ///   <item><see cref="KafeSiralama.OzelSira"/>: önce sıra numarası verilmiş olanlar numara sırasıyla,
    ///   ardından sırasız olanlar alfabetik.</item>
    ///   <item><see cref="KafeSiralama.Alfabetik"/>: A-Z.</item>
    ///   <item><see cref="KafeSiralama.EnCokSatan"/>: son 30 günde kesilmiş satışlardaki miktara göre
    ///   çoktan aza; eşitlikte alfabetik.</item>
    /// </list>
    /// <paramref name="resimlerle"/> <c>false</c> olunca görsel baytları hiç okunmaz ve yanıtta
    /// <see cref="KafeUrunu.Resim"/> boş gider.</summary>
    public async Task<IReadOnlyList<KafeMenusu>> MenuGetirAsync(KafeSiralama siralama = KafeSiralama.Alfabetik, bool resimlerle = true, CancellationToken ct = default)
    {
        // Loads every category, including hidden ones, in KafeSiraNo, SiraNo, Ad order. That order
        // becomes the menu order. Hidden categories are still needed later so their ids count as
        // known when the Diğer menu is filled.
        var kategoriler = await _db.Kategoriler.AsNoTracking()
            .OrderBy(k => k.KafeSiraNo).ThenBy(k => k.SiraNo).ThenBy(k => k.Ad)
            .Select(k => new { k.Id, k.Ad, k.Renk, k.Ikon, k.KafeModundaGoster })
            .ToListAsync(ct);

        // Only active products marked for cafe mode are loaded. Menu is the effective menu id,
        // KafeKategoriId ?? KategoriId. OzellikVar is true only when the product's option switch
        // is on and at least one option is neither deleted nor inactive.
        var urunler = await _db.Urunler.AsNoTracking()
            .Where(u => u.Aktif && u.KafeModundaGoster)
            .Select(u => new { u.Id, Menu = u.KafeKategoriId ?? u.KategoriId, u.HizliTusEtiketi, u.KisaAd, u.Ad, u.SatisFiyati, BirimKisaAd = u.Birim!.KisaAd, u.TeraziliMi, u.KafeKartRengi, u.KafeSiraNo, OzellikVar = u.OzellikAktifMi && u.Ozellikler.Any(o => !o.Silindi && o.Aktif) })
            .ToListAsync(ct);

        // With no products, the sales and image queries are skipped entirely.
        if (urunler.Count == 0) return Array.Empty<KafeMenusu>();

        // En çok satan sıralaması: son 30 günde kesilmiş satışlardaki toplam miktar.
        var satis = new Dictionary<Guid, long>();
        // Sales totals are read only for EnCokSatan. For other orderings the dictionary stays
        // empty and Sirala never looks at it.
        if (siralama == KafeSiralama.EnCokSatan)
        {
            // The window starts exactly 30 days before the current UTC time.
            var kurallar = _zaman.GetUtcNow().UtcDateTime;
            var bas = kurallar.AddDays(-30);
            var idler = urunler.Select(u => u.Id).ToList();
            // Counts only completed sales of type Satis, summing quantity per product. Products
            // with no qualifying lines are absent and rank as 0 through GetValueOrDefault.
            var csv = await _db.SatisSatirlari.AsNoTracking()
                .Where(s => idler.Contains(s.UrunId) && s.Satis.Durum == SatisDurumu.Tamamlandi && s.Satis.Tur == SatisTuru.Satis && s.Satis.Tarih >= bas)
                .GroupBy(s => s.UrunId)
                .Select(g => new { g.Key, Miktar = g.Sum(s => s.Miktar) })
                .ToListAsync(ct);
            satis = csv.ToDictionary(x => x.Key, x => x.Miktar);
        }

        var resimler = new Dictionary<Guid, byte[]>();
        if (resimlerle)
        {
            var idler = urunler.Select(u => u.Id).ToList();
            // The image dictionary is keyed by product id. Products without an image get null in
            // KafeUrunu.Resim.
            resimler = await _db.UrunGorselleri.AsNoTracking()
                .Where(g => idler.Contains(g.UrunId))
                .ToDictionaryAsync(g => g.UrunId, g => g.Veri, ct);
        }

        var menuler = new List<KafeMenusu>();

        // For OzelSira, OrderBy(sira is null) puts numbered items first, because false sorts
        // before true. For example, items with sira 2, null "Çay", 1 and null "Ayran" come out as
        // 1, 2, Ayran, Çay.
        IEnumerable<T> Sirala<T>(IEnumerable<T> liste, Func<T, Guid> id, Func<T, string> ad, Func<T, int?> sira) => siralama switch
        {
            KafeSiralama.OzelSira => liste.OrderBy(x => sira(x) is null).ThenBy(x => sira(x)).ThenBy(ad, Tr),
            KafeSiralama.EnCokSatan => liste.OrderByDescending(x => satis.GetValueOrDefault(id(x))).ThenBy(ad, Tr),
            _ => liste.OrderBy(ad, Tr),
        };

        // Only categories shown in cafe mode become menus. A product whose effective menu is a
        // hidden category appears in no menu, and it does not go to Diğer either, because that id
        // is in kategoriIdleri.
        foreach (var k in kategoriler.Where(k => k.KafeModundaGoster).ToList())
        {
            var bu = urunler.Where(u => u.Menu == k.Id).ToList();
            // Categories with no cafe products are left out, so no empty menu is returned.
            if (bu.Count == 0) continue;
            // The card colour falls back to the category colour when the product has no colour of
            // its own.
            menuler.Add(new KafeMenusu(k.Id, k.Ad, k.Renk, k.Ikon,
                Sirala(bu, u => u.Id, u => FavoriServisi.Etiket(u.HizliTusEtiketi, u.KisaAd, u.Ad), u => u.KafeSiraNo)
                    .Select(u => new KafeUrunu(u.Id, FavoriServisi.Etiket(u.HizliTusEtiketi, u.KisaAd, u.Ad), u.SatisFiyati, u.BirimKisaAd, u.TeraziliMi, resimler.GetValueOrDefault(u.Id), u.KafeKartRengi ?? k.Renk, u.OzellikVar))
                    .ToList()));
        }

        var kategoriIdleri = kategoriler.Select(k => k.Id).ToHashSet();
        // Diğer collects products with no category at all, and products whose effective id matches
        // no existing category row.
        var digerler = urunler.Where(u => u.Menu is null || !kategoriIdleri.Contains(u.Menu.Value)).ToList();
        // The Diğer menu has no id and no colour, so its cards use only the product's own colour.
        if (digerler.Count > 0)
            menuler.Add(new KafeMenusu(null, DigerMenuAdi, null, "☰",
                Sirala(digerler, u => u.Id, u => FavoriServisi.Etiket(u.HizliTusEtiketi, u.KisaAd, u.Ad), u => u.KafeSiraNo)
                    .Select(u => new KafeUrunu(u.Id, FavoriServisi.Etiket(u.HizliTusEtiketi, u.KisaAd, u.Ad), u.SatisFiyati, u.BirimKisaAd, u.TeraziliMi, resimler.GetValueOrDefault(u.Id), u.KafeKartRengi, u.OzellikVar))
                    .ToList()));

        // The result holds visible categories in category order, and Diğer comes last when
        // present.
        return menuler;
    }

    /// <summary>
    /// Reads the five cafe settings without tracking. If the product does not exist, it throws
    /// UrunBulunamadi.
    /// </summary>
    public async Task<KafeUrunAyari> UrunAyariGetirAsync(Guid urunId, CancellationToken ct = default)
        => await _db.Urunler.AsNoTracking().Where(u => u.Id == urunId)
            .Select(u => new KafeUrunAyari(u.Id, u.KafeModundaGoster, u.KafeKategoriId, u.KafeKartRengi, u.KafeSiraNo))
            .FirstOrDefaultAsync(ct) ?? throw Hata(KatalogHataKodu.UrunBulunamadi, "Ürün bulunamadı.");

    public Task<KafeUrunAyari> UrunAyariKaydetAsync(KafeUrunAyariIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);
        // Colour and order number are checked before any database work. A null KafeSiraNo passes,
        // because the range pattern does not match null.
        var renk = Renk(istek.KafeKartRengi);
        if (istek.KafeSiraNo is < 0 or > 9999) throw Hata(KatalogHataKodu.GecersizIstek, "Kafe sıra no 0 ile 9999 arasında olmalıdır.");
        // All database calls inside the body use the token c passed in by
        // AtomikIslem.CalistirAsync.
        return AtomikIslem.CalistirAsync<KafeUrunAyari>(_db, _ => Task.FromResult<KafeUrunAyari>(null!), async c =>
        {
            // Authorization is checked before the product lookup, so an unauthorized caller gets
            // the permission error even for an unknown product.
            var (personel, onaylayanId) = await YetkiAsync(istek.PersonelId, istek.OnaylayanPersonelId, c);
            var urun = await _db.Urunler.FirstOrDefaultAsync(x => x.Id == istek.UrunId, c) ?? throw Hata(KatalogHataKodu.UrunBulunamadi, "Ürün bulunamadı.");
            // This only checks that the category exists. If it exists but is hidden in cafe mode,
            // the product will not appear in any menu.
            if (istek.KafeKategoriId is { } kid && !await _db.Kategoriler.AnyAsync(k => k.Id == kid, c))
                throw Hata(KatalogHataKodu.KategoriBulunamadi, "Kafe kategorisi bulunamadı.");
            // The old values are captured before the assignments below, so the audit row holds
            // both the before and after states.
            var eski = $"Goster={urun.KafeModundaGoster}; Menu={urun.KafeKategoriId}; Renk={urun.KafeKartRengi}; Sira={urun.KafeSiraNo}";
            urun.KafeModundaGoster = istek.KafeModundaGoster;
            urun.KafeKategoriId = istek.KafeKategoriId;
            urun.KafeKartRengi = renk;
            urun.KafeSiraNo = istek.KafeSiraNo;
            // Denetim only adds the audit row to the context. The SaveChangesAsync call below
            // writes it together with the product change.
            Denetim(personel.Id, onaylayanId, urun.Id, eski, $"Goster={urun.KafeModundaGoster}; Menu={urun.KafeKategoriId}; Renk={urun.KafeKartRengi}; Sira={urun.KafeSiraNo}", "Kafe modu ayarı: " + urun.Ad);
            await _db.SaveChangesAsync(c);
            return new KafeUrunAyari(urun.Id, urun.KafeModundaGoster, urun.KafeKategoriId, urun.KafeKartRengi, urun.KafeSiraNo);
        }, ct);
    }

    public async Task<int> TopluAktarAsync(IReadOnlyCollection<Guid> urunIdleri, bool goster, Guid personelId, Guid? onaylayanPersonelId = null, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(urunIdleri);
        // Ids are de-duplicated first so the count check below is correct. [A, A, B] becomes two
        // ids, and finding two products passes.
        var idler = urunIdleri.Distinct().ToList();
        if (idler.Count == 0) throw Hata(KatalogHataKodu.GecersizIstek, "Önce listeden ürün seçin.");
        return (int)await AtomikIslem.CalistirAsync<object>(_db, _ => Task.FromResult<object>(null!), async c =>
        {
            var (personel, onaylayanId) = await YetkiAsync(personelId, onaylayanPersonelId, c);
            var urunler = await _db.Urunler.Where(u => idler.Contains(u.Id)).ToListAsync(c);
            // If any selected id is missing, the whole call fails and nothing is changed.
            if (urunler.Count != idler.Count) throw Hata(KatalogHataKodu.UrunBulunamadi, "Seçilen ürünlerden biri bulunamadı.");
            // Only products whose flag actually changes are updated and audited. Selecting 5
            // products of which 2 are already shown returns 3.
            var degisen = urunler.Where(u => u.KafeModundaGoster != goster).ToList();
            foreach (var urun in degisen)
            {
                urun.KafeModundaGoster = goster;
                // The old value is simply !goster, because only changed products reach this loop.
                Denetim(personel.Id, onaylayanId, urun.Id, (!goster).ToString(), goster.ToString(),
                    (goster ? "Kafe moduna aktarıldı: " : "Kafe modundan çıkarıldı: ") + urun.Ad);
            }
            await _db.SaveChangesAsync(c);
            return degisen.Count;
        }, ct);
    }

    /// <summary>Kategorileri kafe menü sırasıyla, her birinde kafede gösterilen aktif ürün sayısıyla
    /// döndürür. Ürünler menü ile aynı <c>KafeKategoriId ?? KategoriId</c> üzerinden sayılır.</summary>
    public async Task<IReadOnlyList<KafeKategoriOzeti>> KategorileriListeleAsync(CancellationToken ct = default)
    {
        // Uses the same ordering as MenuGetirAsync, so the list matches the menu order.
        var kategoriler = await _db.Kategoriler.AsNoTracking()
            .OrderBy(k => k.KafeSiraNo).ThenBy(k => k.SiraNo).ThenBy(k => k.Ad)
            .Select(k => new { k.Id, k.Ad, k.Renk, k.Ikon, k.KafeModundaGoster, k.KafeSiraNo })
            .ToListAsync(ct);
        // Counts are grouped by the same effective menu id as the menu. Products with neither id
        // set are excluded, and counts are kept even for hidden categories.
        var sayilar = await _db.Urunler.AsNoTracking()
            .Where(u => u.Aktif && u.KafeModundaGoster && (u.KafeKategoriId ?? u.KategoriId) != null)
            .GroupBy(u => (u.KafeKategoriId ?? u.KategoriId)!.Value)
            .Select(g => new { g.Key, Sayi = g.Count() })
            .ToDictionaryAsync(x => x.Key, x => x.Sayi, ct);
        // A category with no matching products gets a count of 0.
        return kategoriler.Select(k => new KafeKategoriOzeti(k.Id, k.Ad, k.Renk, k.Ikon, k.KafeModundaGoster, k.KafeSiraNo, sayilar.GetValueOrDefault(k.Id))).ToList();
    }

    public Task<IReadOnlyList<KafeKategoriOzeti>> KategoriKaydetAsync(Guid kategoriId, bool kafedeGoster, string? renk, string? ikon, Guid personelId, Guid? onaylayanPersonelId = null, CancellationToken ct = default)
    {
        // An empty colour clears the category colour. That colour is also the card fallback in
        // MenuGetirAsync.
        var temizRenk = Renk(renk);
        var temizIkon = string.IsNullOrWhiteSpace(ikon) ? null : ikon.Trim();
        // The limit counts UTF-16 characters, so a single emoji may use two of the eight.
        if (temizIkon is { Length: > 8 }) throw Hata(KatalogHataKodu.GecersizIstek, "Simge en fazla 8 karakter olabilir.");
        return AtomikIslem.CalistirAsync<IReadOnlyList<KafeKategoriOzeti>>(_db, _ => Task.FromResult<IReadOnlyList<KafeKategoriOzeti>>(null!), async c =>
        {
            var (personel, onaylayanId) = await YetkiAsync(personelId, onaylayanPersonelId, c);
            var kategori = await _db.Kategoriler.FirstOrDefaultAsync(x => x.Id == kategoriId, c) ?? throw Hata(KatalogHataKodu.KategoriBulunamadi, "Kategori bulunamadı.");
            var eski = $"Kafe={kategori.KafeModundaGoster}; Renk={kategori.Renk}; Ikon={kategori.Ikon}";
            kategori.KafeModundaGoster = kafedeGoster;
            kategori.Renk = temizRenk;
            kategori.Ikon = temizIkon;
            Denetim(personel.Id, onaylayanId, kategori.Id, eski, $"Kafe={kategori.KafeModundaGoster}; Renk={kategori.Renk}; Ikon={kategori.Ikon}", "Kafe menüsü düzenlendi: " + kategori.Ad, "Kategori");
            await _db.SaveChangesAsync(c);
            // Returns the refreshed list, read after the save, so the caller sees the new values.
            return await KategorileriListeleAsync(c);
        }, ct);
    }

    /// <summary>Kategoriyi listede bir komşusuyla yer değiştirir ve tüm kategorilerin kafe sırasını
    /// yeniden numaralar. Negatif yön yukarı, pozitif yön aşağı taşır.</summary>
    public Task<IReadOnlyList<KafeKategoriOzeti>> KategoriTasiAsync(Guid kategoriId, int yon, Guid personelId, Guid? onaylayanPersonelId = null, CancellationToken ct = default)
        => AtomikIslem.CalistirAsync<IReadOnlyList<KafeKategoriOzeti>>(_db, _ => Task.FromResult<IReadOnlyList<KafeKategoriOzeti>>(null!), async c =>
        {
            var (personel, onaylayanId) = await YetkiAsync(personelId, onaylayanPersonelId, c);
            // Tracked entities are loaded in the same order as the listing, so the index here
            // matches what the user sees.
            var liste = await _db.Kategoriler.OrderBy(k => k.KafeSiraNo).ThenBy(k => k.SiraNo).ThenBy(k => k.Ad).ToListAsync(c);
            var indeks = liste.FindIndex(k => k.Id == kategoriId);
            if (indeks < 0) throw Hata(KatalogHataKodu.KategoriBulunamadi, "Kategori bulunamadı.");
            // Math.Sign limits each call to one step. With yon = -5 at index 3, the target is 2.
            var hedef = indeks + Math.Sign(yon);
            // A zero direction, or a move past either end, changes nothing and writes no audit
            // row, but still returns the list.
            if (yon != 0 && hedef >= 0 && hedef < liste.Count)
            {
                (liste[indeks], liste[hedef]) = (liste[hedef], liste[indeks]);
                // Every category is renumbered 1..n. Ties or gaps, such as all categories at 0,
                // become a strict sequence, so later moves behave predictably.
                for (var i = 0; i < liste.Count; i++) liste[i].KafeSiraNo = i + 1;
                Denetim(personel.Id, onaylayanId, kategoriId, $"Sıra {indeks + 1}", $"Sıra {hedef + 1}", "Kafe menü sırası değişti", "Kategori");
                await _db.SaveChangesAsync(c);
            }
            return await KategorileriListeleAsync(c);
        }, ct);

    /// <summary>
    /// Blank input means no colour. Otherwise the value is trimmed and upper-cased before matching:
    /// " #1d70d8 " is stored as "#1D70D8".
    /// </summary>
    private static string? Renk(string? renk)
    {
        if (string.IsNullOrWhiteSpace(renk)) return null;
        var temiz = renk.Trim().ToUpperInvariant();
        if (!RenkDeseni.IsMatch(temiz)) throw Hata(KatalogHataKodu.GecersizIstek, "Renk #RRGGBB biçiminde olmalıdır (ör. #1D70D8).");
        return temiz;
    }

    /// <summary>
    /// Requires the UrunYonetimi permission. The callback maps true to YoneticiOnayiGerekli and
    /// false to YetkiYok. The approver id returned is the one to record in the audit.
    /// </summary>
    private Task<(Personel, Guid?)> YetkiAsync(Guid personelId, Guid? onaylayanId, CancellationToken ct)
        => PersonelYetkileri.DogrulaAsync(_db, personelId, onaylayanId, Yetki.UrunYonetimi, "Kafe menüsünü düzenleme yetkiniz yok. Yönetici onayı gerekli.",
            (yetki, mesaj) => Hata(yetki ? KatalogHataKodu.YoneticiOnayiGerekli : KatalogHataKodu.YetkiYok, mesaj), ct);

    /// <summary>
    /// Always records UrunGuncelleme, including for category changes, which pass "Kategori" as the
    /// type. It only adds to the context, so the caller must save.
    /// </summary>
    private void Denetim(Guid personelId, Guid? onaylayanId, Guid varlikId, string? eski, string? yeni, string aciklama, string tur = "Urun")
        => _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.UrunGuncelleme,
            PersonelId = personelId,
            OnaylayanPersonelId = onaylayanId,
            VarlikTuru = tur,
            VarlikId = varlikId,
            EskiDeger = eski,
            YeniDeger = yeni,
            Aciklama = aciklama,
        });

    /// <summary>
    /// Only creates the exception. Callers decide where to throw it.
    /// </summary>
    private static KatalogIslemException Hata(KatalogHataKodu kod, string mesaj) => new(kod, mesaj);
}
