namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>Mal kabul belgesi satırındaki tek kalem özeti.</summary>
public sealed record MalKabulBelgeSatiriDto(
    int SiraNo,
    Guid UrunId,
    string UrunAdi,
    string Barkod,
    long Miktar,
    string BirimKisaAd,
    bool Ondalikli,
    long BirimFiyat,
    int KdvOrani,
    long SatirToplami,
    long KdvTutari);

/// <summary>
/// "Mal kabul belgesini yazdır" için belge başlığı, toplamlar ve <paramref name="Satirlar"/>.
/// </summary>
public sealed record MalKabulBelgesiDto(
    Guid Id,
    string BelgeNo,
    DateTime BelgeTarihiUtc,
    DateTime? KayitUtc,
    Guid TedarikciId,
    string TedarikciAdi,
    long AraToplam,
    long KdvToplam,
    long GenelToplam,
    IReadOnlyList<MalKabulBelgeSatiriDto> Satirlar)
{
    /// <summary>
    /// Optional header details are set only by initializer and stay null when absent. The
    /// compiler-generated record equality compares them too, along with the Satirlar and
    /// HareketIdleri list references, not their contents.
    /// </summary>
    public string? TedarikciVergiDairesi { get; init; }
    public string? TedarikciVergiNo { get; init; }
    public string? TedarikciTelefon { get; init; }
    public string? TedarikciAdres { get; init; }
    public string? PersonelAdi { get; init; }
    public string? Aciklama { get; init; }
    /// <summary>Bu belgeye dahil stok giriş hareketlerinin kimlikleri.</summary>
    public IReadOnlyList<Guid> HareketIdleri { get; init; } = Array.Empty<Guid>();
}
