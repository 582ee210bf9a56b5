namespace VelnoZo.Donanim;

/// <summary>Fiş ya da hazırlık fişi basabilen bir donanımın sözleşmesi.</summary>
public interface IFisYazici
{
    /// <summary>
    /// Every printer must implement this; the report, QR label and preparation slip members below
    /// have default bodies that return a task faulted with FisYazdirmaException instead of throwing
    /// synchronously, so callers must await them to see the failure.
    /// </summary>
    Task YazdirAsync(FisVerisi fis, CancellationToken ct = default);
    /// <summary>
    /// This is also required, with no default body.
    /// </summary>
    Task CekmeceAcAsync(CancellationToken ct = default);

    /// <summary>Başlık ve satırlardan oluşan bir raporu basar.</summary>
    Task RaporYazdirAsync(string baslik, IReadOnlyList<string> satirlar, CancellationToken ct = default)
        => Task.FromException(new FisYazdirmaException("Bu yazıcı rapor basmayı desteklemiyor."));

    /// <summary>QR etiketi basar.</summary>
    Task QrEtiketiYazdirAsync(
        string baslik,
        string adres,
        IReadOnlyList<string> satirlar,
        CancellationToken ct = default)
        => Task.FromException(new FisYazdirmaException("Bu yazıcı QR etiketi basmayı desteklemiyor."));

    /// <summary>Hazırlık fişi basar; tutar ve ödeme bilgisi taşımaz.</summary>
    Task HazirlikFisiYazdirAsync(HazirlikFisi fis, CancellationToken ct = default)
        => Task.FromException(new FisYazdirmaException("Bu yazıcı hazırlık fişi basmayı desteklemiyor."));
}
