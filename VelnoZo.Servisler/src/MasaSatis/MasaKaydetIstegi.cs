namespace VelnoZo.Servisler.MasaSatis;

/// <summary>
/// Masa ekleme/güncelleme girdisi.
/// </summary>
public sealed class MasaKaydetIstegi
{
    /// <summary>
    /// <c>null</c> ise yeni masa eklenir; aksi halde var olan masa güncellenir.
    /// </summary>
    public Guid? MasaId { get; init; }
    public int No { get; init; }
    public string? Ad { get; init; }
    public string? Bolum { get; init; }
    public Guid? AlanId { get; init; }
    public Guid PersonelId { get; init; }
    public Guid? OnaylayanPersonelId { get; init; }
    /// <summary>
    /// Defaults to true, so a request that omits it saves the table as active.
    /// </summary>
    public bool Aktif { get; init; } = true;
}
