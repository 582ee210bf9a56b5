namespace VelnoZo.Data.Varliklar;

/// <summary>Stok sayımının durumu.</summary>
public enum SayimDurumu
{
    /// <summary>
    /// Values are stored by member name (PosDbContext). Keep existing names when extending.
    /// </summary>
    Acik = 1,
    Tamamlandi = 2,
    Iptal = 3
}
