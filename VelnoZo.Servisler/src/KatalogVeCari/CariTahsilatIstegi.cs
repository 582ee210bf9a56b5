/*
 * Immutable, init-only request carrying the input for recording a customer collection.
 */
using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Cari tahsilat girişi isteği.
/// </summary>
public sealed class CariTahsilatIstegi
{
    public Guid IstekId { get; init; }
    public Guid MusteriId { get; init; }
    public Guid PersonelId { get; init; }
    /// <summary>
    /// KasaId may be null; Tutar is held as a whole-number long.
    /// </summary>
    public Guid? KasaId { get; init; }

    public OdemeTuru Tur { get; init; }

    public long Tutar { get; init; }

    public string? Aciklama { get; init; }
}
