namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// SE-05 (İstek Kaydet): belirtilen ürünün ÖZEL (template-dışı) özellik
/// listesini ve grup kurallarını değiştirir.
/// </summary>
public sealed record UrunOzellikKaydetIstegi
{
    public required Guid UrunId { get; init; }
    public bool AktifMi { get; init; }
    public bool ZorunluMu { get; init; }
    /// <summary>
    /// Both lists default to empty, so an omitted list arrives as empty rather than null and
    /// replaces the product's custom options with none.
    /// </summary>
    public IReadOnlyList<OzellikSatiri> Ozellikler { get; init; } = [];
    public IReadOnlyList<OzellikGrubuKurali> Gruplar { get; init; } = [];
    /// <summary>
    /// Required along with UrunId; only the approver is optional.
    /// </summary>
    public required Guid PersonelId { get; init; }
    public Guid? OnaylayanPersonelId { get; init; }
}
