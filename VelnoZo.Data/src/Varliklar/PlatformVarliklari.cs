using VelnoZo.Data.Ortak;
using VelnoZo.Ortak.Platform;

namespace VelnoZo.Data.Varliklar;

/// <summary>Yemek platformundan gelen sipariş; kabulde adisyona dönüşür.</summary>
public class PlatformSiparisi : BaseEntity
{
    public string Platform { get; set; } = string.Empty;
    public string DisSiparisNo { get; set; } = string.Empty;
    public string? KisaKod { get; set; }
    public PlatformSiparisDurumu Durum { get; set; } = PlatformSiparisDurumu.Yeni;
    public DateTime GelisZamani { get; set; }
    public DateTime? KararZamani { get; set; }
    public DateTime? DurumZamani { get; set; }
    public string? MusteriAdi { get; set; }
    public string? Telefon { get; set; }
    public string? Adres { get; set; }
    public string? AdresTarifi { get; set; }
    public string? Not { get; set; }
    public string KalemlerJson { get; set; } = string.Empty;
    public long Toplam { get; set; }
    public long Indirim { get; set; }
    public long TeslimatUcreti { get; set; }
    public long? Komisyon { get; set; }
    public PlatformOdemeTuru OdemeTuru { get; set; } = PlatformOdemeTuru.Online;
    public PlatformTeslimatTuru Teslimat { get; set; } = PlatformTeslimatTuru.PlatformKuryesi;
    public int? HazirlikDakika { get; set; }
    public string? RedSebebi { get; set; }
    /// <summary>Kabulde açılan adisyon.</summary>
    public Guid? AdisyonId { get; set; }
    /// <summary>Siparişin geldiği yol ("Yoklama", "Webhook", "Bulut"...).</summary>
    public string Kaynak { get; set; } = "Yoklama";
    /// <summary>Bulut aracılığıyla gelen siparişin bulut kimliği.</summary>
    public Guid? BulutId { get; set; }
    /// <summary>Sipariş başka kasada kabul edildi; bu kasada işlenmez.</summary>
    public bool BaskaKasada { get; set; }
    public string? KabulEdenKasa { get; set; }
    /// <summary>Platforma henüz bildirilemeyen durum; null ise bildirilecek bir şey yok.</summary>
    public PlatformSiparisDurumu? BildirilecekDurum { get; set; }
    public string? BildirimHatasi { get; set; }
}

/// <summary>Platform bağlantı ayarları; gizli alanlar şifreli saklanır.</summary>
public class PlatformBaglantisi : BaseEntity
{
    public string Platform { get; set; } = string.Empty;
    public bool Aktif { get; set; }
    public bool TestModu { get; set; } = true;
    public bool OtomatikKabul { get; set; }
    public int HazirlikDakika { get; set; } = 20;
    public string? TabanAdres { get; set; }
    public string AcikAlanlarJson { get; set; } = string.Empty;
    public string? GizliAlanlarSifreli { get; set; }
    /// <summary>Gizli alanlar her değiştiğinde yenilenir.</summary>
    public Guid? GizliSurum { get; set; }
    public DateTime? SonTemasZamani { get; set; }
    public string? SonTestSonucu { get; set; }
    public DateTime? SonTestZamani { get; set; }
    public string? WebhookAdresi { get; set; }
    /// <summary>Buluta gönderilmeyi bekleyen değişiklik var.</summary>
    public bool BulutaGonderilecek { get; set; }
}

/// <summary>Platform ürün kodunun yerel ürüne (ve seçeneklerinin özelliklere) eşlemesi.</summary>
public class PlatformUrunEslemesi : BaseEntity
{
    public string Platform { get; set; } = string.Empty;
    public string DisUrunKodu { get; set; } = string.Empty;
    public string DisUrunAdi { get; set; } = string.Empty;
    public Guid UrunId { get; set; }
    public string SecenekEslemeleriJson { get; set; } = string.Empty;
}
