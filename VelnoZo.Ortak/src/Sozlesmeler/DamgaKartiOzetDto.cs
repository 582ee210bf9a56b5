namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Aktif damga kartinin ozeti.
/// </summary>
public sealed record DamgaKartiOzetDto(
    Guid Id,
    string Ad,
    Guid? UrunId,
    string? KategoriAdi,
    int GerekenDamga);
