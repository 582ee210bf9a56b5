namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Merkezi e-Fatura kaydı.
/// </summary>
public sealed record FaturaDto(
    Guid Id,
    string FaturaNo,
    DateTime ZamanUtc,
    Guid IsletmeId,
    string AliciUnvan,
    string AliciAdres,
    string AliciVergiDairesi,
    string AliciVergiNo,
    string AliciEposta,
    string AliciTelefon,
    string PaketKodu,
    string PaketAdi,
    int SureGun,
    long MatrahKurus,
    int KdvOraniYuzde,
    long KdvKurus,
    long ToplamKurus,
    string OdemeYontemi,
    string KartSon4,
    string SaglayiciReferansi);
