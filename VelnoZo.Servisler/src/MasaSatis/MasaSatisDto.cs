/*
 * Defines the data shapes exchanged with the table-sales service: read-only summary and detail
 * records for a bill, plus init-only request objects for saving an order, moving a bill to another
 * table and merging two bills. Amounts are long values, and the remaining balance is computed
 * rather than stored.
 */
using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.MasaSatis;

/// <summary>
/// Paket siparişi sekmesinde listelenen özet satır.
/// </summary>
public sealed record PaketSiparisOzeti(
    Guid AdisyonId,
    Guid MasaId,
    SatisKanali Kanal,
    int SiparisNo,
    string? MusteriAdi,
    string? MusteriTelefon,
    long Toplam,
    long Kalan,
    DateTime AcilisZamani)
{
    /// <summary>
    /// Computed on each access by delegating to MasaSatisServisi.SiparisBasligi, so this summary
    /// shares its heading format with the rest of the service.
    /// </summary>
    public string Baslik => MasaSatisServisi.SiparisBasligi(Kanal, SiparisNo, MusteriAdi);
}

/// <summary>
/// Bir adisyonun POS'un satır alanlarını besleyen tam görünümü.
/// </summary>
public sealed record AdisyonDetayi(
    Guid AdisyonId,
    long Surum,
    Guid MasaId,
    int MasaNo,
    string? MasaAdi,
    AdisyonDurumu Durum,
    DateTime AcilisZamani,
    string AcanPersonel,
    long Toplam,
    long OdenenToplam,
    Guid? SatisId,
    IReadOnlyList<AdisyonKalemiDetayi> Kalemler,
    IReadOnlyList<AdisyonOdemeDetayi> Odemeler)
{
    /// <summary>
    /// Derived, not stored. For example, Toplam 1500 and OdenenToplam 1000 give 500; the result
    /// goes negative if OdenenToplam exceeds Toplam.
    /// </summary>
    public long Kalan => Toplam - OdenenToplam;

    /// <summary>
    /// These init-only properties sit outside the positional constructor, so callers set them with
    /// an object initializer. Kanal falls back to Masa when left unset.
    /// </summary>
    public SatisKanali Kanal { get; init; } = SatisKanali.Masa;
    public int? SiparisNo { get; init; }
    public string? MusteriAdi { get; init; }
    public string? MusteriTelefon { get; init; }
    public DateTime? HesapIstendiZamani { get; init; }
    public Guid? MusteriId { get; init; }
    public string? TeslimatAdresi { get; init; }
    public PaketDurumu? PaketDurumu { get; init; }
    public Guid? KuryeId { get; init; }
    public string? MusteriTakmaAdi { get; init; }
}

public sealed class KalemGirdisi
{
    public Guid KalemId { get; init; }
    public Guid UrunId { get; init; }
    public long Miktar { get; init; }
    public long? BirimFiyat { get; init; }
    public long Indirim { get; init; }
    public bool Ikram { get; init; }
    public string? Not { get; init; }
    public string? Kurs { get; init; }
    public string? IkramSebebi { get; init; }
    /// <summary>
    /// Defaults to an empty collection, so an item with no options needs no assignment.
    /// </summary>
    public IReadOnlyList<Guid> OzellikIdleri { get; init; } = [];
}

/// <summary>
/// Masa, paket ve teslimat siparişlerinin kaydı bu isteği paylaşır.
/// </summary>
public sealed class SiparisKaydetIstegi
{
    public Guid MasaId { get; init; }
    public Guid AdisyonId { get; init; }
    public long? BeklenenSurum { get; init; }
    public Guid KasaId { get; init; }
    public Guid PersonelId { get; init; }
    /// <summary>
    /// The Masa default means a request that omits Kanal is treated as a table order.
    /// </summary>
    public SatisKanali Kanal { get; init; } = SatisKanali.Masa;
    public Guid? OnaylayanPersonelId { get; init; }
    public string? MusteriAdi { get; init; }
    public string? MusteriTelefon { get; init; }
    public Guid? MusteriId { get; init; }
    public string? TeslimatAdresi { get; init; }
    public string? IptalSebebi { get; init; }
    /// <summary>
    /// Starts empty, so a request built without items still has a usable, non-null list.
    /// </summary>
    public IReadOnlyList<KalemGirdisi> Kalemler { get; init; } = [];
}

public sealed class MasaTasimaIstegi
{
    public Guid AdisyonId { get; init; }
    public long? BeklenenSurum { get; init; }
    public Guid HedefMasaId { get; init; }
    public Guid KasaId { get; init; }
    public Guid PersonelId { get; init; }
}

public sealed class AdisyonBirlestirmeIstegi
{
    public Guid KaynakAdisyonId { get; init; }
    public Guid HedefAdisyonId { get; init; }
    public Guid KasaId { get; init; }
    public Guid PersonelId { get; init; }
}
