using VelnoZo.Data.Ortak;

namespace VelnoZo.Data.Varliklar;

/// <summary>Özel/ek ödeme türü — önceden verilmiş, yemek kartı, avans vb.
/// İstatistiklerde ödeme dağılımının satırı olarak görünür.</summary>
public class OzelOdemeTuru : BaseEntity
{
    public string Ad { get; set; } = string.Empty;
    /// <summary>
    /// The display order among payment types. Passive types keep their row so that past statistics
    /// still resolve.
    /// </summary>
    public int SiraNo { get; set; }
    public bool Aktif { get; set; } = true;
}
