/*
 * Init-only request holding the new field values for a product update, together with the staff
 * member and optional approver behind it.
 */
namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Ürün güncelleme isteği.
/// </summary>
public sealed class UrunGuncelleIstegi
{
    public Guid IstekId { get; init; }
    public Guid UrunId { get; init; }
    public string Ad { get; init; } = string.Empty;
    public string? KisaAd { get; init; }
    public Guid? KategoriId { get; init; }
    public Guid KdvOraniId { get; init; }
    public long KritikStok { get; init; }
    public bool Aktif { get; init; } = true;
    /// <summary>
    /// HizliTusSirasi and KategoriId may be null, unlike KdvOraniId, which is a non-nullable Guid.
    /// </summary>
    public int? HizliTusSirasi { get; init; }
    public long BeklenenSurum { get; init; }
    /// <summary>Ürünün yeni barkod listesi; null ise barkodlara dokunulmaz.</summary>
    public IReadOnlyList<BarkodGirdisi>? Barkodlari { get; init; }
    public Guid PersonelId { get; init; }
    public Guid? OnaylayanPersonelId { get; init; }
}
