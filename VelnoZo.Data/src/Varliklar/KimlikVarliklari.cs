using VelnoZo.Data.Ortak;

namespace VelnoZo.Data.Varliklar;

/// <summary>Personel (kasiyer/garson).</summary>
public class Personel : BaseEntity
{
    public string AdSoyad { get; set; } = string.Empty;
    public string KullaniciKodu { get; set; } = string.Empty;
    /// <summary>
    /// Only the PIN hash is stored, never the PIN itself.
    /// </summary>
    public string PinHash { get; set; } = string.Empty;
    public Guid RolId { get; set; }
    public Rol Rol { get; set; } = null!;
    public bool Aktif { get; set; } = true;
    /// <summary>Son başarılı giriş.</summary>
    public DateTime? SonGirisZamani { get; set; }
    /// <summary>
    /// Bir sonraki giriş pin'i değiştirmeye zorlar (yetkili tarafından sıfırlanınca).
    /// </summary>
    public bool PinDegistirilmeli { get; set; }
}

/// <summary>Rol (Garson, Kasiyer, Yönetici vb.).</summary>
public class Rol : BaseEntity
{
    public string Ad { get; set; } = string.Empty;
    public string? Aciklama { get; set; }
    public ICollection<RolYetkisi> Yetkiler { get; set; } = new List<RolYetkisi>();
    public ICollection<Personel> Personeller { get; set; } = new List<Personel>();
    /// <summary>
    /// Bu rol için izinli azami indirim oranı — baz puan (100 = %1). 0 = iskonto izni yok.
    /// </summary>
    public int MaksIndirimOrani { get; set; }
}

/// <summary>Rol-yetki ataması.</summary>
public class RolYetkisi : BaseEntity
{
    public Guid RolId { get; set; }
    public Rol Rol { get; set; } = null!;
    /// <summary>
    /// One row is stored per permission granted to a role.
    /// </summary>
    public Yetki Yetki { get; set; }
}

/// <summary>Kasa vardiyası.</summary>
public class Vardiya : BaseEntity
{
    public Guid KasaId { get; set; }
    public Kasa Kasa { get; set; } = null!;
    public Guid AcanPersonelId { get; set; }
    public Personel AcanPersonel { get; set; } = null!;
    public DateTime AcilisZamani { get; set; }
    /// <summary>
    /// The opening cash is in the same integer money scale as the other amounts.
    /// </summary>
    public long AcilisNakdi { get; set; }
    public Guid? KapatanPersonelId { get; set; }
    public Personel? KapatanPersonel { get; set; }
    public DateTime? KapanisZamani { get; set; }
    /// <summary>
    /// SayilanNakit stays null until the shift closes, and Fark is computed only after the count.
    /// For example, counting 950 against an expected 1000 gives a Fark of −50.
    /// </summary>
    public long? SayilanNakit { get; set; }
    public VardiyaDurumu Durum { get; set; } = VardiyaDurumu.Acik;
    /// <summary>Ödemelerden hesaplanan beklenen nakit.</summary>
    public long BeklenenNakit { get; set; }
    /// <summary>Sayılan nakit − Beklenen nakit.</summary>
    public long? Fark { get; set; }
    public string? Aciklama { get; set; }
    /// <summary>
    /// Kapanış sayım dökümü (JSON) — sadece sayılan TL değil, hangi banknot kaç tane.
    /// </summary>
    public string? SayimDokumu { get; set; }

    public ICollection<Satis> Satislar { get; set; } = new List<Satis>();
    public ICollection<KasaHareketi> KasaHareketleri { get; set; } = new List<KasaHareketi>();
}
