using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Cariler;

/// <summary>Müşteri satış merkezinde gösterilen bakiye/sadakat bilgisi satır biçimi.</summary>
public sealed record MusteriSatisBilgisi(Guid MusteriId, string Ad, string? Telefon, long Puan, string? Notlar, long Bakiye);

/// <summary>Puan hareketi akış satırı.</summary>
public sealed record PuanHareketSatiri(DateTime Zaman, PuanHareketTuru Tur, long Puan, long BakiyeSonrasi, string? Aciklama);

/// <summary>
/// Müşteri sadakat okuma/notlama servisi. Puan/bakiye sorgular ve müşteri
/// notu kaydı. Not kaydında personel ve müşteri doğrulanır ve
/// EskiDeger/YeniDeger içeren denetim izi (<see cref="DenetimIslemi.CariKartGuncelleme"/>)
/// üretilir.
/// </summary>
public sealed class SadakatServisi
{
    private readonly PosDbContext _db;

    public SadakatServisi(PosDbContext db)
    {
        _db = db ?? throw new ArgumentNullException(nameof(db));
    }

    /// <summary>Müşterinin ad, telefon, puan ve bakiye özeti; bulunamazsa null.</summary>
    public async Task<MusteriSatisBilgisi?> MusteriBilgisiAsync(Guid musteriId, CancellationToken ct = default)
    {
        return await _db.Musteriler.AsNoTracking()
            .Where(m => m.Id == musteriId)
            .Select(m => new MusteriSatisBilgisi(m.Id, m.Ad, m.Telefon, m.Puan, m.Notlar, m.Bakiye))
            .FirstOrDefaultAsync(ct);
    }

    /// <summary>Son puan hareketleri, yeniden eskiye; her satırda o hareketten sonraki bakiye.</summary>
    public async Task<IReadOnlyList<PuanHareketSatiri>> PuanGecmisiAsync(Guid musteriId, int azami = 200, CancellationToken ct = default)
    {
        // All movements are loaded in ascending order (time, then Id as tie-break) because each
        // running balance depends on every earlier row; the limit is applied only after reversing.
        // Example: +100, -30, +50 gives balances 100, 70, 120, returned as 120, 70, 100.
        var satirlar = await _db.PuanHareketleri.AsNoTracking()
            .Where(p => p.MusteriId == musteriId)
            .OrderBy(p => p.Zaman)
            .ThenBy(p => p.Id)
            .ToListAsync(ct);
        // The running balance starts at zero, so it is the sum of the movements, not the stored
        // customer points.
        long bakiye = 0;
        var akis = new List<PuanHareketSatiri>(satirlar.Count);
        foreach (var p in satirlar)
        {
            bakiye += p.Puan;
            akis.Add(new PuanHareketSatiri(p.Zaman, p.Tur, p.Puan, bakiye, p.Aciklama));
        }
        akis.Reverse();
        // Take keeps the newest rows; a zero or negative limit returns an empty list.
        return akis.Take(azami).ToList();
    }

    /// <summary>
    /// Müşteri notunu kaydeder; değişiklik varsa denetim kaydı ekler.
    /// Personel veya müşteri bulunamazsa ya da not 500 karakteri aşarsa hata fırlatır.
    /// </summary>
    public async Task NotKaydetAsync(Guid musteriId, string? notlar, Guid personelId, CancellationToken ct = default)
    {
        // Clearing the tracker first means the customer is read fresh from the database rather
        // than from an earlier tracked copy.
        _db.ChangeTracker.Clear();
        var personel = await PersonelYetkileri.GetirAsync(_db, personelId, ct)
            ?? throw new KatalogVeCari.CariIslemException(KatalogVeCari.CariHataKodu.PersonelBulunamadi, "Personel bulunamadı veya pasif.");
        var musteri = await _db.Musteriler.FirstOrDefaultAsync(x => x.Id == musteriId, ct)
            ?? throw new KatalogVeCari.CariIslemException(KatalogVeCari.CariHataKodu.MusteriBulunamadi, "Müşteri bulunamadı.");
        // Blank or whitespace-only input becomes null, so clearing a note stores null rather than
        // an empty string.
        var yeni = string.IsNullOrWhiteSpace(notlar) ? null : notlar.Trim();
        // The 500-character limit is checked after trimming, so surrounding spaces do not count.
        if (yeni is { Length: > 500 })
        {
            throw new KatalogVeCari.CariIslemException(KatalogVeCari.CariHataKodu.GecersizIstek, "Müşteri notu en fazla 500 karakter olabilir.");
        }

        // An unchanged note returns without saving, so no audit record is written.
        if (yeni == musteri.Notlar)
        {
            return;
        }

        // The audit record captures the old note before it is overwritten on the next lines, and
        // both are saved in one SaveChanges call.
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.CariKartGuncelleme,
            PersonelId = personel.Id,
            VarlikTuru = nameof(Musteri),
            VarlikId = musteri.Id,
            EskiDeger = musteri.Notlar,
            YeniDeger = yeni,
            Aciklama = "Müşteri notu güncellendi: " + musteri.Ad
        });
        musteri.Notlar = yeni;
        await _db.SaveChangesAsync(ct);
        _db.ChangeTracker.Clear();
    }

    /// <summary>Puan hareket türü metni.</summary>
    public static string TurAdi(PuanHareketTuru t) => t switch
    {
        PuanHareketTuru.Kazanim => "Kazanım",
        PuanHareketTuru.Harcama => "Kullanım",
        PuanHareketTuru.IadeDuzeltmesi => "İade düzeltmesi",
        _ => t.ToString()
    };
}
