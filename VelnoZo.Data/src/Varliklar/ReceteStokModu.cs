namespace VelnoZo.Data.Varliklar;

/// <summary>Mamulün satışında stoğun nasıl düşeceği.</summary>
public enum ReceteStokModu
{
    /// <summary>Satışta yalnızca reçeteli malzemeler düşer; mamulün kendi stoğu hareket görmez.</summary>
    YalnizMalzemeler = 0,
    /// <summary>Mamul ve tüm malzemeler birlikte düşer.</summary>
    UrunVeMalzemeler = 1
}
