/*
 * Immutable records for cafe-mode menus, per-product cafe settings, category summaries and a
 * settings update request; they carry data and hold no logic.
 */
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Kafe arayüzünde kullanılan menü, kategori ve ürün ayar modelleri.
/// </summary>
public sealed record KafeMenusu(
    Guid? KategoriId,
    string Ad,
    string Renk,
    string Ikon,
    IReadOnlyList<KafeUrunu> Urunler);

public sealed record KafeUrunAyari(
    Guid UrunId,
    bool KafeModundaGoster,
    Guid? KafeKategoriId,
    string KafeKartRengi,
    int? KafeSiraNo);

public sealed record KafeKategoriOzeti(
    Guid KategoriId,
    string Ad,
    string Renk,
    string Ikon,
    bool KafeModundaGoster,
    int KafeSiraNo,
    int UrunSayisi);

/// <summary>
/// Init-only properties are set by name in an object initializer and cannot change afterwards.
/// </summary>
public sealed record KafeUrunAyariIstegi
{
    public Guid UrunId { get; init; }
    public bool KafeModundaGoster { get; init; }
    public Guid? KafeKategoriId { get; init; }
    /// <summary>
    /// null! only silences the nullable warning; the value stays null unless an initializer sets
    /// it.
    /// </summary>
    public string KafeKartRengi { get; init; } = null!;
    public int? KafeSiraNo { get; init; }
    public Guid PersonelId { get; init; }
    public Guid? OnaylayanPersonelId { get; init; }
}
