/*
 * Manages campaign rules in the database. It reads the active rules for the sales engine, lists
 * every campaign with a readable target title, and inserts, updates or soft-deletes campaigns.
 * KaydetAsync and SilAsync follow the same order: clear the change tracker, check permission
 * through YetkiAsync, change the entity, add an audit record, then save both with one
 * SaveChangesAsync call. Rules leave the service as KampanyaKurali copies made by Kopya, never as
 * the tracked entities.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Kampanyalar;

/// <summary>
/// Kampanya kuralı yönetimi: ekle/güncelle/sil + denetim. Yetki: personelId + isteğe bağlı
/// onaylayanId; yazma/silme için ürün yönetimi yetkisi ya da yönetici onayı gerekir.
/// </summary>
public sealed class KampanyaServisi
{
    private readonly PosDbContext _db;
    public KampanyaServisi(PosDbContext db) => _db = db ?? throw new ArgumentNullException(nameof(db));

    /// <summary>Satış motoruna verilen AKTİF kural listesi (okuma).</summary>
    public static async Task<IReadOnlyList<KampanyaKurali>> AktifKurallarAsync(PosDbContext db, CancellationToken ct = default)
    {
        var liste = await db.Kampanyalar.AsNoTracking().Where(k => k.Aktif).ToListAsync(ct);
        return liste.Select(KampanyaKurali.Kopya).ToList();
    }

    /// <summary>Listeleme/yönetim ekranı: TÜM kampanyalar (pasifler de — açıp açılmadığı burada
    /// görülür), hedef başlıkları en verimli şekilde (iki ID kümesi için birer IN sorgusu).</summary>
    public async Task<IReadOnlyList<KampanyaOzeti>> ListeleAsync(CancellationToken ct = default)
    {
        var liste = await _db.Kampanyalar.AsNoTracking()
            .OrderByDescending(k => k.Aktif).ThenBy(k => k.Ad).ToListAsync(ct);
        // Each distinct product and category ID is collected so that each set needs only one IN
        // query.
        var urunIdleri = liste.Where(k => k.UrunId.HasValue).Select(k => k.UrunId!.Value).Distinct().ToList();
        var katIdleri = liste.Where(k => k.KategoriId.HasValue).Select(k => k.KategoriId!.Value).Distinct().ToList();
        // IgnoreQueryFilters lets products and categories that the context's global filters
        // exclude still supply their names.
        var urunler = await _db.Urunler.IgnoreQueryFilters().AsNoTracking()
            .Where(u => urunIdleri.Contains(u.Id)).ToDictionaryAsync(u => u.Id, u => u.Ad, ct);
        var kategoriler = await _db.Kategoriler.IgnoreQueryFilters().AsNoTracking()
            .Where(k => katIdleri.Contains(k.Id)).ToDictionaryAsync(k => k.Id, k => k.Ad, ct);
        return liste.Select(k =>
        {
            var kural = KampanyaKurali.Kopya(k);
            // A product target takes precedence over a category; an ID with no matching name shows
            // "?", and a campaign with neither target gets a null title.
            string? hedef = k.UrunId is { } u ? "Ürün: " + urunler.GetValueOrDefault(u, "?")
                          : k.KategoriId is { } kat ? "Kategori: " + kategoriler.GetValueOrDefault(kat, "?") : null;
            return new KampanyaOzeti(kural, hedef);
        }).ToList();
    }

    /// <summary>
    /// Ekler ya da günceller (<paramref name="kural"/>.Id boş/bilinmeyense YENİ kayıt). Kural
    /// tanımlamayla doğrulanır (KampanyaMotoru.TanimHatasi); hedeflenen ürün/kategori varlığı
    /// kontrol edilir. Her şey veritabanına kaydolur.
    /// </summary>
    public async Task<KampanyaKurali> KaydetAsync(KampanyaKurali kural, Guid personelId,
        Guid? onaylayanId = null, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(kural);
        // A null name becomes empty and the name is trimmed before validation, so TanimHatasi and
        // the 100-character check both see the stored value.
        kural = kural with { Ad = (kural.Ad ?? string.Empty).Trim() };
        // Biçim doğrulaması — motorla aynı tanım kuralları.
        if (KampanyaMotoru.TanimHatasi(kural) is { } hata)
            throw new KatalogIslemException(KatalogHataKodu.GecersizIstek, hata);
        if (kural.Ad.Length > 100)
            throw new KatalogIslemException(KatalogHataKodu.GecersizIstek, "Kampanya adı en fazla 100 karakter olabilir.");
        // Clearing first keeps entities tracked by earlier calls on this context out of this save.
        _db.ChangeTracker.Clear();
        var (personel, onaylayan) = await YetkiAsync(personelId, onaylayanId, ct);
        // These existence checks keep the default query filters, unlike the name lookups in
        // ListeleAsync.
        if (kural.UrunId is { } u && !await _db.Urunler.AnyAsync(x => x.Id == u, ct))
            throw new KatalogIslemException(KatalogHataKodu.UrunBulunamadi, "Kampanya ürünü bulunamadı.");
        if (kural.KategoriId is { } kat && !await _db.Kategoriler.AnyAsync(x => x.Id == kat, ct))
            throw new KatalogIslemException(KatalogHataKodu.GecersizIstek, "Kampanya kategorisi bulunamadı.");

        string? eski = null;
        Kampanya kayit;
        // An empty Guid or an ID with no stored campaign leads to an insert; a non-empty unknown
        // ID is kept as the new record's key.
        if (kural.Id != Guid.Empty &&
            await _db.Kampanyalar.FirstOrDefaultAsync(x => x.Id == kural.Id, ct) is { } mevcut)
        {
            kayit = mevcut;
            // The old summary is captured here, before the fields below overwrite the entity.
            eski = $"{kayit.Ad} · {KampanyaMotoru.Ozet(KampanyaKurali.Kopya(kayit))} · {(kayit.Aktif ? "aktif" : "pasif")}";
        }
        else
        {
            kayit = new Kampanya();
            if (kural.Id != Guid.Empty) kayit.Id = kural.Id;
            _db.Kampanyalar.Add(kayit);
        }
        kayit.Ad = kural.Ad;
        kayit.Tur = kural.Tur;
        kayit.Aktif = kural.Aktif;
        // A Gunler value of 127 is stored as 0; any other value is stored unchanged.
        kayit.Gunler = kural.Gunler == 127 ? 0 : kural.Gunler;
        kayit.BaslangicDakika = kural.BaslangicDakika;
        kayit.BitisDakika = kural.BitisDakika;
        // Dates become midnight UTC DateTime values; a null date stays null.
        kayit.GecerlilikBaslangic = kural.GecerlilikBaslangic?.ToDateTime(TimeOnly.MinValue, DateTimeKind.Utc);
        kayit.GecerlilikBitis = kural.GecerlilikBitis?.ToDateTime(TimeOnly.MinValue, DateTimeKind.Utc);
        kayit.UrunId = kural.UrunId;
        // If both targets are given, the product wins and the category is dropped.
        kayit.KategoriId = kural.UrunId is null ? kural.KategoriId : null; // iki hedef birlikte tutmaz
        kayit.Deger = kural.Deger;
        kayit.AlAdet = kural.AlAdet;
        kayit.OdeAdet = kural.OdeAdet;
        kayit.EsikAdet = kural.EsikAdet;
        kayit.Oncelik = kural.Oncelik;

        // Built from the entity after assignment, so the returned rule reflects the stored form:
        // trimmed name, Gunler 0 instead of 127, and category dropped when a product is set.
        var yeni = KampanyaKurali.Kopya(kayit);
        // Campaign changes are audited under UrunGuncelleme; a null eski is what marks the entry
        // as an addition.
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.UrunGuncelleme,
            PersonelId = personel, OnaylayanPersonelId = onaylayan,
            VarlikTuru = "Kampanya", VarlikId = kayit.Id,
            EskiDeger = eski,
            YeniDeger = $"{kayit.Ad} · {KampanyaMotoru.Ozet(yeni)} · {(kayit.Aktif ? "aktif" : "pasif")}",
            Aciklama = eski is null ? "Kampanya eklendi: " + kayit.Ad : "Kampanya güncellendi: " + kayit.Ad
        });
        await _db.SaveChangesAsync(ct);
        _db.ChangeTracker.Clear();
        return yeni;
    }

    public async Task SilAsync(Guid kampanyaId, Guid personelId, Guid? onaylayanId = null, CancellationToken ct = default)
    {
        _db.ChangeTracker.Clear();
        var (personel, onaylayan) = await YetkiAsync(personelId, onaylayanId, ct);
        var kayit = await _db.Kampanyalar.FirstOrDefaultAsync(x => x.Id == kampanyaId, ct)
            ?? throw new KatalogIslemException(KatalogHataKodu.GecersizIstek, "Kampanya bulunamadı.");
        // Deletion only sets the Silindi flag, so the row and its ID stay in the table.
        kayit.Silindi = true;
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.UrunGuncelleme,
            PersonelId = personel, OnaylayanPersonelId = onaylayan,
            VarlikTuru = "Kampanya", VarlikId = kayit.Id,
            EskiDeger = kayit.Ad, Aciklama = "Kampanya silindi: " + kayit.Ad
        });
        await _db.SaveChangesAsync(ct);
        _db.ChangeTracker.Clear();
    }

    private async Task<(Guid personel, Guid? onaylayan)> YetkiAsync(Guid personelId, Guid? onaylayanId, CancellationToken ct)
    {
        // The exception factory maps the yetki flag to YetkiKesildi when true and to
        // YoneticiOnayiGerekli otherwise; only the staff member's Id and the approver value are
        // returned to the callers.
        var (p, o) = await PersonelYetkileri.DogrulaAsync(_db, personelId, onaylayanId, Yetki.UrunYonetimi,
            "Kampanya tanımlamak için ürün yönetimi yetkisi gerekir. Yönetici onayı gerekli.",
            (yetki, mesaj) => new KatalogIslemException(yetki ? KatalogHataKodu.YetkiKesildi : KatalogHataKodu.YoneticiOnayiGerekli, mesaj),
            ct);
        return (p.Id, o);
    }
}
