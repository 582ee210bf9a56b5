namespace VelnoZo.Data.Varliklar;

public enum MutfakFisiDurumu
{
    /// <summary>
    /// Values are stored as integers. Keep existing numbers when adding states.
    /// </summary>
    Bekliyor = 1,
    Hazir = 2
}
