/*
 * Value-compared immutable record holding a Guid Id and a string Ad.
 */
namespace VelnoZo.Ortak.Sozlesmeler;

public sealed record OzelOdemeTuruDto(Guid Id, string Ad);
