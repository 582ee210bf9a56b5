/*
 * Reads and writes the store-wide favourite screen, which is made of ordered tabs holding ordered
 * product tiles. Reads project tabs and tiles separately and join them in memory; image bytes are
 * loaded in extra queries only when needed. The staff save validates strictly and rejects bad
 * input, while the sync apply trims or skips bad input instead. Both write paths reconcile the
 * incoming layout against existing rows by tab and product, delete whatever is left over, then
 * rewrite every product's quick-key order from the tiles. The first save happens before new tiles
 * are staged, and the second save commits them together with the audit record.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Servisler.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Favori ekranının geliştirilmiş düzeni. Sekmeler ve döşemeler tüm mağazanın
/// ortak düzenidir; yazma yolu Hızlı Tuşlar sırasını da döşemelerin sırasına
/// göre yeniden yazar.
/// </summary>
public sealed class FavoriEkraniServisi
{
    /// <summary>
    /// Shared limits: the save path rejects input that exceeds them, while the sync apply truncates
    /// or skips the excess.
    /// </summary>
    public const int AzamiSekme = 60;
    public const int AzamiDoseme = 500;
    public const int AzamiSekmeAdi = 40;
    public const int AzamiEtiket = 30;
    /// <summary>
    /// 524,288 bytes, which error messages show as 512 KB.
    /// </summary>
    private const int MaxResimBayt = 512 * 1024;

    /// <summary>#RRGGBB — CSS rengine doğrudan gömülür, sıkı doğrula.</summary>
    private static readonly Regex RenkDeseni = new("^#[0-9A-Fa-f]{6}$", RegexOptions.Compiled);
    /// <summary>
    /// Turkish-culture comparer that ignores case, so "Tatlı" and "TATLI" count as the same tab
    /// name; it also orders the product list.
    /// </summary>
    private static readonly StringComparer Tr = StringComparer.Create(CultureInfo.GetCultureInfo("tr-TR"), true);

    /// <summary>
    /// Every instance method reads and writes through this context; the static methods take their
    /// own context instead.
    /// </summary>
    private readonly PosDbContext _db;
    public FavoriEkraniServisi(PosDbContext db) => _db = db ?? throw new ArgumentNullException(nameof(db));

    // ------------------------------------------------------------------ okuma

    /// <summary>Favori penceresinin geliştirilmiş ekranı.</summary>
    /// <param name="resimlerle"><c>false</c>: küçük resimler taşınmaz (el terminali anlık görüntüsü).</param>
    public async Task<IReadOnlyList<FavoriEkraniSekmesi>> EkranGetirAsync(bool resimlerle = true, CancellationToken ct = default)
    {
        // Runs before any read, so the tab and tile tables are read only after that step has been
        // applied.
        await FavoriEkraniGocu.UygulaAsync(_db, ct);

        var sekmeler = await _db.FavoriSekmeleri
            .AsNoTracking()
            .OrderBy(s => s.SiraNo).ThenBy(s => s.Ad)
            .Select(s => new { s.Id, s.Ad, s.Renk, s.SiraNo })
            .ToListAsync(ct);
        // Without tabs there is nowhere to place tiles, so the tile query is skipped entirely.
        if (sekmeler.Count == 0) return [];

        // Tiles of inactive products are left out here, so positions are renumbered later from
        // list order and not taken from SiraNo.
        var dosemeler = await _db.FavoriDosemeleri.AsNoTracking()
            .Where(d => d.Urun!.Aktif)
            .OrderBy(d => d.SiraNo)
            .Select(d => new
            {
                d.Id, d.SekmeId, d.SiraNo, d.Etiket, d.UrunId, OzelResimVar = d.Resim != null,
                HizliTusEtiketi = d.Urun!.HizliTusEtiketi, KisaAd = d.Urun.KisaAd, Ad = d.Urun.Ad,
                d.Urun.SatisFiyati,
                BirimKisaAd = d.Urun.Birim!.KisaAd,
                OndalikliMi = d.Urun.Birim.OndalikliMi,
                d.Urun.TeraziliMi,
                KategoriRengi = d.Urun.Kategori != null ? d.Urun.Kategori.Renk : null,
            })
            .ToListAsync(ct);

        // Özel resmi olan döşeme kendi resmini, olmayan ürünün görselini taşır.
        var ozelResimler = new Dictionary<Guid, byte[]>();
        var urunResimleri = new Dictionary<Guid, byte[]>();
        // The terminal snapshot passes false and skips both image queries, so every tile's image
        // is null.
        if (resimlerle && dosemeler.Count > 0)
        {
            var ozelIdler = dosemeler.Where(d => d.OzelResimVar).Select(d => d.Id).ToList();
            if (ozelIdler.Count > 0)
            {
                ozelResimler = await _db.FavoriDosemeleri.AsNoTracking()
                    .Where(d => ozelIdler.Contains(d.Id))
                    .ToDictionaryAsync(d => d.Id, d => d.Resim!, ct);
            }

            // A tile with its own image never needs the product image, so only products of tiles
            // without one are looked up; Distinct avoids repeating a product shared by several
            // tabs.
            var urunIdleri = dosemeler.Where(d => !d.OzelResimVar).Select(d => d.UrunId).Distinct().ToList();
            if (urunIdleri.Count > 0)
            {
                urunResimleri = await _db.UrunGorselleri.AsNoTracking()
                    .Where(g => urunIdleri.Contains(g.UrunId))
                    .ToDictionaryAsync(g => g.UrunId, g => g.Veri, ct);
            }
        }

        // Every tab is returned, including tabs left with no tiles. Inside a tab, positions are
        // i+1 over the tiles that survived the active filter: with SiraNo 1, 2, 3 and the second
        // product inactive, the tiles come out as 1 and 2.
        return sekmeler.Select(s => new FavoriEkraniSekmesi(
            s.Id, s.Ad, s.Renk, s.SiraNo,
            dosemeler.Where(d => d.SekmeId == s.Id)
                .Select((d, i) => new FavoriUrun(d.UrunId, i + 1,
                    FavoriServisi.Etiket(d.Etiket ?? d.HizliTusEtiketi, d.KisaAd, d.Ad),
                    d.Etiket,
                    d.Ad,
                    d.SatisFiyati,
                    d.BirimKisaAd,
                    d.OndalikliMi,
                    d.TeraziliMi,
                    ozelResimler.TryGetValue(d.Id, out var o) ? o
                        : urunResimleri.TryGetValue(d.UrunId, out var u) ? u : null,
                    d.KategoriRengi))
                .ToList()))
            .ToList();
    }

    /// <summary>Düzenle penceresi: sekmeler, döşemeler, döşeme ve ürün resimleri.</summary>
    public async Task<IReadOnlyList<FavoriDuzenSekmesi>> DuzenGetirAsync(CancellationToken ct = default)
    {
        // The editor also runs the same step first, so it and the live screen see the same tables.
        await FavoriEkraniGocu.UygulaAsync(_db, ct);

        var sekmeler = await _db.FavoriSekmeleri
            .AsNoTracking()
            .OrderBy(s => s.SiraNo).ThenBy(s => s.Ad)
            .Select(s => new { s.Id, s.Ad, s.Renk })
            .ToListAsync(ct);

        // Unlike the live screen, inactive products are kept here and their Aktif flag is passed
        // on, and each tile's own image is loaded inline.
        var dosemeler = await _db.FavoriDosemeleri.AsNoTracking()
            .OrderBy(d => d.SiraNo)
            .Select(d => new
            {
                d.Id, d.SekmeId, d.UrunId, Ad = d.Urun!.Ad, KategoriAdi = d.Urun.Kategori != null ? d.Urun.Kategori.Ad : null,
                d.Urun.SatisFiyati, d.Etiket,
                HizliTusEtiketi = d.Urun.HizliTusEtiketi, KisaAd = d.Urun.KisaAd, d.Urun.Aktif,
                Resim = d.Resim,
                KategoriRengi = d.Urun.Kategori != null ? d.Urun.Kategori.Renk : null,
            })
            .ToListAsync(ct);
        // Product images are loaded for every tile, including tiles with their own image, so the
        // editor can show both.
        var urunIdleri = dosemeler.Select(d => d.UrunId).Distinct().ToList();
        var urunResimleri = urunIdleri.Count == 0 ? new Dictionary<Guid, byte[]>() : await _db.UrunGorselleri.AsNoTracking()
            .Where(g => urunIdleri.Contains(g.UrunId))
            .ToDictionaryAsync(g => g.UrunId, g => g.Veri, ct);

        return sekmeler.Select(s => new FavoriDuzenSekmesi(s.Id, s.Ad, s.Renk,
            dosemeler.Where(d => d.SekmeId == s.Id)
                .Select(d => new FavoriDuzenDosemesi(d.Id, d.UrunId, d.Ad, d.KategoriAdi, d.SatisFiyati, d.Etiket,
                    FavoriServisi.Etiket(d.HizliTusEtiketi, d.KisaAd, d.Ad), d.Aktif, d.Resim,
                    urunResimleri.TryGetValue(d.UrunId, out var u) ? u : null,
                    d.KategoriRengi))
                .ToList()))
            .ToList();
    }

    /// <summary>«Nereye koyalım?» panelindeki ürün listesi — tüm aktif ürünler, ada göre sıralı.</summary>
    public async Task<IReadOnlyList<FavoriUrunSecenegi>> UrunleriGetirAsync(CancellationToken ct = default)
    {
        // Loads every active product, without paging.
        var urunler = await _db.Urunler.AsNoTracking()
            .Where(u => u.Aktif)
            .Select(u => new
            {
                u.Id, u.Ad, u.KisaAd, u.HizliTusEtiketi, u.KategoriId,
                KategoriAdi = u.Kategori != null ? u.Kategori.Ad : null,
                u.SatisFiyati,
                Barkod = u.Barkodlar.OrderBy(b => b.Carpan).Select(b => b.Barkod).FirstOrDefault(),
            })
            .ToListAsync(ct);
        return urunler
            .Select(u => new FavoriUrunSecenegi(u.Id, u.Ad, u.KisaAd, u.KategoriId, u.KategoriAdi,
                u.SatisFiyati, u.Barkod, FavoriServisi.Etiket(u.HizliTusEtiketi, u.KisaAd, u.Ad)))
            .OrderBy(u => u.Ad, Tr).ToList();
    }

    /// <summary>«Kategoriye göre ekle» için kategori listesi.</summary>
    public async Task<IReadOnlyList<FavoriKategoriSecenegi>> KategorileriGetirAsync(CancellationToken ct = default)
        => await _db.Kategoriler.AsNoTracking()
            .Where(k => k.Urunler.Any(u => !u.Silindi && u.Aktif))
            .OrderBy(k => k.SiraNo).ThenBy(k => k.Ad)
            .Select(k => new FavoriKategoriSecenegi(k.Id, k.Ad,
                k.Urunler.Count(u => !u.Silindi && u.Aktif)))
            .ToListAsync(ct);

    // ------------------------------------------------------------------ yazma

    /// <summary>Geliştirilmiş ekran düzenini doğrulayıp tek işlemde kaydeder.</summary>
    public Task<FavoriEkraniKaydetSonucu> KaydetAsync(FavoriEkraniKaydetIstegi istek, CancellationToken ct = default)
    {
        // This method is not async, so a null request and validation errors are thrown straight to
        // the caller before any transaction starts.
        ArgumentNullException.ThrowIfNull(istek);
        // A null tab list is treated as empty, which passes validation and removes every tab and
        // tile when written.
        IReadOnlyList<FavoriSekmesiGirdisi> sekmeler = istek.Sekmeler ?? [];
        Dogrula(sekmeler);
        return AtomikIslem.CalistirAsync<FavoriEkraniKaydetSonucu>(_db,
            _ => Task.FromResult<FavoriEkraniKaydetSonucu>(null!),
            c => YazAsync(istek, sekmeler, c),
            ct);
    }

    /// <summary>
    /// Checks the request without touching the database; the product-existence and permission
    /// checks happen later in YazAsync.
    /// </summary>
    private static void Dogrula(IReadOnlyList<FavoriSekmesiGirdisi> sekmeler)
    {
        if (sekmeler.Count > AzamiSekme)
            throw Hata(KatalogHataKodu.GecersizIstek, $"En fazla {AzamiSekme} sekme tanımlanabilir.");

        // Names are compared after trimming and with the Turkish comparer, so " Tatlı" and "TATLI"
        // are rejected as duplicates.
        var adlar = new HashSet<string>(Tr);
        foreach (var sekme in sekmeler)
        {
            if (sekme is null)
                throw Hata(KatalogHataKodu.GecersizIstek, "Sekme listesinde boş bir öğe var.");

            var ad = (sekme.Ad ?? string.Empty).Trim();
            if (ad.Length == 0)
                throw Hata(KatalogHataKodu.GecersizIstek, "Sekme adı boş olamaz.");
            if (ad.Length > AzamiSekmeAdi)
                throw Hata(KatalogHataKodu.GecersizIstek, $"'{ad}' sekme adı en çok {AzamiSekmeAdi} karakter olabilir.");
            if (!adlar.Add(ad))
                throw Hata(KatalogHataKodu.GecersizIstek, $"'{ad}' adında iki sekme olamaz.");
            // An empty or blank colour is allowed and is stored later as no colour.
            if (!string.IsNullOrWhiteSpace(sekme.Renk) && !RenkDeseni.IsMatch(sekme.Renk.Trim()))
                throw Hata(KatalogHataKodu.GecersizIstek, "Sekme rengi #RRGGBB biçiminde olmalıdır (ör. #1D70D8).");

            var dosemeler = sekme.Dosemeler ?? [];
            if (dosemeler.Count > AzamiDoseme)
                throw Hata(KatalogHataKodu.GecersizIstek, $"'{ad}' sekmesine en fazla {AzamiDoseme} ürün eklenebilir.");
            // Guid.Empty is rejected along with null entries, because each tile must name a
            // product.
            if (dosemeler.Any(d => d is null || d.UrunId == Guid.Empty))
                throw Hata(KatalogHataKodu.GecersizIstek, $"'{ad}' sekmesinde ürünü belirsiz bir döşeme var.");
            // Duplicates are checked within a tab only; the same product may still appear on
            // several tabs.
            if (dosemeler.Select(d => d.UrunId).Distinct().Count() != dosemeler.Count)
                throw Hata(KatalogHataKodu.GecersizIstek, $"Aynı ürün '{ad}' sekmesinde birden fazla kez yer alamaz.");

            foreach (var doseme in dosemeler)
            {
                var etiket = doseme.Etiket;
                // The length is measured after trimming, which matches how the label is stored; a
                // null label is allowed.
                if (etiket is not null && etiket.Trim().Length > AzamiEtiket)
                    throw Hata(KatalogHataKodu.GecersizIstek, $"'{etiket.Trim()}' döşeme adı en çok {AzamiEtiket} karakter olabilir.");
                // Rejects numeric values that are cast into the enum but have no named member.
                if (!Enum.IsDefined(doseme.ResimIslemi))
                    throw Hata(KatalogHataKodu.GecersizIstek, "Geçersiz resim işlemi.");
                // Only the Ayarla operation carries bytes; the other operations are not checked
                // for image data.
                if (doseme.ResimIslemi == DosemeResimIslemi.Ayarla)
                {
                    var resim = doseme.Resim;
                    if (resim is null || resim.Length <= 0)
                        throw Hata(KatalogHataKodu.GorselGecersiz, "Resim dosyası boş.");
                    if (resim.Length > MaxResimBayt)
                        throw Hata(KatalogHataKodu.GorselGecersiz, $"Resim en çok {MaxResimBayt / 1024} KB olabilir.");
                    // The size is checked first, so a content-type check never runs on oversized
                    // data.
                    if (FavoriServisi.IcerikTuruBul(resim) is null)
                        throw Hata(KatalogHataKodu.GorselGecersiz, "Yalnızca PNG ya da JPEG resim kullanılabilir.");
                }
            }
        }
    }

    /// <summary>
    /// Runs inside the transaction started by KaydetAsync: it checks permissions, stages the tab
    /// and tile reconciliation, saves, then stages the new tiles, the quick-key order and the audit
    /// record, and saves again.
    /// </summary>
    private async Task<FavoriEkraniKaydetSonucu> YazAsync(FavoriEkraniKaydetIstegi istek, IReadOnlyList<FavoriSekmesiGirdisi> girdiler, CancellationToken ct)
    {
        var (personel, onaylayanId) = await PersonelYetkileri.DogrulaAsync(_db, istek.PersonelId, istek.OnaylayanPersonelId,
            Yetki.UrunYonetimi,
            "Favori ekranını düzenlemek için ürün yönetimi yetkisi gerekir. Yönetici onayı gerekli.",
            (yetkiHatasi, mesaj) => Hata(yetkiHatasi ? KatalogHataKodu.Yetkisiz : KatalogHataKodu.PersonelGecersiz, mesaj),
            ct);

        // Göç henüz çalışmadıysa bu düzen eski favorilerin yerine geçer.
        if (!await _db.Ayarlar.IgnoreQueryFilters().AnyAsync(a => a.Anahtar == "Kurulum.Goc.FavoriEkrani", ct))
        {
            // The marker is only staged here and is saved together with the layout.
            _db.Ayarlar.Add(new Ayar
            {
                Anahtar = "Kurulum.Goc.FavoriEkrani",
                Deger = DateTime.UtcNow.ToString("O", CultureInfo.InvariantCulture),
                Aciklama = "Favori ekranı göçten önce düzenlendi; eski favoriler bu düzenle değiştirildi",
            });
        }

        var urunIdleri = girdiler
            .SelectMany(s => s.Dosemeler ?? [])
            .Select(d => d.UrunId).Distinct().ToList();
        var urunAdlari = await _db.Urunler.AsNoTracking()
            .Where(u => urunIdleri.Contains(u.Id))
            .Select(u => new { u.Id, u.Ad })
            .ToDictionaryAsync(u => u.Id, u => u.Ad, ct);
        // The ids are distinct, so a lower count means at least one product id was not found by
        // the context's query.
        if (urunAdlari.Count != urunIdleri.Count)
            throw Hata(KatalogHataKodu.UrunBulunamadi, "Favori ekranına eklenmek istenen bir ürün bulunamadı (silinmiş olabilir).");

        var mevcutSekmeler = await _db.FavoriSekmeleri.OrderBy(s => s.SiraNo).ToListAsync(ct);
        var mevcutDosemeler = await _db.FavoriDosemeleri.ToListAsync(ct);
        // The old summary is taken before any change so the audit record shows the layout before
        // and after.
        var eskiOzet = Ozet(mevcutSekmeler.Select(s => (s.Ad, mevcutDosemeler.Count(d => d.SekmeId == s.Id))));
        var dosemeSozlugu = mevcutDosemeler.ToDictionary(d => d.Id);

        var hedef = new List<(FavoriSekmesi Sekme, FavoriSekmesiGirdisi Girdi)>();
        var kullanilanSekmeler = new HashSet<Guid>();
        for (var i = 0; i < girdiler.Count; i++)
        {
            var girdi = girdiler[i];
            // An input tab reuses an existing row only if its id is known and no earlier input has
            // claimed it; a repeated or unknown id gets a brand-new tab.
            FavoriSekmesi? sekme = girdi.SekmeId is Guid sid && !kullanilanSekmeler.Contains(sid)
                ? mevcutSekmeler.FirstOrDefault(s => s.Id == sid)
                : null;
            if (sekme is null)
            {
                sekme = new FavoriSekmesi();
                _db.FavoriSekmeleri.Add(sekme);
            }

            kullanilanSekmeler.Add(sekme.Id);
            var ad = girdi.Ad.Trim();
            var renk = string.IsNullOrWhiteSpace(girdi.Renk) ? null : girdi.Renk.Trim().ToUpperInvariant();
            // Properties are assigned only when they differ, so unchanged rows are not marked as
            // modified.
            if (sekme.Ad != ad) sekme.Ad = ad;
            if (sekme.Renk != renk) sekme.Renk = renk;
            // Tab order follows the input list: the third input tab gets SiraNo 3 whatever its old
            // position was.
            if (sekme.SiraNo != i + 1) sekme.SiraNo = i + 1;

            hedef.Add((sekme, girdi));
        }

        var kalanDosemeler = new HashSet<Guid>();
        var eklenecekler = new List<FavoriDosemesi>();
        foreach (var (sekme, girdi) in hedef)
        {
            var dosemeGirdileri = girdi.Dosemeler ?? [];
            for (var j = 0; j < dosemeGirdileri.Count; j++)
            {
                var d = dosemeGirdileri[j];
                // The tile id is used only to carry over an image, so a tile moved to another tab
                // keeps its image.
                var bilinenDoseme = d.DosemeId is Guid dosemeId && dosemeSozlugu.TryGetValue(dosemeId, out var bulunan)
                    ? bulunan
                    : null;
                // Rows are matched by the pair of tab and product, not by tile id, so re-adding a
                // product to a tab updates the old row instead of creating a second one.
                var ayniUrun = mevcutDosemeler.FirstOrDefault(x => x.SekmeId == sekme.Id && x.UrunId == d.UrunId);
                var etiket = string.IsNullOrWhiteSpace(d.Etiket) ? null : d.Etiket.Trim();
                // Ayarla uses the uploaded bytes, and Kaldir clears the image. Anything else keeps
                // an image, taking it first from the tile with the given id and then from this
                // tab's tile for the same product.
                var (dosemeResim, icerikTuru) = d.ResimIslemi switch
                {
                    DosemeResimIslemi.Ayarla => (d.Resim, FavoriServisi.IcerikTuruBul(d.Resim)),
                    DosemeResimIslemi.Kaldir => ((byte[]? Resim, string? IcerikTuru))(null, null),
                    _ => bilinenDoseme is not null
                        ? (bilinenDoseme.Resim, bilinenDoseme.ResimIcerikTuru)
                        : ayniUrun is not null
                            ? (ayniUrun.Resim, ayniUrun.ResimIcerikTuru)
                            : ((byte[]? Resim, string? IcerikTuru))(null, null),
                };
                if (ayniUrun is not null)
                {
                    // Matched tiles are recorded so the deletion pass below leaves them in place.
                    kalanDosemeler.Add(ayniUrun.Id);
                    if (ayniUrun.SiraNo != j + 1) ayniUrun.SiraNo = j + 1;
                    if (ayniUrun.Etiket != etiket) ayniUrun.Etiket = etiket;
                    // This compares the array references, so the image and its content type are
                    // reassigned whenever a different array is supplied.
                    if (ayniUrun.Resim != dosemeResim)
                    {
                        ayniUrun.Resim = dosemeResim;
                        ayniUrun.ResimIcerikTuru = icerikTuru;
                    }
                }
                else
                {
                    // New tiles are collected and added only after the first save, so they are
                    // inserted after the removals and updates are written.
                    eklenecekler.Add(new FavoriDosemesi
                    {
                        SekmeId = sekme.Id, UrunId = d.UrunId, SiraNo = j + 1, Etiket = etiket,
                        Resim = dosemeResim, ResimIcerikTuru = icerikTuru,
                    });
                }
            }
        }
        // Every existing tile that no input claimed is deleted, including all tiles of tabs
        // dropped from the input.
        foreach (var d in mevcutDosemeler.Where(d => !kalanDosemeler.Contains(d.Id)))
        {
            _db.FavoriDosemeleri.Remove(d);
        }
        foreach (var s in mevcutSekmeler.Where(s => !kullanilanSekmeler.Contains(s.Id)))
        {
            _db.FavoriSekmeleri.Remove(s);
        }
        // This first save writes the deletions and updates before the new tiles are staged.
        await _db.SaveChangesAsync(ct);
        _db.FavoriDosemeleri.AddRange(eklenecekler);
        // The quick-key order is rebuilt from the tiles in tab order, then tile order.
        await HizliTusAynasiniYazAsync(_db,
            hedef.SelectMany(h => h.Girdi.Dosemeler ?? []).Select(d => d.UrunId).Distinct().ToList(), ct);

        // Counts tiles as they were submitted, one per input entry.
        var dosemeSayisi = hedef.Sum(h => h.Girdi.Dosemeler?.Count ?? 0);
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.UrunGuncelleme, PersonelId = personel.Id, OnaylayanPersonelId = onaylayanId,
            VarlikTuru = "FavoriEkrani", EskiDeger = eskiOzet,
            YeniDeger = Ozet(hedef.Select(h => (h.Sekme.Ad, h.Girdi.Dosemeler?.Count ?? 0))),
            Aciklama = $"Favori ekranı düzenlendi: {hedef.Count} sekme, {dosemeSayisi} döşeme",
        });
        await _db.SaveChangesAsync(ct);
        // Returns the number of tabs and tiles that were written.
        return new FavoriEkraniKaydetSonucu(hedef.Count, dosemeSayisi);
    }

    /// <summary>Hızlı Tuşlar sırasını verilen ürün sırasına eşitler; listede olmayanların sırası kaldırılır.</summary>
    private static async Task HizliTusAynasiniYazAsync(PosDbContext db, IReadOnlyList<Guid> sira, CancellationToken ct)
    {
        // Loads products that currently have a quick-key position as well as those that should get
        // one, so both setting and clearing can happen in one pass.
        var urunler = await db.Urunler
            .Where(u => u.HizliTusSirasi != null || sira.Contains(u.Id))
            .ToListAsync(ct);
        // Positions start at 1 in list order. The list is already distinct, so each product keeps
        // its first position: with tabs [A,B] and [C], A=1, B=2 and C=3.
        var yeniSira = sira.Select((id, i) => (id, i)).ToDictionary(x => x.id, x => x.i + 1);
        foreach (var urun in urunler)
        {
            // A product that is missing from the list has its position cleared to null.
            int? hedefSira = yeniSira.TryGetValue(urun.Id, out var s) ? s : null;
            if (urun.HizliTusSirasi != hedefSira) urun.HizliTusSirasi = hedefSira;
        }
    }

    /// <summary>Ürünün favori işaretini ekrana yansıtır: favori değilse döşemeleri kalkar,
    /// favoriyse ve hiç döşemesi yoksa ilk sekmenin sonuna eklenir.</summary>
    public static async Task UrunFavoriDurumunuEsitleAsync(PosDbContext db, Guid urunId, bool favori, CancellationToken ct = default)
    {
        // Nothing is saved here: the tile and tab changes are only staged, and the caller's
        // SaveChanges commits them.
        ArgumentNullException.ThrowIfNull(db);
        var dosemeler = await db.FavoriDosemeleri.Where(d => d.UrunId == urunId).ToListAsync(ct);
        if (!favori)
        {
            foreach (var d in dosemeler)
            {
                db.FavoriDosemeleri.Remove(d);
            }
            return;
        }
        // A product that already has a tile anywhere is left where it is, so calling this again
        // for a favourite adds nothing.
        if (dosemeler.Count > 0) return;

        var sekme = await db.FavoriSekmeleri.OrderBy(s => s.SiraNo).FirstOrDefaultAsync(ct);
        if (sekme is null)
        {
            // With no tabs at all, a default tab is created so the product has a place to go.
            sekme = new FavoriSekmesi { Ad = "Favoriler", SiraNo = 1 };
            db.FavoriSekmeleri.Add(sekme);
        }
        // This is a database query, so tiles staged but not yet saved are not counted; for a tab
        // just created the result is 0 and the tile gets SiraNo 1.
        var sonSira = await db.FavoriDosemeleri
            .Where(d => d.SekmeId == sekme.Id)
            .MaxAsync(d => (int?)d.SiraNo, ct) ?? 0;
        db.FavoriDosemeleri.Add(new FavoriDosemesi { SekmeId = sekme.Id, UrunId = urunId, SiraNo = sonSira + 1 });
    }

    // ------------------------------------------------------------------ senkron

    /// <summary>Senkron için favori ekranının anlık görüntüsü; özel resimler yalnızca işaretlenir.</summary>
    public static async Task<FavoriEkraniDto> SenkronGoruntusuAsync(PosDbContext db, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(db);
        // Runs the same step the other readers run, before the snapshot is taken.
        await FavoriEkraniGocu.UygulaAsync(db, ct);
        // Query filters are bypassed so that rows the context would hide still count toward the
        // latest change time.
        var sekmeZamani = await db.FavoriSekmeleri.IgnoreQueryFilters().MaxAsync(s => (DateTime?)s.GuncellemeZamani, ct);
        var dosemeZamani = await db.FavoriDosemeleri.IgnoreQueryFilters().MaxAsync(d => (DateTime?)d.GuncellemeZamani, ct);
        // With both tables empty, the time falls back to DateTime.MinValue.
        var sonDegisiklik = new[] { sekmeZamani ?? DateTime.MinValue, dosemeZamani ?? DateTime.MinValue }.Max();

        var sekmeler = await db.FavoriSekmeleri.AsNoTracking()
            .OrderBy(s => s.SiraNo).ThenBy(s => s.Ad)
            .Select(s => new { s.Id, s.Ad, s.Renk })
            .ToListAsync(ct);
        var dosemeler = await db.FavoriDosemeleri.AsNoTracking()
            .OrderBy(d => d.SiraNo)
            .Select(d => new
            {
                d.Id, d.SekmeId, d.UrunId, d.Etiket, OzelResim = d.Resim != null,
            })
            .ToListAsync(ct);
        return new FavoriEkraniDto(
            DateTime.SpecifyKind(sonDegisiklik, DateTimeKind.Utc),
            sekmeler.Select(s => new FavoriEkraniSekmeDto(s.Id, s.Ad, s.Renk,
                dosemeler.Where(d => d.SekmeId == s.Id)
                    .Select(d => new FavoriEkraniDosemeDto(d.Id, d.UrunId, d.Etiket) { OzelResim = d.OzelResim })
                    .ToList()))
                .ToList());
    }

    /// <summary>Senkron: gelen favori ekranı yerel tabloya uygulanır ve denetim kaydına geçer.
    /// Geçersiz girdiler hata vermeden atlanır.</summary>
    public static async Task SenkronUygulaAsync(PosDbContext db, FavoriEkraniDto g, string kaynak, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(db);
        ArgumentNullException.ThrowIfNull(g);
        await FavoriEkraniGocu.UygulaAsync(db, ct);

        // Null tabs are dropped before the cap, so up to 60 real tabs are kept and any beyond that
        // are ignored without error.
        var girdiSekmeler = g.Sekmeler?.Where(s => s is not null).Take(AzamiSekme)
            .ToList() ?? [];
        var urunIdleri = girdiSekmeler
            .SelectMany(s => s.Dosemeler ?? [])
            .Where(d => d is not null).Select(d => d.UrunId).Distinct().ToList();
        // Incoming tiles whose product is not in the local product table are skipped later, with
        // no error raised.
        System.Collections.Generic.HashSet<Guid> urunVar =
            (await db.Urunler.AsNoTracking().Where(u => urunIdleri.Contains(u.Id)).Select(u => u.Id).ToListAsync(ct)).ToHashSet();

        // Soft-deleted tabs are loaded too, so an incoming id can bring back a deleted row instead
        // of colliding with it.
        var tumSekmeler = await db.FavoriSekmeleri.IgnoreQueryFilters().ToListAsync(ct);
        // Only live tiles are loaded, so the deletion pass below removes live rows only.
        var mevcutDosemeler = await db.FavoriDosemeleri.ToListAsync(ct);
        // All tile ids, including hidden rows, are gathered so that a new tile is never given an
        // id that already exists.
        var tumDosemeIdleri = (await db.FavoriDosemeleri.IgnoreQueryFilters().Select(d => d.Id).ToListAsync(ct)).ToHashSet();
        var eskiOzet = Ozet(tumSekmeler.Where(s => !s.Silindi).OrderBy(s => s.SiraNo)
            .Select(s => (s.Ad, mevcutDosemeler.Count(d => d.SekmeId == s.Id))));

        var dosemeSozlugu = mevcutDosemeler.ToDictionary(d => d.Id);
        var hedef = new List<(FavoriSekmesi Sekme, IReadOnlyList<FavoriEkraniDosemeDto> Dosemeler)>();
        var ad = new HashSet<string>(Tr);
        var kullanilan = new HashSet<Guid>();
        for (var si = 0; si < girdiSekmeler.Count; si++)
        {
            var s = girdiSekmeler[si];
            var sadi = (s.Ad ?? string.Empty).Trim();
            // Overlong names are cut to 40 characters before the duplicate check, so two names
            // that share their first 40 characters count as duplicates.
            if (sadi.Length > AzamiSekmeAdi) sadi = sadi[..AzamiSekmeAdi];
            // Empty or repeated names are skipped, and the tiles of the skipped tab go with them.
            if (sadi.Length == 0 || !ad.Add(sadi)) continue;
            // An invalid colour is replaced with no colour instead of rejecting the tab.
            var renk = string.IsNullOrWhiteSpace(s.Renk) || !RenkDeseni.IsMatch(s.Renk.Trim()) ? null : s.Renk.Trim().ToUpperInvariant();
            // Gelen id önce aranır (silinmiş satırlar dahil); bulunamazsa yeni satır
            // mümkünse gelen id ile açılır.
            FavoriSekmesi? yerelSekme = s.Id != Guid.Empty && !kullanilan.Contains(s.Id)
                ? tumSekmeler.FirstOrDefault(x => x.Id == s.Id)
                : null;
            if (yerelSekme is null)
            {
                yerelSekme = new FavoriSekmesi();
                // The incoming id is kept only when no row at all has it and no earlier tab used
                // it; otherwise the new row keeps its own generated id.
                if (s.Id != Guid.Empty && !kullanilan.Contains(s.Id)
                    && tumSekmeler.All(x => x.Id != s.Id))
                {
                    yerelSekme.Id = s.Id;
                }
                db.FavoriSekmeleri.Add(yerelSekme);
            }
            else if (yerelSekme.Silindi)
            {
                yerelSekme.Silindi = false;
            }

            kullanilan.Add(yerelSekme.Id);
            // The position comes from the accepted tabs, so skipped ones leave no gap: with inputs
            // "A", "" and "B", A gets 1 and B gets 2.
            var sira = hedef.Count + 1;
            if (yerelSekme.Ad != sadi) yerelSekme.Ad = sadi;
            if (yerelSekme.Renk != renk) yerelSekme.Renk = renk;
            if (yerelSekme.SiraNo != sira) yerelSekme.SiraNo = sira;

            hedef.Add((yerelSekme, (s.Dosemeler ?? []).Where(d => d is not null).ToList()));
        }

        var kalan = new HashSet<Guid>();
        var eklenecekler = new List<FavoriDosemesi>();
        var genelSira = new List<Guid>();
        foreach (var (sekme, girdiDosemeler) in hedef)
        {
            var sekmeUrunleri = new HashSet<Guid>();
            var sekmeSira = 0;
            foreach (var d in girdiDosemeler)
            {
                // A missing product or a repeat within the tab is skipped before the cap is
                // checked, so only accepted tiles count toward the 500.
                if (!urunVar.Contains(d.UrunId) || !sekmeUrunleri.Add(d.UrunId)) continue;
                if (sekmeSira >= AzamiDoseme) break;
                sekmeSira++;
                genelSira.Add(d.UrunId);
                // Labels are trimmed, blank labels become null, and long labels are cut to the
                // limit instead of being rejected.
                var etiket = string.IsNullOrWhiteSpace(d.Etiket) ? null : d.Etiket.Trim();
                if (etiket is not null && etiket.Length > AzamiEtiket) etiket = etiket[..AzamiEtiket];
                // The tile found by its incoming id is preferred as the source of the existing
                // image, with this tab's tile for the same product as the fallback.
                var bilinenDoseme = dosemeSozlugu.GetValueOrDefault(d.Id);
                var aradanCikarilan = mevcutDosemeler.FirstOrDefault(x => x.SekmeId == sekme.Id && x.UrunId == d.UrunId);
                var varolanDosemeVerisi = bilinenDoseme ?? aradanCikarilan;
                // Resim işlemi: 2 küçük resmi siler, 1 çözülebilen PNG/JPEG'i kaydeder,
                // diğerleri mevcut resmi olduğu gibi bırakır.
                var (dosemeResim, icerikTuru) = varolanDosemeVerisi is not null
                    ? (varolanDosemeVerisi.Resim, varolanDosemeVerisi.ResimIcerikTuru)
                    : ((byte[]? Resim, string? IcerikTuru))(null, null);
                if (d.ResimIslemi == 2)
                {
                    dosemeResim = null;
                    icerikTuru = null;
                }
                else if (d.ResimIslemi == 1)
                {
                    // If the data cannot be decoded or checked, the existing image is kept, which
                    // is the same outcome as sending no operation.
                    var cozulen = ResimCoz(d.Resim);
                    if (cozulen is not null)
                    {
                        dosemeResim = cozulen;
                        icerikTuru = FavoriServisi.IcerikTuruBul(cozulen);
                    }
                }
                // Matching works as in the save path: the live tile for the same tab and product
                // is updated in place and marked as kept.
                if (aradanCikarilan is not null && kalan.Add(aradanCikarilan.Id))
                {
                    if (aradanCikarilan.SiraNo != sekmeSira) aradanCikarilan.SiraNo = sekmeSira;
                    if (aradanCikarilan.Etiket != etiket) aradanCikarilan.Etiket = etiket;
                    if (aradanCikarilan.Resim != dosemeResim)
                    {
                        aradanCikarilan.Resim = dosemeResim;
                        aradanCikarilan.ResimIcerikTuru = icerikTuru;
                    }
                }
                else
                {
                    var ne = new FavoriDosemesi
                    {
                        SekmeId = sekme.Id, UrunId = d.UrunId, SiraNo = sekmeSira, Etiket = etiket,
                        Resim = dosemeResim, ResimIcerikTuru = icerikTuru,
                    };
                    // Adding to the id set also stops two new tiles in one batch from getting the
                    // same incoming id.
                    if (d.Id != Guid.Empty && tumDosemeIdleri.Add(d.Id))
                    {
                        ne.Id = d.Id;
                    }
                    eklenecekler.Add(ne);
                }
            }
        }
        foreach (var d in mevcutDosemeler.Where(d => !kalan.Contains(d.Id)))
        {
            db.FavoriDosemeleri.Remove(d);
        }
        // Tabs that are already soft-deleted are skipped, so only live tabs missing from the input
        // are removed.
        foreach (var s in tumSekmeler.Where(s => !s.Silindi && !kullanilan.Contains(s.Id)))
        {
            db.FavoriSekmeleri.Remove(s);
        }
        // As in the save path, removals and updates are written before the new tiles are staged.
        await db.SaveChangesAsync(ct);
        db.FavoriDosemeleri.AddRange(eklenecekler);
        // Built only from accepted tiles, so skipped products lose any quick-key position they
        // had.
        await HizliTusAynasiniYazAsync(db, genelSira.Distinct().ToList(), ct);

        // The tile count is kept tiles plus new tiles, which is the number actually written.
        var aciklama = $"Favori ekranı buluttan güncellendi ({kaynak}): {hedef.Count} sekme, {kalan.Count + eklenecekler.Count} döşeme";
        db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.UrunGuncelleme, VarlikTuru = "FavoriEkrani", EskiDeger = eskiOzet,
            YeniDeger = Ozet(hedef.Select(h => (h.Sekme.Ad, h.Dosemeler.Count(d => urunVar.Contains(d.UrunId))))),
            Aciklama = aciklama.Length <= AzamiDoseme ? aciklama : aciklama[..AzamiDoseme],
        });
        await db.SaveChangesAsync(ct);
    }

    /// <summary>
    /// Returns decoded bytes only when the string is valid Base64 and the result is non-empty, no
    /// larger than 512 KB and of a recognised image type; otherwise it returns null.
    /// </summary>
    private static byte[]? ResimCoz(string? base64)
    {
        if (string.IsNullOrEmpty(base64)) return null;
        try
        {
            var b = Convert.FromBase64String(base64);
            return b.Length is > 0 and <= MaxResimBayt && FavoriServisi.IcerikTuruBul(b) is not null ? b : null;
        }
        catch (FormatException) { return null; }
    }

    /// <summary>
    /// Builds "Tab: count; Tab: count" text for audit records.
    /// </summary>
    private static string Ozet(IEnumerable<(string Ad, int Dosemeler)> sekmeler)
    {
        var s = string.Join("; ", sekmeler.Select(s => $"{s.Ad}: {s.Dosemeler}"));
        // Output longer than 2000 characters is cut to 1997 characters plus "...", which gives
        // exactly 2000.
        return s.Length <= 2000 ? s : s[..1997] + "...";
    }

    /// <summary>
    /// Only builds the exception; each caller throws it, so the stack trace starts at the failing
    /// check.
    /// </summary>
    private static KatalogIslemException Hata(KatalogHataKodu kod, string mesaj) => new(kod, mesaj);
}
