using VelnoZo.Donanim;

namespace VelnoZo.Sunum.Yazdirma;

/// <summary>
/// Fiş ve hazırlık fişlerini yazdırma kuyruğuna yönlendiren IFisYazici
/// sarmalayıcısı. Çekmece, rapor ve QR etiketi komutları kuyruğa alınmaz;
/// doğrudan iç yazıcıya gider ve hatası çağırana ulaşır.
/// </summary>
public sealed class KuyrukluFisYazici : IFisYazici
{
    private IFisYazici _ic;
    private YazdirmaKuyrugu _kuyruk;

    public KuyrukluFisYazici(IFisYazici ic, YazdirmaKuyrugu kuyruk)
    {
        _ic = ic; _kuyruk = kuyruk;
    }

    /// <summary>
    /// Receipts are handed to the queue, so the returned task reflects the queue's handling, not
    /// the printer's.
    /// </summary>
    public Task YazdirAsync(FisVerisi fis, CancellationToken ct = default)
        => _kuyruk.FisBasAsync(fis, ct);
    public Task HazirlikFisiYazdirAsync(HazirlikFisi fis, CancellationToken ct = default)
        => _kuyruk.HazirlikBasAsync(null, fis, ct);
    /// <summary>
    /// Drawer, report and QR label calls bypass the queue, so their printer errors reach the caller
    /// directly.
    /// </summary>
    public Task CekmeceAcAsync(CancellationToken ct = default) => _ic.CekmeceAcAsync(ct);
    public Task RaporYazdirAsync(string baslik, IReadOnlyList<string> satirlar, CancellationToken ct = default)
        => _ic.RaporYazdirAsync(baslik, satirlar, ct);
    public Task QrEtiketiYazdirAsync(string baslik, string adres, IReadOnlyList<string> satirlar, CancellationToken ct = default)
        => _ic.QrEtiketiYazdirAsync(baslik, adres, satirlar, ct);
}
