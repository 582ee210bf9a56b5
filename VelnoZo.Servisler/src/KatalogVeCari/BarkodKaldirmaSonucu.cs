namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Barkod kaldırma servisinin dönüş modeli.
/// </summary>
public sealed record BarkodKaldirmaSonucu(
    Guid BarkodId,
    Guid UrunId,
    bool ZatenKayitliydi);
