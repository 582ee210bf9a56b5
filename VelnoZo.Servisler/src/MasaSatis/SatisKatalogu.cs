using VelnoZo.Servisler.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.MasaSatis;

/// <summary>Masa satış ekranının ürün tuşları için yalın, hızlı okunan urun özeti.</summary>
public sealed record KatalogUrunu(
    Guid UrunId,
    string Ad,
    string Etiket,
    Guid? KategoriId,
    string? KategoriRengi,
    long SatisFiyati,
    string BirimKisaAd,
    bool OndalikliMi,
    bool TeraziliMi,
    int? HizliTusSirasi,
    IReadOnlyList<string> Barkodlar,
    byte[]? Resim,
    bool OzellikAktifMi = false);

/// <summary>Masa satış ürün katalogu.</summary>
public sealed record SatisKatalogu(
    IReadOnlyList<KatalogKategorisi> Kategoriler,
    IReadOnlyList<KatalogUrunu> Urunler);
