using VelnoZo.Data.Ortak;

namespace VelnoZo.Data.Varliklar;

/// <summary>Müşterinin kayıtlı teslimat adresi.</summary>
public class MusteriAdresi : BaseEntity
{
    public Guid MusteriId { get; set; }
    public Musteri Musteri { get; set; } = null!;
    /// <summary>"Ev", "İş" — adresler karışmasın diye başlık.</summary>
    public string Baslik { get; set; } = "Ev";
    /// <summary>Tam adres (sokak, numara vb.).</summary>
    public string Adres { get; set; } = string.Empty;
    /// <summary>Kurye için tarif — isteğe bağlı.</summary>
    public string? Tarif { get; set; }
    /// <summary>Bu adresin son seçildiği an.</summary>
    public DateTime? SonKullanim { get; set; }
}

/// <summary>Müşteri cari hesap hareketi.</summary>
public class CariHareket : BaseEntity, IDegismezKayit
{
    public Guid MusteriId { get; set; }
    public Musteri Musteri { get; set; } = null!;
    public CariHareketTuru Tur { get; set; }
    /// <summary>
    /// The sign of Bakiye depends on Tur, and the amount is stored as a positive value in
    /// kuruş.
    /// </summary>
    public long Tutar { get; set; }
    public Guid? SatisId { get; set; }
    public Satis? Satis { get; set; }
    public Guid? VardiyaId { get; set; }
    public Vardiya? Vardiya { get; set; }
    /// <summary>
    /// The collection type is filled only for collection movements.
    /// </summary>
    public OdemeTuru? TahsilatTuru { get; set; }
    public Guid? PersonelId { get; set; }
    public Personel? Personel { get; set; }
    public string? Aciklama { get; set; }
}

/// <summary>
/// Müşteri.
/// </summary>
public class Musteri : BaseEntity
{
    public string Ad { get; set; } = string.Empty;
    public string? Telefon { get; set; }
    public string? VknTckn { get; set; }
    public string? Adres { get; set; }
    /// <summary>Müşterinin kredi limiti (kuruş).</summary>
    public long VeresiyeLimiti { get; set; }
    /// <summary>Güncel bakiye (kuruş).</summary>
    public long Bakiye { get; set; }
    public long Puan { get; set; }
    public string? Notlar { get; set; }
    public bool Aktif { get; set; } = true;

    public ICollection<Satis> Satislar { get; set; } = new List<Satis>();
    public ICollection<CariHareket> CariHareketler { get; set; } = new List<CariHareket>();
}
