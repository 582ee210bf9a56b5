namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>Yeni mal kabul belgesi oluşturma isteği.</summary>
public sealed class MalKabulIstegi
{
    public Guid IstekId { get; init; }
    public Guid TedarikciId { get; init; }
    /// <summary>
    /// Defaults to an empty string, never null, when the caller sets no document number.
    /// </summary>
    public string BelgeNo { get; init; } = string.Empty;
    public DateTime BelgeTarihi { get; init; }
    public Guid PersonelId { get; init; }
    public Guid? OnaylayanPersonelId { get; init; }
    public string? Aciklama { get; init; }

    /// <summary>
    /// Defaults to an empty array rather than null, so a request built without lines can be read
    /// without a null check.
    /// </summary>
    public IReadOnlyList<MalKabulSatiri> Satirlar { get; init; } =
        Array.Empty<MalKabulSatiri>();

    /// <summary>İstekteki birim fiyat alış fiyatı olarak yazılsın mı?</summary>
    public bool AlisFiyatlariniGuncelle { get; init; } = true;
}

/// <summary>Mal kabul belgesindeki tek bir satır.</summary>
public sealed class MalKabulSatiri
{
    public Guid UrunId { get; init; }
    public long Miktar { get; init; }
    public long BirimFiyat { get; init; }
    public int? KdvOrani { get; init; }
}
