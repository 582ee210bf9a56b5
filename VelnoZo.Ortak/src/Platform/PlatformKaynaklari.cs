using System.Linq;
using System.Text.Json;

namespace VelnoZo.Ortak.Platform;

/// <summary>Bildirim kaynagi sozlesmesi (kabul edilebilir kaynak kumesi).</summary>
public static class BildirimKaynaklari
{
    /// <summary>Masa/garson akisindan gelen sipariş olustu bildirimi.</summary>
    public const string MasaGarson = "MasaGarson";

    /// <summary>QR cagri butonundan gelen sipariş cagrisi.</summary>
    public const string QrCagri = "QrCagri";

    /// <summary>Web POS'tan dogan siparis.</summary>
    public const string WebPos = "WebPos";

    /// <summary>Pazaryeri kaynagi one eki ("Platform:" + platform kodu).</summary>
    public const string PlatformOnEki = "Platform:";

    /// <summary>Verili platform kodu icin bildirim kaynagi adi ("Platform:" + kod).</summary>
    public static string Platform(string kod) => PlatformOnEki + kod;

    /// <summary>Bildirim kaynagi insan-okur adi.</summary>
    public static string Ad(string kaynak) => kaynak switch
    {
        MasaGarson => "Masa / garson siparişleri",
        QrCagri => "QR çağrıları",
        WebPos => "Web POS",
        _ when kaynak.StartsWith(PlatformOnEki, System.StringComparison.Ordinal) =>
            PlatformKatalogu.Ad(kaynak[PlatformOnEki.Length..]),
        _ => kaynak,
    };

    /// <summary>Sozlesme kumesi uyesi mi.</summary>
    public static bool Gecerli(string? k) => k is not null && Tumu.Contains(k);

    /// <summary>Kabul edilebilir bildirim kaynaklari kumesi (platform kaynaklari + sabit kaynaklar).</summary>
    public static IReadOnlyList<string> Tumu { get; } = [.. PlatformKodlari.Tumu.Select(Platform), MasaGarson, QrCagri, WebPos];
}

/// <summary>Bir terminal cihazina ait bildirim yonlendirme ozeti.</summary>
public sealed record TerminalYonlendirmeDto(
    Guid CihazId,
    string CihazAdi,
    IReadOnlyList<string> Kaynaklar,
    IReadOnlyList<string> SiparisSahibiPlatformlar)
{
    /// <summary>Terminalin, siparis sahibi olmadigi platformun siparisini kabul edip edemeyecegi; varsayilan true.</summary>
    public bool KabulEdebilir { get; init; } = true;
}

/// <summary>Terminal basina yonlendirme ozetlerinin listesi.</summary>
public sealed record BildirimYonlendirmeDto(IReadOnlyList<TerminalYonlendirmeDto> Terminaller, DateTime GuncellemeUtc)
{
    /// <summary>En az bir terminal yonlendirmesi tanimli mi.</summary>
    [System.Text.Json.Serialization.JsonIgnore]
    public bool Tanimli => Terminaller.Count > 0;

    /// <summary>Bos yonlendirme ozeti.</summary>
    public static BildirimYonlendirmeDto Bos { get; } = new([], DateTime.UnixEpoch);
}
