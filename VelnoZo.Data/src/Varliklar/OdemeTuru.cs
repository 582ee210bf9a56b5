namespace VelnoZo.Data.Varliklar;

/// <summary>
/// Ödeme türü.
/// </summary>
public enum OdemeTuru
{
    /// <summary>
    /// Payment types are stored by member name. New methods need new names, not reused ones.
    /// </summary>
    Nakit = 1,
    Kart = 2,
    Veresiye = 3,
    YemekKarti = 4,
    Havale = 5,
    Diger = 6
}
