/*
 * Defines the operating-system, license, cloud and backup operations the settings screen calls. It
 * also defines two records for the license card and the cloud sync state that the screen displays.
 * Members returning a string give back a result text meant for the user; the others return data, a
 * flag or nothing. Most long-running calls take an optional cancellation token.
 */
namespace VelnoZo.Sunum.Ayarlar;

/// <summary>Ayar ekranının lisans kartı.</summary>
public sealed record LisansKarti(string IsletmeAdi, string PaketKodu, string AktivasyonKodu,
    DateTime? BaslangicUtc, DateTime? BitisUtc, string Hwid, bool Gecerli, string? Mesaj, bool GelistiriciModu);

/// <summary>Bulut eşitlemesinin durumu: son gönderim, bekleyen fiş sayısı ve varsa not.</summary>
public sealed record SenkronDurumu(DateTime? SonGonderimUtc, int BekleyenFis, string? Not);

/// <summary>
/// Ayar ekranının işletim sistemi, lisans, bulut ve yedek işleri (007 WpfSistemHizmetleri).
/// Metin döndüren işlemler kullanıcıya gösterilecek sonucu verir.
/// </summary>
public interface ISistemHizmetleri
{
    string Surum { get; }
    string DestekBilgisi { get; }
    string SunucuAdresi { get; }
    string WebSitesiAdresi { get; }
    Task<DateTime?> SonBulutYedegiAsync(CancellationToken ct = default);
    IReadOnlyList<string> YaziciAdlari();
    IReadOnlyList<string> SeriPortlar();
    Task<LisansKarti> LisansAsync(CancellationToken ct = default);
    /// <summary>
    /// Gives back a message to show rather than a validity flag; LisansAsync supplies the
    /// structured card.
    /// </summary>
    Task<string> LisansDogrulaAsync(CancellationToken ct = default);
    /// <summary>
    /// Unlike the other license calls it yields a flag and takes no cancellation token.
    /// </summary>
    Task<bool> LisansDegistirAsync();
    void WebPaneliniAc();
    void WebSayfasiAc(string yol);
    void DisAdresAc(string adres);
    void DosyaAc(string yol);
    /// <summary>
    /// The server address and the web address are changed together in one call, and the outcome
    /// comes back as display text.
    /// </summary>
    Task<string> SunucuAdresiDegistirAsync(string sunucu, string web);
    void PanoyaKopyala(string metin);
    Task<SenkronDurumu> SenkronDurumuAsync(CancellationToken ct = default);
    Task<string> SimdiEsitleAsync(CancellationToken ct = default);
    Task<string> TumunuBulutaAktarAsync(CancellationToken ct = default);
    Task<string> BuluttanCekAsync(CancellationToken ct = default);
    Task<string> YedekAlAsync(CancellationToken ct = default);
    Task<string> OtomatikYedekAlAsync(string etiket, CancellationToken ct = default);
    Task<string> YedektenDonAsync(CancellationToken ct = default);
    Task<string> GuncellemeDenetleAsync(CancellationToken ct = default);
}
