using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.Iadeler;

/// <summary>
/// Bir iade fişinin tüm istemi. El girişi fiyat / KDV alanı yok — her şey <see cref="KaynakSatisId"/>'den türetilir.
/// </summary>
public sealed class IadeIstegi
{
    /// <summary>
    /// Identifies this request, so a repeated submission can be reported through ZatenKayitliydi.
    /// </summary>
    public required Guid IstekId { get; init; }

    public required Guid KaynakSatisId { get; init; }

    /// <summary>
    /// İadeyi alan kasa ve kasiyer.
    /// </summary>
    public required Guid KasaId { get; init; }

    public required Guid PersonelId { get; init; }

    /// <summary>
    /// Set when another staff member approves the return.
    /// </summary>
    public Guid? OnaylayanPersonelId { get; init; }

    /// <summary>
    /// Kalan satırların tamamının iadesi.
    /// </summary>
    public bool TamIade { get; init; } = false;

    /// <summary>
    /// Parça iade: her satırda iade edilecek <see cref="IadeSatirGirdisi.Miktar"/>.
    /// </summary>
    public IReadOnlyList<IadeSatirGirdisi> Satirlar { get; init; } = [];

    /// <summary>
    /// Bu iadenin ödeme dağılımı.
    /// </summary>
    public IReadOnlyList<IadeOdemeGirdisi> Odemeler { get; init; } = [];

    public string? Neden { get; init; }
}

/// <summary>İade edilecek bir satış satırı ve miktarı.</summary>
public sealed class IadeSatirGirdisi
{
    public Guid KaynakSatirId { get; init; }

    /// <summary>
    /// Quantity to return from that source line.
    /// </summary>
    public long Miktar { get; init; }
}

/// <summary>İade ödemesi istemi.</summary>
public sealed class IadeOdemeGirdisi
{
    public required OdemeTuru Tur { get; init; }

    public required long Tutar { get; init; }

    public string? ReferansNo { get; init; }
}
