/*
 * Maps platform order JSON into PlatformSiparisDto, and maps order stages back into status codes
 * and request bodies. GenelEsleyici reads every value through paths held in a GenelSema, so one
 * class can serve any platform those paths describe, and it sorts payment and delivery text by
 * keyword. KanonikEsleyici deserializes JSON already shaped like the DTO, then fills empty lists
 * and fixes the time's kind. Both pass the result through J.Tamamla and build lists by running
 * Siparis over what J.ListeAc yields.
 */
using System.Text.Json;

namespace VelnoZo.Ortak.Platform
{
    /// <summary>Genel platformlar için JSON ↔ kanonik DTO eşlemesi (sözleşme üstünden).</summary>
    internal sealed class GenelEsleyici : IPlatformEsleyici
    {
        private readonly GenelSema sema;
        public GenelEsleyici(string platform, GenelSema s) { sema = s; Platform = platform; }
        public string Platform { get; }

        public PlatformSiparisDto Siparis(JsonElement y)
        {
            // sema.Id is indexed here, so it must hold at least one entry; its first entry is
            // passed along with the order number.
            var no = J.Zorunlu(J.Metin(y, sema.Id), sema.Id[0]);
            // Missing payment text counts as ONLINE. Cash keywords are tested before delivery
            // keywords, so CASH_ON_DELIVERY becomes KapidaNakit while CARD_ON_DELIVERY becomes
            // KapidaKart; anything else becomes Online.
            var odemeMetni = (J.Metin(y, sema.Odeme) ?? "ONLINE").ToUpperInvariant();
            var odeme = odemeMetni.Contains("CASH", StringComparison.Ordinal) || odemeMetni.Contains("NAKIT", StringComparison.Ordinal)
                ? PlatformOdemeTuru.KapidaNakit
                : odemeMetni.Contains("DELIVERY", StringComparison.Ordinal) || odemeMetni.Contains("KAPIDA", StringComparison.Ordinal)
                    ? PlatformOdemeTuru.KapidaKart : PlatformOdemeTuru.Online;
            // Missing delivery text counts as PLATFORM. VENDOR must match exactly, while the other
            // keywords match anywhere in the text; anything unmatched becomes PlatformKuryesi.
            var t = (J.Metin(y, sema.Teslimat) ?? "PLATFORM").ToUpperInvariant();
            var teslimat = t.Contains("RESTAURANT", StringComparison.Ordinal) || t.Contains("RESTORAN", StringComparison.Ordinal) || t == "VENDOR" ? PlatformTeslimatTuru.RestoranKuryesi
                : t.Contains("PICKUP", StringComparison.Ordinal) || t.Contains("GELAL", StringComparison.Ordinal) ? PlatformTeslimatTuru.GelAl : PlatformTeslimatTuru.PlatformKuryesi;
            // Item id falls back to the item name, then to "?". Quantity is scaled by 1000 and
            // cast to long, which truncates: 2.5 becomes 2500, and a missing quantity becomes
            // 1000.
            var kalemler = J.Dizi(y, sema.Kalemler).Select(k => new PlatformKalemDto(
                J.Metin(k, sema.KalemId) ?? J.Metin(k, sema.KalemAd) ?? "?",
                J.Zorunlu(J.Metin(k, sema.KalemAd), "kalem adı"),
                (long)((J.Ondalik(k, sema.KalemAdet) ?? 1m) * 1000), J.Kurus(J.Ondalik(k, sema.KalemFiyat)),
                J.Dizi(k, sema.Secenekler).Select(o => new PlatformSecenekDto(J.Metin(o, sema.SecenekGrup) ?? "Seçenek", J.Metin(o, sema.SecenekAd) ?? "?",
                    J.Kurus(J.Ondalik(o, sema.SecenekFiyat)))).ToList(),
                J.Metin(k, sema.KalemNot))).ToList();
            // A missing order time is replaced by the current UTC time.
            var s = new PlatformSiparisDto(Platform, no, J.Zaman(y, sema.Zaman) ?? DateTime.UtcNow,
                J.Metin(y, sema.Musteri), J.Metin(y, sema.Telefon), J.Metin(y, sema.Adres), J.Metin(y, sema.Tarif), J.Metin(y, sema.Not),
                odeme, teslimat, J.Kurus(J.Ondalik(y, sema.Ara)), J.Kurus(J.Ondalik(y, sema.Indirim)), J.Kurus(J.Ondalik(y, sema.TeslimatUcreti)),
                J.Kurus(J.Ondalik(y, sema.Toplam)), J.KurusYa(J.Ondalik(y, sema.Komisyon)), kalemler) { KisaKod = J.Metin(y, sema.Kod) };
            return J.Tamamla(s);
        }

        public IReadOnlyList<PlatformSiparisDto> Liste(JsonElement yanit) => J.ListeAc(yanit).Select(Siparis).ToList();

        /// <summary>
        /// Stages without a mapping here yield null.
        /// </summary>
        public string? DurumKodu(PlatformSiparisAsamasi a) => a switch
        {
            PlatformSiparisAsamasi.Onaylandi => "ACCEPTED",
            PlatformSiparisAsamasi.Reddedildi => "REJECTED",
            PlatformSiparisAsamasi.Hazirlaniyor => "PREPARING",
            PlatformSiparisAsamasi.Hazir => "READY",
            PlatformSiparisAsamasi.Kuryede => "ON_THE_WAY",
            PlatformSiparisAsamasi.TeslimEdildi => "DELIVERED",
            PlatformSiparisAsamasi.Iptal => "CANCELLED",
            _ => null,
        };

        /// <summary>
        /// preparationTime is sent only for Onaylandi and is null otherwise; status is null for any
        /// stage DurumKodu does not map.
        /// </summary>
        public Dictionary<string, object?> DurumGovdesi(string no, PlatformSiparisAsamasi a, string? sebep, int hazirlik, DateTime simdi) => new()
        {
            ["orderId"] = no,
            ["status"] = DurumKodu(a),
            ["preparationTime"] = a == PlatformSiparisAsamasi.Onaylandi ? hazirlik : null,
            ["reason"] = sebep,
        };
    }

    /// <summary>Kanonik şemanın kendisi:
    /// PlatformSiparisDto aynı JSON'dan okunur; Platform adı sabit yazılır.</summary>
    internal sealed class KanonikEsleyici : IPlatformEsleyici
    {
        /// <summary>
        /// Web defaults match camelCase property names case-insensitively; nesting deeper than 32
        /// levels is refused.
        /// </summary>
        private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web) { MaxDepth = 32 };
        public string Platform => PlatformKodlari.VelnoZoKurye;

        public PlatformSiparisDto Siparis(JsonElement y)
        {
            // A JSON null literal deserializes to null and is rejected, as is a blank
            // DisSiparisNo, so one failing element aborts the whole Liste call.
            var s = y.Deserialize<PlatformSiparisDto>(Json)
                    ?? throw new PlatformEslemeHatasi("Sipariş boş.");
            if (string.IsNullOrWhiteSpace(s.DisSiparisNo))
                throw new PlatformEslemeHatasi("Zorunlu alan yok: disSiparisNo.");
            // Platform is always overwritten with this mapper's code. Unspecified times are taken
            // as UTC without shifting, Local times are converted (15:00 on a UTC+3 host becomes
            // 12:00 UTC), and a default value becomes the current time.
            var duz = s with
            {
                Platform = Platform,
                Kalemler = (s.Kalemler ?? []).Select(k => k with { Secenekler = k.Secenekler ?? [] }).ToList(),
                ZamanUtc = s.ZamanUtc == default ? DateTime.UtcNow
                         : s.ZamanUtc.Kind == DateTimeKind.Unspecified ? DateTime.SpecifyKind(s.ZamanUtc, DateTimeKind.Utc)
                         : DateTime.SpecifyKind(s.ZamanUtc.ToUniversalTime(), DateTimeKind.Utc),
            };
            return J.Tamamla(duz);
        }

        public IReadOnlyList<PlatformSiparisDto> Liste(JsonElement yanit) =>
            J.ListeAc(yanit).Select(Siparis).ToList();

        /// <summary>
        /// Returns the enum member name, so it is never null for a defined stage.
        /// </summary>
        public string? DurumKodu(PlatformSiparisAsamasi a) => a.ToString();

        public Dictionary<string, object?> DurumGovdesi(string no, PlatformSiparisAsamasi a, string? sebep,
            int hazirlik, DateTime simdi) => new()
            {
                ["disSiparisNo"] = no,
                ["asama"] = a.ToString(),
                ["sebep"] = sebep,
            };
    }
}
