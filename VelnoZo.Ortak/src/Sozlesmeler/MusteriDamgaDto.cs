/*
 * Immutable record pairing two Guid identifiers with an integer Bakiye value.
 */
namespace VelnoZo.Ortak.Sozlesmeler;

public sealed record MusteriDamgaDto(Guid MusteriId, Guid DamgaKartiId, int Bakiye);
