namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Markanın kimliği, adı, aktiflik durumu ve ürün sayısından oluşan özet.
/// </summary>
public sealed record MarkaOzeti(Guid Id, string Ad, bool Aktif, int UrunSayisi);
