using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.MasaSatis;

/// <summary>
/// Masayı tek hareketle kapatma isteği.
/// </summary>
public sealed class HesapKapatIstegi
{
    /// <summary>
    /// The remaining amount is taken with SonOdemeTuru in the same step. In cash, 1,000 handed over
    /// on 940 remaining gives 60 change.
    /// </summary>
    public Guid AdisyonId { get; init; }
    public Guid KasaId { get; init; }
    public Guid PersonelId { get; init; }
    /// <summary>Farklı bir personel adına yapılan kapatmada onaylayan personel.</summary>
    public Guid? OnaylayanPersonelId { get; init; }
    /// <summary>
    /// Coupon, stamp card and customer are all optional inputs to the closing.
    /// </summary>
    public string? KuponKodu { get; init; }
    public Guid? DamgaKartiId { get; init; }
    public Guid? MusteriId { get; init; }
    /// <summary>
    /// Kalan tutarın kapanışta hangi ödeme türüyle alınacağı.
    /// </summary>
    public OdemeTuru? SonOdemeTuru { get; init; }

    /// <summary>
    /// Nakitte müşterinin fiilen verdiği tutar; para üstü bundan hesaplanır.
    /// </summary>
    public long? SonOdemeAlinanNakit { get; init; }

    public string? SonOdemeAciklama { get; init; }

    /// <summary>
    /// Kapanışta otomatik eklenen ödemenin istek anahtarı; tekrar denemeler aynı kodla gelir.
    /// </summary>
    public Guid SonOdemeIstekId { get; init; }
}
