namespace VelnoZo.Data.Varliklar;

/// <summary>Stok sayımının durumu.</summary>
public enum SayimDurumu
{
    /// <summary>
    /// Values are persisted as integers. Keep existing numbers when extending.
    /// </summary>
    Acik = 1,
    Tamamlandi = 2,
    Iptal = 3
}
