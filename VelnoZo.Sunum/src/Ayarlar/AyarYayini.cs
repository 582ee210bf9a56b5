using VelnoZo.Data;
using VelnoZo.Donanim;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Sunum.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.Ayarlar;

/// <summary>
/// Geçerli ayarları ekranlara yayınlar. Kayıtlı değerler tabanın (appsettings.json'dan gelen
/// donanım değerleri) üstüne yazılır; her yayında fiş ayarları da güncellenir ve
/// <see cref="Degisti"/> tetiklenir.
/// </summary>
public sealed class AyarYayini
{
    private readonly IReadOnlyDictionary<string, string> _taban;
    private readonly FisAyarlari? _fis;

    public AyarYayini(IReadOnlyDictionary<string, string>? taban, FisAyarlari? fis)
    {
        _taban = taban ?? new Dictionary<string, string>(StringComparer.Ordinal);
        _fis = fis;
        // The receipt base is a copy of the file values, so a setting cleared later falls back to them.
        FisTabani = fis is null ? new FisAyarlari() : new FisAyarlari
        {
            IsletmeAdi = fis.IsletmeAdi, UstBilgiSatirlari = [.. fis.UstBilgiSatirlari],
            AltBilgiSatirlari = [.. fis.AltBilgiSatirlari], KasiyerGoster = fis.KasiyerGoster,
            KdvDokumuGoster = fis.KdvDokumuGoster, KodTuru = fis.KodTuru,
        };
        Guncel = Birlestir(new AyarDegerleri(new Dictionary<string, string>(StringComparer.Ordinal)));
    }

    /// <summary>Şu an geçerli ayarlar.</summary>
    public AyarDegerleri Guncel { get; private set; }

    /// <summary>appsettings.json'daki fiş bilgileri (ayar ekranı boş bırakılan alanlarda bunlar kullanılır).</summary>
    public FisAyarlari FisTabani { get; }

    public event EventHandler<AyarDegerleri>? Degisti;

    /// <summary>Verilen bağlam üzerinde ayar servisi.</summary>
    public AyarServisi Servis(PosDbContext db) => new(db);

    /// <summary>Kayıtlı ayarları veritabanından okuyup yayınlar.</summary>
    public async Task YukleAsync(IDbContextFactory<PosDbContext> fabrika, CancellationToken ct = default)
    {
        await using var db = await fabrika.CreateDbContextAsync(ct);
        Yayinla(await Servis(db).GetirAsync(ct));
    }

    /// <summary>Yeni ayar kümesini tabanın üstüne yazıp yayınlar.</summary>
    public void Yayinla(AyarDegerleri yeni)
    {
        Guncel = Birlestir(yeni);
        if (_fis is not null) FisAyarlariniUygula(_fis, Guncel, FisTabani);
        Degisti?.Invoke(this, Guncel);
    }

    /// <summary>Fiş ayarlarını ayar değerlerinden doldurur; boş metinler tabandan alınır.</summary>
    public static void FisAyarlariniUygula(FisAyarlari hedef, AyarDegerleri d, FisAyarlari taban)
    {
        var ad = d.Metin("Isletme.TabelaAdi");
        hedef.IsletmeAdi = string.IsNullOrWhiteSpace(ad) ? taban.IsletmeAdi : ad;
        hedef.UstBilgiSatirlari = d.UstBilgiSatirlari.Count > 0 ? [.. d.UstBilgiSatirlari] : [.. taban.UstBilgiSatirlari];
        hedef.AltBilgiSatirlari = d.AltBilgiSatirlari.Count > 0 ? [.. d.AltBilgiSatirlari] : [.. taban.AltBilgiSatirlari];
        hedef.KasiyerGoster = d.Mantik("Fis.KasiyerGoster");
        hedef.KdvDokumuGoster = d.Mantik("Fis.KdvDokumu");
        hedef.KodTuru = d.Metin("Fis.Kod") switch
        {
            "Barkod" => FisKoduTuru.Barkod,
            "QR" => FisKoduTuru.Qr,
            _ => FisKoduTuru.Yok,
        };
    }

    private AyarDegerleri Birlestir(AyarDegerleri kayitli)
    {
        var d = new Dictionary<string, string>(_taban, StringComparer.Ordinal);
        foreach (var (k, v) in kayitli.Sozluk) d[k] = v;
        return new AyarDegerleri(d);
    }
}
