/*
 * Gives the rest of the application one stable IFisYazici while the real printer behind it can be
 * swapped when settings change. The constructor builds the inner printer from the base options.
 * Uygula maps settings onto those base options and, only when the result differs, disposes the old
 * printer and builds a new one. Each print, report, label and drawer call forwards to whichever
 * inner printer is current at call time.
 */
using VelnoZo.Donanim;
using VelnoZo.Servisler.Ayarlar;
using Microsoft.Extensions.Logging;

namespace VelnoZo.WPF.Altyapi;

/// <summary>Fiş yazıcısını ayarlar değişince yeniden kuran sarmalayıcı; her çağrı geçerli iç yazıcıya iletilir.</summary>
internal sealed class DegistirilebilirFisYazici : IFisYazici
{
    /// <summary>
    /// Kept unchanged so every settings mapping starts from the same configured defaults instead of
    /// the last applied options.
    /// </summary>
    private readonly VelnoZo.Donanim.YaziciSecenekleri _taban;
    private readonly ILogger<YedekFisYazici> _log;
    private IFisYazici _ic;
    private VelnoZo.Donanim.YaziciSecenekleri _gecerli;

    public DegistirilebilirFisYazici(VelnoZo.Donanim.YaziciSecenekleri taban, ILogger<YedekFisYazici> log)
    {
        _taban = taban;
        _log = log;
        _gecerli = taban;
        _ic = Olustur(taban);
    }

    /// <summary>Ayarlardan yazıcı seçeneklerini çıkarır; farklıysa eski yazıcıyı serbest bırakıp yenisini kurar.</summary>
    public void Uygula(AyarDegerleri d)
    {
        var yeni = DonanimAyarEslemesi.Yazici(_taban, d);
        // Compares option values, so reapplying identical settings keeps the existing printer and
        // its connection.
        if (yeni == _gecerli) return;
        (_ic as IDisposable)?.Dispose();
        _gecerli = yeni;
        _ic = Olustur(yeni);
    }

    /// <summary>Yapılandırılmış bir yazıcı varsa o, yoksa yedek yazıcı kurulur.</summary>
    private IFisYazici Olustur(VelnoZo.Donanim.YaziciSecenekleri s) => s.Tur == YaziciBaglantiTuru.Yok
        ? new YedekFisYazici(_log) : DonanimFabrikasi.FisYaziciOlustur(s);

    /// <summary>
    /// _ic is read on each call, so calls made after Uygula go to the newly built printer.
    /// </summary>
    public Task YazdirAsync(FisVerisi fis, CancellationToken ct = default) => _ic.YazdirAsync(fis, ct);
    public Task CekmeceAcAsync(CancellationToken ct = default) => _ic.CekmeceAcAsync(ct);
    public Task RaporYazdirAsync(string baslik, IReadOnlyList<string> satirlar, CancellationToken ct = default) => _ic.RaporYazdirAsync(baslik, satirlar, ct);
    public Task HazirlikFisiYazdirAsync(VelnoZo.Donanim.HazirlikFisi fis, CancellationToken ct = default) => _ic.HazirlikFisiYazdirAsync(fis, ct);
    public Task QrEtiketiYazdirAsync(string baslik, string adres, IReadOnlyList<string> satirlar, CancellationToken ct = default) => _ic.QrEtiketiYazdirAsync(baslik, adres, satirlar, ct);
}
