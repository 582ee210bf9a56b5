/*
 * Sealed record with value equality, bundling an Alerjen value with an integer No and three
 * strings.
 */
namespace VelnoZo.Ortak.Sozlesmeler;

public sealed record AlerjenBilgisi(Alerjen Deger, int No, string Kod, string Ad, string UzunAd);
