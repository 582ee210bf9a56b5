/*
 * Reads and updates the QR menu settings of products and the display state and order of
 * categories, and writes an audit record for each change. Every write method runs its work through
 * AtomikIslem. Inside that work it checks staff permission with YetkiAsync, changes the tracked
 * entities and queues an audit entry with Denetim. A single SaveChangesAsync then stores the
 * entity changes and the audit entry together. Category changes share KategoriIslemAsync and
 * return the category list again, read by KategorileriListeleAsync.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Servisler.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.KatalogVeCari;

public sealed class QrMenuUrunServisi(PosDbContext db)
{
    private readonly PosDbContext _db = db ?? throw new ArgumentNullException(nameof(db));

    /// <summary>
    /// Reads without tracking and builds the result inside the query. If no product has the id, it
    /// throws UrunBulunamadi instead of returning null.
    /// </summary>
    public async Task<UrunQrAyari> UrunGetirAsync(Guid urunId, CancellationToken ct = default) =>
        await _db.Urunler.AsNoTracking().Where(u => u.Id == urunId).Select(u => new UrunQrAyari(u.Id, u.QrMenudeGoster, u.QrAciklama, u.AlerjenEtiketleri, u.TukendiMi)
        {
            Alerjenler = u.AlerjenBayraklari,
            Diyetler = u.DiyetBayraklari,
            Icindekiler = u.Icindekiler,
            Kalori = u.Kalori
        }).FirstOrDefaultAsync(ct) ?? throw Hata(KatalogHataKodu.UrunBulunamadi, "Ürün bulunamadı.");

    public Task<UrunQrAyari> UrunKaydetAsync(UrunQrAyariIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);
        // Input is checked and normalised before any database work, so bad input fails without
        // opening the atomic operation. A description that is blank or only whitespace is stored
        // as null.
        var aciklama = string.IsNullOrWhiteSpace(istek.QrAciklama) ? null : istek.QrAciklama.Trim();
        if (aciklama is not null && aciklama.Length > 500)
            throw Hata(KatalogHataKodu.GecersizIstek, "Menü açıklaması en fazla 500 karakter olabilir.");
        // Tags are split on commas, trimmed, and duplicates are dropped case-insensitively under
        // the current culture, keeping the first spelling. For example, "gluten, Gluten ,süt"
        // becomes "gluten, süt". The 200-character limit is checked on this joined result.
        var etiketler = string.IsNullOrWhiteSpace(istek.AlerjenEtiketleri) ? null
            : string.Join(", ", istek.AlerjenEtiketleri.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries).Distinct(StringComparer.CurrentCultureIgnoreCase));
        if (etiketler is not null && etiketler.Length > 200) throw Hata(KatalogHataKodu.GecersizIstek, "Etiketler en fazla 200 karakter olabilir.");
        // A null ingredients value compares as not greater than 1000, so it passes this check.
        if (istek.Icindekiler?.Trim().Length > 1000)
            throw Hata(KatalogHataKodu.GecersizIstek, "İçindekiler en fazla 1000 karakter olabilir.");
        // A null calorie value does not match this pattern, so only a given value outside 0–5000
        // is rejected.
        if (istek.Kalori is < 0 or > 5000)
            throw Hata(KatalogHataKodu.GecersizIstek, "Kalori 0 ile 5000 kcal arasında olmalıdır.");
        var alerjenler = MenuBilgileri.AlerjenTemizle(istek.Alerjenler);
        var diyetler = MenuBilgileri.DiyetTemizle(istek.Diyetler);
        var icindekiler = MenuBilgileri.IcindekilerTemizle(istek.Icindekiler);
        var kalori = MenuBilgileri.KaloriTemizle(istek.Kalori);
        return AtomikIslem.CalistirAsync<UrunQrAyari>(_db, _ => Task.FromResult<UrunQrAyari>(null!), async c =>
        {
            // Permission is checked inside the atomic operation, before the product is loaded.
            var (personel, onaylayanId) = await YetkiAsync(istek.PersonelId, istek.OnaylayanPersonelId, c);
            var u = await _db.Urunler.FirstOrDefaultAsync(x => x.Id == istek.UrunId, c) ?? throw Hata(KatalogHataKodu.UrunBulunamadi, "Ürün bulunamadı.");
            // The summary is taken before any field is set, so the audit keeps the old values.
            // Moving it below the assignments would record the new values twice.
            var eski = Ozet(u);
            u.QrMenudeGoster = istek.QrMenudeGoster;
            u.QrAciklama = aciklama;
            u.AlerjenEtiketleri = etiketler;
            u.TukendiMi = istek.TukendiMi;
            u.AlerjenBayraklari = alerjenler;
            u.DiyetBayraklari = diyetler;
            u.Icindekiler = icindekiler;
            u.Kalori = kalori;
            // Denetim only adds the audit entry. The SaveChangesAsync call below stores it
            // together with the product changes.
            Denetim(personel.Id, onaylayanId, u.Id, nameof(Urun), eski, Ozet(u), $"QR menü ayarı: {u.Ad}");
            await _db.SaveChangesAsync(c);
            return new UrunQrAyari(u.Id, u.QrMenudeGoster, u.QrAciklama, u.AlerjenEtiketleri, u.TukendiMi)
            {
                Alerjenler = u.AlerjenBayraklari,
                Diyetler = u.DiyetBayraklari,
                Icindekiler = u.Icindekiler,
                Kalori = u.Kalori
            };
        }, ct);
    }

    /// <summary>
    /// The sort order matches the one KategoriIslemAsync uses for loading. The count includes only
    /// products that are not deleted, are active and are shown on the QR menu.
    /// </summary>
    public async Task<IReadOnlyList<QrKategoriSatiri>> KategorileriListeleAsync(CancellationToken ct = default) =>
        await _db.Kategoriler.AsNoTracking().OrderBy(k => k.QrSiraNo).ThenBy(k => k.SiraNo).ThenBy(k => k.Ad)
            .Select(k => new QrKategoriSatiri(k.Id, k.Ad, k.Ikon, k.QrMenudeGoster, k.QrSiraNo, k.Urunler.Count(u => !u.Silindi && u.Aktif && u.QrMenudeGoster)))
            .ToListAsync(ct);

    public Task<IReadOnlyList<QrKategoriSatiri>> KategoriGosterAsync(Guid kategoriId, bool goster, Guid personelId, Guid? onaylayanPersonelId = null, CancellationToken ct = default) =>
        KategoriIslemAsync(personelId, onaylayanPersonelId, liste =>
        {
            var k = liste.FirstOrDefault(x => x.Id == kategoriId) ?? throw Hata(KatalogHataKodu.KategoriBulunamadi, "Kategori bulunamadı.");
            k.QrMenudeGoster = goster; return (k, goster ? $"QR menüde gösteriliyor: {k.Ad}" : $"QR menüde gizlendi: {k.Ad}");
        }, ct);

    public Task<IReadOnlyList<QrKategoriSatiri>> KategoriTasiAsync(Guid kategoriId, int yon, Guid personelId, Guid? onaylayanPersonelId = null, CancellationToken ct = default) =>
        KategoriIslemAsync(personelId, onaylayanPersonelId, liste =>
        {
            // Only the sign of yon is used, and the target index is clamped to the list. With
            // three categories, i=0 and yon=-5 gives o=0, which swaps the item with itself. i=1
            // and yon=3 gives o=2. All categories are then renumbered 1..n, which also clears gaps
            // or repeated QrSiraNo values.
            var i = liste.FindIndex(k => k.Id == kategoriId);
            if (i < 0) throw Hata(KatalogHataKodu.KategoriBulunamadi, "Kategori bulunamadı.");
            var o = Math.Clamp(i + Math.Sign(yon), 0, liste.Count - 1);
            (liste[i], liste[o]) = (liste[o], liste[i]);
            for (var s = 0; s < liste.Count; s++) liste[s].QrSiraNo = s + 1;
            return (liste[o], $"QR menü sırası değişti: {liste[o].Ad}");
        }, ct);

    private Task<IReadOnlyList<QrKategoriSatiri>> KategoriIslemAsync(Guid personelId, Guid? onaylayanPersonelId, Func<List<Kategori>, (Kategori Kayit, string Aciklama)> islem, CancellationToken ct)
        => AtomikIslem.CalistirAsync<IReadOnlyList<QrKategoriSatiri>>(_db, _ => Task.FromResult<IReadOnlyList<QrKategoriSatiri>>(null!), async c =>
        {
            var (personel, onaylayanId) = await YetkiAsync(personelId, onaylayanPersonelId, c);
            // The categories are loaded tracked and in display order, so list indexes match the
            // positions the user sees and the changes are saved.
            var liste = await _db.Kategoriler.OrderBy(k => k.QrSiraNo).ThenBy(k => k.SiraNo).ThenBy(k => k.Ad).ToListAsync(c);
            var (kayit, aciklama) = islem(liste);
            // The old value is null because only the new display flag and position are recorded.
            Denetim(personel.Id, onaylayanId, kayit.Id, nameof(Kategori), null, $"Qr={kayit.QrMenudeGoster}; Sira={kayit.QrSiraNo}", aciklama);
            await _db.SaveChangesAsync(c);
            // The list is read again after saving, so the caller gets the stored state.
            return await KategorileriListeleAsync(c);
        }, ct);

    /// <summary>
    /// When the callback's flag is true the error code is OnayGerekli, otherwise YetkiYok.
    /// </summary>
    private Task<(Personel Kesin, Guid? Onaylayan)> YetkiAsync(Guid personelId, Guid? onaylayanId, CancellationToken ct) => PersonelYetkileri.DogrulaAsync(_db, personelId, onaylayanId, Yetki.UrunYonetimi, "QR menüyü düzenleme yetkiniz yok. Yönetici onayı gerekli.", static (yetki, mesaj) => Hata(yetki ? KatalogHataKodu.OnayGerekli : KatalogHataKodu.YetkiYok, mesaj), ct);

    /// <summary>
    /// The action is always UrunGuncelleme, also for category changes. The entity type is told
    /// apart by tur.
    /// </summary>
    private void Denetim(Guid personelId, Guid? onaylayanId, Guid varlikId, string tur, string? eski, string? yeni, string aciklama) => _db.DenetimKayitlari.Add(new()
    {
        Islem = DenetimIslemi.UrunGuncelleme,
        PersonelId = personelId,
        OnaylayanPersonelId = onaylayanId,
        VarlikTuru = tur,
        VarlikId = varlikId,
        EskiDeger = eski,
        YeniDeger = yeni,
        Aciklama = aciklama
    });

    private static KatalogIslemException Hata(KatalogHataKodu kod, string mesaj) => new(kod, mesaj);

    // İçindekiler/alerjen/diyet/kalori de eski/yeni özete eklendi ki denetim izi eksiksiz olsun.
    private static string Ozet(Urun u) => $"Qr={u.QrMenudeGoster}; Tukendi={u.TukendiMi}; Aciklama={u.QrAciklama}; Etiket={u.AlerjenEtiketleri}; Alerjen={u.AlerjenBayraklari}; Diyet={u.DiyetBayraklari}; Kcal={u.Kalori}; Icindekiler={u.Icindekiler}";
}
