namespace VelnoZo.Donanim;

/// <summary>Hazırlık fişindeki bir ürün satırı.</summary>
public sealed record HazirlikSatiri(
    string UrunAdi,
    string MiktarMetni,
    IReadOnlyList<string> Ozellikler);

/// <summary>Hazırlık fişi içeriği. Nötr ve test edilebilirdir.</summary>
public sealed record HazirlikFisi(
    string Baslik,
    string FisNo,
    int? CagriNo,
    DateTime Tarih,
    IReadOnlyList<HazirlikSatiri> Satirlar);
