using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Satislar;

/// <summary>Bekletilen fişlerin özeti (fiş listesi).</summary>
public sealed record BekleyenFisOzeti(
    Guid Id,
    string Aciklama,
    long ToplamTutar,
    DateTime ZamanUtc,
    string PersonelAdi,
    Guid? MusteriId);

/// <summary>Geri açılan fişin ödeme ekranını kurması için tam içerik.</summary>
public sealed record GeriAlinanFis(
    Guid Id,
    string SepetJson,
    Guid? MusteriId,
    string Aciklama);

/// <summary>Sepeti bekletme / geri alma.</summary>
public sealed class BekleyenFisServisi
{
    /// <summary>Açıklamanın azami uzunluğu.</summary>
    public const int AzamiAciklama = 100;
    private PosDbContext _db;
    // Varsayılan gerçek saat; testler kendi zaman sağlayıcısını verebilir.
    private readonly TimeProvider _zaman;

    public BekleyenFisServisi(PosDbContext db, TimeProvider? zaman = null)
    {
        _db = db;
        _zaman = zaman ?? TimeProvider.System;
    }

    /// <summary>
    /// Aktif sepeti bekletmeye alır. Boş açıklama yerel saatle doldurulur;
    /// uzun açıklama <see cref="AzamiAciklama"/> harfte kesilir.
    /// </summary>
    public async Task<Guid> ParkEtAsync(
        Guid kasaId, Guid personelId, string? aciklama, long toplamTutar,
        string sepetJson, Guid? musteriId = null, CancellationToken ct = default)
    {
        // A blank or whitespace-only cart is refused before anything is written, so no held
        // receipt can exist without content to restore.
        if (string.IsNullOrWhiteSpace(sepetJson))
            throw new SatisIslemException(SatisHataKodu.GecersizIstek, "Boş sepet bekletilemez.");

        // A null description is treated like an empty one; surrounding spaces are dropped before
        // the length checks.
        var metin = (aciklama ?? string.Empty).Trim();
        if (metin.Length == 0)
        {
            // The default label uses the provider's local zone rather than UTC so the cashier sees
            // wall-clock time, e.g. "Bekleyen 14:05".
            var yerel = TimeZoneInfo.ConvertTime(_zaman.GetUtcNow(), _zaman.LocalTimeZone);
            metin = $"Bekleyen {yerel:HH:mm}";
        }
        // The limit is applied after defaulting and trimming, so the stored text is at most 100
        // characters whichever path filled it.
        if (metin.Length > AzamiAciklama)
            metin = metin[..AzamiAciklama];

        var fis = new BekleyenFis
        {
            KasaId = kasaId,
            PersonelId = personelId,
            MusteriId = musteriId,
            Aciklama = metin,
            ToplamTutar = toplamTutar,
            SepetJson = sepetJson
        };
        _db.BekleyenFisler.Add(fis);
        await _db.SaveChangesAsync(ct);
        // The Id is read after SaveChangesAsync, so whatever value is on the entity once saved is
        // what the caller gets.
        return fis.Id;
    }

    /// <summary>
    /// Bekleyen fişleri eskiden yeniye listeler. Kasa verilmezse tüm kasaların
    /// fişleri döner.
    /// </summary>
    public async Task<IReadOnlyList<BekleyenFisOzeti>> ListeleAsync(
        Guid? kasaId, CancellationToken ct = default)
    {
        // Read-only listing, so entities are not tracked; a null description becomes an empty
        // string in the summary.
        return await _db.BekleyenFisler.AsNoTracking()
            .Where(f => kasaId == null || f.KasaId == kasaId)
            .OrderBy(f => f.OlusturmaZamani)
            .Select(f => new BekleyenFisOzeti(
                f.Id, f.Aciklama ?? string.Empty, f.ToplamTutar,
                f.OlusturmaZamani, f.Personel.AdSoyad, f.MusteriId))
            .ToListAsync(ct);
    }

    /// <summary>
    /// Fişi açar ve kayıttan siler. Fiş yoksa (silinmiş ya da o arada başkası
    /// açmış) null.
    /// </summary>
    public async Task<GeriAlinanFis?> GeriAlAsync(Guid id, CancellationToken ct = default)
    {
        var fis = await _db.BekleyenFisler.FirstOrDefaultAsync(f => f.Id == id, ct);
        if (fis == null)
            return null;

        // Reopening consumes the receipt: deleting and saving is what lets only one till get the
        // cart back.
        _db.BekleyenFisler.Remove(fis);
        try
        {
            await _db.SaveChangesAsync(ct);
        }
        catch (DbUpdateConcurrencyException)
        {
            // Fiş aynı anda başka bir kasada geri alındı.
            _db.ChangeTracker.Clear();
            // The tracker is cleared so the failed delete does not linger and break the next save
            // on this context.
            return null;
        }
        // The result is built from the entity loaded before the delete, so its content is still
        // available after removal.
        return new GeriAlinanFis(fis.Id, fis.SepetJson, fis.MusteriId, fis.Aciklama ?? string.Empty);
    }
}
