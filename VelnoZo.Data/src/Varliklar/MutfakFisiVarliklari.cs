using VelnoZo.Data.Ortak;

namespace VelnoZo.Data.Varliklar;

/// <summary>
/// Mutfak fişi — bir adisyondan mutfağa gönderilen kalemler; mutfak ekranı
/// bu tablodan beslenir.
/// </summary>
public class MutfakFisi : BaseEntity
{
    /// <summary>Fiş başlığı.</summary>
    public string Baslik { get; set; } = string.Empty;
    /// <summary>Masanın bölümü.</summary>
    public string? Bolum { get; set; }
    /// <summary>Siparişi gönderen personelin adı.</summary>
    public string? PersonelAdi { get; set; }
    /// <summary>Hangi adisyondan geldiği.</summary>
    public Guid? AdisyonId { get; set; }
    /// <summary>Siparişin geldiği kanal.</summary>
    public SatisKanali Kanal { get; set; } = SatisKanali.Masa;
    /// <summary>Siparişe ait not.</summary>
    public string? SiparisNotu { get; set; }
    /// <summary>Mutfağa geliş anı.</summary>
    public DateTime GelisZamani { get; set; }
    public DateTime? HazirZamani { get; set; }
    /// <summary>
    /// Durum tracks the whole ticket, while each line has its own Hazir flag.
    /// </summary>
    public MutfakFisiDurumu Durum { get; set; } = MutfakFisiDurumu.Bekliyor;
    /// <summary>Fişi gönderen kasa.</summary>
    public Guid? KasaId { get; set; }

    public ICollection<MutfakFisiKalemi> Kalemler { get; set; } = new List<MutfakFisiKalemi>();
}

/// <summary>Mutfak fiş satırı.</summary>
public class MutfakFisiKalemi : BaseEntity
{
    public Guid MutfakFisiId { get; set; }
    public MutfakFisi MutfakFisi { get; set; } = null!;
    public string UrunAdi { get; set; } = string.Empty;
    /// <summary>Adet veya milibirimde miktar (1289 = 1,289 kg).</summary>
    public long Miktar { get; set; }
    /// <summary>Miktar ondalıklı (kg) mı.</summary>
    public bool OndalikliMi { get; set; }
    /// <summary>Seçilen özellikler.</summary>
    public string? Ozellikler { get; set; }
    /// <summary>Kalem notu.</summary>
    public string? Not { get; set; }
    /// <summary>Mutfak katmanı.</summary>
    public string? Kurs { get; set; }
    /// <summary>
    /// SiraNo sets the order in which lines are printed and shown on the ticket.
    /// </summary>
    public int SiraNo { get; set; }
    /// <summary>Kalem hazır mı.</summary>
    public bool Hazir { get; set; }
    public DateTime? HazirZamani { get; set; }
}
