namespace VelnoZo.Data.Varliklar;

/// <summary>Kupon biçimi: yüzdelik ya da tutar düşümü.</summary>
public enum KuponTuru
{
    /// <summary>
    /// Numbering starts at 1, so an unset zero matches no coupon type.
    /// </summary>
    Yuzde = 1,
    Tutar = 2
}
