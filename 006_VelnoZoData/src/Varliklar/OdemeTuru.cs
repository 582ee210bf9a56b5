namespace VelnoZo.Data.Varliklar;

/// <summary>
/// Ödeme türü.
/// </summary>
public enum OdemeTuru
{
    /// <summary>
    /// Payment codes are persisted. New methods need new numbers, not reused ones.
    /// </summary>
    Nakit = 1,
    Kart = 2,
    Veresiye = 3,
    YemekKarti = 4,
    Havale = 5,
    Diger = 6
}
