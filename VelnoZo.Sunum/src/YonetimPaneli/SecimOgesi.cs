namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Sabit (enum gibi) seçim kutuları için: eşleme + gösterim etiketi.</summary>
public sealed record SecimOgesi(string Deger, string Ad)
{
    /// <summary>
    /// Selection boxes show Ad, while Deger is the value matched on.
    /// </summary>
    public override string ToString() => Ad;
}
