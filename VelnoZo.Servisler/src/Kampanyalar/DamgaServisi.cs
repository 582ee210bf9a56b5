/*
 * Handles stamp card definitions and customer stamp balances. Static helpers work on in-memory
 * lines: KapsamdaMi decides which lines a card covers, and KazanimHesapla and BedavaIndirimi use
 * it to count earned stamps and price the free line. The database methods list cards, validate and
 * save a card behind a permission check with an audit record, and combine active cards with summed
 * movement quantities to give per-customer balances.
 */
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Kampanyalar;

/// <summary>Damga kartı tanımı ve müşteri damga bakiyesi.</summary>
public sealed class DamgaServisi
{
    private readonly PosDbContext _db;

    public DamgaServisi(PosDbContext db) { _db = db; }

    /// <summary>
    /// KartlarAsync and KaydetAsync both use this to turn a stored entity into the definition
    /// record they return.
    /// </summary>
    public static DamgaKartiTanimi Tanim(DamgaKarti k)
        => new(k.Id, k.Ad, k.UrunId, k.KategoriId, k.GerekenDamga, k.Aktif);

    /// <summary>Satır kapsama listede mi? Ürün kartı öncelikli, sonra kategori.</summary>
    public static bool KapsamdaMi(DamgaKartiTanimi k, Guid urunId, Guid? kategoriId)
        => k.UrunId is { } u ? u == urunId
            : k.KategoriId is { } kat ? kategoriId == kat
            : true;

    /// <summary>Satırdan kazanılan tam damga: miktar / 1000 tam sayı kadar. Bedava satır
    /// kullandıran hareket için bir bedava hakkı kadar daha çıkarılır (en çok bir kez).</summary>
    public static int KazanimHesapla(DamgaKartiTanimi k, IEnumerable<DamgaSatiri> satirlar, bool bedavaKullanildi)
    {
        var ham = satirlar.Where(s => KapsamdaMi(k, s.UrunId, s.KategoriId)).Sum(s => s.Miktar / 1000);
        // The deduction for a used free line is floored at zero. With no covered stamps and a free
        // line used, the result is max(0, 0 - 1) = 0, never negative.
        return (int)Math.Max(0, ham - (bedavaKullanildi ? 1 : 0));
    }

    /// <summary>Bedava satır indirimi: kapsamdaki (≥1 kg) satırların en düşük birim fiyatı.
    /// Kapsamda yoksa 0 — hak kullanılmaz.</summary>
    public static long BedavaIndirimi(DamgaKartiTanimi k, IEnumerable<DamgaSatiri> satirlar)
        => satirlar.Where(s => KapsamdaMi(k, s.UrunId, s.KategoriId) && s.Miktar >= 1000)
            .Select(s => s.BirimFiyat)
            .DefaultIfEmpty(0)
            .Min();

    public async Task<IReadOnlyList<DamgaKartiTanimi>> KartlarAsync(bool pasiflerDahil = false, CancellationToken ct = default)
    {
        // When pasiflerDahil is true the filter always passes, so inactive cards are included too.
        var liste = await _db.DamgaKartlari.AsNoTracking()
            .Where(k => pasiflerDahil || k.Aktif)
            .OrderBy(k => k.Ad)
            .ToListAsync(ct);
        return liste.Select(Tanim).ToList();
    }

    public async Task<DamgaKartiTanimi> KaydetAsync(DamgaKartiTanimi t, Guid personelId,
        Guid? onaylayanId = null, CancellationToken ct = default)
    {
        var ad = (t.Ad ?? string.Empty).Trim();
        // The check runs on the trimmed name, so a name made only of spaces is rejected as empty.
        if (ad.Length is 0 or > 100)
            throw new KatalogIslemException(KatalogHataKodu.GecersizIstek, "Damga kartı adı girin.");
        // The bounds are inclusive: 2 and 100 are accepted, 1 and 101 are not.
        if (t.GerekenDamga is < 2 or > 100)
            throw new KatalogIslemException(KatalogHataKodu.GecersizIstek, "Gereken damga 2 ile 100 arasında olmalıdır.");

        // Damga kartı ürün yönetimi yetkisine bağlı.
        var (personel, onaylayan) = await PersonelYetkileri.DogrulaAsync(
            _db, personelId, onaylayanId, Yetki.UrunYonetimi,
            "Damga kartı tanımlamak için ürün yönetimi yetkisi gerekir. Yönetici onayı gerekli.",
            (yetki, mesaj) => new KatalogIslemException(yetki ? KatalogHataKodu.YetkiYok : KatalogHataKodu.OnayGerekli, mesaj),
            ct);

        // An empty Id means a new card. A non-empty Id with no matching row also falls through and
        // adds a new card instead of failing.
        var k = t.Id == Guid.Empty ? null : await _db.DamgaKartlari.FirstOrDefaultAsync(x => x.Id == t.Id, ct);
        k ??= _db.DamgaKartlari.Add(new DamgaKarti()).Entity;
        k.Ad = ad;
        k.UrunId = t.UrunId;
        // A product target clears any category. This matches the order KapsamdaMi checks, where
        // the product wins.
        k.KategoriId = t.UrunId is null ? t.KategoriId : null;
        k.GerekenDamga = t.GerekenDamga;
        k.Aktif = t.Aktif;

        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.UrunGuncelleme,
            PersonelId = personel.Id,
            OnaylayanPersonelId = onaylayan,
            VarlikTuru = "DamgaKarti",
            VarlikId = k.Id,
            YeniDeger = $"{k.Ad} · {k.GerekenDamga} damga",
            Aciklama = "Damga kartı kaydedildi: " + k.Ad,
        });
        // One save writes the card change and its audit record together.
        await _db.SaveChangesAsync(ct);
        return Tanim(k);
    }

    /// <summary>Müşterinin damga bakiyeleri: aktif damga kartı başına bir kayıt; bakiyesi 0 olanlar dahil.</summary>
    public async Task<IReadOnlyList<MusteriDamgasi>> MusteriDamgalariAsync(Guid musteriId, CancellationToken ct = default)
    {
        // Only active cards are listed, so movements on inactive cards never show up here.
        var kartlar = await KartlarAsync(false, ct);
        var bakiyeler = await _db.DamgaHareketleri.AsNoTracking()
            .Where(h => h.MusteriId == musteriId)
            .GroupBy(h => h.DamgaKartiId)
            .Select(g => new { g.Key, Bakiye = g.Sum(h => h.Adet) })
            .ToDictionaryAsync(x => x.Key, x => x.Bakiye, ct);
        // A card with no movements gets the default balance of 0 from GetValueOrDefault.
        return kartlar.Select(k => new MusteriDamgasi(k, bakiyeler.GetValueOrDefault(k.Id))).ToList();
    }
}
