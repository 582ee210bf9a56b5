using VelnoZo.Data;
using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Barkod çözümü sonucu: barkod → ürün + aktif fiyat + stok durumu.
/// </summary>
public sealed record BarkodCozumu(
    Guid UrunId, string UrunAdi, BarkodTuru Tur, string Barkod, long Miktar, long BirimFiyat, long SatirTutari,
    long Carpan, long? PaketFiyati, int KdvOrani, string BirimKisaAd, bool OndalikliMi, bool Aktif,
    long MevcutStok, long KritikStok, StokDurumu StokDurumu, bool StokYeterli, bool OzellikAktifMi = false,
    Guid? KategoriId = null);
