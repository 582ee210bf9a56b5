namespace VelnoZo.Data.Varliklar;

/// <summary>Cari hareketi türü.</summary>
public enum CariHareketTuru
{
    /// <summary>
    /// Values are stored by member name (PosDbContext). Do not rename existing members.
    /// </summary>
    Borc = 1,
    Tahsilat = 2
}
