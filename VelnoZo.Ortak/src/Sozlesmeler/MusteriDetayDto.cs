namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Patron'un tek işletme için gördüğü tam dosya (salt-okunur özet). Sahip
/// hesabı varsa adı/e-postası da eklenir; sahip henüz kurulumu tamamlamadıysa
/// alanlar null kalır.
/// </summary>
public sealed record MusteriDetayDto(
    Guid IsletmeId,
    IsletmeBilgileriDto Bilgiler,
    DateTime KayitTarihiUtc,
    Guid? SahipId,
    string? SahipAdi,
    string? SahipEposta,
    DateTime? SonGirisUtc,
    string? SonGirisIp,
    IReadOnlyList<GirisKaydiDto> Girisler,
    LisansDto? Lisans,
    // Cihaz adı → IP (yoksa null).
    IReadOnlyDictionary<string, string?> CihazIpleri,
    IReadOnlyList<DonanimKaydiDto> Donanimlar,
    // Ödeme Dağılımı: ödeme türü adı → adet.
    IReadOnlyDictionary<string, long> OdemeDagilimi,
    IReadOnlyList<SiparisOzetiDto> Siparisler);
