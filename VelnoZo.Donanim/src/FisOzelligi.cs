namespace VelnoZo.Donanim;

/// <summary>Fiş alt satırı özelliği (örn. burger soslar). EkFiyat kuruş.</summary>
public sealed record FisOzelligi(string Ad, long EkFiyat);
