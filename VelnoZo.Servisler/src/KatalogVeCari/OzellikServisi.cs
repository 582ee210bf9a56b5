/*
 * Manages each product's option rows, the per-group minimum and maximum selection limits, and
 * reusable option templates that can be copied onto products or linked to categories, all through
 * one EF Core context. Option rows share one entity type: a row with UrunId belongs to a product,
 * and a row with SablonId belongs to a template. Most public writes run inside
 * AtomikIslem.CalistirAsync. They check staff permission through YetkiAsync, stage entity changes
 * and an audit row through Denetim, and then call SaveChangesAsync once. The static
 * KategoriGruplariniUygulaAsync is different: it stages changes in the caller's context and does
 * not save them. Duplicates are found everywhere by the Anahtar group-plus-name key, and products
 * with a decimal unit or sold by weight are refused or skipped.
 */
using System.Globalization;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Ürünün seçeneklerini (opsiyon / özelleştirme) ve özellik şablonlarını (özellik grupları) yönetir.
/// Her değişiklik yetki denetiminden geçer ve denetim kaydı bırakır.
/// </summary>
public sealed class OzellikServisi
{
    /// <summary>
    /// Turkish culture used for every case-insensitive name comparison and for lowercasing. Because
    /// of it, 'I' becomes dotless 'ı' and 'İ' becomes 'i' the same way in sorting, duplicate checks
    /// and Anahtar keys.
    /// </summary>
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>
    /// Maximum option name length after trimming. Dogrula also rejects an empty name.
    /// </summary>
    public const int AzamiAdUzunlugu = 80;
    /// <summary>
    /// Maximum group name length. Dogrula checks it for option rows, where an empty group is
    /// allowed, and GrupKurallariniDogrula checks it for group rules, where an empty group is
    /// rejected.
    /// </summary>
    public const int AzamiGrupUzunlugu = 60;
    /// <summary>Bir üründe tutulacak en fazla özellik satırı.</summary>
    public const int AzamiOzellikSayisi = 100;
    /// <summary>
    /// Upper bound on a row's extra price in the stored long unit. Dogrula rejects 10_000_001 with
    /// FiyatGecersiz and accepts exactly 10_000_000.
    /// </summary>
    public const long AzamiEkFiyat = 10_000_000L;

    /// <summary>
    /// One context shared by every method. Staged changes, including audit rows, are written by the
    /// single SaveChangesAsync at the end of each operation.
    /// </summary>
    private readonly PosDbContext _db;

    /// <summary>
    /// En küçük izin verilen porsiyon katsayısı (<c>0,1</c>; katsayı &times;1000 olarak saklanır).
    /// <c>0</c> katsayı belirtilmemiş demektir ve denetlenmez.
    /// </summary>
    public const int AsgariPorsiyon = 100;

    /// <summary>En büyük izin verilen porsiyon katsayısı (<c>5</c>).</summary>
    public const int AzamiPorsiyon = 5000;

    public OzellikServisi(PosDbContext db)
    {
        // A null context fails here rather than at the first query.
        _db = db ?? throw new ArgumentNullException(nameof(db));
    }

    /// <summary>
    /// Returns a read-only snapshot of a product's option rows and group limits. Both queries are
    /// untracked, so changing the result does nothing to the context. An unknown id throws
    /// UrunBulunamadi. Several write methods call this as their last step to return the state after
    /// saving.
    /// </summary>
    public async Task<UrunOzellikleri> UrunGetirAsync(Guid urunId, CancellationToken ct = default)
    {
        var u = await _db.Urunler.AsNoTracking().FirstOrDefaultAsync(x => x.Id == urunId, ct)
            ?? throw Hata(KatalogHataKodu.UrunBulunamadi, "Ürün bulunamadı.");

        // Özellikler SiraNo'ya, eşitlikte eklenme zamanına göre sıralanır.
        var ozellikler = await _db.UrunOzellikleri.AsNoTracking()
            .Where(o => o.UrunId == urunId)
            .OrderBy(o => o.SiraNo).ThenBy(o => o.OlusturmaZamani)
            .ToListAsync(ct);
        // Group limit rules are ordered by GrupAdi inside the query, not with the Turkish comparer
        // used elsewhere.
        var gruplar = await _db.UrunOzellikGruplari.AsNoTracking()
            .Where(g => g.UrunId == urunId)
            .OrderBy(g => g.GrupAdi)
            .ToListAsync(ct);
        // Rows become OzellikKarti through Kart, and the group rules are set through the object
        // initializer.
        return new UrunOzellikleri(u.Id, u.Ad, u.SatisFiyati, u.OzellikAktifMi, u.OzellikZorunluMu,
            ozellikler.Select(Kart).ToList())
        {
            Gruplar = gruplar.Select(g => new OzellikGrubuKurali(g.GrupAdi, g.EnAz, g.EnCok)).ToList()
        };
    }


    /// <summary>
    /// Gives the data a sale screen can offer. It returns null when the product's option selection
    /// is off or when no active row remains; otherwise it returns a copy holding only the active
    /// rows. Example: three rows with one inactive yields a copy with two rows.
    /// </summary>
    public async Task<UrunOzellikleri?> SecimIcinGetirAsync(Guid urunId, CancellationToken ct = default)
    {
        var okunan = await UrunGetirAsync(urunId, ct);
        if (!okunan.AktifMi)
        {
            return null;
        }

        var secilebilir = okunan.Ozellikler.Where(o => o.Aktif).ToList();
        // The with expression keeps every other property, including Gruplar, and replaces only
        // Ozellikler.
        return secilebilir.Count == 0 ? null : okunan with { Ozellikler = secilebilir };
    }

    /// <summary>Aktif ürünler ve özellik özetleri (ürün düzenleme ekranlarına).</summary>
    public async Task<IReadOnlyList<OzellikliUrunOzeti>> UrunleriListeleAsync(CancellationToken ct = default)
    {
        // The option count is computed inside the projection and excludes rows marked Silindi.
        var urunler = await _db.Urunler.AsNoTracking()
            .Where(u => u.Aktif)
            .Select(u => new OzellikliUrunOzeti(
                u.Id, u.Ad, u.Kategori != null ? u.Kategori.Ad : null, u.SatisFiyati,
                u.OzellikAktifMi, u.OzellikZorunluMu,
                u.Ozellikler.Count(o => !o.Silindi)))
            .ToListAsync(ct);
        // Sorting runs in memory after ToListAsync, because it uses a Turkish culture comparer.
        // Entries with AktifMi true come first, then the rest by name, ignoring case.
        return urunler
            .OrderByDescending(u => u.AktifMi)
            .ThenBy(u => u.Ad, StringComparer.Create(Tr, ignoreCase: true))
            .ToList();
    }

    /// <summary>
    /// Lists active templates with their non-deleted rows and their group rules, sorted by name
    /// with the Turkish case-insensitive comparer.
    /// </summary>
    public async Task<IReadOnlyList<OzellikSablonKarti>> SablonlariListeleAsync(CancellationToken ct = default)
    {
        var sablonlar = await _db.OzellikSablonlari.AsNoTracking()
            .Include(s => s.Ozellikler)
            .Where(s => s.Aktif)
            .ToListAsync(ct);

        // Tüm şablonların kuralları tek sorguda çekilir (N+1 kaçınılır).
        var idler = sablonlar.Select(s => s.Id).ToList();
        // Contains over the id list turns into a single query covering all listed templates.
        var kurallar = await _db.OzellikSablonKurallari.AsNoTracking()
            .Where(k => idler.Contains(k.SablonId))
            .ToListAsync(ct);
        // A lookup returns an empty sequence for a template without rules, so SablonKarti always
        // receives a collection.
        var kurallarBySablon = kurallar.ToLookup(k => k.SablonId);

        return sablonlar
            .OrderBy(s => s.Ad, StringComparer.Create(Tr, ignoreCase: true))
            .Select(s => SablonKarti(s, kurallarBySablon[s.Id]))
            .ToList();
    }

    /// <summary>Şablonun atandığı ürünler ve bağlı olduğu kategoriler.</summary>
    public async Task<SablonAtamaOzeti> SablonAtamalariAsync(Guid sablonId, CancellationToken ct = default)
    {
        var tr = StringComparer.Create(Tr, ignoreCase: true);

        // Product assignments count only when they have a product id and that product exists and
        // is not marked Silindi.
        var urunler = await _db.OzellikSablonAtamalari.AsNoTracking()
            .Where(a => a.SablonId == sablonId && a.UrunId != null && a.Urun != null && !a.Urun.Silindi)
            .Select(a => new AtanmisUrun(a.UrunId!.Value, a.Urun!.Ad,
                a.Urun.Kategori != null ? a.Urun.Kategori.Ad : null))
            .ToListAsync(ct);
        // Category links are read in a second query with the same rule: the category must exist
        // and must not be marked Silindi.
        var kategoriler = await _db.OzellikSablonAtamalari.AsNoTracking()
            .Where(a => a.SablonId == sablonId && a.KategoriId != null && a.Kategori != null && !a.Kategori.Silindi)
            .Select(a => new BagliKategori(a.KategoriId!.Value, a.Kategori!.Ad))
            .ToListAsync(ct);

        // Both lists are sorted in memory by name with the Turkish case-insensitive comparer.
        return new SablonAtamaOzeti(sablonId,
            urunler.OrderBy(u => u.Ad, tr).ToList(),
            kategoriler.OrderBy(k => k.Ad, tr).ToList());
    }

    /// <summary>
    /// Replaces a product's whole option set with the request. Validation and the
    /// mandatory-selection check run before the transaction. Then come permission, product lookup,
    /// the count-unit check, Uygula, optional group rules, the two flags and the audit entry. One
    /// save follows, and the product is read back.
    /// </summary>
    public Task<UrunOzellikleri> UrunKaydetAsync(
        UrunOzellikKaydetIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);

        // Dogrula throws on any invalid row, so nothing below runs for bad input.
        var satirlar = Dogrula(istek.Ozellikler);

        // Zorunlu seçim için en az bir aktif özellik gerekir.
        if (istek.ZorunluMu && istek.AktifMi && !satirlar.Any(s => s.Aktif))
        {
            // Example: ZorunluMu and AktifMi both true with every row inactive ends here. With
            // AktifMi false the check is skipped, because ZorunluMu is forced off further down.
            throw Hata(KatalogHataKodu.GecersizIstek, "Zorunlu seçim için en az bir aktif özellik tanımlayın.");
        }

        // The first delegate given to AtomikIslem here always yields null. The second one does the
        // work and returns the re-read product.
        return AtomikIslem.CalistirAsync<UrunOzellikleri>(_db, _ => Task.FromResult<UrunOzellikleri?>(null), async c =>
        {
            // Permission is checked inside the transaction, before any row is read or changed.
            var (personel, onaylayanId) = await YetkiAsync(istek.PersonelId, istek.OnaylayanPersonelId, c);

            // Birim is included because AdetliMi reads urun.Birim.OndalikliMi.
            var urun = await _db.Urunler.Include(u => u.Birim).FirstOrDefaultAsync(u => u.Id == istek.UrunId, c)
                ?? throw Hata(KatalogHataKodu.UrunBulunamadi, "Ürün bulunamadı.");

            // Özellik seçimi yalnız adet ile satılan ürünlerde açılabilir;
            // özellikleri kapatarak kaydetmek her zaman mümkündür.
            if (istek.AktifMi)
            {
                AdetliMi(urun);
            }

            // The product's rows are loaded tracked, so Uygula can update them in place and mark
            // the ones left over for removal.
            var mevcut = await _db.UrunOzellikleri.Where(o => o.UrunId == urun.Id).ToListAsync(c);
            // The audit's before-state is captured before Uygula changes the tracked rows.
            var eski = Ozet(urun.OzellikAktifMi, urun.OzellikZorunluMu, mevcut);

            // The factory sets only UrunId on a new row; Uygula fills in the other fields.
            Uygula(mevcut, satirlar, () =>
                new UrunOzelligi { UrunId = urun.Id });
            // A null Gruplar leaves the stored group rules untouched. An empty list removes them
            // all through GruplariUygulaAsync.
            if (istek.Gruplar is not null)
            {
                await GruplariUygulaAsync(urun.Id, GrupKurallariniDogrula(istek.Gruplar), c);
            }

            urun.OzellikAktifMi = istek.AktifMi;
            // Mandatory selection can only be on while options are on, so AktifMi false forces it
            // to false.
            urun.OzellikZorunluMu = istek.AktifMi && istek.ZorunluMu;
            // Marking the entity Modified puts all of its columns into the update.
            _db.Urunler.Entry(urun).State = EntityState.Modified;

            // Rows removed by Uygula have Silindi set to true, so they drop out of the after-state
            // summary.
            Denetim(personel.Id, onaylayanId, urun.Id, eski,
                Ozet(urun.OzellikAktifMi, urun.OzellikZorunluMu,
                     mevcut.Where(o => !o.Silindi)),
                $"Ürün özellikleri güncellendi: {urun.Ad}");

            await _db.SaveChangesAsync(c);

            // Reading back after the save returns the stored ids and the final order.
            return await UrunGetirAsync(urun.Id, c);
        }, ct);
    }

    /// <summary>
    /// Seçilmiş ürüne bir özellik şablonunun özelliklerini ekler. Aynı grup + ad
    /// zaten varsa atlanır (tekrar uygulamak güvenli).
    /// </summary>
    public Task<UrunOzellikleri> SablondanEkleAsync(
        Guid sablonId, Guid urunId, Guid personelId, Guid? onaylayanPersonelId = null,
        CancellationToken ct = default)
    {
        // Template rows are read untracked and appended by SonunaEkleAsync. That helper also
        // refuses products sold by weight and turns the product's options on.
        return AtomikIslem.CalistirAsync<UrunOzellikleri>(_db, _ => Task.FromResult<UrunOzellikleri?>(null), async c =>
        {
            var (personel, onaylayanId) = await YetkiAsync(personelId, onaylayanPersonelId, c);

            var sablon = await _db.OzellikSablonlari.AsNoTracking()
                .Include(s => s.Ozellikler)
                .FirstOrDefaultAsync(s => s.Id == sablonId, c)
                ?? throw Hata(KatalogHataKodu.GecersizIstek, "Şablon bulunamadı.");

            var urun = await _db.Urunler.FirstOrDefaultAsync(u => u.Id == urunId, c)
                ?? throw Hata(KatalogHataKodu.UrunBulunamadi, "Ürün bulunamadı.");

            // Only non-deleted template rows are passed, in SiraNo order, so they keep their
            // relative order at the end of the product's list.
            var eklenecekSatirlar = sablon.Ozellikler
                .Where(o => !o.Silindi)
                .OrderBy(o => o.SiraNo)
                .ToList();
            int eklenen = await SonunaEkleAsync(urun, eklenecekSatirlar, c);

            // The audit records only how many rows were actually added. Example: a three-row
            // template with one row already on the product records '2 özellik'.
            Denetim(personel.Id, onaylayanId, urun.Id, null,
                $"{eklenen} özellik",
                $"'{sablon.Ad}' şablonundan özellik eklendi: {urun.Ad}");

            await _db.SaveChangesAsync(c);

            return await UrunGetirAsync(urun.Id, c);
        }, ct);
    }

    /// <summary>
    /// Seçilmiş bir ürüne <b>tek</b> özellik ekler — kasada hızlı ekleme için. Tüm kümeyi
    /// yeniden yazan <see cref="UrunKaydetAsync"/>'in aksine yalnız yeni satırı ekler.
    /// Aynı grup + ad varsa satır <b>yeniden aktif</b> olur.
    /// </summary>
    public Task<OzellikKarti> OzellikEkleAsync(
        Guid urunId, string grupAdi, string ad, long ekFiyat,
        Guid personelId, Guid? onaylayanPersonelId = null, CancellationToken ct = default)
    {
        // Girdi ürün ekranındaki satırlarla aynı doğrulamadan geçer.
        var satir = Dogrula(new[]
        {
            new OzellikSatiri(null, grupAdi ?? string.Empty, ad ?? string.Empty, ekFiyat, true),
        })[0];

        // Quick single-row add. The row is validated outside the transaction. Inside it, the
        // product must be sold by count; an existing row with the same group and name is
        // reactivated, and otherwise a new row is appended.
        return AtomikIslem.CalistirAsync<OzellikKarti>(_db, _ => Task.FromResult<OzellikKarti?>(null), async c =>
        {
            var (personel, onaylayanId) = await YetkiAsync(personelId, onaylayanPersonelId, c);

            var urun = await _db.Urunler.FirstOrDefaultAsync(u => u.Id == urunId, c)
                ?? throw Hata(KatalogHataKodu.UrunBulunamadi, "Ürün bulunamadı.");

            // Birim is loaded explicitly because the product query did not include it, and
            // AdetliMi needs it.
            await _db.Entry(urun).Reference(u => u.Birim).LoadAsync(c);
            AdetliMi(urun);

            var mevcut = await _db.UrunOzellikleri
                .Where(o => o.UrunId == urun.Id)
                .ToListAsync(c);

            // Matching goes through Anahtar, so ' Sos ' and 'SOS' in the same group find the same
            // row.
            var kayit = mevcut.FirstOrDefault(m =>
                Anahtar(m.GrupAdi, m.Ad) == Anahtar(satir.GrupAdi, satir.Ad));

            string? eskiDeger = null;
            if (kayit is null)
            {
                // The row limit applies only when a new row would be created. Reactivating an
                // existing row never reaches this check.
                if (mevcut.Count >= AzamiOzellikSayisi)
                {
                    throw Hata(KatalogHataKodu.GecersizIstek,
                        $"Bir üründe en fazla {AzamiOzellikSayisi} özellik olabilir.");
                }

                // The new SiraNo is one past the current maximum. Rows numbered 1, 2 and 5 give 6;
                // a product with no rows gives 1.
                kayit = new UrunOzelligi
                {
                    UrunId = urun.Id,
                    GrupAdi = satir.GrupAdi,
                    Ad = satir.Ad,
                    EkFiyat = satir.EkFiyat,
                    Aktif = true,
                    SiraNo = mevcut.Select(m => m.SiraNo).DefaultIfEmpty(0).Max() + 1,
                };
                _db.UrunOzellikleri.Add(kayit);
            }
            else
            {
                // On a match only Aktif changes and the stored extra price is kept. The before and
                // after audit values can therefore differ only by the '(pasif)' marker.
                eskiDeger = $"{kayit.GrupAdi}/{kayit.Ad}+{kayit.EkFiyat}{(kayit.Aktif ? "" : "(pasif)")}";
                kayit.Aktif = true;
            }

            // Özellik eklenen ürünün özellik seçimi açılır.
            urun.OzellikAktifMi = true;
            // Adding an option always switches on the product's option selection, whether the row
            // is new or reactivated.
            _db.Urunler.Entry(urun).State = EntityState.Modified;

            Denetim(personel.Id, onaylayanId, urun.Id, eskiDeger,
                $"{kayit.GrupAdi}/{kayit.Ad}+{kayit.EkFiyat}",
                $"Kasada hızlı özellik eklendi: {urun.Ad} → {kayit.Ad}");

            await _db.SaveChangesAsync(c);

            // The card is built from the tracked entity after the save.
            return Kart(kayit);
        }, ct);
    }

    /// <summary>
    /// Kaynak ürünün silinmemiş özelliklerini hedef ürünlerin sonuna ekler; aynı grup + ad
    /// zaten varsa satır eklenmez. Zorunluluk ayarı da kopyalanır. Sonuç: hedef ürün
    /// sayısı (kaynak hariç, her ürün en çok bir kez).
    /// </summary>
    public async Task<int> UrunlereKopyalaAsync(
        Guid kaynakUrunId, IReadOnlyCollection<Guid> hedefUrunIdleri,
        Guid personelId, Guid? onaylayanPersonelId = null, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(hedefUrunIdleri);

        // The source is dropped from the targets and repeated ids collapse. Example: {A, B, B,
        // source} becomes {A, B}, and the method returns 2.
        var hedefler = hedefUrunIdleri.Where(h => h != kaynakUrunId).Distinct().ToList();
        if (hedefler.Count == 0)
        {
            throw Hata(KatalogHataKodu.GecersizIstek, "Kopyalanacak en az bir hedef ürün seçin.");
        }

        // The transaction's own result is only a placeholder object. The method's return value
        // comes from the filtered target list.
        await AtomikIslem.CalistirAsync<object>(_db, _ => Task.FromResult<object?>(null), async c =>
        {
            var (personel, onaylayanId) = await YetkiAsync(personelId, onaylayanPersonelId, c);

            // The source is read untracked; its rows only serve as models for the new rows.
            var kaynak = await _db.Urunler.AsNoTracking()
                .Include(u => u.Ozellikler)
                .FirstOrDefaultAsync(u => u.Id == kaynakUrunId, c)
                ?? throw Hata(KatalogHataKodu.UrunBulunamadi, "Kaynak ürün bulunamadı.");

            // Kaynak sırayla okunur — kopyada aynı sıra korunsun diye.
            var kopyalanacak = kaynak.Ozellikler
                .Where(o => !o.Silindi)
                .OrderBy(o => o.SiraNo)
                .ToList();
            // A source without non-deleted rows fails before any target is touched.
            if (kopyalanacak.Count == 0)
            {
                throw Hata(KatalogHataKodu.GecersizIstek, $"'{kaynak.Ad}' ürününde kopyalanacak özellik yok.");
            }

            foreach (var hedefId in hedefler)
            {
                // A missing target, or a target sold by weight (caught by AdetliMi inside
                // SonunaEkleAsync), throws before SaveChangesAsync, so this call saves none of the
                // targets.
                var hedef = await _db.Urunler.FirstOrDefaultAsync(u => u.Id == hedefId, c)
                    ?? throw Hata(KatalogHataKodu.UrunBulunamadi, "Hedef ürünlerden biri bulunamadı.");

                int eklenen = await SonunaEkleAsync(hedef, kopyalanacak, c);
                // The mandatory flag is copied from the source even when no row was added.
                // SonunaEkleAsync has already switched options on.
                hedef.OzellikZorunluMu = kaynak.OzellikZorunluMu;

                Denetim(personel.Id, onaylayanId, hedef.Id, null,
                    $"{eklenen} özellik",
                    $"'{kaynak.Ad}' ürününden özellik kopyalandı: {hedef.Ad}");
            }

            await _db.SaveChangesAsync(c);
            return new object();
        }, ct);
        return hedefler.Count;
    }

    /// <summary>
    /// Yeni şablon ekler ya da var olanı düzenler. Düzenlemede özellik seti
    /// <b>tamamen</b> yeniden yazılır.
    /// </summary>
    public Task<OzellikSablonKarti?> SablonKaydetAsync(
        SablonKaydetIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);

        // Example: '  Tatlılar  ' becomes 'Tatlılar'. A name of only spaces trims to empty and is
        // rejected.
        var ad = (istek.Ad ?? string.Empty).Trim();
        if (ad.Length is > 100 or 0)
        {
            throw Hata(KatalogHataKodu.GecersizIstek, "Şablon adı boş olamaz ve 100 karakteri aşamaz.");
        }

        // Template rows go through the same checks as product rows, and at least one row is also
        // required.
        var satirlar = Dogrula(istek.Ozellikler);
        if (satirlar.Count == 0)
        {
            throw Hata(KatalogHataKodu.GecersizIstek, "Şablonda en az bir özellik olmalıdır.");
        }

        // A missing SablonId means a new template is created; otherwise the existing template is
        // edited.
        bool yeni = istek.SablonId is null;

        // Yeni şablonun kimliği IstekId'dir; aynı istek iki kez gönderilirse ikinci şablon oluşmaz.
        if (yeni && istek.IstekId == Guid.Empty)
        {
            throw Hata(KatalogHataKodu.GecersizIstek, "IstekId zorunludur.");
        }

        // The first delegate checks whether a template with IstekId already exists and, if so,
        // returns its card. Otherwise it yields null.
        return AtomikIslem.CalistirAsync<OzellikSablonKarti?>(_db, async c =>
        {
            // Aynı IstekId ile daha önce kaydedilmişse o şablon döner.
            if (yeni && await _db.OzellikSablonlari.AnyAsync(s => s.Id == istek.IstekId, c))
            {
                return await SablonGetirAsync(istek.IstekId, c);
            }

            return null;
        }, async c =>
        {
            var (personel, onaylayanId) = await YetkiAsync(istek.PersonelId, istek.OnaylayanPersonelId, c);

            // The names of all other templates are loaded and compared in memory, ignoring case
            // under Turkish rules. For a new template the excluded id is IstekId.
            var digerAdlar = await _db.OzellikSablonlari
                .Where(s => s.Id != (istek.SablonId ?? istek.IstekId))
                .Select(s => s.Ad)
                .ToListAsync(c);
            if (digerAdlar.Any(d => string.Compare(d, ad, Tr,
                    System.Globalization.CompareOptions.IgnoreCase) == 0))
            {
                throw Hata(KatalogHataKodu.GecersizIstek, $"'{ad}' adlı bir şablon zaten var.");
            }

            OzellikSablonu sablon;
            List<UrunOzelligi> mevcutSatirlar;

            if (yeni)
            {
                // The new template takes the request id as its key.
                sablon = new OzellikSablonu { Id = istek.IstekId };
                _db.OzellikSablonlari.Add(sablon);
                mevcutSatirlar = new();
            }
            else
            {
                sablon = await _db.OzellikSablonlari.FirstOrDefaultAsync(s => s.Id == istek.SablonId, c)
                    ?? throw Hata(KatalogHataKodu.GecersizIstek, "Şablon bulunamadı.");
                // A template's rows are the option rows whose SablonId points at it. Uygula
                // rewrites them the same way as product rows.
                mevcutSatirlar = await _db.UrunOzellikleri
                    .Where(o => o.SablonId == sablon.Id).ToListAsync(c);
            }

            sablon.Ad = ad;

            // Şablon satırı da bir ürün özelliğidir (UrunId boş, SablonId dolu).
            Uygula(mevcutSatirlar, satirlar, () =>
                new UrunOzelligi { SablonId = sablon.Id });

            // Rules are synced only when Gruplar is given; SablonKurallariniYazAsync validates
            // them and writes them.
            await SablonKurallariniYazAsync(sablon.Id, istek.Gruplar, c);

            // This audit entry uses the entity type OzellikSablonu and the template's id.
            Denetim(personel.Id, onaylayanId, sablon.Id, null,
                $"{ad}: {satirlar.Count} özellik",
                yeni ? "Özellik şablonu eklendi" : "Özellik şablonu düzenlendi",
                "OzellikSablonu");

            await _db.SaveChangesAsync(c);

            // Returns the card read back untracked. It is null only if the template cannot be
            // found.
            return await SablonGetirAsync(sablon.Id, c);
        }, ct);
    }

    /// <summary>Şablon ve özellikleri <b>pasife almak</b> yerine tamamen siler.</summary>
    public Task<IReadOnlyList<OzellikSablonKarti>> SablonSilAsync(
        Guid sablonId, Guid personelId, Guid? onaylayanPersonelId = null, CancellationToken ct = default)
    {
        // Hard delete. The template's rows, rules and assignments and the template itself are
        // removed in one save, and then the fresh template list is returned.
        return AtomikIslem.CalistirAsync<IReadOnlyList<OzellikSablonKarti>>(_db,
            _ => Task.FromResult<IReadOnlyList<OzellikSablonKarti>?>(null), async c =>
        {
            var (personel, onaylayanId) = await YetkiAsync(personelId, onaylayanPersonelId, c);

            // Rows are included so they can be removed together with the template.
            var sablon = await _db.OzellikSablonlari.Include(s => s.Ozellikler)
                .FirstOrDefaultAsync(s => s.Id == sablonId, c)
                ?? throw Hata(KatalogHataKodu.GecersizIstek, "Şablon bulunamadı.");

            // Şablon satırları ve kuralları şablonla birlikte silinir.
            _db.UrunOzellikleri.RemoveRange(sablon.Ozellikler);
            // kurallar is the DbSet itself, so calling RemoveRange on it acts on the same set as
            // _db.OzellikSablonKurallari.
            var kurallar = _db.OzellikSablonKurallari;
            var kuralSatirlari = await _db.OzellikSablonKurallari
                .Where(k => k.SablonId == sablon.Id).ToListAsync(c);
            kurallar.RemoveRange(kuralSatirlari);
            // Ürün ve kategori atamaları da silinir.
            var atamalar = _db.OzellikSablonAtamalari;
            var atamaSatirlari = await _db.OzellikSablonAtamalari
                .Where(a => a.SablonId == sablon.Id).ToListAsync(c);
            atamalar.RemoveRange(atamaSatirlari);
            _db.OzellikSablonlari.Remove(sablon);

            // The old value is the template name; there is no new value.
            Denetim(personel.Id, onaylayanId, sablon.Id, sablon.Ad, null, "Özellik şablonu silindi",
                "OzellikSablonu");

            await _db.SaveChangesAsync(c);

            // The list is re-read after the save, so the deleted template no longer appears.
            return await SablonlariListeleAsync(c);
        }, ct);
    }

    // ----------------------------------------------------------------------
    // Ortak dayanak
    // ----------------------------------------------------------------------

    /// <summary>
    /// Grup kurallarını doğrular (grup adı dolu, sınırlar 0–50 arası, en az en çoktan
    /// büyük değil, aynı grup iki kez yok) ve adları kırpılmış kopyayı döndürür.
    /// </summary>
    private static List<OzellikGrubuKurali> GrupKurallariniDogrula(
        IReadOnlyList<OzellikGrubuKurali> gruplar)
    {
        // Names are trimmed first, so the length and duplicate checks see trimmed values. The
        // input is left unchanged, because with returns copies.
        var dizi = gruplar.Select(g => g with { GrupAdi = (g.GrupAdi ?? string.Empty).Trim() }).ToList();
        foreach (var g in dizi)
        {
            if (g.GrupAdi.Length is > AzamiGrupUzunlugu or 0)
            {
                throw Hata(KatalogHataKodu.GecersizIstek, "Grup kuralı için grup adı girin.");
            }

            // Example: EnAz 2 with EnCok 51 fails here, and so does EnAz -1.
            if (g.EnAz is < 0 or > 50 || g.EnCok is < 0 or > 50)
            {
                throw Hata(KatalogHataKodu.GecersizIstek,
                    $"'{g.GrupAdi}': en az / en çok 0 ile 50 arasında olmalıdır.");
            }

            // En çok 0 = sınırsız.
            if (g.EnCok > 0 && g.EnAz > g.EnCok)
            {
                // Example: EnAz 3 with EnCok 2 throws, while EnAz 3 with EnCok 0 passes, because 0
                // means no upper limit.
                throw Hata(KatalogHataKodu.GecersizIstek,
                    $"'{g.GrupAdi}': en az seçim en çoktan büyük olamaz.");
            }
        }

        // Duplicates are compared after Turkish lowercasing, so 'İçecek' and 'içecek' count as the
        // same group.
        if (dizi.GroupBy(g => g.GrupAdi.ToLower(Tr)).Any(x => x.Count() > 1))
        {
            throw Hata(KatalogHataKodu.GecersizIstek, "Aynı grup için iki kural girilmiş.");
        }

        return dizi;
    }

    /// <summary>
    /// Ürünün grup sınır kurallarını verilen kümeyle eşitler; sınırı olmayan (0 / 0)
    /// ya da kümede bulunmayan kurallar silinir.
    /// </summary>
    private async Task GruplariUygulaAsync(Guid urunId,
        IReadOnlyList<OzellikGrubuKurali> kurallar, CancellationToken ct)
    {
        // Current rules are loaded tracked. Each rule that gets matched is taken out of this list,
        // and whatever remains at the end is removed.
        var mevcut = await _db.UrunOzellikGruplari.Where(g => g.UrunId == urunId).ToListAsync(ct);
        // A 0/0 rule carries no limit, so it is skipped. A stored rule for that group then stays
        // in mevcut and is deleted below. Example: requesting Sos 0/0 removes a stored Sos 1/2
        // rule.
        foreach (var k in kurallar.Where(k => k.EnAz > 0 || k.EnCok > 0))
        {
            // OzellikKurallari.GrupEsit decides which stored rule matches the requested group.
            var g = mevcut.FirstOrDefault(m => OzellikKurallari.GrupEsit(m.GrupAdi, k.GrupAdi));
            if (g is null)
            {
                g = new UrunOzellikGrubu { UrunId = urunId, GrupAdi = k.GrupAdi };
                _db.UrunOzellikGruplari.Add(g);
            }
            else
            {
                mevcut.Remove(g);
            }
            g.EnAz = k.EnAz;
            g.EnCok = k.EnCok;
        }
        // Stored rules that no requested limit matched are removed.
        foreach (var arti in mevcut)
        {
            _db.UrunOzellikGruplari.Remove(arti);
        }
    }

    /// <summary>
    /// Şablonun grup kurallarını verilen kümeyle eşitler; küme verilmezse kurallara dokunulmaz.
    /// </summary>
    private async Task SablonKurallariniYazAsync(Guid sablonId,
        IReadOnlyList<OzellikGrubuKurali>? gruplar, CancellationToken ct)
    {
        // Null means the rules are left as they are. An empty list passes validation and removes
        // every stored rule.
        if (gruplar is null)
        {
            return;
        }

        // Template rules are validated here, because SablonKaydetAsync passes Gruplar on without
        // validating it.
        var temiz = GrupKurallariniDogrula(gruplar)
            .Where(k => k.EnAz > 0 || k.EnCok > 0).ToList();
        var mevcut = await _db.OzellikSablonKurallari
            .Where(k => k.SablonId == sablonId).ToListAsync(ct);
        foreach (var k in temiz)
        {
            var g = mevcut.FirstOrDefault(m => OzellikKurallari.GrupEsit(m.GrupAdi, k.GrupAdi));
            if (g is null)
            {
                g = new OzellikSablonKurali { SablonId = sablonId, GrupAdi = k.GrupAdi };
                _db.OzellikSablonKurallari.Add(g);
            }
            else
            {
                mevcut.Remove(g);
            }
            g.EnAz = k.EnAz;
            g.EnCok = k.EnCok;
        }
        foreach (var arti in mevcut)
        {
            _db.OzellikSablonKurallari.Remove(arti);
        }
    }

    /// <summary>
    /// Özellik grubunu (şablonu) seçilen ürünlere uygular; istenirse seçilen kategorilere
    /// bağlar (kategoriye sonradan eklenen ürünler de grubu alır). Kilo / gram ile satılan
    /// ürünler atlanır ve sonuçta listelenir.
    /// </summary>
    public Task<OzellikAtamaSonucu> SablonUygulaAsync(
        SablonUygulaIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);
        // At least one selector is required: TumUrunler, product ids or category ids.
        if (!istek.TumUrunler && istek.UrunIdleri.Count == 0 && istek.KategoriIdleri.Count == 0)
        {
            throw Hata(KatalogHataKodu.GecersizIstek, "Grubu uygulamak için kategori, ürün ya da 'Tüm ürünler' seçin.");
        }

        // Linking to categories needs category ids, even when TumUrunler is on.
        if (istek.KategoriyeBagla && istek.KategoriIdleri.Count == 0)
        {
            throw Hata(KatalogHataKodu.GecersizIstek, "Kategoriye bağlamak için kategori seçin.");
        }

        return AtomikIslem.CalistirAsync<OzellikAtamaSonucu>(_db, _ => Task.FromResult<OzellikAtamaSonucu?>(null), async c =>
        {
            var (personel, onaylayanId) = await YetkiAsync(istek.PersonelId, istek.OnaylayanPersonelId, c);
            // The template and its rules are read untracked; a missing template throws
            // GecersizIstek.
            var (sablon, kurallar) = await SablonVeKurallarAsync(istek.SablonId, c);

            // Only active products are candidates. Birim is included for the weight check below.
            var hedefler = _db.Urunler.Include(u => u.Birim).Where(u => u.Aktif);
            if (!istek.TumUrunler)
            {
                var urunIdleri = istek.UrunIdleri.Distinct().ToList();
                var kategoriIdleri = istek.KategoriIdleri.Distinct().ToList();
                // A product is targeted when its id is listed or its category is listed. The two
                // conditions are joined with OR in one query, so a product matching both is
                // processed once.
                hedefler = hedefler.Where(u => urunIdleri.Contains(u.Id)
                    || (u.KategoriId != null && kategoriIdleri.Contains(u.KategoriId.Value)));
            }
            var urunListesi = await hedefler.ToListAsync(c);

            int uygulanan = 0;
            var atlanan = new List<string>();
            // Ordinal name order fixes the processing order and the order of the skipped names.
            foreach (var urun in urunListesi.OrderBy(u => u.Ad, StringComparer.Ordinal))
            {
                // Kilo / gram ile satılan ürünlerde özellik seçimi kullanılmaz.
                if (urun.Birim.OndalikliMi || urun.TeraziliMi)
                {
                    atlanan.Add(urun.Ad);
                    continue;
                }

                // UrunUygulaAsync appends the missing rows, writes the template's group limits,
                // records the product assignment and turns options on.
                await UrunUygulaAsync(sablon, kurallar, urun, c);
                Denetim(personel.Id, onaylayanId, urun.Id, null, sablon.Ad ?? "",
                    $"'{sablon.Ad}' özellik grubu uygulandı: {urun.Ad}");
                uygulanan++;
            }

            int bagli = 0;
            if (istek.KategoriyeBagla)
            {
                // Category ids are de-duplicated so one call cannot add the same link twice. Links
                // already stored are checked against the database.
                foreach (var katId in istek.KategoriIdleri.Distinct())
                {
                    // An unknown category aborts the operation before anything is saved.
                    var kat = await _db.Kategoriler.FirstOrDefaultAsync(k => k.Id == katId, c)
                        ?? throw Hata(KatalogHataKodu.KategoriBulunamadi, "Kategori bulunamadı.");
                    // Aynı şablon + kategori bağı zaten varsa yeniden eklenmez.
                    bool varMi = await _db.OzellikSablonAtamalari
                        .AnyAsync(a => a.SablonId == sablon.Id && a.KategoriId == katId, c);
                    if (!varMi)
                    {
                        _db.OzellikSablonAtamalari.Add(new OzellikSablonAtamasi
                        {
                            SablonId = sablon.Id,
                            KategoriId = katId,
                        });
                        Denetim(personel.Id, onaylayanId, katId, null, sablon.Ad,
                            $"'{sablon.Ad}' özellik grubu kategoriye bağlandı (yeni ürünler alır): {kat.Ad}",
                            varlikTuru: "Kategori");
                        bagli++;
                    }
                }
            }

            await _db.SaveChangesAsync(c);
            // The result holds the number of products updated, the number of new category links
            // and the names of the skipped products.
            return new OzellikAtamaSonucu(uygulanan, bagli, atlanan);
        }, ct);
    }

    /// <summary>
    /// Özellik grubundan gelen satırları (grup + ad eşleşmesiyle) ve grubun kurallarını
    /// üründen kaldırır; ürünün grupla ataması da silinir. Üründe özellik kalmazsa
    /// özellik seçimi kapatılır.
    /// </summary>
    public Task SablonKaldirAsync(
        Guid sablonId, Guid urunId, Guid personelId, Guid? onaylayanPersonelId = null,
        CancellationToken ct = default)
    {
        // Removes a template's effect from one product. It deletes the rows whose group and name
        // match the template, drops group limits that no longer cover any row, deletes the
        // assignment and switches options off when no row remains.
        return AtomikIslem.CalistirAsync<object>(_db, _ => Task.FromResult<object?>(null), async c =>
        {
            var (personel, onaylayanId) = await YetkiAsync(personelId, onaylayanPersonelId, c);
            var (sablon, kurallar) = await SablonVeKurallarAsync(sablonId, c);

            var urun = await _db.Urunler.FirstOrDefaultAsync(u => u.Id == urunId, c)
                ?? throw Hata(KatalogHataKodu.UrunBulunamadi, "Ürün bulunamadı.");

            // These are the keys of the template's non-deleted rows. Product rows are matched by
            // group and name rather than by id, because applying a template creates new rows with
            // their own ids.
            var anahtarlar = sablon.Ozellikler.Where(o => !o.Silindi)
                .Select(o => Anahtar(o.GrupAdi, o.Ad))
                .ToHashSet();
            var ozellikler = await _db.UrunOzellikleri
                .Where(o => o.UrunId == urunId).ToListAsync(c);
            int kaldirilan = 0;
            foreach (var o in ozellikler.Where(o => anahtarlar.Contains(Anahtar(o.GrupAdi, o.Ad))))
            {
                _db.UrunOzellikleri.Remove(o);
                // Silindi is also set on the tracked entity, so the in-memory kalanlar filter
                // below leaves these rows out before the save.
                o.Silindi = true;
                kaldirilan++;
            }

            var kalanlar = ozellikler.Where(o => !o.Silindi).ToList();

            // Şablonun grup kuralı, üründe o gruptan satır kalmadıysa kaldırılır.
            var sablonGruplari = sablon.Ozellikler.Select(o => o.GrupAdi)
                .Concat(kurallar.Select(k => k.GrupAdi))
                .ToList();
            // A product group limit is removed only if its group appears in the template's rows or
            // rules and no remaining product row is in that group. Example: if the product keeps
            // its own Sos row, the Sos limit stays.
            foreach (var g in await _db.UrunOzellikGruplari.Where(x => x.UrunId == urunId).ToListAsync(c))
            {
                if (sablonGruplari.Any(s => OzellikKurallari.GrupEsit(s, g.GrupAdi))
                    && !kalanlar.Any(k => OzellikKurallari.GrupEsit(k.GrupAdi, g.GrupAdi)))
                {
                    _db.UrunOzellikGruplari.Remove(g);
                }
            }

            // The product's assignment to this template is removed, so it no longer appears in
            // SablonAtamalariAsync.
            var atamalar = await _db.OzellikSablonAtamalari
                .Where(a => a.SablonId == sablonId && a.UrunId == urunId).ToListAsync(c);
            foreach (var atama in atamalar)
            {
                _db.OzellikSablonAtamalari.Remove(atama);
            }

            // Options are switched off only when no row at all remains, including rows that did
            // not come from this template.
            if (kalanlar.Count == 0)
            {
                urun.OzellikAktifMi = false;
                urun.OzellikZorunluMu = false;
            }
            _db.Urunler.Entry(urun).State = EntityState.Modified;

            Denetim(personel.Id, onaylayanId, urun.Id,
                $"{sablon.Ad}: {kaldirilan} seçenek", null,
                $"'{sablon.Ad}' özellik grubu üründen kaldırıldı: {urun.Ad}");
            await _db.SaveChangesAsync(c);
            return new object();
        }, ct);
    }

    /// <summary>Özellik grubunun kategori bağını kaldırır (atama satırı silinir; ürün özelliklerine dokunulmaz).</summary>
    public Task KategoriBaginiKaldirAsync(
        Guid sablonId, Guid kategoriId, Guid personelId, Guid? onaylayanPersonelId = null,
        CancellationToken ct = default)
    {
        // Every link row for this template and category is removed, each with its own audit entry.
        // If no row matches, nothing changes.
        return AtomikIslem.CalistirAsync<object>(_db, _ => Task.FromResult<object?>(null), async c =>
        {
            var (personel, onaylayanId) = await YetkiAsync(personelId, onaylayanPersonelId, c);
            foreach (var atama in await _db.OzellikSablonAtamalari
                         .Include(a => a.Sablon).Include(a => a.Kategori)
                         .Where(a => a.SablonId == sablonId && a.KategoriId == kategoriId).ToListAsync(c))
            {
                _db.OzellikSablonAtamalari.Remove(atama);
                // Sablon is included for the audit text. Kategori may be null, so its name is read
                // with ?. instead.
                Denetim(personel.Id, onaylayanId, kategoriId, atama.Sablon.Ad, null,
                    $"'{atama.Sablon.Ad}' özellik grubunun kategori bağı kaldırıldı: {atama.Kategori?.Ad}",
                    varlikTuru: "Kategori");
            }
            await _db.SaveChangesAsync(c);
            return new object();
        }, ct);
    }

    /// <summary>
    /// Ürünün kategorisine bağlı özellik gruplarını ürüne uygular. Kilo / gram ile satılan
    /// ya da kategorisiz ürünlerde hiçbir şey yapmaz. Sonuç: uygulanan grup sayısı.
    /// </summary>
    public static async Task<int> KategoriGruplariniUygulaAsync(PosDbContext db, Urun urun, bool ondalikliMi,
        Guid personelId, Guid? onaylayanId, CancellationToken ct = default)
    {
        // Returns 0 without changing anything for a product without a category, when ondalikliMi
        // is true, or for a product sold by weight. The decimal-unit flag comes in as a parameter
        // instead of being read from urun.Birim.
        if (urun.KategoriId is not Guid kategoriId || ondalikliMi || urun.TeraziliMi)
        {
            return 0;
        }

        // These are the distinct template ids linked to the category, so a template linked twice
        // is applied once.
        var sablonIdleri = await db.OzellikSablonAtamalari.AsNoTracking()
            .Where(a => a.KategoriId == kategoriId)
            .Select(a => a.SablonId)
            .Distinct()
            .ToListAsync(ct);
        if (sablonIdleri.Count == 0)
        {
            return 0;
        }

        // A service working on the caller's context. Its changes and audit rows are only staged,
        // with no permission check and no save, so the caller has to save them.
        var servis = new OzellikServisi(db);
        foreach (var sablonId in sablonIdleri)
        {
            var (sablon, kurallar) = await servis.SablonVeKurallarAsync(sablonId, ct);
            // UrunUygulaAsync reads rows from the change tracker, so rows added for an earlier
            // template in this loop count as existing for the next one. A shared group and name is
            // therefore added only once.
            await servis.UrunUygulaAsync(sablon, kurallar, urun, ct);
            servis.Denetim(personelId, onaylayanId, urun.Id, null, sablon.Ad,
                $"'{sablon.Ad}' özellik grubu kategoriye bağlı olduğu için uygulandı: {urun.Ad}");
        }

        // Returns the number of templates applied, even if some of them added no rows.
        return sablonIdleri.Count;
    }

    /// <summary>
    /// Loads a template with its rows and its rules, both untracked. A missing template throws
    /// GecersizIstek.
    /// </summary>
    private async Task<(OzellikSablonu Sablon, List<OzellikSablonKurali> Kurallar)> SablonVeKurallarAsync(
        Guid sablonId, CancellationToken ct)
    {
        var sablon = await _db.OzellikSablonlari.AsNoTracking()
            .Include(s => s.Ozellikler)
            .FirstOrDefaultAsync(s => s.Id == sablonId, ct)
            ?? throw Hata(KatalogHataKodu.GecersizIstek, "Özellik grubu bulunamadı.");
        var kurallar = await _db.OzellikSablonKurallari.AsNoTracking()
            .Where(k => k.SablonId == sablonId)
            .ToListAsync(ct);
        return (sablon, kurallar);
    }

    /// <summary>
    /// Şablonun özelliklerini ürünün sonuna ekler (aynı grup + ad atlanır), grup kurallarını
    /// yazar ve ürünün şablona atamasını kaydeder.
    /// </summary>
    private async Task UrunUygulaAsync(OzellikSablonu sablon, IReadOnlyList<OzellikSablonKurali> kurallar,
        Urun urun, CancellationToken ct)
    {
        // Henüz kaydedilmemiş ürünün veritabanında satırı olmaz; bağlamdaki satırlara bakılır.
        bool yeniUrun = _db.Entry(urun).State == EntityState.Added;

        // For a saved product its rows are loaded into the tracker first. From then on the tracker
        // is the only source, covering both loaded rows and rows added but not yet saved.
        if (!yeniUrun)
        {
            await _db.UrunOzellikleri.Where(o => o.UrunId == urun.Id).LoadAsync(ct);
        }
        // Entries already marked Deleted are ignored, so a removed row does not block adding the
        // same key again.
        var mevcut = _db.ChangeTracker.Entries<UrunOzelligi>()
                .Where(e => e.Entity.UrunId == urun.Id && e.State != EntityState.Deleted)
                .Select(e => e.Entity)
                .ToList();

        var anahtarlar = mevcut.Select(m => Anahtar(m.GrupAdi, m.Ad)).ToHashSet();
        // New rows continue after the highest SiraNo. With a maximum of 4 and two new rows, they
        // get 5 and 6.
        int sira = mevcut.Select(m => m.SiraNo).DefaultIfEmpty(0).Max();
        foreach (var o in sablon.Ozellikler.Where(o => !o.Silindi).OrderBy(o => o.SiraNo))
        {
            // HashSet.Add returns false when the key is already present, which also skips
            // duplicates within the template itself.
            if (!anahtarlar.Add(Anahtar(o.GrupAdi, o.Ad)))
            {
                continue;
            }

            _db.UrunOzellikleri.Add(new UrunOzelligi
            {
                UrunId = urun.Id,
                GrupAdi = o.GrupAdi,
                Ad = o.Ad,
                EkFiyat = o.EkFiyat,
                Aktif = o.Aktif,
                SiraNo = ++sira,
                Malzemesiz = o.Malzemesiz,
                PorsiyonKatsayisi = o.PorsiyonKatsayisi,
            });
        }

        // Group limits are written only when the template has rules. Product rules for other
        // groups are kept, and rules for matching groups take the template's limits.
        if (kurallar.Count > 0)
        {
            if (!yeniUrun)
            {
                await _db.UrunOzellikGruplari.Where(g => g.UrunId == urun.Id).LoadAsync(ct);
            }
            var gruplar = _db.ChangeTracker.Entries<UrunOzellikGrubu>()
                .Where(e => e.Entity.UrunId == urun.Id && e.State != EntityState.Deleted)
                .Select(e => e.Entity)
                .ToList();
            foreach (var k in kurallar)
            {
                var g = gruplar.FirstOrDefault(m => OzellikKurallari.GrupEsit(m.GrupAdi, k.GrupAdi));
                if (g is null)
                {
                    g = new UrunOzellikGrubu { UrunId = urun.Id, GrupAdi = k.GrupAdi };
                    _db.UrunOzellikGruplari.Add(g);
                }
                g.EnAz = k.EnAz;
                g.EnCok = k.EnCok;
            }
        }

        // For a product that is not yet saved, the database query is skipped and an assignment is
        // always added.
        bool atanmis = !yeniUrun && await _db.OzellikSablonAtamalari
            .AnyAsync(a => a.SablonId == sablon.Id && a.UrunId == urun.Id, ct);
        if (!atanmis)
        {
            _db.OzellikSablonAtamalari.Add(new OzellikSablonAtamasi
            {
                SablonId = sablon.Id,
                UrunId = urun.Id,
            });
        }

        // Options are switched on. A product in the Added state keeps that state, so it is still
        // inserted rather than updated.
        urun.OzellikAktifMi = true;
        if (!yeniUrun)
        {
            _db.Entry(urun).State = EntityState.Modified;
        }
    }

    /// <summary>
    /// Gelen satırları kırpar ve doğrular: porsiyon katsayısı, satır sayısı, ad / grup
    /// uzunluğu, ek fiyat sınırı, aynı grupta aynı ad ve aynı Id'nin iki kez gelmesi.
    /// Malzemesiz satırlarda ek fiyat ve porsiyon katsayısı sıfırlanır.
    /// </summary>
    private static List<TemizSatir> Dogrula(IReadOnlyList<OzellikSatiri> girdi)
    {
        // A null input is treated as an empty list. Malzemesiz rows have their extra price and
        // portion factor set to zero before any check, so their incoming values never cause an
        // error.
        var satirlar = (girdi ?? Array.Empty<OzellikSatiri>())
            .Select(s => new TemizSatir(
                s.Id,
                (s.GrupAdi ?? string.Empty).Trim(),
                (s.Ad ?? string.Empty).Trim(),
                s.Malzemesiz ? 0L : s.EkFiyat,
                s.Aktif,
                s.Malzemesiz,
                s.Malzemesiz ? 0 : s.PorsiyonKatsayisi))
            .ToList();

        // The portion check skips 0, which means the factor is not set. Example: 50 (0.05) and
        // 5001 fail, while 1500 (1.5) passes.
        foreach (var s in satirlar.Where(s => s.PorsiyonKatsayisi != 0))
        {
            if (s.PorsiyonKatsayisi is < AsgariPorsiyon or > AzamiPorsiyon)
            {
                throw Hata(KatalogHataKodu.GecersizIstek,
                    $"'{s.Ad}': porsiyon katsayısı 0,1 ile 5 arasında olmalıdır.");
            }
        }

        // The count limit applies to the incoming list as a whole.
        if (satirlar.Count > AzamiOzellikSayisi)
        {
            throw Hata(KatalogHataKodu.GecersizIstek,
                $"Bir üründe en fazla {AzamiOzellikSayisi} özellik olabilir.");
        }

        foreach (var s in satirlar)
        {
            if (s.Ad.Length is > AzamiAdUzunlugu or 0)
            {
                throw Hata(KatalogHataKodu.GecersizIstek,
                    $"Özellik adı boş olamaz ve {AzamiAdUzunlugu} karakteri aşamaz.");
            }

            if (s.GrupAdi.Length > AzamiGrupUzunlugu)
            {
                throw Hata(KatalogHataKodu.GecersizIstek,
                    $"Grup adı {AzamiGrupUzunlugu} karakteri aşamaz.");
            }

            if (s.EkFiyat < 0L)
            {
                throw Hata(KatalogHataKodu.FiyatGecersiz, $"'{s.Ad}' ek fiyatı negatif olamaz.");
            }

            if (s.EkFiyat > AzamiEkFiyat)
            {
                throw Hata(KatalogHataKodu.FiyatGecersiz, $"'{s.Ad}' ek fiyatı çok yüksek.");
            }
        }

        // Rows in the same group whose names differ only by case or surrounding spaces share a key
        // and are rejected. The same name in different groups is allowed.
        var cift = satirlar.GroupBy(s => Anahtar(s.GrupAdi, s.Ad)).FirstOrDefault(g => g.Count() > 1);
        if (cift is not null)
        {
            throw Hata(KatalogHataKodu.GecersizIstek,
                $"'{cift.First().Ad}' özelliği aynı grupta iki kez tanımlanmış.");
        }

        // Two rows carrying the same existing id would both be written onto one entity in Uygula,
        // so this is rejected. Rows without an id are new and are not compared.
        if (satirlar.Where(s => s.Id is not null).GroupBy(s => s.Id).Any(g => g.Count() > 1))
        {
            throw Hata(KatalogHataKodu.GecersizIstek, "Aynı özellik listede iki kez var.");
        }

        return satirlar;
    }

    /// <summary>
    /// Satır kümesini mevcut satırlara yazar: Id'si eşleşen satır güncellenir, eşleşmeyen
    /// için yeni satır oluşturulur; kümede olmayan mevcut satırlar silinir. Sıra numaraları
    /// kümedeki sıraya göre yeniden verilir.
    /// </summary>
    private void Uygula(List<UrunOzelligi> mevcut, List<TemizSatir> satirlar, Func<UrunOzelligi> yeniOlustur)
    {
        // These are the ids of the entities written from the request. Any row in mevcut that is
        // missing from this set is removed afterwards.
        var tutulan = new HashSet<Guid>();
        int sira = 0;
        foreach (var s in satirlar)
        {
            // An id that is not among the current rows leads to a new row instead of an update.
            var kayit = s.Id is Guid id ? mevcut.FirstOrDefault(m => m.Id == id) : null;
            if (kayit is null)
            {
                kayit = yeniOlustur();
                _db.UrunOzellikleri.Add(kayit);
                // The new row is added to mevcut, so the removal pass below checks it against
                // tutulan like the other rows.
                mevcut.Add(kayit);
            }

            kayit.GrupAdi = s.GrupAdi;
            kayit.Ad = s.Ad;
            kayit.EkFiyat = s.EkFiyat;
            kayit.Aktif = s.Aktif;
            kayit.Malzemesiz = s.Malzemesiz;
            kayit.PorsiyonKatsayisi = s.PorsiyonKatsayisi;
            // SiraNo restarts from 1 in request order, so the third row in the request gets 3
            // whatever number it had before.
            kayit.SiraNo = ++sira;
            tutulan.Add(kayit.Id);
        }

        // Removed rows also get Silindi set to true, which UrunKaydetAsync uses to leave them out
        // of its after-state summary.
        foreach (var fazla in mevcut.Where(m => !tutulan.Contains(m.Id)).ToList())
        {
            _db.UrunOzellikleri.Remove(fazla);
            fazla.Silindi = true;
        }
    }

    /// <summary>
    /// Append helper shared by SablondanEkleAsync and UrunlereKopyalaAsync. It refuses products
    /// sold by weight, skips rows whose group and name key the product already has, numbers new
    /// rows after the current highest SiraNo, switches options on and returns how many rows it
    /// added.
    /// </summary>
    private async Task<int> SonunaEkleAsync(Urun urun, IEnumerable<UrunOzelligi> kaynak, CancellationToken ct)
    {
        await _db.Entry(urun).Reference(u => u.Birim).LoadAsync(ct);
        AdetliMi(urun);

        var mevcut = await _db.UrunOzellikleri
            .Where(o => o.UrunId == urun.Id)
            .ToListAsync(ct);

        var varOlanlar = mevcut.Select(m => Anahtar(m.GrupAdi, m.Ad)).ToHashSet();
        // Example: existing numbers 1 to 4 and three new rows give 5, 6 and 7. An empty product
        // starts from 1.
        var siraBase = mevcut.Select(m => m.SiraNo).DefaultIfEmpty(0).Max();
        int eklenen = 0;
        foreach (var o in kaynak)
        {
            // The key goes into the same set, so a duplicate inside the source list is also added
            // only once.
            if (!varOlanlar.Add(Anahtar(o.GrupAdi, o.Ad)))
            {
                continue;
            }

            _db.UrunOzellikleri.Add(new UrunOzelligi
            {
                UrunId = urun.Id,
                GrupAdi = o.GrupAdi,
                Ad = o.Ad,
                EkFiyat = o.EkFiyat,
                Aktif = o.Aktif,
                SiraNo = ++siraBase,
                Malzemesiz = o.Malzemesiz,
                PorsiyonKatsayisi = o.PorsiyonKatsayisi,
            });
            eklenen++;
        }

        urun.OzellikAktifMi = true;
        _db.Urunler.Entry(urun).State = EntityState.Modified;
        return eklenen;
    }

    /// <summary>
    /// Throws when the product's unit is decimal or the product is sold by weight. It reads
    /// urun.Birim, which each caller loads or includes first.
    /// </summary>
    private static void AdetliMi(Urun urun)
    {
        if (urun.Birim.OndalikliMi || urun.TeraziliMi)
        {
            throw Hata(KatalogHataKodu.GecersizIstek,
                $"'{urun.Ad}' kilo / gram ile satılıyor; özellik seçimi yalnızca adet ile satılan ürünlerde kullanılabilir.");
        }
    }

    // ----------------------------------------------------------------------
    // Yardımcılar
    // ----------------------------------------------------------------------

    private async Task<OzellikSablonKarti?> SablonGetirAsync(Guid id, CancellationToken ct)
    {
        // Returns null for an unknown id instead of throwing, unlike SablonVeKurallarAsync.
        var sablon = await _db.OzellikSablonlari.AsNoTracking()
            .Include(s => s.Ozellikler)
            .FirstOrDefaultAsync(s => s.Id == id, ct);
        if (sablon is null)
        {
            return null;
        }

        var kurallar = await _db.OzellikSablonKurallari.AsNoTracking()
            .Where(k => k.SablonId == id).ToListAsync(ct);
        return SablonKarti(sablon, kurallar);
    }

    /// <summary>
    /// The card holds only non-deleted rows in SiraNo order, with rules sorted by group name,
    /// ignoring case under Turkish rules.
    /// </summary>
    private static OzellikSablonKarti SablonKarti(OzellikSablonu s,
        IEnumerable<OzellikSablonKurali> kurallarIc) =>
        new(s.Id, s.Ad, s.Ozellikler.Where(o => !o.Silindi).OrderBy(o => o.SiraNo).Select(Kart).ToList())
        {
            Gruplar = kurallarIc.OrderBy(k => k.GrupAdi, StringComparer.Create(Tr, ignoreCase: true))
                .Select(k => new OzellikGrubuKurali(k.GrupAdi, k.EnAz, k.EnCok)).ToList(),
        };

    private static OzellikKarti Kart(UrunOzelligi o) => new(
        o.Id, o.GrupAdi, o.Ad, o.EkFiyat, o.SiraNo, o.Aktif)
    {
        Malzemesiz = o.Malzemesiz,
        PorsiyonKatsayisi = o.PorsiyonKatsayisi,
    };

    /// <summary>
    /// Builds a key that ignores case and surrounding spaces: each part is trimmed, lowercased in
    /// Turkish and joined by the U+001F control character so the two parts cannot run together.
    /// Example: (' Sos', 'ACI') and ('sos', 'acı') give the same key.
    /// </summary>
    private static string Anahtar(string grup, string ad) =>
        grup.Trim().ToLower(Tr) + "\u001F" + ad.Trim().ToLower(Tr);

    /// <summary>
    /// Audit summary: the two flags, then each non-deleted row as group/name+price in SiraNo order,
    /// marked '(pasif)' when inactive. Example: 'Aktif=True; Zorunlu=False; Sos/Acı+500'.
    /// </summary>
    private static string Ozet(bool aktif, bool zorunlu, IEnumerable<UrunOzelligi> ozellikler) =>
        $"Aktif={aktif}; Zorunlu={zorunlu}; " + string.Join(", ", ozellikler
            .Where(o => !o.Silindi)
            .OrderBy(o => o.SiraNo)
            .Select(o => $"{o.GrupAdi}/{o.Ad}+{o.EkFiyat}{(o.Aktif ? "" : "(pasif)")}"));

    /// <summary>
    /// Checks the UrunYonetimi permission through PersonelYetkileri. The error callback gives
    /// OnayGerekli when its flag is true and YetkiYok otherwise.
    /// </summary>
    private Task<(Personel Personel, Guid? OnaylayanId)> YetkiAsync(
        Guid personelId, Guid? onaylayanId, CancellationToken ct) =>
        PersonelYetkileri.DogrulaAsync(_db, personelId, onaylayanId, Yetki.UrunYonetimi,
            "Ürün özelliklerini düzenleme yetkiniz yok. Yönetici onayı gerekli.",
            (yetki, mesaj) => Hata(yetki ? KatalogHataKodu.OnayGerekli : KatalogHataKodu.YetkiYok, mesaj),
            ct);

    /// <summary>
    /// Only adds the audit entity; the caller's next SaveChangesAsync writes it. Islem is always
    /// UrunGuncelleme, and the entity type defaults to Urun.
    /// </summary>
    private void Denetim(Guid personelId, Guid? onaylayanId, Guid varlikId, string? eski, string? yeni,
        string aciklama, string varlikTuru = "Urun")
    {
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.UrunGuncelleme,
            PersonelId = personelId,
            OnaylayanPersonelId = onaylayanId,
            VarlikTuru = varlikTuru,
            VarlikId = varlikId,
            EskiDeger = Kisalt(eski),
            YeniDeger = Kisalt(yeni),
            Aciklama = aciklama,
        });
    }

    /// <summary>
    /// Values longer than 1900 characters are cut to 1900 and an ellipsis is added, so a
    /// 2500-character value becomes 1901 characters. Null and shorter values pass through
    /// unchanged.
    /// </summary>
    private static string? Kisalt(string? s)
    {
        if (s is null || s.Length <= 1900)
        {
            return s;
        }

        return s.Substring(0, 1900) + "…";
    }

    /// <summary>
    /// Domain failures in this class are raised as KatalogIslemException carrying a
    /// KatalogHataKodu.
    /// </summary>
    private static KatalogIslemException Hata(KatalogHataKodu kod, string mesaj) => new(kod, mesaj);

    /// <summary>
    /// A trimmed row produced by Dogrula and consumed by Uygula. Malzemesiz and PorsiyonKatsayisi
    /// default to false and 0.
    /// </summary>
    private sealed record TemizSatir(
        Guid? Id, string GrupAdi, string Ad, long EkFiyat, bool Aktif,
        bool Malzemesiz = false, int PorsiyonKatsayisi = 0);
}
