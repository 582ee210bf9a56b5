namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Mevcut bir barkodun kaldırma isteği.
/// </summary>
public sealed class BarkodKaldirIstegi
{
    /// <summary>
    /// Each result reports whether a request had already been recorded, so a repeat of the same
    /// request can be told apart.
    /// </summary>
    public Guid IstekId { get; init; }
    public Guid BarkodId { get; init; }
    public Guid PersonelId { get; init; }
    public Guid? OnaylayanPersonelId { get; init; }
}
