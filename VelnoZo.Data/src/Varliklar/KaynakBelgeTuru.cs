namespace VelnoZo.Data.Varliklar;

/// <summary>Stok hareketinin doğduğu belge türü.</summary>
public enum KaynakBelgeTuru
{
    /// <summary>
    /// Values are stored by member name with stock movements. Do not rename them.
    /// </summary>
    Satis = 1,
    AlisBelgesi = 2,
    StokSayimi = 3,
    Manuel = 4
}
