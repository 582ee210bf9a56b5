/*
 * Loads and saves rows of the settings table. GetirAsync reads all key–value pairs into a
 * dictionary. KaydetAsync validates every incoming value against the catalog, checks the caller's
 * permission, and compares each value with the stored one or the catalog default. It stages a
 * change plus an audit record for each difference and saves them together. VarsayilanlaraDonAsync
 * reuses KaydetAsync with a group's defaults.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Ayarlar;

/// <summary>
/// Ayarlar tablosunu okur ve yazar. Yazılan her değer <see cref="AyarKatalogu"/> tanımıyla
/// doğrulanır; değişen her anahtar denetime işlenir.
/// </summary>
public sealed class AyarServisi
{
    private readonly PosDbContext _db;

    /// <summary>Saat şimdilik kullanılmıyor; diğer servislerle aynı kurucu biçimi için alınır.</summary>
    public AyarServisi(PosDbContext db, TimeProvider? zaman = null)
    {
        _db = db ?? throw new ArgumentNullException(nameof(db));
    }

    /// <summary>Kayıtlı değerler; kaydı olmayan anahtar katalogdaki varsayılanla okunur.</summary>
    public async Task<AyarDegerleri> GetirAsync(CancellationToken ct = default)
    {
        var kayitlar = await _db.Ayarlar.AsNoTracking().Select(a => new { a.Anahtar, a.Deger }).ToListAsync(ct);
        var sozluk = new Dictionary<string, string>(StringComparer.Ordinal);
        foreach (var k in kayitlar) sozluk[k.Anahtar] = k.Deger;
        return new AyarDegerleri(sozluk);
    }

    public async Task<AyarKaydetSonucu> KaydetAsync(AyarKaydetIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);
        // Bütün değerler önce doğrulanır; biri bile geçersizse hiçbiri yazılmaz.
        var yeni = new Dictionary<string, string>(StringComparer.Ordinal);
        // Keys come from a dictionary, so each appears once. An unknown key or a failed check
        // throws before anything is read from the database.
        foreach (var (anahtar, ham) in istek.Degerler)
        {
            var tanim = AyarKatalogu.Bul(anahtar) ?? throw new AyarIslemException($"Bilinmeyen ayar: '{anahtar}'.");
            var (deger, hata) = tanim.Dogrula(ham);
            if (hata is not null) throw new AyarIslemException(hata);
            yeni[anahtar] = deger;
        }

        // Permission is checked only after validation. The lambda turns the permission message
        // into an AyarIslemException, and the returned approver id goes into every audit record.
        var (_, onaylayanId) = await PersonelYetkileri.DogrulaAsync(_db, istek.PersonelId, istek.OnaylayanPersonelId,
            Yetki.AyarYonetimi, "Ayar değiştirme yetkiniz yok. Yönetici onayı gerekli.",
            (_, mesaj) => new AyarIslemException(mesaj), ct);

        var anahtarlar = yeni.Keys.ToList();
        // Only rows for the incoming keys are loaded, and they are tracked, so changing Deger
        // below updates them in place.
        var mevcut = await _db.Ayarlar.Where(a => anahtarlar.Contains(a.Anahtar)).ToDictionaryAsync(a => a.Anahtar, ct);
        var degisen = new List<string>();
        foreach (var (anahtar, deger) in yeni)
        {
            // Bul cannot return null here, since every key already passed the catalog lookup. A
            // key with no stored row is compared against its default, so saving value X when the
            // default is X adds no row and no audit record.
            var eski = mevcut.TryGetValue(anahtar, out var kayit) ? kayit.Deger : AyarKatalogu.Bul(anahtar)!.Varsayilan;
            if (eski == deger) continue;
            if (kayit is null) _db.Ayarlar.Add(new Ayar { Anahtar = anahtar, Deger = deger });
            else kayit.Deger = deger;
            degisen.Add(anahtar);
            _db.DenetimKayitlari.Add(new DenetimKaydi
            {
                Islem = DenetimIslemi.AyarDegisikligi,
                PersonelId = istek.PersonelId,
                OnaylayanPersonelId = onaylayanId,
                KasaId = istek.KasaId,
                VarlikTuru = "Ayar",
                EskiDeger = eski,
                YeniDeger = deger,
                Aciklama = anahtar,
            });
        }
        // One SaveChangesAsync writes the values and their audit records together. When nothing
        // differs, the database is not written at all.
        if (degisen.Count > 0)
            await _db.SaveChangesAsync(ct);
        return new AyarKaydetSonucu(degisen.Count, degisen);
    }

    /// <summary>Bir gruptaki bütün ayarları katalogdaki varsayılanlarına döndürür.</summary>
    public Task<AyarKaydetSonucu> VarsayilanlaraDonAsync(AyarGrubu grup, Guid personelId, Guid? onaylayanPersonelId,
        Guid? kasaId, CancellationToken ct = default) =>
        KaydetAsync(new AyarKaydetIstegi
        {
            PersonelId = personelId,
            OnaylayanPersonelId = onaylayanPersonelId,
            KasaId = kasaId,
            Degerler = AyarKatalogu.Grup(grup).ToDictionary(t => t.Anahtar, t => t.Varsayilan),
        }, ct);
}

public sealed class AyarKaydetIstegi
{
    public Guid PersonelId { get; init; }
    public Guid? OnaylayanPersonelId { get; init; }
    public Guid? KasaId { get; init; }
    /// <summary>
    /// With an empty map, KaydetAsync still runs the permission check, but it changes nothing and
    /// returns a count of 0.
    /// </summary>
    public IReadOnlyDictionary<string, string> Degerler { get; init; } = new Dictionary<string, string>();
}

public sealed record AyarKaydetSonucu(int DegisenSayisi, IReadOnlyList<string> DegisenAnahtarlar);

/// <summary>Ayar kaydı reddedildi: geçersiz değer, bilinmeyen anahtar ya da yetki yok.</summary>
public sealed class AyarIslemException(string mesaj) : Exception(mesaj);
