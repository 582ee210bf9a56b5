namespace VelnoZo.Data.Varliklar;

public enum TedarikciHareketTuru
{
    /// <summary>
    /// Values are stored by member name (PosDbContext), so keep the existing names fixed.
    /// </summary>
    Borc = 1,
    Odeme = 2
}
