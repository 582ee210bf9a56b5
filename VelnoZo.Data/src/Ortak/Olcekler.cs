namespace VelnoZo.Data.Ortak;

/// <summary>
/// Para, miktar ve oranların tamsayıda tutulduğu kesirler.
/// </summary>
public static class Olcekler
{
    /// <summary>1 lira = 100 kuruş.</summary>
    public const long Para = 100;
    /// <summary>1 birim = 1000.</summary>
    public const long Miktar = 1000;
    /// <summary>Oranların tamsayı ölçeği.</summary>
    public const int Oran = 100;
}
