namespace VelnoZo.Data.Varliklar;

public enum MutfakFisiDurumu
{
    /// <summary>
    /// Values are stored by member name (PosDbContext). Keep existing names when adding states.
    /// </summary>
    Bekliyor = 1,
    Hazir = 2
}
