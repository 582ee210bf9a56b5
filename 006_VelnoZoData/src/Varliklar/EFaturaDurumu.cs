namespace VelnoZo.Data.Varliklar;

public enum EFaturaDurumu
{
    /// <summary>
    /// Values are stored as numbers. Keep them fixed when extending the enum.
    /// </summary>
    Bekliyor = 1,
    StogaIslendi = 2,
    Reddedildi = 3
}
