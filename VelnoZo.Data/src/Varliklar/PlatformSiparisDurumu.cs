namespace VelnoZo.Data.Varliklar;

public enum PlatformSiparisDurumu
{
    /// <summary>Sipariş geldi; yanıt bekleniyor.</summary>
    Yeni = 0,
    /// <summary>Sipariş kabul edildi.</summary>
    Kabul = 1,
    /// <summary>Sipariş reddedildi.</summary>
    Red = 2,
    Hazirlaniyor = 3,
    Hazir = 4,
    Kuryede = 5,
    TeslimEdildi = 6,
    Iptal = 7,
}
