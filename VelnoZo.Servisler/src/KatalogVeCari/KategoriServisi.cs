/*
 * Manages product categories in the POS database: listing them with product counts, creating or
 * editing, moving them up or down, and deleting them. Each write runs through
 * AtomikIslem.CalistirAsync with two delegates: a lookup and the actual work. Only creation passes
 * a real lookup, a card search by IstekId. The work delegate checks UrunYonetimi permission
 * through YetkiAsync, changes the tracked entities, and stages a DenetimKaydi row with Denetim. A
 * single SaveChangesAsync then writes the change and its audit row together, and the current cards
 * are re-read and returned.
 */
using System.Globalization;
using System.Text.RegularExpressions;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>Kategori ve ürün kataloğunun idempotent yönetim servisi.</summary>
public sealed class KategoriServisi
{
    /// <summary>
    /// Applies to the name after trimming, so surrounding spaces do not count toward the limit.
    /// </summary>
    public const int AzamiAdUzunlugu = 100;
    /// <summary>
    /// Matches only '#' followed by exactly six hex digits. Input is uppercased first, so "#2e7d32"
    /// passes and is stored as "#2E7D32".
    /// </summary>
    private static readonly Regex RenkDeseni = new("^#[0-9A-Fa-f]{6}$", RegexOptions.Compiled);
    /// <summary>
    /// Used in the duplicate-name check so letters such as i/İ and ı/I match under Turkish casing
    /// rules.
    /// </summary>
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");
    private readonly PosDbContext _db;

    public KategoriServisi(PosDbContext db) => _db = db ?? throw new ArgumentNullException(nameof(db));

    /// <summary>
    /// Product counts skip soft-deleted (Silindi) products. The other methods reuse this list to
    /// return fresh state after a write.
    /// </summary>
    public async Task<IReadOnlyList<KategoriKarti>> ListeleAsync(CancellationToken ct = default) =>
        await _db.Kategoriler.AsNoTracking()
            .OrderBy(k => k.SiraNo).ThenBy(k => k.Ad)
            .Select(k => new KategoriKarti(
                k.Id, k.Ad, k.SiraNo, k.Renk, k.Ikon,
                k.Urunler.Count(u => !u.Silindi)))
            .ToListAsync(ct);

    /// <summary>
    /// A null KategoriId means create and a non-null one means edit. All input is validated before
    /// any database work starts.
    /// </summary>
    public Task<KategoriKarti> KaydetAsync(KategoriKaydetIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);
        string ad = (istek.Ad ?? string.Empty).Trim();
        if (ad.Length is 0 or > AzamiAdUzunlugu)
            throw Hata(KatalogHataKodu.GecersizIstek, $"Kategori adı boş olamaz ve {AzamiAdUzunlugu} karakteri aşamaz.");
        // Bos turns blank input into null, which clears the colour. For example, " #2e7d32 "
        // becomes "#2E7D32".
        string? renk = Bos(istek.Renk)?.ToUpperInvariant();
        if (renk != null && !RenkDeseni.IsMatch(renk))
            throw Hata(KatalogHataKodu.GecersizIstek, "Renk #RRGGBB biçiminde olmalıdır (ör. #2E7D32).");
        string? ikon = Bos(istek.Ikon);
        if (ikon != null && ikon.Length > 8)
            throw Hata(KatalogHataKodu.GecersizIstek, "Simge en fazla 8 karakter olabilir.");
        bool yeni = istek.KategoriId == null;
        // On creation IstekId becomes the new category's Id, so an empty Guid is rejected.
        if (yeni && istek.IstekId == Guid.Empty)
            throw Hata(KatalogHataKodu.GecersizIstek, "IstekId zorunludur.");

        // When creating, the lookup returns the card whose Id equals IstekId if that category
        // already exists. Edits pass a lookup that returns null.
        return AtomikIslem.CalistirAsync<KategoriKarti>(_db,
            async c => yeni ? await KartAsync(istek.IstekId, c) : null,
            async c =>
        {
            (Personel personel, Guid? onaylayanId) = await YetkiAsync(istek.PersonelId, istek.OnaylayanPersonelId, c);

            // Aynı adda ikinci kategori olmamalı; düzenlemede kendisi hariç.
            List<string> digerleri = await _db.Kategoriler
                .Where(k => k.Id != (istek.KategoriId ?? istek.IstekId))
                .Select(k => k.Ad).ToListAsync(c);
            // The names are loaded into memory so the comparison uses .NET Turkish rules rather
            // than database collation. When creating, the exclusion id is IstekId, which matches
            // no row unless it was already created.
            if (digerleri.Any(d => string.Compare(d, ad, Tr, CompareOptions.IgnoreCase) == 0))
                throw Hata(KatalogHataKodu.GecersizIstek, $"'{ad}' adlı bir kategori zaten var.");

            string? eskiKayit = null;
            Kategori kategori;
            if (yeni)
            {
                // A new category goes to the end of the order. With an empty table the max is
                // null, which becomes 0, so SiraNo is 1.
                int sira = await _db.Kategoriler.MaxAsync(x => (int?)x.SiraNo, c) ?? 0;
                kategori = new Kategori { Id = istek.IstekId, SiraNo = sira + 1 };
                _db.Kategoriler.Add(kategori);
            }
            else
            {
                kategori = await _db.Kategoriler.FirstOrDefaultAsync(x => x.Id == istek.KategoriId, c)
                    ?? throw Hata(KatalogHataKodu.KategoriBulunamadi, "Kategori bulunamadı.");
                // The snapshot is taken before the fields below are overwritten, so the audit row
                // holds the previous values.
                eskiKayit = Metin(kategori);
            }
            kategori.Ad = ad;
            kategori.Renk = renk;
            kategori.Ikon = ikon;
            Denetim(personel.Id, onaylayanId, kategori.Id,
                eskiKayit, Metin(kategori), yeni ? "Kategori eklendi" : "Kategori düzenlendi");
            await _db.SaveChangesAsync(c);
            // Re-reading gives the product count and final order. The result is non-null because
            // the row was just saved.
            return (await KartAsync(kategori.Id, c))!;
        }, ct);
    }

    /// <summary>Kategoriyi bir konum yukarı (-1) ya da aşağı (+1) taşır; diğeriyle yer değiştirir.</summary>
    public Task<IReadOnlyList<KategoriKarti>> TasiAsync(Guid kategoriId, int yon, Guid personelId,
        Guid? onaylayanPersonelId = null, CancellationToken ct = default)
        => AtomikIslem.CalistirAsync<IReadOnlyList<KategoriKarti>>(_db, async _ => null, async c =>
        {
            (Personel personel, Guid? onaylayanId) = await YetkiAsync(personelId, onaylayanPersonelId, c);
            // Loads tracked entities so the renumbering below is saved.
            List<Kategori> liste = await _db.Kategoriler.OrderBy(k => k.SiraNo).ThenBy(k => k.Ad).ToListAsync(c);
            int i = liste.FindIndex(k => k.Id == kategoriId);
            if (i < 0) throw Hata(KatalogHataKodu.KategoriBulunamadi, "Kategori bulunamadı.");
            // Math.Sign limits any yon to a single step. With A,B,C, moving C with yon=-5 gives
            // i=2 and j=1, so the order becomes A,C,B, numbered 1,2,3.
            int j = i + Math.Sign(yon);
            // A yon of 0, or a move past either end, saves nothing and writes no audit row, but
            // the list is still returned.
            if (yon != 0 && j >= 0 && j < liste.Count)
            {
                (liste[i], liste[j]) = (liste[j], liste[i]);
                // Renumbering every row also closes any gaps or duplicates in SiraNo.
                for (int k = 0; k < liste.Count; k++) liste[k].SiraNo = k + 1;
                Denetim(personel.Id, onaylayanId, kategoriId, $"Sıra {i + 1}", $"Sıra {j + 1}", "Kategori sırası değişti");
                await _db.SaveChangesAsync(c);
            }
            return await ListeleAsync(c);
        }, ct);

    /// <summary>Kategoriyi siler; içinde ürün varsa engeller.</summary>
    public Task<IReadOnlyList<KategoriKarti>> SilAsync(Guid kategoriId, Guid personelId,
        Guid? onaylayanPersonelId = null, CancellationToken ct = default)
        => AtomikIslem.CalistirAsync<IReadOnlyList<KategoriKarti>>(_db, async _ => null, async c =>
        {
            (Personel personel, Guid? onaylayanId) = await YetkiAsync(personelId, onaylayanPersonelId, c);
            Kategori kategori = await _db.Kategoriler.FirstOrDefaultAsync(x => x.Id == kategoriId, c)
                ?? throw Hata(KatalogHataKodu.KategoriBulunamadi, "Kategori bulunamadı.");
            // This count has no Silindi filter, so soft-deleted products also block the delete.
            int urunSayisi = await _db.Urunler.CountAsync(u => u.KategoriId == kategoriId, c);
            if (urunSayisi > 0)
                throw Hata(KatalogHataKodu.GecersizIstek, $"'{kategori.Ad}' kategorisinde {urunSayisi} ürün var; önce ürünleri başka kategoriye taşıyın.");
            if (await _db.Kategoriler.AnyAsync(x => x.UstKategoriId == kategoriId, c))
                throw Hata(KatalogHataKodu.GecersizIstek, $"'{kategori.Ad}' kategorisinin alt kategorileri var.");

            _db.Kategoriler.Remove(kategori);
            // The entity is still in memory after Remove, so Metin can record what was deleted.
            Denetim(personel.Id, onaylayanId, kategori.Id, Metin(kategori), null, "Kategori silindi");
            await _db.SaveChangesAsync(c);
            return await ListeleAsync(c);
        }, ct);

    private Task<(Personel Personel, Guid? OnaylayanId)> YetkiAsync(Guid personelId, Guid? onaylayanId, CancellationToken ct)
        => PersonelYetkileri.DogrulaAsync(_db, personelId, onaylayanId, Yetki.UrunYonetimi,
            "Kategori düzenleme yetkiniz yok. Yönetici onayı gerekli.",
            (yetki, mesaj) => Hata(yetki ? KatalogHataKodu.YetkiYok : KatalogHataKodu.OnayGerekli, mesaj), ct);

    /// <summary>
    /// Filters the full list in memory and returns null when the id is absent.
    /// </summary>
    private async Task<KategoriKarti?> KartAsync(Guid id, CancellationToken ct) =>
        (await ListeleAsync(ct)).FirstOrDefault(k => k.KategoriId == id);

    /// <summary>
    /// Only adds the row to the context. Nothing is written until the caller calls
    /// SaveChangesAsync.
    /// </summary>
    private void Denetim(Guid personelId, Guid? onaylayanId, Guid kategoriId, string? eski, string? yeni, string aciklama) =>
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.UrunGuncelleme, PersonelId = personelId, OnaylayanPersonelId = onaylayanId,
            VarlikTuru = "Kategori", VarlikId = kategoriId, EskiDeger = eski, YeniDeger = yeni, Aciklama = aciklama,
        });

    private static string? Metin(Kategori k) => $"Ad={k.Ad}; Renk={k.Renk}; Ikon={k.Ikon}; Sira={k.SiraNo}";
    private static string? Bos(string? s) => string.IsNullOrWhiteSpace(s) ? null : s.Trim();
    /// <summary>
    /// Builds the exception without throwing it. Callers throw it themselves.
    /// </summary>
    private static KatalogIslemException Hata(KatalogHataKodu kod, string mesaj) => new(kod, mesaj);
}
