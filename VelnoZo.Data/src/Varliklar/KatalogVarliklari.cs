using VelnoZo.Data.Ortak;

namespace VelnoZo.Data.Varliklar;

/// <summary>Ürün kategorisi; aynı tabloda üst-alt hiyerarşisi.</summary>
public class Kategori : BaseEntity
{
    public string Ad { get; set; } = string.Empty;
    public int SiraNo { get; set; }
    public Guid? UstKategoriId { get; set; }
    public Kategori? UstKategori { get; set; }
    /// <summary>#RRGGBBAA.</summary>
    public string? Renk { get; set; }
    public string? Ikon { get; set; }
    public bool HizliSatistaGoster { get; set; } = true;
    /// <summary>Hızlı menüde kategorinin tüm ürünleri mi, yalnız seçilenler mi gösterilir.</summary>
    public KategoriMenuModu MenuModu { get; set; } = KategoriMenuModu.TumUrunler;
    public bool KafeModundaGoster { get; set; } = true;
    public int KafeSiraNo { get; set; }
    public bool QrMenudeGoster { get; set; } = true;
    public int QrSiraNo { get; set; }

    public ICollection<Kategori> AltKategoriler { get; set; } = new List<Kategori>();
    public ICollection<KategoriMenuUrunu> MenuUrunleri { get; set; } = new List<KategoriMenuUrunu>();
    public ICollection<Urun> Urunler { get; set; } = new List<Urun>();
}

/// <summary>Kategorinin hızlı menüsünde seçilen ürün.</summary>
public class KategoriMenuUrunu : BaseEntity
{
    public Guid KategoriId { get; set; }
    public Kategori Kategori { get; set; } = null!;
    public Guid UrunId { get; set; }
    public Urun Urun { get; set; } = null!;
    public int SiraNo { get; set; }
}

/// <summary>Ürün markası.</summary>
public class Marka : BaseEntity
{
    public string Ad { get; set; } = string.Empty;
    public bool Aktif { get; set; } = true;
}

/// <summary>Ölçü birimi (Adet, Kilogram...).</summary>
public class Birim : BaseEntity
{
    public string Ad { get; set; } = string.Empty;
    public string KisaAd { get; set; } = string.Empty;
    /// <summary>Miktar küsuratlı girilebilir mi (kg, litre).</summary>
    public bool OndalikliMi { get; set; }
}

/// <summary>KDV oranı; <see cref="Oran"/> baz puandır (2000 = %20).</summary>
public class KdvOrani : BaseEntity
{
    public string Ad { get; set; } = string.Empty;
    public int Oran { get; set; }
    public bool Aktif { get; set; } = true;
}

/// <summary>Ürün kartı. Fiyatlar kuruş, miktarlar binde bir birim (<see cref="Olcekler"/>).</summary>
public class Urun : BaseEntity
{
    public string Ad { get; set; } = string.Empty;
    public string? KisaAd { get; set; }
    public string? Sku { get; set; }
    public string? GrupKodu { get; set; }
    public Guid? KategoriId { get; set; }
    public Kategori? Kategori { get; set; }
    public Guid? MarkaId { get; set; }
    public Marka? Marka { get; set; }
    public Guid BirimId { get; set; }
    public Birim Birim { get; set; } = null!;
    public Guid KdvOraniId { get; set; }
    public KdvOrani KdvOrani { get; set; } = null!;
    public long SatisFiyati { get; set; }
    public long AlisFiyati { get; set; }
    /// <summary>Satış fiyatı KDV hariç mi girildi.</summary>
    public bool VergiHaricFiyat { get; set; }
    /// <summary>Ağırlıklı ortalama birim maliyet.</summary>
    public long OrtalamaMaliyet { get; set; }
    public long MevcutStok { get; set; }
    public long KritikStok { get; set; }
    public bool Aktif { get; set; } = true;
    public bool SatisaKapali { get; set; }
    public bool TeraziliMi { get; set; }
    /// <summary>Terazinin PLU kodu.</summary>
    public string? TeraziUrunKodu { get; set; }
    /// <summary>Eski Favoriler kısayolunun sırası; null ise kısayol yok.</summary>
    public int? HizliTusSirasi { get; set; }
    public string? HizliTusEtiketi { get; set; }
    public bool OzellikAktifMi { get; set; }
    public bool OzellikZorunluMu { get; set; }
    public ReceteStokModu ReceteStokModu { get; set; } = ReceteStokModu.YalnizMalzemeler;
    /// <summary>Mutfakta hazırlandığı bölüm.</summary>
    public string? HazirlanmaBolumu { get; set; }
    public string? Kurs { get; set; }
    public bool KafeModundaGoster { get; set; }
    public Guid? KafeKategoriId { get; set; }
    public Kategori? KafeKategori { get; set; }
    public int? KafeSiraNo { get; set; }
    public string? KafeKartRengi { get; set; }
    public bool QrMenudeGoster { get; set; } = true;
    public string? QrAciklama { get; set; }
    public bool TukendiMi { get; set; }
    public int AlerjenBayraklari { get; set; }
    public string? AlerjenEtiketleri { get; set; }
    public int DiyetBayraklari { get; set; }
    public string? Icindekiler { get; set; }
    public int? Kalori { get; set; }
    public long AgirlikGram { get; set; }
    public long Desi { get; set; }
    public string? KargoSirketi { get; set; }
    public string? PaketBirimi { get; set; }
    public long PaketMiktari { get; set; }

    public ICollection<UrunBarkodu> Barkodlar { get; set; } = new List<UrunBarkodu>();
    public ICollection<FiyatGecmisi> FiyatGecmisi { get; set; } = new List<FiyatGecmisi>();
    public ICollection<UrunOzelligi> Ozellikler { get; set; } = new List<UrunOzelligi>();
    public ICollection<StokHareketi> StokHareketleri { get; set; } = new List<StokHareketi>();
}

/// <summary>Ürün barkodu; <see cref="Carpan"/> okutulan barkodun kaç birim saydığıdır (1000 = 1 birim).</summary>
public class UrunBarkodu : BaseEntity
{
    public Guid UrunId { get; set; }
    public Urun Urun { get; set; } = null!;
    public string Barkod { get; set; } = string.Empty;
    public long Carpan { get; set; } = Olcekler.Miktar;
    /// <summary>Paket barkoduna özel fiyat; null ise birim fiyat × çarpan.</summary>
    public long? OzelFiyat { get; set; }
}

/// <summary>Ürün fiyat değişikliği geçmişi.</summary>
public class FiyatGecmisi : BaseEntity, IDegismezKayit
{
    public Guid UrunId { get; set; }
    public Urun Urun { get; set; } = null!;
    public FiyatTuru Tur { get; set; }
    public long EskiFiyat { get; set; }
    public long YeniFiyat { get; set; }
    public Guid? DegistirenPersonelId { get; set; }
    public Personel? DegistirenPersonel { get; set; }
}

/// <summary>Ürün görseli (ham bayt).</summary>
public class UrunGorseli : BaseEntity
{
    public Guid UrunId { get; set; }
    public Urun Urun { get; set; } = null!;
    public byte[] Veri { get; set; } = [];
    /// <summary>MIME türü, örn. image/png.</summary>
    public string IcerikTuru { get; set; } = string.Empty;
}

/// <summary>Ürün özelliği (seçenek); ya bir ürüne ya bir özellik şablonuna bağlıdır.</summary>
public class UrunOzelligi : BaseEntity
{
    public Guid? UrunId { get; set; }
    public Urun? Urun { get; set; }
    public Guid? SablonId { get; set; }
    public OzellikSablonu? Sablon { get; set; }
    public string GrupAdi { get; set; } = string.Empty;
    public string Ad { get; set; } = string.Empty;
    public long EkFiyat { get; set; }
    public int PorsiyonKatsayisi { get; set; }
    /// <summary>Malzemesiz seçenek (reçeteden düşülen malzeme).</summary>
    public bool Malzemesiz { get; set; }
    public int SiraNo { get; set; }
    public bool Aktif { get; set; } = true;
}

/// <summary>Bir ürünün özellik grubunda en az/en çok seçim kuralı.</summary>
public class UrunOzellikGrubu : BaseEntity
{
    public Guid UrunId { get; set; }
    public Urun Urun { get; set; } = null!;
    public string GrupAdi { get; set; } = string.Empty;
    public int EnAz { get; set; }
    public int EnCok { get; set; }
}

/// <summary>Birden çok ürüne atanabilen özellik şablonu.</summary>
public class OzellikSablonu : BaseEntity
{
    public string Ad { get; set; } = string.Empty;
    public bool Aktif { get; set; } = true;
    public ICollection<UrunOzelligi> Ozellikler { get; set; } = new List<UrunOzelligi>();
}

/// <summary>Şablondaki bir grubun en az/en çok seçim kuralı.</summary>
public class OzellikSablonKurali : BaseEntity
{
    public Guid SablonId { get; set; }
    public OzellikSablonu Sablon { get; set; } = null!;
    public string GrupAdi { get; set; } = string.Empty;
    public int EnAz { get; set; }
    public int EnCok { get; set; }
}

/// <summary>Şablonun bir ürüne ya da bir kategoriye atanması.</summary>
public class OzellikSablonAtamasi : BaseEntity
{
    public Guid SablonId { get; set; }
    public OzellikSablonu Sablon { get; set; } = null!;
    public Guid? UrunId { get; set; }
    public Urun? Urun { get; set; }
    public Guid? KategoriId { get; set; }
    public Kategori? Kategori { get; set; }
}

/// <summary>Favori Ekranı sekmesi.</summary>
public class FavoriSekmesi : BaseEntity
{
    public string Ad { get; set; } = string.Empty;
    /// <summary>#RRGGBB.</summary>
    public string? Renk { get; set; }
    public int SiraNo { get; set; }
    public ICollection<FavoriDosemesi> Dosemeler { get; set; } = new List<FavoriDosemesi>();
}

/// <summary>Favori Ekranı sekmesindeki ürün döşemesi.</summary>
public class FavoriDosemesi : BaseEntity
{
    public Guid SekmeId { get; set; }
    public FavoriSekmesi Sekme { get; set; } = null!;
    public Guid UrunId { get; set; }
    public Urun Urun { get; set; } = null!;
    public int SiraNo { get; set; }
    /// <summary>Döşemede ürün adı yerine gösterilen etiket.</summary>
    public string? Etiket { get; set; }
    public byte[]? Resim { get; set; }
    public string? ResimIcerikTuru { get; set; }
}
