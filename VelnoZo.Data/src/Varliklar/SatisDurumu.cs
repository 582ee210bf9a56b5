namespace VelnoZo.Data.Varliklar;

/// <summary>Satışın durumu.</summary>
public enum SatisDurumu
{
    /// <summary>Sepet açık; kalem ekleme ve silme serbest.</summary>
    Acik = 1,
    /// <summary>
    /// Values are stored by member name (PosDbContext). Keep the existing names stable.
    /// </summary>
    Tamamlandi = 2,
    Iptal = 3
}
