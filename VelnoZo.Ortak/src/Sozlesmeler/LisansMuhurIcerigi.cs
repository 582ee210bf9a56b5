namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Lisans mührünün kapsadığı içerik. Tarihler UTC.
/// Moduller = AÇIK modüller; KapaliModuller = kapatılan modüller.
/// </summary>
public sealed record LisansMuhurIcerigi(
    Guid LisansId,
    Guid IsletmeId,
    string IsletmeAdi,
    string AktivasyonKodu,
    string PaketKodu,
    string Hwid,
    string CihazAnahtari,
    DateTime LisansBitisUtc,
    DateTime VerilisUtc,
    DateTime CevrimdisiSonUtc,
    IReadOnlyList<string>? Moduller = null,
    IReadOnlyList<string>? KapaliModuller = null);
