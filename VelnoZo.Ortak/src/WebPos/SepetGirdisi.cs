/*
 * One cart line as a record: product id and quantity, with optional feature ids, line discount and
 * barcode set by initializer.
 */
namespace VelnoZo.Ortak.WebPos;

/// <summary>Kasiyerin sepetindeki bir satır.</summary>
public sealed record SepetGirdisi(Guid UrunId, long Miktar)
{
    public IReadOnlyList<Guid> OzellikIdleri { get; init; } = Array.Empty<Guid>();
    public long SatirIndirimi { get; init; }
    public string? Barkod { get; init; }
}
