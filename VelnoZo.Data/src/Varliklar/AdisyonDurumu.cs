namespace VelnoZo.Data.Varliklar;

/// <summary>Masa adisyonunun durumu.</summary>
public enum AdisyonDurumu
{
    /// <summary>
    /// Values are stored by member name (PosDbContext), so keep existing names when adding states.
    /// </summary>
    Acik = 1,
    Kapandi = 2,
    Iptal = 3,
    /// <summary>Başka bir masaya taşındı.</summary>
    Birlestirildi = 4
}
