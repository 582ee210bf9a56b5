using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.MasaSatis;

/// <summary>
/// Katalogdaki tek bir kategori. Renk boş olabilir.
/// </summary>
public sealed record KatalogKategorisi(
    Guid KategoriId,
    string Ad,
    string? Renk,
    int SiraNo);
