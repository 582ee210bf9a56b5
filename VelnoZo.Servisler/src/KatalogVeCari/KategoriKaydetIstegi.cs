/*
 * Immutable request data for saving a category: name, optional color and icon, acting staff member
 * and optional approving staff member.
 */
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.KatalogVeCari;

public sealed record KategoriKaydetIstegi
{
    public Guid IstekId { get; init; }
    public Guid? KategoriId { get; init; }
    /// <summary>
    /// Defaults to an empty string, so Ad is never null unless set to null explicitly.
    /// </summary>
    public string Ad { get; init; } = string.Empty;
    public string? Renk { get; init; }
    public string? Ikon { get; init; }
    public Guid PersonelId { get; init; }
    public Guid? OnaylayanPersonelId { get; init; }
}
