namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Ürün güncelleme servisinin dönüş modeli.
/// </summary>
public sealed record UrunGuncellemeSonucu(
    Guid UrunId,
    long YeniSurum,
    bool ZatenKayitliydi);
