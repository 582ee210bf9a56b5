/*
 * Holds the shared route templates and header names for server and clients. Brace segments such as
 * {slug} or {id:guid} are ASP.NET Core route parameters, and ":guid" restricts a match to GUID
 * text. The static methods build concrete client paths for several of these templates. They escape
 * string segments so that a value containing '/' or '?' stays one segment. Each builder repeats
 * its template's literal text, so changing a template also means changing its builder.
 */
namespace VelnoZo.Ortak;

/// <summary>
/// Lisans Sunucusu ile istemcilerin ortak uç noktaları ve HTTP başlık adları.
/// </summary>
public static class ApiRotalari
{
    public const string QrMenuPublic = "/api/qrmenu/public/{slug}";
    public const string QrMenuAyarlar = "/api/qrmenu/ayarlar";
    public const string Kayit = "/api/kimlik/kayit";
    public const string Giris = "/api/kimlik/giris";
    public const string Ben = "/api/kimlik/ben";
    public const string Paketler = "/api/lisans/paketler";
    public const string SatinAl = "/api/lisans/satin-al";
    public const string Lisansim = "/api/lisans/benim";
    public const string LisansDogrula = "/api/lisans/dogrula";
    public const string LisansKontrol = "/api/lisans/kontrol";
    public const string SenkronGonder = "/api/sync/gonder";
    public const string SenkronCek = "/api/sync/cek";
    public const string BulutYedek = "/api/yedek";
    public const string Duyurular = "/api/duyurular";
    /// <summary>
    /// The {id:guid} constraint means a non-GUID id does not match this route at all.
    /// </summary>
    public const string DuyuruOkundu = "/api/duyurular/{id:guid}/okundu";
    public const string GuncellemeKontrol = "/api/guncelleme/kontrol";
    public const string GirisPaneli = "/api/giris-paneli";
    public const string DestekTalepleri = "/api/destek/talepler";
    public const string DestekTalebi = "/api/destek/talepler/{id:guid}";
    public const string DestekYanit = "/api/destek/talepler/{id:guid}/yanit";
    public const string Faturalar = "/api/faturalar";
    public const string KdvAsistani = "/api/yapay-zeka/kdv";
    public const string PanelOzet = "/api/panel/ozet";
    public const string KurucuOzet = "/api/kurucu/ozet";
    /// <summary>
    /// The {id} parameters on the Kurucu routes carry no constraint, so any text is accepted as the
    /// id.
    /// </summary>
    public const string KurucuLisansAktiflestir = "/api/kurucu/lisans/{id}/aktiflestir";
    public const string KurucuLisansDondur = "/api/kurucu/lisans/{id}/dondur";
    public const string KurucuLisansUzat = "/api/kurucu/lisans/{id}/uzat";
    public const string KurucuSurumYayinla = "/api/kurucu/surum";
    public const string KasaBildirimHub = "/api/kasa/bildirim";

    /// <summary>
    /// Two parameters are filled by PlatformWebhookAdresi, and both segments are escaped
    /// separately.
    /// </summary>
    public const string PlatformWebhook = "/api/platform/{platform}/webhook/{isletmeAnahtari}";
    public const string PlatformDurumSorgusu = "/api/platform/{platform}/durum/{isletmeAnahtari}";

    public const string PlatformKasaAyarlari = "/api/platform/kasa/ayarlar";
    public const string PlatformKasaSiparis = "/api/platform/kasa/siparis";
    public const string PlatformKasaKabul = "/api/platform/kasa/kabul";
    public const string PlatformKasaDurum = "/api/platform/kasa/durum";
    public const string PlatformKasaYonlendirme = "/api/platform/kasa/yonlendirme";
    public const string PlatformKasaBaglanti = "/api/platform/kasa/baglanti";
    public const string PlatformKasaGizli = "/api/platform/kasa/gizli/{platform}";

    /// <summary>
    /// This header and HwidBasligi are HTTP header names, not paths.
    /// </summary>
    public const string CihazAnahtariBasligi = "X-VelnoZo-Cihaz";

    public const string HwidBasligi = "X-VelnoZo-Hwid";

    /// <summary>
    /// For example, the slug "a b/c" becomes "/api/qrmenu/public/a%20b%2Fc".
    /// </summary>
    public static string QrMenuPublicAdresi(string slug) => "/api/qrmenu/public/" + Uri.EscapeDataString(slug);

    public static string QrMenuGorselAdresi(string slug, Guid urunId) =>
        $"/api/qrmenu/public/{Uri.EscapeDataString(slug)}/gorsel/{urunId}";

    /// <summary>
    /// A Guid's default string form is hex digits and dashes, so it needs no escaping and satisfies
    /// the {id:guid} constraint.
    /// </summary>
    public static string DestekTalebiAdresi(Guid id) => $"/api/destek/talepler/{id}";

    public static string DestekYanitAdresi(Guid id) => $"/api/destek/talepler/{id}/yanit";

    public static string PlatformWebhookAdresi(string platform, string anahtar) =>
        "/api/platform/" + Uri.EscapeDataString(platform) + "/webhook/" + Uri.EscapeDataString(anahtar);

    public static string PlatformDurumAdresi(string platform, string anahtar) =>
        "/api/platform/" + Uri.EscapeDataString(platform) + "/durum/" + Uri.EscapeDataString(anahtar);

    /// <summary>
    /// Only the platform segment is variable here, and it is escaped like the others.
    /// </summary>
    public static string PlatformKasaGizliAdresi(string platform) =>
        "/api/platform/kasa/gizli/" + Uri.EscapeDataString(platform);
}
