using VelnoZo.Data.Ortak;

namespace VelnoZo.Data.Varliklar;

/// <summary>
/// Otomatik kampanya: ürün veya kategoriye, isteğe bağlı tarih aralığı, gün ve saat diliminde.
/// </summary>
public class Kampanya : BaseEntity
{
    public string Ad { get; set; } = string.Empty;
    public KampanyaTuru Tur { get; set; }
    public bool Aktif { get; set; } = true;
    public Guid? UrunId { get; set; }
    public Guid? KategoriId { get; set; }
    /// <summary>Türüne göre yüzde (baz puan) veya tutar (kuruş).</summary>
    public long Deger { get; set; }
    /// <summary>X al Y öde: alınan ve ödenen adet.</summary>
    public int AlAdet { get; set; }
    public int OdeAdet { get; set; }
    /// <summary>Adet üstü yüzde: eşik adet.</summary>
    public int EsikAdet { get; set; }
    public DateTime? GecerlilikBaslangic { get; set; }
    public DateTime? GecerlilikBitis { get; set; }
    /// <summary>Haftanın geçerli günleri (bit bayrakları).</summary>
    public int Gunler { get; set; }
    /// <summary>Günün dakikası olarak saat dilimi.</summary>
    public int? BaslangicDakika { get; set; }
    public int? BitisDakika { get; set; }
    /// <summary>Çakışmada önce uygulanan kampanya.</summary>
    public int Oncelik { get; set; }
}

/// <summary>İndirim kuponu.</summary>
public class Kupon : BaseEntity
{
    public string Kod { get; set; } = string.Empty;
    public string? Aciklama { get; set; }
    public KuponTuru Tur { get; set; }
    public long Deger { get; set; }
    public long AsgariSepet { get; set; }
    public long AzamiIndirim { get; set; }
    public DateTime? GecerlilikBaslangic { get; set; }
    public DateTime? GecerlilikBitis { get; set; }
    /// <summary>Toplam kullanım sınırı; 0 sınırsız.</summary>
    public int KullanimSiniri { get; set; }
    public bool MusteriBasinaTek { get; set; }
    public bool Aktif { get; set; } = true;
}

/// <summary>Kuponun bir satışta kullanımı.</summary>
public class KuponKullanimi : BaseEntity, IDegismezKayit
{
    public Guid KuponId { get; set; }
    public Kupon Kupon { get; set; } = null!;
    public Guid SatisId { get; set; }
    public Guid? MusteriId { get; set; }
    public long Indirim { get; set; }
    public DateTime Zaman { get; set; }
}

/// <summary>Damga kartı: gereken damga dolunca ürün hediye.</summary>
public class DamgaKarti : BaseEntity
{
    public string Ad { get; set; } = string.Empty;
    public Guid? UrunId { get; set; }
    public Guid? KategoriId { get; set; }
    public int GerekenDamga { get; set; }
    public bool Aktif { get; set; } = true;
}

/// <summary>Müşterinin damga kartı hareketi (kazanılan artı, kullanılan eksi).</summary>
public class DamgaHareketi : BaseEntity, IDegismezKayit
{
    public Guid DamgaKartiId { get; set; }
    public DamgaKarti DamgaKarti { get; set; } = null!;
    public Guid MusteriId { get; set; }
    public Guid? SatisId { get; set; }
    public int Adet { get; set; }
    public DateTime Zaman { get; set; }
}

/// <summary>Müşteri sadakat puanı hareketi.</summary>
public class PuanHareketi : BaseEntity, IDegismezKayit
{
    public Guid MusteriId { get; set; }
    public Musteri Musteri { get; set; } = null!;
    public PuanHareketTuru Tur { get; set; }
    public long Puan { get; set; }
    public Guid? SatisId { get; set; }
    public Guid? PersonelId { get; set; }
    public DateTime Zaman { get; set; }
    public string? Aciklama { get; set; }
}
