namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// E-fatura kaleminin teslim formatından bağımsız anlamı.
///
/// Fiyat ve tutarlar bilerek <em>minör birimde ve KDV dahil</em>: defterdeki
/// <c>BirimFiyat</c>, <c>AraToplam</c> ve <c>Toplam</c> ile aynı. KDV'yi ayrı
/// çıkarıp satırdaki toplamı değiştirmek aynı fiş için kasanın e-devlete gönderdiği
/// tutarı satışınkinden farklı yapardı.
/// </summary>
public sealed record EFaturaKalemTaslagi(
    int SiraNo,
    string UrunAdi,
    string? SaticiKodu,
    string? Barkod,
    long Miktar,
    long BirimFiyat,
    int KdvOrani,
    long Tutar);
