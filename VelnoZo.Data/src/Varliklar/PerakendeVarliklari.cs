using VelnoZo.Data.Ortak;

namespace VelnoZo.Data.Varliklar;

/// <summary>
/// Masa (Restoran Modülü). Bir masanın aynı anda yalnızca bir açık
/// adisyonu olabilir.
/// </summary>
public class Masa : BaseEntity
{
    public string Ad { get; set; } = string.Empty;
    /// <summary>
    /// Masanın sayısal sırası — ekranda buna göre dizilir.
    /// </summary>
    public int No { get; set; }
    /// <summary>
    /// Serbest grup etiketi — alan içindeki alt grup ("Üst Kat" vb.).
    /// </summary>
    public string? Bolum { get; set; }
    /// <summary>
    /// Masanın bağlı olduğu alan.
    /// </summary>
    public Guid? AlanId { get; set; }
    public MasaAlani? Alan { get; set; }
    /// <summary>
    /// Sanal masa — fiziksel masa değil.
    /// </summary>
    public bool Sanal { get; set; }
    public bool Aktif { get; set; } = true;

    public ICollection<Adisyon> Adisyonlar { get; set; } = new List<Adisyon>();
}

/// <summary>
/// Adisyon (Restoran Modülü). Bir fatura henüz kesilmemiş açık sipariş —
/// masa adisyonu veya paket siparişi.
/// </summary>
public class Adisyon : BaseEntity
{
    /// <summary>
    /// MasaId is required, so delivery and phone orders must also be attached to a table, for
    /// example a virtual one.
    /// </summary>
    public Guid MasaId { get; set; }
    public Masa Masa { get; set; } = null!;
    public DateTime AcilisZamani { get; set; }
    public DateTime? KapanisZamani { get; set; }
    public Guid AcanPersonelId { get; set; }
    public Personel AcanPersonel { get; set; } = null!;
    public Guid? KapatanPersonelId { get; set; }
    /// <summary>
    /// SatisId is set when the check is closed and converted into a sale.
    /// </summary>
    public Guid? SatisId { get; set; }
    public long Toplam { get; set; }
    /// <summary>
    /// The check is settled once OdenenToplam reaches Toplam.
    /// </summary>
    public long OdenenToplam { get; set; }
    public AdisyonDurumu Durum { get; set; } = AdisyonDurumu.Acik;
    public string? Aciklama { get; set; }

    /// <summary>
    /// Sipariş nereden geldi — masa/paket/telefon/web vb.
    /// </summary>
    public SatisKanali Kanal { get; set; } = SatisKanali.Masa;

    /// <summary>Sayaçlı sipariş no — paketlerde/kurye kuyruğunda bu gösterilir, ham GUID DEĞİL.</summary>
    public int? SiparisNo { get; set; }
    public string? MusteriAdi { get; set; }
    /// <summary>Kurye teslimat adresi.</summary>
    public string? TeslimatAdresi { get; set; }
    public string? MusteriTelefon { get; set; }

    /// <summary>
    /// Müşterinin takma adı — adisyon önizlemesinde gösterilir.
    /// </summary>
    public string? MusteriTakmaAdi { get; set; }
    /// <summary>Seçili müşteri.</summary>
    public Guid? MusteriId { get; set; }

    /// <summary>
    /// Mutfak hazırlık durumu — telefon/paket servisi adisyonlarında anlamlı.
    /// </summary>
    public SiparisHazirlikDurumu HazirlikDurumu { get; set; }
    /// <summary>Mutfağın "Hazır" dediği an.</summary>
    public DateTime? HazirZamani { get; set; }
    /// <summary>Paket siparişinin müşteriye teslim edildiği an. Masa adisyonlarında doğmaz.</summary>
    public DateTime? TeslimZamani { get; set; }
    /// <summary>Masa hesabının istendiği an.</summary>
    public DateTime? HesapIstendiZamani { get; set; }

    /// <summary>
    /// Paket siparişinin alanları — paket ayrı varlık değil, adisyonun alanlarıdır.
    /// </summary>
    public PaketDurumu? PaketDurumu { get; set; }
    public Guid? KuryeId { get; set; }
    public Kurye? Kurye { get; set; }
    public DateTime? KuryeyeVerilmeZamani { get; set; }

    public ICollection<AdisyonKalemi> Kalemler { get; set; } = new List<AdisyonKalemi>();
    public ICollection<AdisyonOdemesi> Odemeler { get; set; } = new List<AdisyonOdemesi>();
}

/// <summary>
/// Adisyon kalemi. <see cref="OzelliklerJson"/> ürünün seçilen özelliklerini tutar.
/// </summary>
public class AdisyonKalemi : BaseEntity
{
    public Guid AdisyonId { get; set; }
    public Adisyon Adisyon { get; set; } = null!;
    public Guid UrunId { get; set; }
    public Urun Urun { get; set; } = null!;
    public long Miktar { get; set; }
    public long BirimFiyat { get; set; }
    public string? OzelliklerJson { get; set; }
    public int KdvOrani { get; set; }
    /// <summary>Kişisel iskonto tutarı.</summary>
    public long Indirim { get; set; }
    public DateTime EklenmeZamani { get; set; }
    public Guid EkleyenPersonelId { get; set; }
    public Personel EkleyenPersonel { get; set; } = null!;
    /// <summary>
    /// Kalem-başı serbest açıklama — mutfak fişine (ve
    /// istenirse müşteri fişine) basılır; örn. "ACI OLSUN".
    /// </summary>
    public string? Not { get; set; }
    /// <summary>
    /// İkram sebebi kodu ("Teslim farkı", "Hatalı tartı" vb.).
    /// </summary>
    public string? IkramSebebi { get; set; }
    /// <summary>
    /// İptal sebebi — iptal edilen kaleme yazılır (denetim için).
    /// </summary>
    public string? IptalSebebi { get; set; }
    /// <summary>
    /// The product name is copied at the time the item is added, so a later rename does not change
    /// past checks.
    /// </summary>
    public string UrunAdi { get; set; } = string.Empty;

    /// <summary>Mutfak katmanı — kalemin kendi kararıdır.</summary>
    public string? Kurs { get; set; }
    /// <summary>
    /// İkram mı — evetse tutar tahsilata karışmaz.
    /// </summary>
    public bool Ikram { get; set; }
    /// <summary>
    /// Kampanya indirimi — <see cref="Indirim"/>'den ayrı kanal;
    /// ödenecek = Tutar − Indirim − KampanyaIndirimi.
    /// </summary>
    public long KampanyaIndirimi { get; set; }
    /// <summary>Fiş üstüne basılan kampanya.</summary>
    public Guid? KampanyaId { get; set; }
    public string? KampanyaAdi { get; set; }
    public long Tutar { get; set; }
    /// <summary>
    /// This field tracks partial payment against Miktar when an item is paid item by item.
    /// </summary>
    public long OdenenMiktar { get; set; }

    public bool MarsBekliyor { get; set; }
    public DateTime? MarsZamani { get; set; }
}

/// <summary>Adisyona yapılan ödeme.</summary>
public class AdisyonOdemesi : BaseEntity, IDegismezKayit
{
    public Guid AdisyonId { get; set; }
    public Adisyon Adisyon { get; set; } = null!;
    public OdemeTuru Tur { get; set; }
    public long Tutar { get; set; }
    /// <summary>
    /// AlinanNakit is filled for cash payments and holds the cash handed over, so change is
    /// AlinanNakit − Tutar.
    /// </summary>
    public long? AlinanNakit { get; set; }
    public bool UrunBazli { get; set; }
    public DateTime Zaman { get; set; }
    public Guid PersonelId { get; set; }
    public Personel Personel { get; set; } = null!;
    public Guid KasaId { get; set; }
    /// <summary>
    /// A payment can be recorded with no shift, so VardiyaId may be null.
    /// </summary>
    public Guid? VardiyaId { get; set; }
    public string? Aciklama { get; set; }
}
