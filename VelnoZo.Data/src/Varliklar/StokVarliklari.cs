/*
 * Entity classes for stock movements, stock counts, suppliers and purchase documents. StokHareketi
 * rows form a signed ledger per product, each optionally linked to the document, staff member and
 * till behind it. StokSayimi owns SayimSatiri rows that put recorded and counted quantities side
 * by side. Tedarikci owns AlisBelgesi documents made of AlisBelgeSatiri lines, while
 * TedarikciHareketi records debts and payments against a supplier, optionally tied to a purchase
 * document, a till cash movement and a shift. Amounts and quantities are held as whole long
 * values, not decimals.
 */
using VelnoZo.Data.Ortak;

namespace VelnoZo.Data.Varliklar;

/// <summary>Stok hareketi (defter satırı); düzeltme ters hareketle yapılır.</summary>
public class StokHareketi : BaseEntity, IDegismezKayit
{
    public Guid UrunId { get; set; }
    public Urun Urun { get; set; } = null!;
    public StokHareketTuru Tur { get; set; }
    /// <summary>İşaretli miktar (binde bir birim): giriş artı, çıkış eksi.</summary>
    public long Miktar { get; set; }
    /// <summary>
    /// Nullable, so a movement can be recorded without any unit cost.
    /// </summary>
    public long? BirimMaliyet { get; set; }
    /// <summary>
    /// Used together with KaynakBelgeId. There is no navigation property, so the id is not bound to
    /// one table, and this type says which kind of document it names.
    /// </summary>
    public KaynakBelgeTuru? KaynakBelgeTuru { get; set; }
    public Guid? KaynakBelgeId { get; set; }
    public Guid? PersonelId { get; set; }
    public Personel? Personel { get; set; }
    public Guid? KasaId { get; set; }
    public Kasa? Kasa { get; set; }
    public DateTime Tarih { get; set; }
    /// <summary>Fire vb. sebep kodu.</summary>
    public string? Sebep { get; set; }
    public string? Aciklama { get; set; }
}

/// <summary>Stok sayımı.</summary>
public class StokSayimi : BaseEntity
{
    public string Ad { get; set; } = string.Empty;
    public SayimDurumu Durum { get; set; } = SayimDurumu.Acik;
    public DateTime BaslangicZamani { get; set; }
    public DateTime? BitisZamani { get; set; }
    public Guid PersonelId { get; set; }
    public Personel Personel { get; set; } = null!;
    public string? Aciklama { get; set; }
    public ICollection<SayimSatiri> Satirlar { get; set; } = new List<SayimSatiri>();
}

/// <summary>Sayım satırı.</summary>
public class SayimSatiri : BaseEntity
{
    public Guid StokSayimiId { get; set; }
    public StokSayimi StokSayimi { get; set; } = null!;
    public Guid UrunId { get; set; }
    public Urun Urun { get; set; } = null!;
    public long SistemMiktari { get; set; }
    public long SayilanMiktar { get; set; }
    /// <summary>Sayılan − sistem; saklanmaz.</summary>
    public long Fark => SayilanMiktar - SistemMiktari;
}

/// <summary>Tedarikçi kartı.</summary>
public class Tedarikci : BaseEntity
{
    public string Ad { get; set; } = string.Empty;
    public string? YetkiliKisi { get; set; }
    public string? Telefon { get; set; }
    public string? Eposta { get; set; }
    public string? Adres { get; set; }
    public string? VergiDairesi { get; set; }
    public string? VergiNo { get; set; }
    public bool Aktif { get; set; } = true;
    public ICollection<AlisBelgesi> AlisBelgeleri { get; set; } = new List<AlisBelgesi>();
}

/// <summary>Tedarikçi cari hareketi (borç / ödeme).</summary>
public class TedarikciHareketi : BaseEntity, IDegismezKayit
{
    public Guid TedarikciId { get; set; }
    public Tedarikci Tedarikci { get; set; } = null!;
    public TedarikciHareketTuru Tur { get; set; }
    public long Tutar { get; set; }
    public OdemeTuru? OdemeTuru { get; set; }
    public Guid? AlisBelgesiId { get; set; }
    public AlisBelgesi? AlisBelgesi { get; set; }
    /// <summary>Ödeme kasadan yapıldıysa kasa hareketi.</summary>
    public Guid? KasaHareketiId { get; set; }
    public KasaHareketi? KasaHareketi { get; set; }
    public Guid? VardiyaId { get; set; }
    public Vardiya? Vardiya { get; set; }
    public Guid? PersonelId { get; set; }
    public Personel? Personel { get; set; }
    public string? Aciklama { get; set; }
}

/// <summary>Alış belgesi (irsaliye/fatura); onaylanınca stoğa işlenir.</summary>
public class AlisBelgesi : BaseEntity
{
    public Guid TedarikciId { get; set; }
    public Tedarikci Tedarikci { get; set; } = null!;
    public string BelgeNo { get; set; } = string.Empty;
    public DateTime BelgeTarihi { get; set; }
    public BelgeDurumu Durum { get; set; } = BelgeDurumu.Taslak;
    public DateTime? OnayZamani { get; set; }
    public Guid PersonelId { get; set; }
    public Personel Personel { get; set; } = null!;
    public long AraToplam { get; set; }
    public long KdvToplam { get; set; }
    /// <summary>
    /// Like the other totals, this value is stored rather than computed from Satirlar, so the code
    /// that changes lines must keep it up to date.
    /// </summary>
    public long GenelToplam { get; set; }
    public string? Aciklama { get; set; }
    public ICollection<AlisBelgeSatiri> Satirlar { get; set; } = new List<AlisBelgeSatiri>();
}

/// <summary>Alış belgesi satırı.</summary>
public class AlisBelgeSatiri : BaseEntity
{
    public Guid AlisBelgesiId { get; set; }
    public AlisBelgesi AlisBelgesi { get; set; } = null!;
    public int SiraNo { get; set; }
    public Guid UrunId { get; set; }
    public Urun Urun { get; set; } = null!;
    public long Miktar { get; set; }
    public long BirimFiyat { get; set; }
    public int KdvOrani { get; set; }
    /// <summary>
    /// Stored, not derived here from Miktar, BirimFiyat and KdvOrani, so the code that fills the
    /// line must keep the four values consistent.
    /// </summary>
    public long SatirToplami { get; set; }
}
