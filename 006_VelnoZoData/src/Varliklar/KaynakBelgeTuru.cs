namespace VelnoZo.Data.Varliklar;

/// <summary>Stok hareketinin doğduğu belge türü.</summary>
public enum KaynakBelgeTuru
{
    /// <summary>
    /// Values are persisted with stock movements. Do not renumber them.
    /// </summary>
    Satis = 1,
    AlisBelgesi = 2,
    StokSayimi = 3,
    Manuel = 4
}
