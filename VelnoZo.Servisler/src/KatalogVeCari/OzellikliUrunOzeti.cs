namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// SE-05: Ayarlanmış bir ürünün oluşturma/düzenleme sayfası için kısa özet.
/// </summary>
public sealed record OzellikliUrunOzeti(
    Guid UrunId,
    string Ad,
    string KategoriAdi,
    long SatisFiyati,
    bool AktifMi,
    bool ZorunluMu,
    int OzellikSayisi);
