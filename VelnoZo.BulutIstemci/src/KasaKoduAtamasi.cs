using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.BulutIstemci;

/// <summary>
/// Kasa kodunun (K1/K2/...) buluttan gelen atamasını yerel kasaya uygulayan sınıf.
/// Kurulumda kasa kodu açıkça verilmişse o kullanılır. Verilmemişse buluttan atanan kod
/// yerel depoda (<see cref="AyarAnahtari"/>) saklanır. Böylece fiş numaraları kasalar
/// arasında çakışmaz.
/// </summary>
public sealed class KasaKoduAtamasi
{
    /// <summary>
    /// Buluttan atanan kodun saklandığı yerel ayar anahtarı.
    /// </summary>
    public const string AyarAnahtari = "Bulut.KasaKodu";

    private readonly IDbContextFactory<PosDbContext> _fabrika;
    private readonly BulutAyarDeposu _depo;

    // kurulumda kasaKodu (manuel K2 kurulumu için).
    private readonly string _ayarKodu;

    public KasaKoduAtamasi(IDbContextFactory<PosDbContext> fabrika, BulutAyarDeposu depo, string ayarKodu)
    {
        _fabrika = fabrika;
        _depo = depo;
        // An empty or unrecognised setup code falls back to "K1", which ElleAyarlandi then reads
        // as "not set by hand".
        _ayarKodu = KasaKodlari.Normallestir(ayarKodu) ?? "K1";
    }

    /// <summary>
    /// Kurulumda kasa kodu açıkça verilmiş (K1 dışı) mi? Öyleyse buluttan gelen atama
    /// uygulanmaz.
    /// </summary>
    public bool ElleAyarlandi
        => _ayarKodu != "K1";

    /// <summary>
    /// Kasa kodu buluttan gelen atamayla değiştirildi (eski, yeni).
    /// </summary>
    public event EventHandler<(string Eski, string Yeni)>? KasaKoduDegisti;

    /// <summary>
    /// Bu kasanın fiilen kullandığı kod: öncelik sırası elle ayar → atanan yerel kod.
    /// </summary>
    public static string EtkinKod(string ayarKodu, string? atanan)
    {
        // Only a code other than "K1" counts as a manual choice. "K1" is also the default, so it
        // gives way to a cloud assignment.
        string ayar = KasaKodlari.Normallestir(ayarKodu) ?? "K1";
        if (ayar != "K1")
        {
            return ayar;
        }

        // If the stored assignment is missing or does not normalise, the setup code is used. For
        // example, ayar "K1" with atanan "K3" gives "K3", and with atanan null gives "K1".
        return KasaKodlari.Normallestir(atanan) ?? ayar;
    }

    /// <inheritdoc cref="EtkinKod" />
    public async Task<string> EtkinKodAsync(CancellationToken ct = default)
        => EtkinKod(_ayarKodu, ElleAyarlandi ? null : await _depo.OkuAsync(AyarAnahtari, ct));

    /// <summary>
    /// Lisans/olay bildirimlerinde (<c>kasaKodu</c>) gidecek kod. Atanmış kod yoksa ve kasada
    /// satış kaydı varsa kurulum kodu, hiç satış yoksa <c>null</c> döner.
    /// </summary>
    public async Task<string?> BildirilecekKodAsync(CancellationToken ct = default)
    {
        if (ElleAyarlandi)
        {
            return _ayarKodu;
        }

        // The stored value is normalised, so a malformed entry is treated as no assignment.
        string? atanan = KasaKodlari.Normallestir(await _depo.OkuAsync(AyarAnahtari, ct));
        if (atanan is not null)
        {
            return atanan;
        }

        // A till with sales already numbered under its setup code reports that code. A till with
        // no sales reports null, so the cloud is free to choose.
        return await SatisVarMiAsync(ct) ? _ayarKodu : null;
    }

    /// <summary>
    /// Buluttan gelen atamayı uygular. Kod elle ayarlanmışsa, geçersizse, kasada satış kaydı
    /// varsa ya da yeni kod başka bir kasada kullanılıyorsa dokunulmaz.
    /// true = kod değiştirildi.
    /// </summary>
    public async Task<bool> UygulaAsync(string? buluttaki, CancellationToken ct = default)
    {
        if (ElleAyarlandi || KasaKodlari.Normallestir(buluttaki) is not { } yeni)
        {
            return false;
        }

        // The code is compared with the effective code, not the stored one, so a first assignment
        // that equals the setup default changes nothing in the database.
        string mevcut = await EtkinKodAsync(ct);
        if (yeni == mevcut)
        {
            // Kullanılan kod değişmedi: yerelde kayıt yoksa bir kez yazılır.
            if (await _depo.OkuAsync(AyarAnahtari, ct) is null)
            {
                // Persisting the code here makes later reads return it directly instead of falling
                // back to the setup code.
                await _depo.YazAsync(AyarAnahtari, yeni, ct);
            }

            return false;
        }

        // Satış kaydı olan (silinmişler dahil) bir kasanın kodu değiştirilmez.
        if (await SatisVarMiAsync(ct))
        {
            // Receipt numbers already issued carry the old code, so renaming the till would let
            // them clash with another till's numbers.
            return false;
        }

        await using PosDbContext db = await _fabrika.CreateDbContextAsync(ct);
        // The till row is found by its current effective code; a row with another code is never
        // changed.
        Kasa? kasa = await db.Kasalar.FirstOrDefaultAsync(k => k.KasaKodu == mevcut, ct);

        // Kasa yerelde yoksa ya da yeni kod başka bir kasada kullanılıyorsa atama uygulanmaz.
        if (kasa is null || await db.Kasalar.AnyAsync(k => k.KasaKodu == yeni, ct))
        {
            return false;
        }

        // The row must be updated before the audit record is saved, so both are committed together
        // by the single SaveChangesAsync.
        kasa.KasaKodu = yeni;

        // Kasa adı varsayılan biçimdeyse ("Kasa N") yeni numarayla güncellenir.
        if (KasaKodlari.Numara(mevcut) is { } eskiSira && kasa.Ad == $"Kasa {eskiSira}"
            && KasaKodlari.Numara(yeni) is { } sira)
        {
            // A name the user has customised is kept. For example, "Kasa 1" with K1→K3 becomes
            // "Kasa 3", but "Ön Kasa" stays as it is.
            kasa.Ad = $"Kasa {sira}";
        }

        db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.AyarDegisikligi,
            KasaId = kasa.Id, VarlikTuru = nameof(Kasa), VarlikId = kasa.Id,
            EskiDeger = mevcut, YeniDeger = yeni,
            Aciklama = "Kasa kodu buluttan atandı (işletmedeki kasa sırası; fiş numaraları kasalar arasında çakışmaz)."
        });
        await db.SaveChangesAsync(ct);

        // The local setting is written only after the database save succeeds. If the save throws,
        // the setting and the event stay unchanged.
        await _depo.YazAsync(AyarAnahtari, yeni, ct);
        KasaKoduDegisti?.Invoke(this, (mevcut, yeni));
        return true;
    }

    /// <summary>Satış kaydı (sorgu filtreleri yok sayılarak) var mı?</summary>
    private async Task<bool> SatisVarMiAsync(CancellationToken ct)
    {
        await using PosDbContext db = await _fabrika.CreateDbContextAsync(ct);
        // Soft-deleted or filtered sales still count, because their receipt numbers already exist.
        return await db.Satislar.IgnoreQueryFilters().AnyAsync(ct);
    }
}
