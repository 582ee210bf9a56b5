/*
 * Immutable record pairing an id with a group name and a name.
 */
namespace VelnoZo.Servisler.Platform;

public sealed record EslemeOzelligi(Guid Id, string GrupAdi, string Ad);
