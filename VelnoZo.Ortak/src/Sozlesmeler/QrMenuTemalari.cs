/*
 * Defines the QR menu theme names as string constants whose values equal their identifiers, e.g.
 * Koyu is "Koyu".
 */
namespace VelnoZo.Ortak.Sozlesmeler;

public static class QrMenuTemalari
{
    public const string Koyu = nameof(Koyu);

    public const string Aydinlik = nameof(Aydinlik);

    public const string SicakKafe = nameof(SicakKafe);
    /// <summary>
    /// Holds all three themes in declaration order.
    /// </summary>
    public static readonly IReadOnlyList<string> Hepsi = [Koyu, Aydinlik, SicakKafe];
}
