using VelnoZo.Data.Ortak;

namespace VelnoZo.Data.Varliklar;

/// <summary>Döviz kuru (on binde bir TL) — kasa hareketinde kura çevrim referansı.</summary>
public class DovizKuru : BaseEntity
{
    public string Kod { get; set; } = string.Empty; // USD, EUR, GBP
    /// <summary>
    /// Kur is stored as an integer in ten-thousandths of a lira. For example, a rate of 34.5 TL is
    /// stored as 345000.
    /// </summary>
    public long Kur { get; set; } // 1 döviz = Kur / 10000 TL
    /// <summary>
    /// When ElleSabit is set, the rate is a manual value and is kept as entered.
    /// </summary>
    public bool ElleSabit { get; set; }
    public string Kaynak { get; set; } = string.Empty; // "TCMB" | "ELLE" | "TEST"
    public DateTime KurZamani { get; set; }
}

/// <summary>İşletme banka hesabı / IBAN (gider ödemesi bağlantısı).</summary>
public class BankaHesabi : BaseEntity
{
    public string Ad { get; set; } = string.Empty;
    public string Banka { get; set; } = string.Empty;
    public string? Iban { get; set; }
    public string ParaBirimi { get; set; } = "TRY";
    /// <summary>
    /// The opening balance is in kuruş, the same scale used for the other money fields.
    /// </summary>
    public long AcilisBakiyesi { get; set; } // kuruş
    public bool Aktif { get; set; } = true;
}

/// <summary>
/// İşletme gideri: Kırtasiye, ofis vb. — aylık istatistik grafiği için.
/// </summary>
public class IsletmeGideri : BaseEntity
{
    public DateTime Tarih { get; set; }
    public string Kategori { get; set; } = string.Empty;
    public string Aciklama { get; set; } = string.Empty;
    /// <summary>Küsuratlı tutar desteği için kuruş cinsinden tutuluyor.</summary>
    public long Tutar { get; set; }
    public Guid? BankaHesabiId { get; set; }
    public BankaHesabi? BankaHesabi { get; set; }
    /// <summary>Ödemeyi yapan çalışan.</summary>
    public Guid PersonelId { get; set; }
}

/// <summary>Sistem ayarı (key-value).</summary>
public class Ayar : BaseEntity
{
    /// <summary>
    /// Settings are looked up by Anahtar, and the value is always stored as text, so callers
    /// convert it themselves.
    /// </summary>
    public string Anahtar { get; set; } = string.Empty;
    public string Deger { get; set; } = string.Empty;
    public string? Aciklama { get; set; }
}

/// <summary>Denetim izi (her kritik işlem).</summary>
public class DenetimKaydi : BaseEntity, IDegismezKayit
{
    public DenetimIslemi Islem { get; set; }
    /// <summary>İŞLEMİ YAPAN (oturum sahibi).</summary>
    public Guid? PersonelId { get; set; }
    public Personel? Personel { get; set; }
    /// <summary>Kartlı işlemlerde kartı okutan personel (override için).</summary>
    public Guid? OnaylayanPersonelId { get; set; }
    public Personel? OnaylayanPersonel { get; set; }
    public Guid? KasaId { get; set; }
    public Kasa? Kasa { get; set; }
    public string? VarlikTuru { get; set; }
    public Guid? VarlikId { get; set; }
    public string? EskiDeger { get; set; }
    public string? YeniDeger { get; set; }
    public string? Aciklama { get; set; }
}

/// <summary>Kasa: Bankada bulunan ve/veya nakit ödemelerin biriktiği sanal yer.</summary>
public class Kasa : BaseEntity
{
    public string Ad { get; set; } = string.Empty;
    /// <summary>Fişte basılan kasa kimliği.</summary>
    public string KasaKodu { get; set; } = string.Empty;
    public bool Aktif { get; set; } = true;

    /// <summary>Adisyon fiş numarası sayacı — fiş numarası bu kasanın sayacından (kasa tabanlı sayım).</summary>
    public long SonFisSirasi { get; set; }

    /// <summary>Bu kasaya atanan lisans cihazının Id'si.
    /// Null ise kasa henüz bir cihaza bağlı değil.</summary>
    public Guid? LisansCihazId { get; set; }

    public ICollection<Vardiya> Vardiyalar { get; set; } = new List<Vardiya>();
}

/// <summary>
/// A cash movement within a shift is immutable. It always belongs to a shift and to the staff
/// member who made it.
/// </summary>
public class KasaHareketi : BaseEntity, IDegismezKayit
{
    public Guid VardiyaId { get; set; }
    public Vardiya Vardiya { get; set; } = null!;
    public KasaHareketTuru Tur { get; set; }
    public long Tutar { get; set; }
    public Guid PersonelId { get; set; }
    public Personel Personel { get; set; } = null!;
    public string? Aciklama { get; set; }
}
