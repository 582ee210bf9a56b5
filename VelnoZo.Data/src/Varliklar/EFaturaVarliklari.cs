/*
 * Models an incoming e-invoice as an EFatura header with its EFaturaKalemi lines; each line points
 * back to its header through EFaturaId, and the header lists its lines in Kalemler. A new record
 * starts in the IceAktarildi state with Kaynak "XML". AlisBelgesiId links the header to a purchase
 * document, and UrunId links a line to a product.
 */
using VelnoZo.Data.Ortak;

namespace VelnoZo.Data.Varliklar;

/// <summary>
/// Gelen e-faturanın bizim sistemdeki kaydı. <see cref="AlisBelgesiId"/> dolunca "karşılaşıldı".
/// </summary>
public class EFatura : BaseEntity
{
    public string Ettn { get; set; } = string.Empty;
    public string FaturaNo { get; set; } = string.Empty;
    public string GondericiVkn { get; set; } = string.Empty;
    public string GondericiUnvan { get; set; } = string.Empty;
    public DateTime FaturaTarihi { get; set; }
    public long OdenecekTutar { get; set; }
    public long KdvToplam { get; set; }
    /// <summary>
    /// Every new record starts as IceAktarildi unless the importer sets another state.
    /// </summary>
    public EFaturaDurumu Durum { get; set; } = EFaturaDurumu.IceAktarildi;
    public Guid? AlisBelgesiId { get; set; }
    public DateTime? IslemeZamani { get; set; }
    /// <summary>Nereden geldi: "XML" (sisteme yüklendi) · "PORTAL" (e-fatura sağlayıcısından otomatik çekildi).</summary>
    public string Kaynak { get; set; } = "XML";

    public ICollection<EFaturaKalemi> Kalemler { get; set; } = new List<EFaturaKalemi>();
}

/// <summary>E-faturadaki bir mal/hizmet satırı (stok eşlemesi ile).</summary>
public class EFaturaKalemi : BaseEntity
{
    public Guid EFaturaId { get; set; }
    public EFatura EFatura { get; set; } = null!;
    public int SiraNo { get; set; }
    public string? SaticiKodu { get; set; }
    public string? Barkod { get; set; }
    public string UrunAdi { get; set; } = string.Empty;
    public long Miktar { get; set; }
    public long BirimFiyat { get; set; }
    public int KdvOrani { get; set; }
    public long Tutar { get; set; }
    /// <summary>
    /// Stays null until the line is matched to a stock product, so unmatched lines can be found by
    /// this being empty.
    /// </summary>
    public Guid? UrunId { get; set; }
}
