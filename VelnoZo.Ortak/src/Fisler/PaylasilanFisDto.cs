namespace VelnoZo.Ortak.Fisler;

/// <summary>Paylaşılan bir fişin içeriği.</summary>
public sealed record PaylasilanFisDto(
    string IsletmeAdi,
    IReadOnlyList<string> UstBilgi,
    string FisNo,
    DateTime TarihUtc,
    IReadOnlyList<PaylasilanFisSatiri> Satirlar,
    long AraToplam,
    long IndirimToplam,
    long GenelToplam,
    IReadOnlyList<PaylasilanFisOdemesi> Odemeler,
    IReadOnlyList<string> AltBilgi,
    bool IadeMi = false);
