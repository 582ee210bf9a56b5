/*
 * Immutable product record: the constructor positions carry the core fields, while the init-only
 * properties hold optional extras that stay null, or false for the plain bools, unless set in an
 * object initializer.
 */
namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Record equality compares Barkodlar, Ozellikler, Recete and OzellikGruplari by list reference, so
/// two copies with equal contents still differ.
/// </summary>
public sealed record UrunDto(
    Guid Id,
    string Ad,
    string? KisaAd,
    string BirimKodu,
    int KdvOrani,
    long SatisFiyati,
    long AlisFiyati,
    long KritikStok,
    long MevcutStok,
    bool Aktif,
    string? TeraziUrunKodu,
    IReadOnlyList<BarkodDto> Barkodlar,
    DateTime GuncellemeZamaniUtc)
{
    public string? KategoriAdi { get; init; }
    public KategoriDto? Kategori { get; init; }
    /// <summary>
    /// Nullable bools keep unset apart from an explicit false.
    /// </summary>
    public bool? KafeModundaGoster { get; init; }
    public string? KafeKategoriAdi { get; init; }
    public string? KafeKartRengi { get; init; }
    public int? KafeSiraNo { get; init; }
    public bool? QrMenudeGoster { get; init; }
    public string? QrAciklama { get; init; }
    public string? AlerjenEtiketleri { get; init; }
    public bool? TukendiMi { get; init; }
    public string? GorselBase64 { get; init; }
    public bool OzellikAktifMi { get; init; }
    public bool OzellikZorunluMu { get; init; }
    public IReadOnlyList<UrunOzellikDto>? Ozellikler { get; init; }
    public string? HazirlanmaBolumu { get; init; }
    public int? Alerjenler { get; init; }
    public int? DiyetEtiketleri { get; init; }
    public string? Icindekiler { get; init; }
    public int? Kalori { get; init; }
    /// <summary>
    /// Each item references another product by its Guid.
    /// </summary>
    public IReadOnlyList<ReceteKalemiDto>? Recete { get; init; }
    public bool ReceteUrunuDeDuser { get; init; }
    public IReadOnlyList<OzellikGrubuDto>? OzellikGruplari { get; init; }
}
