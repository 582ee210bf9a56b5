using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Ürün tanımlama ve barkod ekleme isteklerinde tek bir barkod girdisi.
/// </summary>
public sealed class BarkodGirdisi
{
    /// <summary>
    /// Null means no price of its own for this barcode, so the product's active price applies.
    /// </summary>
    public long? OzelFiyat { get; init; }

    public string Barkod { get; init; } = string.Empty;

    /// <summary>
    /// Defaults to 1000, which reads as one unit if quantities are held in thousandths; a package
    /// barcode would carry a larger multiplier.
    /// </summary>
    public long Carpan { get; init; } = 1000L;
}

/// <summary>
/// Ürün tanımlama isteği; barkodlar opsiyonel ve çoklu olabilir.
/// </summary>
public sealed class UrunTanimlaIstegi
{
    /// <summary>
    /// Lets a repeated request be recognised, so it returns the earlier result with ZatenKayitliydi
    /// set instead of a second product.
    /// </summary>
    public Guid IstekId { get; init; }

    public Guid PersonelId { get; init; }

    public Guid? OnaylayanPersonelId { get; init; }

    public string? KisaAd { get; init; }

    public Guid? KategoriId { get; init; }

    public Guid BirimId { get; init; }

    public Guid KdvOraniId { get; init; }

    public long SatisFiyati { get; init; }

    public long AlisFiyati { get; init; }

    public long KritikStok { get; init; }

    public bool TeraziliMi { get; init; }

    public string? TeraziUrunKodu { get; init; }

    public int? HizliTusSirasi { get; init; }

    public long AcilisStogu { get; init; }

    public bool QrMenudeGoster { get; init; }

    public string Ad { get; init; } = string.Empty;

    /// <summary>
    /// Defaults to an empty array, so a product can be defined with no barcode and callers never
    /// see null.
    /// </summary>
    public IReadOnlyList<BarkodGirdisi> Barkodlar { get; init; } = Array.Empty<BarkodGirdisi>();
}

/// <summary>
/// Ürün tanımlama sonucu; <c>ZatenKayitliydi</c> aynı isteğin daha önce işlendiğini belirtir.
/// </summary>
public sealed record UrunTanimlamaSonucu(Guid UrunId, bool ZatenKayitliydi);

/// <summary>
/// Mevcut ürüne ek barkod ekleme isteği.
/// </summary>
public sealed class BarkodEkleIstegi
{
    public Guid IstekId { get; init; }

    public Guid UrunId { get; init; }

    public Guid PersonelId { get; init; }

    public Guid? OnaylayanPersonelId { get; init; }

    /// <summary>
    /// Defaults to an empty entry whose barcode is an empty string, so a request that omits it
    /// still has a non-null value.
    /// </summary>
    public BarkodGirdisi Barkod { get; init; } = new BarkodGirdisi();
}

/// <summary>
/// Barkod ekleme sonucu; <c>ZatenKayitliydi</c> barkodun üründe zaten bulunduğunu belirtir.
/// </summary>
public sealed record BarkodEklemeSonucu(Guid BarkodId, Guid UrunId, bool ZatenKayitliydi);

/// <summary>
/// Ürün fiyatı güncelleme isteği.
/// </summary>
public sealed class FiyatGuncelleIstegi
{
    public Guid IstekId { get; init; }

    public Guid UrunId { get; init; }

    public Guid PersonelId { get; init; }

    public Guid? OnaylayanPersonelId { get; init; }

    public long YeniFiyat { get; init; }

    public string? Aciklama { get; init; }

    /// <summary>
    /// Defaults to the sale price when the caller does not state a type.
    /// </summary>
    public FiyatTuru Tur { get; init; } = FiyatTuru.Satis;
}
