namespace VelnoZo.Ortak.Fisler;

/// <summary>Fişteki bir satır.</summary>
public sealed record PaylasilanFisSatiri(
    string UrunAdi,
    string MiktarMetni,
    long BirimFiyat,
    long Indirim,
    long Tutar,
    IReadOnlyList<string> Ozellikler);
