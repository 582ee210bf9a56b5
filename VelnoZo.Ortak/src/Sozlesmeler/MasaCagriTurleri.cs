/*
 * Defines the two accepted table call types and checks membership.
 */
namespace VelnoZo.Ortak.Sozlesmeler;

public static class MasaCagriTurleri
{
    public const string Garson = "Garson";
    public const string Hesap = "Hesap";

    /// <summary>
    /// Exact, case-sensitive match: "hesap" fails.
    /// </summary>
    public static bool Gecerli(string tur) => tur == Garson || tur == Hesap;
}
