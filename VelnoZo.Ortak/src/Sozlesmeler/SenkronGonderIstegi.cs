namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// POST /api/senkron/gonder — POS'tan sunucuya biriken kayıtlar.
/// </summary>
/// <param name="Fisler">Tamamlanmış satış fişleri (her biri kendi kalemleriyle).</param>
/// <param name="Urunler">Yerelde değişen ürün kartları.</param>
/// <param name="Musteriler">Yerelde değişen cari kartları.</param>
/// <param name="StokHareketleri">Buluta henüz iletilmemiş stok hareketleri.</param>
/// <param name="CariHareketleri">Buluta henüz iletilmemiş cari hareketleri.</param>
/// <param name="Vardiyalar">Yerelde açılan/kapanan vardiyalar.</param>
public sealed record SenkronGonderIstegi(
    IReadOnlyList<SatisFisiDto> Fisler,
    IReadOnlyList<UrunDto> Urunler,
    IReadOnlyList<MusteriDto> Musteriler,
    IReadOnlyList<StokHareketiDto> StokHareketleri,
    IReadOnlyList<CariHareketDto> CariHareketleri,
    IReadOnlyList<VardiyaDto> Vardiyalar)
{
    /// <summary>Opsiyonel QR menü ayarları.</summary>
    public QrMenuAyarDto? QrMenu { get; init; }

    /// <summary>POS'un şu an gördüğü masaların durumu.</summary>
    public MasaDurumuDto? MasaDurumu { get; init; }

    /// <summary>POS'taki siparişlerin son durumu.</summary>
    public SiparisDurumuDto? SiparisDurumu { get; init; }

    /// <summary>Gün sonu özetleri.</summary>
    public IReadOnlyList<GunSonuOzetiDto>? GunSonuOzetleri { get; init; }

    /// <summary>Garson ödemelerinin sonuçları.</summary>
    public IReadOnlyList<GarsonOdemeSonucuDto>? GarsonOdemeSonuclari { get; init; }

    /// <summary>Yerelde yazılmış denetim kayıtları.</summary>
    public IReadOnlyList<DenetimKaydiDto>? DenetimKayitlari { get; init; }

    /// <summary>Web/portaldan gelen komutların sonuçları.</summary>
    public IReadOnlyList<WebKomutSonucuDto>? WebKomutSonuclari { get; init; }

    /// <summary>Kasa kataloğu.</summary>
    public KasaKatalogDto? KasaKatalogu { get; init; }

    /// <summary>Favori ekranı.</summary>
    public FavoriEkraniDto? FavoriEkrani { get; init; }
}
