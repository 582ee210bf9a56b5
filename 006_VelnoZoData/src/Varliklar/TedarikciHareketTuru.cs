namespace VelnoZo.Data.Varliklar;

public enum TedarikciHareketTuru
{
    /// <summary>
    /// Values are stored as numbers, so keep the existing codes fixed.
    /// </summary>
    Borc = 1,
    Odeme = 2
}
