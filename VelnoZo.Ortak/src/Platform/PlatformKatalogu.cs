using System.Collections.Generic;
using System.Linq;

namespace VelnoZo.Ortak.Platform;

/// <summary>
/// Pazaryeri entegrasyonlarının kataloğu: Yemeksepeti (Delivery Hero), GetirYemek, Trendyol Yemek, Migros Yemek,
/// TıklaGelsin, Fuudy ve <c>VelnoZoKurye</c> (kendi sözleşmesi).
/// Her platformun ayar alanları, yoklama ve webhook desteği, taban adresi, uç noktaları ve izinli alan adları
/// buradan okunur.
/// </summary>
public static class PlatformKatalogu
{
    /// <summary>Serbest biçimli ek ayarların anahtarı.</summary>
    public const string EkAlanlarAnahtari = "EkAlanlar";

    /// <summary>
    /// Expression-bodied, so each use builds a new field instance; every platform below gets its
    /// own copy of the extra-fields entry, which is stored secret and is optional.
    /// </summary>
    private static PlatformAlani Ek => new(EkAlanlarAnahtari,
        "Ek alanlar (anahtar=değer, satır satır)", Gizli: true,
        Zorunlu: false,
        Ipucu: "Partner dokümanının istediği başka değerler (ör. bölge, şube kodu). Gizli saklanır.");

    /// <summary>Aynen ya da eş anlamlı koddan <see cref="PlatformKodlari"/> çizelgesindeki tanım. Bilinmezse null.</summary>
    public static PlatformTanimi? Bul(string? kod)
    {
        // Resolves aliases first, so lookups by an alias and by the canonical code return the same
        // definition.
        var k = PlatformKodlari.Coz(kod);
        // First throws if Coz returns a code with no entry in Tanimlar, so every code Coz can
        // return must have a definition here. A null or unrecognised code yields null without
        // searching.
        return k is null ? null : Tanimlar.First(t => t.Kod == k);
    }

    /// <summary>Platformun görünen adı. Bilinmeyen kodda aynen yinelenir.</summary>
    public static string Ad(string kod) => Bul(kod)?.Ad ?? kod ?? string.Empty;

    /// <summary>Desteklenen platformların tanımları.</summary>
    public static IReadOnlyList<PlatformTanimi> Tanimlar { get; } =
    [
        new PlatformTanimi(PlatformKodlari.Yemeksepeti, "Yemeksepeti",
            [
                new PlatformAlani("KullaniciAdi", "Entegrasyon kullanıcı adı", false, true, "Delivery Hero entegrasyon (POS middleware) hesabı"),
                new PlatformAlani("Sifre", "Entegrasyon şifresi", true, true, null),
                new PlatformAlani("RestoranKodu", "Restoran (vendor) kodu", false, true, "platformRestaurant.id / remote id"),
                new PlatformAlani("SubeId", "Şube ID", false, false, null),
                Ek,
            ],
            Yoklama: false, Webhook: true,
            TabanAdres: "https://integration-middleware.tr.restaurant-partners.com",
            new PlatformUcNoktalari("/v2/login", null, "/v2/order/status/{siparis}", "/v2/order/status/{siparis}", "/v2/order/status/{siparis}", "/v2/login"),
            "Delivery Hero POS entegrasyonu: siparişler webhook (order dispatch) ile itilir; durum 'order_accepted' / 'order_rejected' / 'order_picked_up' ile bildirilir. Entegrasyon dokümanı ile doğrulanmalı.")
        { IzinliAlanAdlari = ["restaurant-partners.com", "yemeksepeti.com", "deliveryhero.io"] },

        new PlatformTanimi(PlatformKodlari.GetirYemek, "GetirYemek",
            [
                new PlatformAlani("UygulamaAnahtari", "App secret key", true, true, "GetirYemek entegrasyon başvurusunda verilir"),
                new PlatformAlani("RestoranAnahtari", "Restaurant secret key", true, true, null),
                new PlatformAlani("RestoranId", "Restoran ID", false, false, null),
                Ek,
            ],
            Yoklama: true, Webhook: true,
            TabanAdres: "https://food-external-api-gateway.getirapi.com",
            new PlatformUcNoktalari("/auth/login", "/food-orders/active", "/food-orders/{siparis}/verify", "/food-orders/{siparis}/cancel", "/food-orders/{siparis}/{durum}", "/auth/login"),
            "GetirYemek dış API: token ile yoklama ya da webhook; durum adımları verify / prepare / handover / deliver. Entegrasyon dokümanı ile doğrulanmalı.")
        { IzinliAlanAdlari = ["getirapi.com", "getir.com"] },

        new PlatformTanimi(PlatformKodlari.TrendyolYemek, "Trendyol Yemek (Trendyol Go)",
            [
                new PlatformAlani("SaticiId", "Satıcı (supplier) ID", false, true, null),
                new PlatformAlani("MagazaId", "Mağaza (store) ID", false, false, null),
                new PlatformAlani("ApiAnahtari", "API key", false, true, null),
                new PlatformAlani("ApiSirri", "API secret", true, true, null),
                new PlatformAlani("Eposta", "Entegrasyon e-postası (x-executor-user)", false, false, null),
                Ek,
            ],
            Yoklama: true, Webhook: true,
            TabanAdres: "https://api.tgoapps.com/integrator",
            new PlatformUcNoktalari(null, "/order/meal/suppliers/{satici}/packages?packageStatuses=Created&size=50", "/order/meal/suppliers/{satici}/packages/picked", "/order/meal/suppliers/{satici}/packages/unsupplied", "/order/meal/suppliers/{satici}/packages/{durum}", "/order/meal/suppliers/{satici}/packages?size=1"),
            "Trendyol Go Yemek entegrasyonu: Basic kimlik (API key / secret), paket yoklaması; durum picked / invoiced / manual-shipped / manual-delivered. Entegrasyon dokümanı ile doğrulanmalı.")
        { IzinliAlanAdlari = ["tgoapps.com", "trendyol.com"] },

        new PlatformTanimi(PlatformKodlari.MigrosYemek, "Migros Yemek",
            [
                new PlatformAlani("ApiAnahtari", "API anahtarı", true, true, null),
                new PlatformAlani("RestoranId", "Restoran ID", false, true, null),
                new PlatformAlani("SubeId", "Şube ID", false, false, null),
                Ek,
            ],
            Yoklama: true, Webhook: true,
            TabanAdres: "",
            new PlatformUcNoktalari(null, "/orders?status=NEW", "/orders/{siparis}/accept", "/orders/{siparis}/reject", "/orders/{siparis}/status", "/health"),
            "Kamuya açık doküman yok: varsayılan (genel) şema. Taban adres ve uç noktalar partner dokümanından girilmeli. Entegrasyon dokümanı ile doğrulanmalı.")
        { IzinliAlanAdlari = ["migros.com.tr", "migrosyemek.com", "migrosonline.com"] },

        new PlatformTanimi(PlatformKodlari.TiklaGelsin, "TıklaGelsin",
            [
                new PlatformAlani("KullaniciAdi", "Kullanıcı adı", false, true, null),
                new PlatformAlani("Sifre", "Şifre", true, true, null),
                new PlatformAlani("RestoranId", "Restoran ID", false, true, null),
                new PlatformAlani("SubeId", "Şube ID", false, false, null),
                Ek,
            ],
            Yoklama: true, Webhook: true,
            TabanAdres: "",
            new PlatformUcNoktalari("/auth/token", "/orders/pending", "/orders/{siparis}/accept", "/orders/{siparis}/reject", "/orders/{siparis}/status", "/auth/token"),
            "Kamuya açık doküman yok: varsayılan (genel) şema. Entegrasyon dokümanı ile doğrulanmalı.")
        { IzinliAlanAdlari = ["tiklagelsin.com"] },

        new PlatformTanimi(PlatformKodlari.Fuudy, "Fuudy",
            [
                new PlatformAlani("ApiAnahtari", "API anahtarı", false, true, null),
                new PlatformAlani("ApiSirri", "API secret", true, true, null),
                new PlatformAlani("RestoranId", "Restoran ID", false, true, null),
                Ek,
            ],
            Yoklama: true, Webhook: true,
            TabanAdres: "",
            new PlatformUcNoktalari(null, "/api/orders/new", "/api/orders/{siparis}/accept", "/api/orders/{siparis}/reject", "/api/orders/{siparis}/status", "/api/ping"),
            "Kamuya açık doküman yok: varsayılan (genel) şema. Entegrasyon dokümanı ile doğrulanmalı.")
        { IzinliAlanAdlari = ["fuudy.co", "fuudy.com", "fuudy.com.tr"] },

        // VelnoZo'un kendi sözleşmesi.
        new PlatformTanimi(PlatformKodlari.VelnoZoKurye, "VelnoZo Kurye (webhook)",
            [Ek],
            Yoklama: false, Webhook: true,
            TabanAdres: "",
            new PlatformUcNoktalari(null, null, string.Empty, string.Empty, string.Empty, string.Empty),
            "VelnoZo'un kendi sözleşmesi: HMAC-SHA256 imzalı webhook (X-VelnoZo-Imza). Kurye uygulaması ve işletmenin kendi sitesi kullanır.")
        { IzinliAlanAdlari = [] },
    ];
}
