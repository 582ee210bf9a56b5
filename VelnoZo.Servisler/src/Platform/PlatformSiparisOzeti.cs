/*
 * Flat summary of a platform order for the cashier screen, queue and print layers. The positional
 * part carries the core order, while the init-only properties below are optional and stay null,
 * zero or false when a producer leaves them unset. Asama is not stored: it reinterprets Durum's
 * numeric value as a PlatformSiparisAsamasi, so both enums must keep matching values.
 */
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Platform;

namespace VelnoZo.Servisler.Platform;

/// <summary>Kasiyer Ekranı/kuyruk/baskı katmanı için düz özet — ORM nesnesi dışarıya sızdırılmaz.</summary>
public sealed record PlatformSiparisOzeti(
    Guid Id,
    string Platform,
    string DisSiparisNo,
    PlatformSiparisDurumu Durum,
    string MusteriAdi,
    string Adres,
    long Toplam,
    IReadOnlyList<PlatformSiparisKalemi> Kalemler,
    DateTime GelisZamani,
    string? RedSebebi)
{
    public string? KisaKod { get; init; }
    public string? Telefon { get; init; }
    public string? AdresTarifi { get; init; }
    public string? Not { get; init; }
    public PlatformOdemeTuru OdemeTuru { get; init; }
    public PlatformTeslimatTuru Teslimat { get; init; }
    public long Indirim { get; init; }
    public long TeslimatUcreti { get; init; }
    /// <summary>
    /// Komisyon is nullable, unlike Indirim and TeslimatUcreti, so an unknown commission stays null
    /// instead of reading as zero.
    /// </summary>
    public long? Komisyon { get; init; }
    public Guid? AdisyonId { get; init; }
    public Guid? BulutId { get; init; }
    public bool BaskaKasada { get; init; }
    public string? KabulEdenKasa { get; init; }
    public string? BildirimHatasi { get; init; }
    public DateTime? DurumZamani { get; init; }
    public int? HazirlikDakika { get; init; }

    /// <summary>Menüde eşleşmeyen kalemlerin adları.</summary>
    public IReadOnlyList<string> EslesmeyenKalemler { get; init; } = [];

    /// <summary>Eski kodla uyumlu — aşama, Durum'dan okunur.</summary>
    public PlatformSiparisAsamasi Asama => (PlatformSiparisAsamasi)Durum;
}
