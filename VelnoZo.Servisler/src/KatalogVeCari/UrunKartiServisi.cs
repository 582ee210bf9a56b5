/*
 * Manages the extra fields on a product card, its preparation section and its starter course,
 * checks for duplicate products before saving, and lists and saves brands, all through one
 * injected `PosDbContext`. Each save method loads the tracked entity, validates and normalizes the
 * input, and returns early when nothing would change. Otherwise it adds a `DenetimKaydi` to the
 * same context, so a single `SaveChangesAsync` stores the product change and its audit row
 * together. Read methods use `AsNoTracking`, and text is trimmed by `Bos`, cut to length by
 * `Kirp`, and lowercased or sorted with the Turkish culture in `Tr`.
 */
using System.Globalization;
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Ürün kartının ek bilgilerini yönetir: marka, SKU, grup kodu, satışa
/// kapalı, vergi-hariç fiyat, kargo şirketi, paket birimi, desi/ağırlık/paket
/// miktarı; hazırlanma bölümü ve marş kursu; marka listesi; mükerrer
/// barkod/SKU/ad denetimi.
/// </summary>
public sealed class UrunKartiServisi
{
    /// <summary>
    /// The single context shared by every method; tracked changes made in one method are persisted
    /// only by that method's own `SaveChangesAsync` call.
    /// </summary>
    private readonly PosDbContext _db;

    public UrunKartiServisi(PosDbContext db) { _db = db; }

    /// <summary>
    /// Ürünün ek bilgileri.
    /// </summary>
    /// <exception cref="KatalogIslemException">Ürün yok.</exception>
    public async Task<UrunEkBilgileri> GetirAsync(Guid urunId, CancellationToken ct = default)
    {
        // Read-only load. A missing product throws `UrunBulunamadi` instead of returning null.
        var u = await _db.Urunler.AsNoTracking()
                          .FirstOrDefaultAsync(x => x.Id == urunId, ct)
                ?? throw new KatalogIslemException(KatalogHataKodu.UrunBulunamadi, "Ürün bulunamadı.");

        return new UrunEkBilgileri(
            u.MarkaId, u.Sku, u.GrupKodu, u.SatisaKapali, u.VergiHaricFiyat,
            u.KargoSirketi, u.PaketBirimi, u.Desi, u.AgirlikGram, u.PaketMiktari);
    }

    /// <summary>
    /// Ek bilgileri kaydeder + denetim kaydı. Değişiklik yoksa kayıt yazılmaz.
    /// </summary>
    /// <exception cref="KatalogIslemException">Ürün/marka yok, SKU kullanımda,
    /// desi/ağırlık/paket miktarı negatif.</exception>
    public async Task KaydetAsync(Guid urunId, UrunEkBilgileri ek, Guid personelId,
        CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(ek);
        // Loaded with tracking so the property assignments below become updates on save.
        var u = await _db.Urunler.FirstOrDefaultAsync(x => x.Id == urunId, ct)
                ?? throw new KatalogIslemException(KatalogHataKodu.UrunBulunamadi, "Ürün bulunamadı.");

        // Blank or whitespace SKU becomes null and skips the uniqueness query, so any number of
        // products may have no SKU.
        var sku = Bos(ek.Sku);
        // The product's own row is excluded, so re-saving an unchanged SKU does not conflict with
        // itself.
        if (sku != null && await _db.Urunler.AnyAsync(x => x.Sku == sku && x.Id != urunId, ct))
            throw new KatalogIslemException(KatalogHataKodu.SkuZatenKayitli,
                "'" + sku + "' SKU kodu başka bir üründe kayıtlı.");
        // A null `MarkaId` clears the brand with no lookup; a non-null one must exist in
        // `Markalar`.
        if (ek.MarkaId is { } mid && !await _db.Markalar.AnyAsync(x => x.Id == mid, ct))
            throw new KatalogIslemException(KatalogHataKodu.MarkaGecersiz, "Seçilen marka bulunamadı.");
        if (ek.Desi < 0 || ek.AgirlikGram < 0 || ek.PaketMiktari < 0)
            throw new KatalogIslemException(KatalogHataKodu.MiktarGecersiz,
                "Desi, ağırlık ve paket miktarı negatif olamaz.");

        // Snapshot taken before the assignments below change `u`; moving it later would make it
        // equal to `sonra`.
        var once = new UrunEkBilgileri(u.MarkaId, u.Sku, u.GrupKodu, u.SatisaKapali, u.VergiHaricFiyat,
            u.KargoSirketi, u.PaketBirimi, u.Desi, u.AgirlikGram, u.PaketMiktari);

        u.MarkaId = ek.MarkaId;
        u.Sku = sku;
        // Free-text fields are trimmed and truncated, e.g. a 70-character group code keeps its
        // first 64 characters.
        u.GrupKodu = Kirp(ek.GrupKodu, 64);
        u.SatisaKapali = ek.SatisaKapali;
        u.VergiHaricFiyat = ek.VergiHaricFiyat;
        u.KargoSirketi = Kirp(ek.KargoSirketi, 100);
        u.PaketBirimi = Kirp(ek.PaketBirimi, 30);
        u.Desi = ek.Desi;
        u.AgirlikGram = ek.AgirlikGram;
        u.PaketMiktari = ek.PaketMiktari;

        // Built from the already normalized values, so input that differs only by surrounding
        // spaces or by text past a length limit counts as no change.
        var sonra = new UrunEkBilgileri(u.MarkaId, u.Sku, u.GrupKodu, u.SatisaKapali, u.VergiHaricFiyat,
            u.KargoSirketi, u.PaketBirimi, u.Desi, u.AgirlikGram, u.PaketMiktari);

        // Nothing is saved when the two snapshots compare equal, so no audit row is written.
        if (once == sonra) return;

        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.UrunGuncelleme,
            PersonelId = personelId,
            VarlikTuru = "Urun",
            VarlikId = u.Id,
            Aciklama = "Ürün kartı ek bilgileri güncellendi: " + u.Ad
                       + (u.SatisaKapali ? " (satışa kapalı)" : string.Empty),
        });
        // Stores the field updates and the audit row in one call.
        await _db.SaveChangesAsync(ct);
    }

    /// <summary>
    /// Ürünün sipariş hazırlanma bölümü.
    /// </summary>
    public async Task<string?> HazirlanmaBolumuGetirAsync(Guid urunId, CancellationToken ct = default)
    {
        // Projects only the one column; the anonymous object is non-null even when the column is
        // null, so the throw means only that the product is missing.
        var u = await _db.Urunler.AsNoTracking().Where(x => x.Id == urunId)
                                    .Select(x => new { x.HazirlanmaBolumu })
                                    .FirstOrDefaultAsync(ct)
                ?? throw new KatalogIslemException(KatalogHataKodu.UrunBulunamadi, "Ürün bulunamadı.");
        return u.HazirlanmaBolumu;
    }

    /// <summary>
    /// The input is normalized first; when `tanimliBolumler` is given, a listed entry that the
    /// shared comparer treats as equal replaces it, otherwise the normalized value is kept. An
    /// ordinal comparison with the stored value skips the write when nothing changes, and the audit
    /// row records the old and new values, showing null as "(bölümsüz)".
    /// </summary>
    public async Task HazirlanmaBolumuKaydetAsync(Guid urunId, string? bolum, Guid personelId,
        IReadOnlyList<string>? tanimliBolumler = null, CancellationToken ct = default)
    {
        var u = await _db.Urunler.FirstOrDefaultAsync(x => x.Id == urunId, ct)
                ?? throw new KatalogIslemException(KatalogHataKodu.UrunBulunamadi, "Ürün bulunamadı.");

        // `tanimliBolumler` verilirse listedeki yazımı esas alınır.
        var yeni = VelnoZo.Servisler.Ayarlar.SiparisBolumleri.Normallestir(bolum);
        if (yeni != null && tanimliBolumler != null)
            yeni = tanimliBolumler.FirstOrDefault(b =>
                VelnoZo.Servisler.Ayarlar.SiparisBolumleri.Karsilastirici.Equals(b, yeni)) ?? yeni;
        if (string.Equals(u.HazirlanmaBolumu, yeni, StringComparison.Ordinal)) return;

        var eski = u.HazirlanmaBolumu;
        u.HazirlanmaBolumu = yeni;
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.UrunGuncelleme,
            PersonelId = personelId,
            VarlikTuru = "Urun",
            VarlikId = u.Id,
            EskiDeger = eski,
            YeniDeger = yeni,
            Aciklama = "Sipariş hazırlanma bölümü: " + u.Ad + " → " + (yeni ?? "(bölümsüz)"),
        });
        await _db.SaveChangesAsync(ct);
    }

    /// <summary>
    /// Ürünün marş kursu.
    /// </summary>
    public async Task<string?> KursGetirAsync(Guid urunId, CancellationToken ct = default)
    {
        var u = await _db.Urunler.AsNoTracking().Where(x => x.Id == urunId)
                                    .Select(x => new { x.Kurs })
                                    .FirstOrDefaultAsync(ct)
                ?? throw new KatalogIslemException(KatalogHataKodu.UrunBulunamadi, "Ürün bulunamadı.");
        return u.Kurs;
    }

    /// <summary>
    /// Same flow as the preparation-section save, applied to `Kurs` with `tanimliKurslar`; a null
    /// result is shown as "(kurssuz)" in the audit text.
    /// </summary>
    public async Task KursKaydetAsync(Guid urunId, string? kurs, Guid personelId,
        IReadOnlyList<string>? tanimliKurslar = null, CancellationToken ct = default)
    {
        var u = await _db.Urunler.FirstOrDefaultAsync(x => x.Id == urunId, ct)
                ?? throw new KatalogIslemException(KatalogHataKodu.UrunBulunamadi, "Ürün bulunamadı.");

        var yeni = VelnoZo.Servisler.Ayarlar.SiparisBolumleri.Normallestir(kurs);
        if (yeni != null && tanimliKurslar != null)
            yeni = tanimliKurslar.FirstOrDefault(k =>
                VelnoZo.Servisler.Ayarlar.SiparisBolumleri.Karsilastirici.Equals(k, yeni)) ?? yeni;
        if (string.Equals(u.Kurs, yeni, StringComparison.Ordinal)) return;

        var eski = u.Kurs;
        u.Kurs = yeni;
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.UrunGuncelleme,
            PersonelId = personelId,
            VarlikTuru = "Urun",
            VarlikId = u.Id,
            EskiDeger = eski,
            YeniDeger = yeni,
            Aciklama = "Marş kursu: " + u.Ad + " → " + (yeni ?? "(kurssuz)"),
        });
        await _db.SaveChangesAsync(ct);
    }

    /// <summary>
    /// Kaydetmeden önce mükerrer barkod/SKU/ad denetimi.
    /// <paramref name="haricUrunId"/>: Düzenleme modunda kendi kaydı
    /// çakışma sayılmaz.
    /// </summary>
    /// <returns><b>Engeller</b> — barkod/SKU çakışması (kabul edilmez); <b>Uyarılar</b>
    /// — aynı adda başka ürün var (mükerrer olabilir; engel değil).</returns>
    public async Task<(IReadOnlyList<string> Engeller, IReadOnlyList<string> Uyarilar)> MukerrerKontrolAsync(
        string? ad, string? sku, IEnumerable<string> barkodlar,
        Guid? haricUrunId = null, CancellationToken ct = default)
    {
        // Barcode and SKU clashes go to `engeller` and block saving; a same-name product only goes
        // to `uyarilar`.
        var engeller = new List<string>();
        var uyarilar = new List<string>();

        // A null list is treated as empty. Barcodes are trimmed, empty ones dropped and duplicates
        // removed, then one query runs per remaining barcode.
        foreach (var b in (barkodlar ?? Array.Empty<string>()).Select(x => x.Trim()).Where(x => x.Length > 0).Distinct())
        {
            // With a null `haricUrunId` the inequality holds for every row, so all products count
            // as possible owners.
            var sahip = await _db.UrunBarkodlari.AsNoTracking()
                                 .Where(x => x.Barkod == b && x.UrunId != haricUrunId)
                                 .Select(x => x.Urun.Ad).FirstOrDefaultAsync(ct);
            if (sahip != null) engeller.Add($"'{b}' barkodu zaten '{sahip}' ürününde kayıtlı.");
        }

        var skuTemiz = Bos(sku);
        if (skuTemiz != null)
        {
            var sahip = await _db.Urunler.AsNoTracking()
                                 .Where(x => x.Sku == skuTemiz && x.Id != haricUrunId)
                                 .Select(x => x.Ad).FirstOrDefaultAsync(ct);
            if (sahip != null) engeller.Add($"'{skuTemiz}' SKU kodu zaten '{sahip}' ürününde kayıtlı.");
        }

        var adTemiz = Bos(ad);
        if (adTemiz != null)
        {
            // Turkish lowercasing maps "I" to "ı", so "KIRMIZI" and "kırmızı" match.
            var kucuk = adTemiz.ToLower(Tr);
            // Every other product name is loaded into memory and compared after trimming and
            // Turkish lowercasing.
            var mevcut = await _db.Urunler.AsNoTracking()
                                  .Where(x => x.Id != haricUrunId)
                                  .Select(x => x.Ad).ToListAsync(ct);
            if (mevcut.Any(x => x.Trim().ToLower(Tr) == kucuk))
                uyarilar.Add("'" + adTemiz + "' adında başka bir ürün zaten var (mükerrer olabilir).");
        }

        return (engeller, uyarilar);
    }

    // --------------------------------------------------------------
    // Markalar
    // --------------------------------------------------------------

    /// <summary>Markalar, ada göre sıralı ve her birinin ürün sayısıyla.
    /// <paramref name="pasiflerDahil"/> <see langword="false"/> ise yalnız
    /// aktif markalar döner.</summary>
    public async Task<IReadOnlyList<MarkaOzeti>> MarkalariListeleAsync(
        bool pasiflerDahil = true, CancellationToken ct = default)
    {
        // Counts products per brand in one grouped query; products without a brand are left out.
        var sayilar = await _db.Urunler.AsNoTracking()
            .Where(u => u.MarkaId != null)
            .GroupBy(u => u.MarkaId!.Value)
            .Select(g => new { Key = g.Key, Sayi = g.Count() })
            .ToDictionaryAsync(x => x.Key, x => x.Sayi, ct);

        var liste = await _db.Markalar.AsNoTracking()
            .Where(m => pasiflerDahil || m.Aktif)
            .ToListAsync(ct);

        // Sorted in memory, case-insensitive under the Turkish culture; brands with no products
        // get count 0 from `GetValueOrDefault`.
        return liste.OrderBy(m => m.Ad, StringComparer.Create(Tr, true))
            .Select(m => new MarkaOzeti(m.Id, m.Ad, m.Aktif, sayilar.GetValueOrDefault(m.Id)))
            .ToList();
    }

    /// <summary><paramref name="id"/> null → yeni kayıt; dolu → var olanı günceller
    /// (Ad 1–100 karakter, büyük/küçük harf gözetmeden benzersiz; hedef kayıt
    /// yoksa MarkaGecersiz nedeniyle reddedilir).</summary>
    public async Task<Guid> MarkaKaydetAsync(Guid? id, string? ad, bool aktif = true,
        CancellationToken ct = default)
    {
        // A null name becomes empty and then fails the 1–100 length check after trimming.
        var temiz = (ad ?? string.Empty).Trim();
        if (temiz.Length is < 1 or > 100)
            throw new KatalogIslemException(KatalogHataKodu.MarkaGecersiz,
                "Marka adı 1–100 karakter olmalıdır.");
        var kucuk = temiz.ToLower(Tr);
        // With a null `id` the cast comparison excludes no row, so a new brand is checked against
        // all names; when updating, its own current name is excluded. Stored names are compared
        // lowercased but not trimmed.
        var zaten = await _db.Markalar.Where(m => (Guid?)m.Id != id).Select(m => m.Ad).ToListAsync(ct);
        if (zaten.Any(x => x.ToLower(Tr) == kucuk))
            throw new KatalogIslemException(KatalogHataKodu.MarkaGecersiz,
                $"'{temiz}' markası zaten var.");

        Marka m;
        if (id is { } mid)
        {
            // Runs after the duplicate check, so a missing brand id is reported only when the name
            // itself is acceptable.
            m = await _db.Markalar.FirstOrDefaultAsync(x => x.Id == mid, ct)
                ?? throw new KatalogIslemException(KatalogHataKodu.MarkaGecersiz,
                    "Marka bulunamadı.");
        }
        else
        {
            // New brands are added to the context and written by the shared `SaveChangesAsync`
            // below.
            m = new Marka();
            _db.Markalar.Add(m);
        }
        m.Ad = temiz;
        m.Aktif = aktif;
        await _db.SaveChangesAsync(ct);
        return m.Id;
    }

    // ---------- Yardımcılar ----------

    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>
    /// Returns null for null, empty or whitespace-only text, otherwise the trimmed text.
    /// </summary>
    private static string? Bos(string? s) => string.IsNullOrWhiteSpace(s) ? null : s.Trim();

    /// <summary>
    /// Trims and then keeps at most `azami` characters, e.g. `Kirp("  abcde ", 3)` gives "abc";
    /// blank input gives null.
    /// </summary>
    private static string? Kirp(string? s, int azami)
    {
        var t = Bos(s);
        if (t == null) return null;
        return t.Length <= azami ? t : t[..azami];
    }
}
