/*
 * Plain data types: FavoriEkraniKaydetIstegi holds a list of FavoriSekmesiGirdisi, each of which
 * holds a list of FavoriDosemesiGirdisi keyed by a product Guid, and FavoriEkraniKaydetSonucu
 * returns two counts.
 */
namespace VelnoZo.Servisler.KatalogVeCari;

public sealed record FavoriKategoriSecenegi(Guid KategoriId, string Ad, int UrunSayisi);

public sealed record FavoriDosemesiGirdisi(Guid UrunId)
{
    public Guid? DosemeId { get; init; }
    public string? Etiket { get; init; }
    /// <summary>
    /// When not set, ResimIslemi takes the enum's default value.
    /// </summary>
    public DosemeResimIslemi ResimIslemi { get; init; }
    public byte[]? Resim { get; init; }
}

public sealed record FavoriSekmesiGirdisi(string Ad)
{
    public Guid? SekmeId { get; init; }
    public string? Renk { get; init; }
    /// <summary>
    /// Defaults to an empty list, so an object built without this property holds no entries rather
    /// than null.
    /// </summary>
    public IReadOnlyList<FavoriDosemesiGirdisi> Dosemeler { get; init; } = [];
}

public sealed class FavoriEkraniKaydetIstegi
{
    public Guid PersonelId { get; init; }
    public Guid? OnaylayanPersonelId { get; init; }
    /// <summary>
    /// Same empty-list default as Dosemeler.
    /// </summary>
    public IReadOnlyList<FavoriSekmesiGirdisi> Sekmeler { get; init; } = [];
}

public sealed record FavoriEkraniKaydetSonucu(int SekmeSayisi, int DosemeSayisi);
