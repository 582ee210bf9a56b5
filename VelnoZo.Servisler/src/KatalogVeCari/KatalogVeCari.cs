/*
 * Validates, stores and removes a product's image, and provides label and content-type helpers for
 * the quick-sale favorites grid. GorselAyarlaAsync checks the request without touching the
 * database, then passes GorselYazAsync to AtomikIslem.CalistirAsync. GorselYazAsync checks the
 * staff member's product-management permission, loads the product, then adds, replaces or deletes
 * the image row. It also adds an audit record and saves both changes with a single
 * SaveChangesAsync call. Every rejection built here is a KatalogIslemException made by Hata.
 */
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ortak;
using Microsoft.EntityFrameworkCore;
using System.Data;
using System.Text.Json;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Ürün resmi ayarlanırken istekte gelen alanlar.
/// <para>
/// <c>Veri</c> null gönderilirse resim kaldırılır. Aksi halde baytlar burada
/// doğrulanır: yalnızca 512 KB'a kadar PNG ya da JPEG.
/// </para>
/// </summary>
public sealed class GorselAyarlaIstegi
{
    public Guid UrunId { get; init; }
    public byte[]? Veri { get; init; }
    public Guid PersonelId { get; init; }
    /// <summary>
    /// Optional approver passed to the permission check; the id that check returns, not this one,
    /// is stored as the approver on the audit record.
    /// </summary>
    public Guid? OnaylayanPersonelId { get; init; }
}

/// <summary>Resmi ayarlanan ürün ve içerik türü. İçerik türü istekten değil buradan okunur.</summary>
public sealed record GorselAyarlaSonucu(Guid UrunId, bool ResimVar, string? IcerikTuru);

/// <summary>
/// Hızlı satış izgarasındaki favori ürünlerin düzenlenmesi ve okunması.
/// </summary>
public sealed class FavoriServisi
{
    /// <summary>Etiket için tek sıra kalsın diye. Izgaradaki butonun içine sığacak büyüklük.</summary>
    public const int AzamiEtiketUzunlugu = 30;

    /// <summary>Bir ürüne en çok bu kadar, yani 512 KB.</summary>
    public const int AzamiGorselBoyutu = 524_288;

    private readonly PosDbContext _db;

    /// <summary>
    /// A null context is rejected at construction, so every method can use _db without checking it.
    /// </summary>
    public FavoriServisi(PosDbContext db) => _db = db ?? throw new ArgumentNullException(nameof(db));

    /// <summary>Ürünün resmi; yoksa <c>null</c>.</summary>
    public Task<byte[]?> GorselGetirAsync(Guid urunId, CancellationToken ct = default) =>
        _db.UrunGorselleri
            .AsNoTracking()
            .Where(g => g.UrunId == urunId)
            .Select(g => g.Veri)
            .FirstOrDefaultAsync(ct);

    /// <summary>
    /// Ürüne resim ayarlar ya da kaldırır.
    /// </summary>
    public Task<GorselAyarlaSonucu> GorselAyarlaAsync(GorselAyarlaIstegi istek, CancellationToken ct = default)
    {
        // Checks run in a fixed order: missing product id first, then size, then signature. An
        // oversized file that is not an image therefore reports the size error.
        ArgumentNullException.ThrowIfNull(istek);
        if (istek.UrunId == Guid.Empty)
            throw Hata(KatalogHataKodu.GecersizIstek, "Ürün belirtilmelidir.");

        string? icerikTuru = null;
        // A null Veri means removal and skips all byte checks, while an empty array is rejected
        // instead of being treated as removal.
        if (istek.Veri is { Length: > 0 } veri)
        {
            // The limit is inclusive: 524,288 bytes passes and 524,289 fails. The message shows
            // 524,288 / 1,024 = 512 KB.
            if (veri.Length > AzamiGorselBoyutu)
                throw Hata(KatalogHataKodu.GorselGecersiz,
                    $"Resim en çok {AzamiGorselBoyutu / 1_024} KB olabilir.");

            // The content type comes only from the leading bytes, and anything that matches
            // neither prefix is rejected.
            icerikTuru = IcerikTuruBul(veri)
                         ?? throw Hata(KatalogHataKodu.GorselGecersiz, "Yalnızca PNG ya da JPEG resim kullanılabilir.");
        }
        else if (istek.Veri is { Length: 0 })
        {
            throw Hata(KatalogHataKodu.GorselGecersiz, "Resim dosyası boş.");
        }

        // The first delegate only returns null and the second does the work. icerikTuru is
        // captured here, so the write step never inspects the bytes again.
        return AtomikIslem.CalistirAsync<GorselAyarlaSonucu>(
            _db,
            _ => Task.FromResult<GorselAyarlaSonucu>(null!),
            c => GorselYazAsync(istek, icerikTuru, c),
            ct);
    }

    private async Task<GorselAyarlaSonucu> GorselYazAsync(
        GorselAyarlaIstegi istek, string? icerikTuru, CancellationToken ct)
    {
        // The permission check runs before the product lookup, and the approver id it returns is
        // the one written to the audit record.
        var (personel, onaylayanId) = await PersonelDogrulaAsync(istek.PersonelId, istek.OnaylayanPersonelId, ct);
        // The product is read untracked because only its Id and Ad are used. The image row below
        // is tracked, so edits to it in the replace branch are saved.
        var urun = await _db.Urunler.AsNoTracking().FirstOrDefaultAsync(u => u.Id == istek.UrunId, ct)
                   ?? throw Hata(KatalogHataKodu.UrunBulunamadi, "Ürün bulunamadı.");

        var gorsel = await _db.UrunGorselleri.FirstOrDefaultAsync(g => g.UrunId == urun.Id, ct);

        if (istek.Veri is null)
        {
            // Removing an image that does not exist returns at once: nothing is saved and no audit
            // record is written.
            if (gorsel is null)
                return new GorselAyarlaSonucu(urun.Id, false, null);
            _db.UrunGorselleri.Remove(gorsel);
        }
        else if (gorsel is null)
        {
            // icerikTuru is non-null here because any non-null Veri that reaches this point was
            // non-empty and matched a signature in GorselAyarlaAsync.
            _db.UrunGorselleri.Add(new UrunGorseli
            {
                UrunId = urun.Id,
                Veri = istek.Veri,
                IcerikTuru = icerikTuru!
            });
        }
        else
        {
            gorsel.Veri = istek.Veri;
            gorsel.IcerikTuru = icerikTuru!;
        }

        // For a 2,048-byte PNG, YeniDeger reads "image/png, 2048 bayt"; on removal it reads
        // "kaldırıldı". The record is saved together with the image change.
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.UrunGuncelleme,
            PersonelId = personel.Id,
            OnaylayanPersonelId = onaylayanId,
            VarlikTuru = nameof(UrunGorseli),
            VarlikId = urun.Id,
            YeniDeger = istek.Veri is null ? "kaldırıldı" : $"{icerikTuru}, {istek.Veri.Length} bayt",
            Aciklama = istek.Veri is null
                ? "Ürün resmi kaldırıldı: " + urun.Ad
                : "Ürün resmi ayarlandı: " + urun.Ad
        });

        await _db.SaveChangesAsync(ct);
        // ResimVar is false only on the removal path; IcerikTuru is then null.
        return new GorselAyarlaSonucu(urun.Id, istek.Veri is not null, icerikTuru);
    }

    /// <summary>
    /// Baytlara bakarak içerik türü. PNG imzası 8, JPEG imzası 3 bayttır.
    /// </summary>
    public static string? IcerikTuruBul(ReadOnlySpan<byte> veri)
    {
        // The bytes are compared as a full 8-byte prefix, so data shorter than 8 bytes can still
        // match the 3-byte JPEG test below.
        ReadOnlySpan<byte> png = [0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A];
        if (veri.Length >= png.Length && veri[..png.Length].SequenceEqual(png))
            return "image/png";
        if (veri.Length >= 3 && veri[0] == 0xFF && veri[1] == 0xD8 && veri[2] == 0xFF)
            return "image/jpeg";
        return null;
    }

    /// <summary>
    /// Favoride yazılacak etiket: özeli varsa o, yoksa <c>KisaAd</c>, o da boşsa tam ad.
    /// </summary>
    public static string Etiket(string? ozelEtiket, string? kisaAd, string ad) =>
        string.IsNullOrWhiteSpace(ozelEtiket)
            ? (string.IsNullOrWhiteSpace(kisaAd) ? ad : kisaAd.Trim())
            : ozelEtiket.Trim();

    /// <summary>
    /// In the error callback, a true flag maps to YetkisizDegisim and a false one to
    /// PersonelBulunamadi, with the supplied message kept.
    /// </summary>
    private Task<(Personel Personel, Guid? OnaylayanId)> PersonelDogrulaAsync(
            Guid personelId, Guid? onaylayanId, CancellationToken ct) =>
        PersonelYetkileri.DogrulaAsync(
            _db,
            personelId,
            onaylayanId,
            Yetki.UrunYonetimi,
            "Favorileri düzenlemek için ürün yönetimi yetkisi gerekir. Yönetici onayı gerekli.",
            (yetkiHatasi, mesaj) => Hata(
                yetkiHatasi ? KatalogHataKodu.YetkisizDegisim : KatalogHataKodu.PersonelBulunamadi,
                mesaj),
            ct);

    private static KatalogIslemException Hata(KatalogHataKodu kod, string mesaj) => new(kod, mesaj);
}

/// <summary>
/// Hızlı satışta ızgaraya düşen, gösterildiği sırayla okunan ürün.
/// </summary>
public sealed record FavoriUrun(
    Guid UrunId,
    int Sira,
    string Etiket,
    string? OzelEtiket,
    string UrunAdi,
    long SatisFiyati,
    string BirimKisaAd,
    bool OndalikliMi,
    bool TeraziliMi,
    byte[]? Resim,
    string? KategoriRengi = null);
