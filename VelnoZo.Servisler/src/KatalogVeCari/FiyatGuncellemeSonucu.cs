using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Fiyat güncelleme servisinin dönüş modeli.
/// Yapılan işlemin sonucunu (eski ve yeni fiyat) taşır.
/// </summary>
public sealed record FiyatGuncellemeSonucu(
    Guid FiyatGecmisiId,
    Guid UrunId,
    FiyatTuru Tur,
    long EskiFiyat,
    long YeniFiyat,
    bool ZatenKayitliydi);
