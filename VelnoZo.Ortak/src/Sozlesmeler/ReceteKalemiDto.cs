/*
 * Immutable record pairing a product Guid with a long quantity.
 */
namespace VelnoZo.Ortak.Sozlesmeler;

public sealed record ReceteKalemiDto(Guid MalzemeUrunId, long Miktar);
