namespace VelnoZo.Data.Varliklar;

/// <summary>
/// Stok hareketinin türü.
/// </summary>
public enum StokHareketTuru
{
    /// <summary>Kasa satışının çıkışı.</summary>
    Satis = 1,
    /// <summary>
    /// Types are stored by member name with movements. Insert new types only with new names, keeping these.
    /// </summary>
    SatisIade = 2,
    /// <summary>Mal alış girişi.</summary>
    Alis = 3,
    AlisIade = 4,
    Sayim = 5,
    Fire = 6,
    Duzeltme = 7,
    Transfer = 8,
    AcilisStogu = 9
}
