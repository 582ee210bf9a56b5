namespace VelnoZo.Data.Varliklar;

/// <summary>Cari hareketi türü.</summary>
public enum CariHareketTuru
{
    /// <summary>
    /// Values are persisted as numbers. Do not renumber existing members.
    /// </summary>
    Borc = 1,
    Tahsilat = 2
}
