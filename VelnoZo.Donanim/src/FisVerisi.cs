namespace VelnoZo.Donanim;

/// <summary>Yazıcıya verilen fiş içeriği. Nötr ve test edilebilirdir.</summary>
public sealed record FisVerisi(
    string IsletmeAdi,
    IReadOnlyList<string> UstBilgiSatirlari,
    string? KasaKodu,
    string FisNo,
    DateTime Tarih,
    string? Kasiyer,
    bool IadeMi,
    string? KaynakFisNo,
    string? MusteriAdi,
    IReadOnlyList<FisSatiri> Satirlar,
    long AraToplam,
    long IndirimToplam,
    long GenelToplam,
    IReadOnlyList<FisKdvSatiri> Kdvler,
    IReadOnlyList<FisOdemesi> Odemeler,
    long ParaUstu,
    IReadOnlyList<string> AltBilgiSatirlari)
{
    /// <summary>Fişe basılacak kodun türü.</summary>
    public FisKoduTuru KodTuru { get; init; }

    /// <summary>Çağrı numarası.</summary>
    public int? CagriNo { get; init; }
}
