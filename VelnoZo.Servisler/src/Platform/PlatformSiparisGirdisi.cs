using System.Text.Json.Serialization;
using VelnoZo.Ortak.Platform;

namespace VelnoZo.Servisler.Platform;

/// <summary>Sipariş kaynağı: platform adaptörü ya da elle beslenen test kaynağı.</summary>
public interface IPlatformSiparisKaynagi
{
    /// <summary>Platform kodu.</summary>
    string Platform { get; }

    /// <summary>Son yoklamadan beri gelen siparişler.</summary>
    Task<IReadOnlyList<PlatformSiparisGirdisi>> YeniSiparislerAsync(CancellationToken ct = default);

    /// <summary>Kabul / red kararını platforma bildirir.</summary>
    Task KararBildirAsync(string disSiparisNo, bool kabul, string? sebep, CancellationToken ct = default);

    /// <summary>Siparişin yeni aşamasını platforma bildirir.</summary>
    Task DurumBildirAsync(string disSiparisNo, PlatformSiparisAsamasi asama, string? sebep, CancellationToken ct = default);
}

/// <summary>Kaynaktan gelen sipariş; kuyruğa <c>PlatformSiparisi</c> olarak yazılır.</summary>
public sealed record PlatformSiparisGirdisi(
    string DisSiparisNo,
    string MusteriAdi,
    string Adres,
    string? Not,
    long Toplam,
    IReadOnlyList<PlatformSiparisKalemi> Kalemler,
    DateTime GelisZamani)
{
    public string? KisaKod { get; init; }
    public string? Telefon { get; init; }
    public string? AdresTarifi { get; init; }
    public PlatformOdemeTuru OdemeTuru { get; init; }
    public PlatformTeslimatTuru Teslimat { get; init; }
    public long Indirim { get; init; }
    public long TeslimatUcreti { get; init; }
    public long? Komisyon { get; init; }
    public int? HazirlikDakika { get; init; }

    /// <summary>Platform eşleyicisinin kanonik siparişinden girdi.</summary>
    public static PlatformSiparisGirdisi Kanonikten(PlatformSiparisDto s) =>
        new(s.DisSiparisNo, s.MusteriAdi, s.Adres, s.Not, s.Toplam,
            s.Kalemler.Select(k => new PlatformSiparisKalemi(k.Ad, k.Miktar, k.BirimFiyat)
            {
                DisUrunId = k.DisUrunId, Secenekler = k.Secenekler, Not = k.Not
            }).ToList(),
            s.ZamanUtc)
        {
            KisaKod = s.KisaKod, Telefon = s.Telefon, AdresTarifi = s.AdresTarifi,
            OdemeTuru = s.OdemeTuru, Teslimat = s.Teslimat, Indirim = s.Indirim,
            TeslimatUcreti = s.TeslimatUcreti, Komisyon = s.Komisyon, HazirlikDakika = s.HazirlikDakika
        };

    /// <summary>Girdinin kanonik biçimi (buluta kayıt için); ara toplam kalemlerin toplamıdır.</summary>
    public PlatformSiparisDto Kanonik(string platform)
    {
        var kalemler = Kalemler.Select(k => new PlatformKalemDto(k.DisUrunId ?? string.Empty, k.Ad, k.Miktar,
            k.BirimFiyat, k.Secenekler, k.Not)).ToList();
        return new(platform, DisSiparisNo, GelisZamani, MusteriAdi, Telefon ?? string.Empty, Adres,
            AdresTarifi ?? string.Empty, Not ?? string.Empty, OdemeTuru, Teslimat,
            kalemler.Sum(k => k.SatirToplami), Indirim, TeslimatUcreti, Toplam, Komisyon, kalemler)
        {
            KisaKod = KisaKod, HazirlikDakika = HazirlikDakika
        };
    }
}

/// <summary>Siparişin tek kalemi. Miktar binde bir birim, fiyat kuruş.</summary>
public sealed record PlatformSiparisKalemi(string Ad, long Miktar, long BirimFiyat)
{
    /// <summary>Platformun ürün kimliği; yoksa eşleme ada göre yapılır.</summary>
    public string? DisUrunId { get; init; }
    public IReadOnlyList<PlatformSecenekDto> Secenekler { get; init; } = [];
    public string? Not { get; init; }
    /// <summary>Kasadaki ürün doğrudan biliniyorsa (ör. test siparişi) eşleme atlanır.</summary>
    public Guid? UrunId { get; init; }

    /// <summary>Ürün eşleme tablosundaki anahtar.</summary>
    [JsonIgnore]
    public string EslemeAnahtari => PlatformSiparisServisi.EslemeAnahtari(DisUrunId, Ad);
}
