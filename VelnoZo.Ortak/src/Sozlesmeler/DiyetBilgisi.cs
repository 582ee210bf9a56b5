/*
 * Sealed record with value equality, bundling a DiyetEtiketi value with three descriptive strings.
 */
namespace VelnoZo.Ortak.Sozlesmeler;

public sealed record DiyetBilgisi(DiyetEtiketi Deger, string Kod, string Ad, string Simge);
