namespace VelnoZo.Data.Varliklar;

/// <summary>
/// Sipariş fişinin mutfak tarafındaki hazırlık durumu.
/// </summary>
public enum SiparisHazirlikDurumu
{
    /// <summary>
    /// Numbering starts at zero, so a default value reads as Hazirlaniyor.
    /// </summary>
    Hazirlaniyor = 0,
    Hazir = 1,
    TeslimEdildi = 2
}
