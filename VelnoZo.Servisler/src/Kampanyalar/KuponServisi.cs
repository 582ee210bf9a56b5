/*
 * Manages discount coupons stored through the EF Core context: listing them with usage counts,
 * saving definitions, and validating a code at the point of sale. KaydetAsync normalizes and
 * validates the definition, checks staff permission through PersonelYetkileri, rejects duplicate
 * codes, then creates or updates the entity and adds an audit record saved in the same
 * SaveChangesAsync call. DogrulaAsync reads without tracking and checks existence, active flag,
 * validity window, usage limit, one-per-customer rule and minimum basket in that order before
 * KuponKurallari computes the discount. Usage counts always come from KuponKullanimlari rows.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Ortak;
using VelnoZo.Data.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Kampanyalar;

/// <summary>Kuponların tanımlanması (yetkili) ve POS'ta doğrulanması (kupon yetkisi gerekmez).</summary>
public sealed class KuponServisi
{
    private PosDbContext _db;
    private readonly TimeProvider _zaman;

    public KuponServisi(PosDbContext db, TimeProvider? zaman = null)
    {
        _db = db;
        // Falls back to the system clock when none is given; DogrulaAsync compares validity bounds
        // against its UTC time.
        _zaman = zaman ?? TimeProvider.System;
    }

    /// <summary>
    /// Maps an entity to its definition record; Kullanilan stays 0 where no usage count is needed,
    /// such as audit summaries.
    /// </summary>
    private static KuponTanimi Tanim(Kupon k, int kullanilan = 0) => new(k.Id, k.Kod, k.Aciklama, k.Tur,
        k.Deger, k.AzamiIndirim, k.AsgariSepet, k.GecerlilikBaslangic, k.GecerlilikBitis, k.KullanimSiniri,
        k.MusteriBasinaTek, k.Aktif) { Kullanilan = kullanilan };

    public async Task<IReadOnlyList<KuponTanimi>> ListeleAsync(CancellationToken ct = default)
    {
        var liste = await _db.Kuponlar.AsNoTracking().OrderByDescending(k => k.Aktif).ThenBy(k => k.Kod).ToListAsync(ct);
        // Counts usages for all coupons in one grouped query; coupons with no usage rows are
        // absent, so GetValueOrDefault gives 0.
        var sayilar = await _db.KuponKullanimlari.AsNoTracking().GroupBy(x => x.KuponId)
            .Select(g => new { g.Key, Sayi = g.Count() }).ToDictionaryAsync(x => x.Key, x => x.Sayi, ct);
        return liste.Select(k => Tanim(k, sayilar.GetValueOrDefault(k.Id))).ToList();
    }

    public async Task<KuponTanimi> KaydetAsync(KuponTanimi t, Guid personelId, Guid? onaylayanId = null, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(t);
        // Normalizing before validation and the duplicate check means codes that Normallestir maps
        // to the same value collide; a blank description is stored as null.
        t = t with
        {
            Kod = KuponKurallari.Normallestir(t.Kod),
            Aciklama = string.IsNullOrWhiteSpace(t.Aciklama) ? null : t.Aciklama.Trim()
        };
        var hata = KuponKurallari.TanimHatasi(t);
        if (hata != null) throw new KatalogIslemException(KatalogHataKodu.GecersizIstek, hata);

        var (personel, yoneticiId) = await PersonelYetkileri.DogrulaAsync(_db, personelId, onaylayanId,
            Yetki.UrunYonetimi, "Kupon tanımlamak için ürün yönetimi yetkisi gerekir. Yönetici onayı gerekli.",
            (yetki, mesaj) => new KatalogIslemException(yetki ? KatalogHataKodu.YetkiYetersizOnaylanmamis : KatalogHataKodu.IslemBasarisiz, mesaj), ct);

        // Excludes the coupon's own Id, so saving an existing coupon with an unchanged code is not
        // reported as a duplicate.
        if (await _db.Kuponlar.AnyAsync(k => k.Kod == t.Kod && k.Id != t.Id, ct))
            throw new KatalogIslemException(KatalogHataKodu.GecersizIstek, $"'{t.Kod}' kodlu kupon zaten var.");

        // A set Id must match a stored coupon or KayitBulunamadi is thrown; otherwise a new entity
        // is added below.
        Kupon? k2 = t.Id != Guid.Empty
            ? await _db.Kuponlar.FirstOrDefaultAsync(x => x.Id == t.Id, ct) ?? throw new KatalogIslemException(KatalogHataKodu.KayitBulunamadi, "Kupon bulunamadı.")
            : null;
        // Captured before the fields are overwritten so the audit row holds both states; null
        // marks an insert and selects the "eklendi" wording.
        var eski = k2 == null ? null : Tanim(k2).Ozet;
        k2 ??= _db.Kuponlar.Add(new Kupon()).Entity;

        k2.Kod = t.Kod; k2.Aciklama = t.Aciklama; k2.Tur = t.Tur; k2.Deger = t.Deger;
        k2.AzamiIndirim = t.AzamiIndirim; k2.AsgariSepet = t.AsgariSepet;
        k2.GecerlilikBaslangic = t.GecerlilikBaslangic; k2.GecerlilikBitis = t.GecerlilikBitis;
        k2.KullanimSiniri = t.KullanimSiniri; k2.MusteriBasinaTek = t.MusteriBasinaTek; k2.Aktif = t.Aktif;

        // Added before SaveChangesAsync so the audit row and the coupon change are persisted
        // together.
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.UrunGuncelleme, PersonelId = personel.Id, OnaylayanPersonelId = yoneticiId,
            VarlikTuru = nameof(Kupon), VarlikId = k2.Id, EskiDeger = eski,
            YeniDeger = Tanim(k2).Ozet,
            Aciklama = $"Kupon {(eski == null ? "eklendi" : "güncellendi")}: {k2.Kod}"
        });
        await _db.SaveChangesAsync(ct);
        return Tanim(k2);
    }

    /// <summary>
    /// POS'ta kuponu doğrular ve sepet toplamına göre gerçek indirim tutarını hesaplayıp döner.
    /// Geçerli değilse açıklamalı <see cref="KuponIslemException"/> fırlatır.
    /// </summary>
    public async Task<KuponSonucu> DogrulaAsync(string kod, long sepetNet, Guid? musteriId, CancellationToken ct = default)
    {
        var n = KuponKurallari.Normallestir(kod);
        if (n.Length == 0) throw new KuponIslemException("Kupon kodu girin.");

        var k = await _db.Kuponlar.AsNoTracking().FirstOrDefaultAsync(x => x.Kod == n, ct)
            ?? throw new KuponIslemException($"'{n}' geçerli bir kupon değil.");
        if (!k.Aktif) throw new KuponIslemException($"'{n}' kuponu kullanımda değil.");

        var simdi = _zaman.GetUtcNow().UtcDateTime;
        // Both bounds are inclusive: a time equal to the start or end passes.
        if (k.GecerlilikBaslangic is { } bas && simdi < bas) throw new KuponIslemException($"'{n}' kuponu henüz başlamadı.");
        if (k.GecerlilikBitis is { } bit && simdi > bit) throw new KuponIslemException($"'{n}' kuponunun süresi doldu.");

        var kullanilan = await _db.KuponKullanimlari.CountAsync(x => x.KuponId == k.Id, ct);
        // A limit of 0 or less means unlimited; with a limit of 5 and 5 recorded usages the coupon
        // is rejected.
        if (k.KullanimSiniri > 0 && kullanilan >= k.KullanimSiniri)
            throw new KuponIslemException($"'{n}' kuponunun kullanım sınırı doldu.");
        if (k.MusteriBasinaTek)
        {
            // A one-per-customer coupon cannot be checked without a customer, so it is refused
            // rather than allowed.
            if (musteriId == null) throw new KuponIslemException($"'{n}' kuponu için müşteri seçin (müşteri başına bir kez).");
            if (await _db.KuponKullanimlari.AnyAsync(x => x.KuponId == k.Id && x.MusteriId == musteriId, ct))
                throw new KuponIslemException($"Bu müşteri '{n}' kuponunu daha önce kullandı.");
        }
        // Amounts are in hundredths: an AsgariSepet of 5000 is shown as 50.00 (culture-formatted)
        // in the message.
        if (k.AsgariSepet > 0 && sepetNet < k.AsgariSepet)
            throw new KuponIslemException($"'{n}' kuponu için sepet en az {k.AsgariSepet / 100m:N2} ₺ olmalıdır.");

        // The definition carries the counted usage so the result reports it; KuponKurallari
        // derives the discount from the basket net.
        var t = Tanim(k, kullanilan);
        var indirim = KuponKurallari.IndirimHesapla(t, sepetNet);
        return new KuponSonucu(k.Id, k.Kod, indirim, t);
    }
}
