/*
 * Builds a random test order and returns it as a JSON string shaped like the incoming body of the
 * named delivery platform, so the order screen can be tried without real traffic. Uret first draws
 * one shared set of values from the supplied Random: menu lines, customer, address, note, payment,
 * delivery type, amounts and identifiers. It then lays these out in the field names and value
 * formats of the platform chosen through PlatformKodlari.Coz. Three platforms share one generic
 * builder driven by a GenelSema, and one serializes a PlatformSiparisDto directly. All money is
 * held as long hundredths until Tutar turns it into a decimal.
 */
using System.Globalization;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace VelnoZo.Ortak.Platform;

/// <summary>
/// Adaptör bağlıyken sipariş ekranını test etmek için örnek platform siparişleri.
/// </summary>
public static class PlatformTestSiparisleri
{
    /// <summary>
    /// Default menu, used whenever the caller passes no menu or an empty one; the integer amounts
    /// are hundredths, so Tutar turns 9000 into 90 and an option extra of 4000 into 40.
    /// </summary>
    public static IReadOnlyList<TestMenuOgesi> OrnekMenu { get; } =
    [
        new("TST-LAH", "Lahmacun", 9000, [new("Acı", "Acılı"), new("Ekstra", "Ekstra limon")]),
        new("TST-ADN", "Adana Dürüm", 22000, [new("Porsiyon", "1,5 porsiyon", 9000), new("Çıkarılacak", "Soğansız")]),
        new("TST-AYR", "Ayran", 3500, []),
        new("TST-KNF", "Künefe", 15000, [new("Ekstra", "Kaymaklı", 4000)]),
        new("TST-PZA", "Karışık Pizza (Orta)", 27500, [new("Hamur", "İnce hamur"), new("Ekstra", "Ekstra peynir", 3000)]),
    ];

    /// <summary>
    /// Pool of sample full names; the Yemeksepeti and TrendyolYemek branches split each entry on a
    /// space and read parts 0 and 1, so every entry must contain a space.
    /// </summary>
    private static readonly string[] Adlar = ["Ayşe Yılmaz", "Mehmet Kaya", "Zeynep Demir", "Can Öztürk", "Elif Şahin", "Burak Çelik"];
    /// <summary>
    /// Street pool, picked by a random index and also joined into the one-line address used by the
    /// generic and VelnoZoKurye payloads.
    /// </summary>
    private static readonly string[] Sokaklar = ["Atatürk Cad.", "Cumhuriyet Mah. Gül Sok.", "İnönü Bulvarı", "Bağdat Cad.", "Fevzi Çakmak Sok."];
    private static readonly string[] Ilceler = ["Kadıköy", "Çankaya", "Karşıyaka", "Nilüfer", "Muratpaşa"];
    /// <summary>
    /// Notes pool; a note is attached to only about one order in three.
    /// </summary>
    private static readonly string[] Notlar = ["Zili çalmayın, bebek uyuyor", "Çatal bıçak istemiyorum", "Acı sos ekleyin", "Kapıda kartla ödeyeceğim"];

    /// <summary>
    /// Platformun gelen yüküne benzer, rastgele üretilmiş bir istek gövdesi
    /// (rastgele sipariş). <paramref name="platform"/>: Yemeksepeti/GetirYemek/MigrosYemek/...
    /// </summary>
    public static string Uret(
        string platform,
        Random rastgele,
        IReadOnlyList<TestMenuOgesi>? menu,
        DateTime simdiUtc)
    {
        // A null or empty menu falls back to OrnekMenu, so the Next(menu.Count) calls below never
        // get a zero bound.
        menu = menu is { Count: > 0 } ? menu : OrnekMenu;
        // Draw count is Next(1, Math.Min(4, Count + 1)), which is 1 to 3 for the five-item menu
        // and always 1 for a one-item menu. Items are drawn with replacement and DistinctBy keeps
        // the first line per Kod, so duplicate draws leave fewer lines. Each line gets quantity 1
        // to 3, each option kept on a coin flip, and a note on one line in four.
        var secimler = Enumerable.Range(0, rastgele.Next(1, Math.Min(4, menu.Count + 1)))
            .Select(_ => menu[rastgele.Next(menu.Count)]).DistinctBy(o => o.Kod).Select(o => new Secim(
                o, rastgele.Next(1, 4),
                o.Secenekler.Where(_ => rastgele.Next(2) == 0).ToList(),
                rastgele.Next(4) == 0 ? "Bol soslu" : null)).ToList();
        string ad = Adlar[rastgele.Next(Adlar.Length)];
        // Next's upper bound is exclusive, so the seven digits after the prefix run from 1000000
        // to 9999998.
        string tel = "0532" + rastgele.Next(1_000_000, 9_999_999).ToString(CultureInfo.InvariantCulture);
        string sokak = Sokaklar[rastgele.Next(Sokaklar.Length)];
        string ilce = Ilceler[rastgele.Next(Ilceler.Length)];
        string? siparisNotu = rastgele.Next(3) == 0 ? Notlar[rastgele.Next(Notlar.Length)] : null;
        // Next(1, 4) yields 1, 2 or 3, so the casts only reach the enum members with those
        // underlying values.
        var odeme = (PlatformOdemeTuru)rastgele.Next(1, 4);
        var teslimat = (PlatformTeslimatTuru)rastgele.Next(1, 4);

        // Subtotal is quantity times item price plus its chosen extras, e.g. two Adana Dürüm with
        // the 9000 portion option: 2 × (22000 + 9000) = 62000.
        long ara = secimler.Sum(s => s.Adet * (s.Oge.Fiyat + s.Secenekler.Sum(o => o.EkFiyat)));
        // Discount is 10 percent of the subtotal on about one order in three, truncated by integer
        // division; the delivery fee is 0 for GelAl and otherwise 0 or 1500 with equal chance.
        long indirim = rastgele.Next(3) == 0 ? ara / 10 : 0, teslimatUcreti = teslimat == PlatformTeslimatTuru.GelAl ? 0 : rastgele.Next(2) * 1500;
        // Continuing the example with discount and fee: 62000 − 6200 + 1500 = 57300.
        long toplam = ara - indirim + teslimatUcreti;
        // Six-digit order number from 100000 to 999998, reused as the suffix of every platform's
        // id.
        string no = rastgele.Next(100_000, 999_999).ToString(CultureInfo.InvariantCulture);
        // Short code is one capital letter A to Z followed by 100 to 998, e.g. a letter plus 437.
        string kod = (char)('A' + rastgele.Next(26)) + rastgele.Next(100, 999).ToString(CultureInfo.InvariantCulture);
        string kapiNo = rastgele.Next(1, 120).ToString(CultureInfo.InvariantCulture);
        string kat = rastgele.Next(0, 9).ToString(CultureInfo.InvariantCulture);
        // Order time lies 5 to 89 seconds before simdiUtc.
        var zaman = simdiUtc.AddSeconds(-rastgele.Next(5, 90));
        // Commission is 15 percent of the total, truncated: 57300 × 15 / 100 = 8595.
        long komisyon = toplam * 15 / 100;

        // The value returned by PlatformKodlari.Coz, not the raw argument, picks the payload
        // layout.
        switch (PlatformKodlari.Coz(platform))
        {
            case "Yemeksepeti":
            {
                // Yemeksepeti layout: the price block and quantities carry amounts as
                // invariant-culture strings, while delivery fee values and topping prices stay
                // JSON numbers.
                var n = new JsonObject
                {
                    ["token"] = "ys-" + no, ["code"] = kod, ["createdAt"] = zaman.ToString("O", CultureInfo.InvariantCulture),
                    ["expeditionType"] = teslimat == PlatformTeslimatTuru.GelAl ? "pickup" : "delivery",
                    ["customer"] = new JsonObject { ["firstName"] = ad.Split(' ')[0], ["lastName"] = ad.Split(' ')[1], ["mobilePhone"] = tel },
                    ["delivery"] = new JsonObject
                    {
                        ["vendorDelivery"] = teslimat == PlatformTeslimatTuru.RestoranKuryesi,
                        ["address"] = new JsonObject { ["street"] = sokak, ["number"] = kapiNo, ["floor"] = kat, ["district"] = ilce, ["city"] = "İstanbul", ["deliveryInstructions"] = "Bina girişinde arayın" },
                    },
                    ["payment"] = new JsonObject { ["status"] = odeme == PlatformOdemeTuru.Online ? "paid" : "pending", ["type"] = odeme == PlatformOdemeTuru.KapidaNakit ? "cash" : odeme == PlatformOdemeTuru.KapidaKart ? "card_on_delivery" : "online_card" },
                    ["price"] = new JsonObject
                    {
                        ["subTotal"] = Tutar(ara).ToString(CultureInfo.InvariantCulture), ["discountAmountTotal"] = Tutar(indirim).ToString(CultureInfo.InvariantCulture),
                        ["grandTotal"] = Tutar(toplam).ToString(CultureInfo.InvariantCulture), ["commission"] = Tutar(komisyon).ToString(CultureInfo.InvariantCulture),
                        ["deliveryFees"] = new JsonArray(new JsonObject { ["name"] = "Teslimat", ["value"] = Tutar(teslimatUcreti) }),
                    },
                    ["comments"] = new JsonObject { ["customerComment"] = siparisNotu },
                    ["products"] = new JsonArray(secimler.Select(s => (JsonNode)new JsonObject
                    {
                        // Quantity and unit price are written as strings here, unlike the numeric
                        // counts in the other layouts.
                        ["remoteCode"] = s.Oge.Kod, ["name"] = s.Oge.Ad, ["quantity"] = s.Adet.ToString(CultureInfo.InvariantCulture),
                        ["unitPrice"] = Tutar(s.Oge.Fiyat).ToString(CultureInfo.InvariantCulture), ["comment"] = s.Not,
                        ["selectedToppings"] = new JsonArray(s.Secenekler.Select(o => (JsonNode)new JsonObject { ["type"] = o.Grup, ["name"] = o.Ad, ["price"] = Tutar(o.EkFiyat) }).ToArray()),
                    }).ToArray()),
                };
                // Serialized with the default ToJsonString options of System.Text.Json.Nodes.
                return n.ToJsonString();
            }
            case "GetirYemek":
            {
                // GetirYemek layout: payment and delivery type are numeric codes, and totalPrice
                // is subtotal plus fee before discount while totalDiscountedPrice is the final
                // total.
                var n = new JsonObject
                {
                    ["id"] = "64" + no + "ab", ["confirmationId"] = kod, ["checkoutDate"] = zaman.ToString("O", CultureInfo.InvariantCulture),
                    ["client"] = new JsonObject { ["name"] = ad, ["contactPhoneNumber"] = tel, ["deliveryAddress"] = new JsonObject { ["address"] = sokak, ["doorNo"] = kapiNo, ["floor"] = kat, ["district"] = ilce, ["city"] = "Ankara", ["description"] = "Market karşısı" } },
                    ["clientNote"] = siparisNotu, ["doNotKnock"] = rastgele.Next(2) == 0,
                    ["paymentMethod"] = odeme == PlatformOdemeTuru.KapidaNakit ? 3 : odeme == PlatformOdemeTuru.KapidaKart ? 4 : 1,
                    ["paymentMethodText"] = new JsonObject { ["tr"] = odeme == PlatformOdemeTuru.KapidaNakit ? "Kapıda Nakit" : odeme == PlatformOdemeTuru.KapidaKart ? "Kapıda Kredi Kartı" : "Online Kredi/Banka Kartı" },
                    ["deliveryType"] = teslimat == PlatformTeslimatTuru.RestoranKuryesi ? 2 : teslimat == PlatformTeslimatTuru.GelAl ? 3 : 1,
                    ["totalPrice"] = Tutar(ara + teslimatUcreti), ["totalDiscountedPrice"] = Tutar(toplam), ["deliveryFee"] = Tutar(teslimatUcreti), ["commission"] = Tutar(komisyon),
                    ["products"] = new JsonArray(secimler.Select(s => (JsonNode)new JsonObject
                    {
                        // Options are grouped by Grup, so one category per group appears with its
                        // chosen options underneath.
                        ["product"] = s.Oge.Kod, ["name"] = new JsonObject { ["tr"] = s.Oge.Ad, ["en"] = s.Oge.Ad }, ["count"] = s.Adet, ["price"] = Tutar(s.Oge.Fiyat), ["note"] = s.Not,
                        ["optionCategories"] = new JsonArray(s.Secenekler.GroupBy(o => o.Grup).Select(g => (JsonNode)new JsonObject { ["name"] = new JsonObject { ["tr"] = g.Key }, ["options"] = new JsonArray(g.Select(o => (JsonNode)new JsonObject { ["name"] = new JsonObject { ["tr"] = o.Ad }, ["price"] = Tutar(o.EkFiyat) }).ToArray()) }).ToArray()),
                    }).ToArray()),
                };
                return n.ToJsonString();
            }
            case "TrendyolYemek":
            {
                // TrendyolYemek layout: the creation date goes through a DateTimeOffset to Unix
                // milliseconds, so the DateTime Kind carried by simdiUtc decides which offset is
                // applied.
                var n = new JsonObject
                {
                    ["id"] = "pkg-" + no, ["orderNumber"] = kod, ["packageCreationDate"] = new DateTimeOffset(zaman).ToUnixTimeMilliseconds(),
                    ["customer"] = new JsonObject { ["firstName"] = ad.Split(' ')[0], ["lastName"] = ad.Split(' ')[1] },
                    ["address"] = new JsonObject { ["address1"] = sokak, ["doorNumber"] = kapiNo, ["floor"] = kat, ["district"] = ilce, ["city"] = "İzmir", ["phone"] = tel, ["addressDescription"] = "Mavi kapı" },
                    ["customerNote"] = siparisNotu,
                    ["payment"] = new JsonObject { ["paymentType"] = odeme == PlatformOdemeTuru.KapidaNakit ? "PAY_WITH_ON_DELIVERY_CASH" : odeme == PlatformOdemeTuru.KapidaKart ? "PAY_WITH_ON_DELIVERY_CARD" : "PAY_WITH_CARD" },
                    ["deliveryType"] = teslimat == PlatformTeslimatTuru.RestoranKuryesi ? "STORE" : teslimat == PlatformTeslimatTuru.GelAl ? "PICKUP" : "GO",
                    ["grossAmount"] = Tutar(ara), ["totalDiscount"] = Tutar(indirim), ["deliveryFee"] = Tutar(teslimatUcreti), ["totalPrice"] = Tutar(toplam), ["commission"] = Tutar(komisyon),
                    ["lines"] = new JsonArray(secimler.Select(s => (JsonNode)new JsonObject
                    {
                        // One items entry is made per unit, e.g. quantity 3 gives ids ending -0,
                        // -1 and -2. Only free options of group Çıkarılacak, such as Soğansız, go
                        // to removedIngredients; all other options go to modifierProducts.
                        ["productId"] = s.Oge.Kod, ["name"] = s.Oge.Ad, ["price"] = Tutar(s.Oge.Fiyat), ["note"] = s.Not,
                        ["items"] = new JsonArray(Enumerable.Range(0, s.Adet).Select(i => (JsonNode)new JsonObject { ["id"] = $"it-{no}-{s.Oge.Kod}-{i}", ["isCancelled"] = false }).ToArray()),
                        ["modifierProducts"] = new JsonArray(s.Secenekler.Where(o => o.EkFiyat > 0 || o.Grup != "Çıkarılacak").Select(o => (JsonNode)new JsonObject { ["name"] = o.Ad, ["price"] = Tutar(o.EkFiyat) }).ToArray()),
                        ["removedIngredients"] = new JsonArray(s.Secenekler.Where(o => o.EkFiyat == 0 && o.Grup == "Çıkarılacak").Select(o => (JsonNode)new JsonObject { ["name"] = o.Ad }).ToArray()),
                    }).ToArray()),
                };
                return n.ToJsonString();
            }
            // The three generic platforms differ only in the GenelSema passed in, which supplies
            // the field names.
            case "MigrosYemek": return GenelYuk(GenelSema.Migros).ToJsonString();
            case "TiklaGelsin": return GenelYuk(GenelSema.TiklaGelsin).ToJsonString();
            case "Fuudy": return GenelYuk(GenelSema.Fuudy).ToJsonString();
            case "VelnoZoKurye":
                // Serialized with web defaults, so property names follow that camel-case policy.
                // Amounts stay long hundredths instead of going through Tutar, quantity is
                // multiplied by 1000 (2 becomes 2000), and the address is one joined string.
                return JsonSerializer.SerializeToNode(new PlatformSiparisDto(
                    "VelnoZoKurye", "BBK-" + no, zaman, ad, tel,
                    $"{sokak} No:{kapiNo} Kat:{kat}, {ilce}", "Site içi B blok", siparisNotu, odeme, teslimat, ara, indirim, teslimatUcreti, toplam, null,
                    secimler.Select(s => new PlatformKalemDto(s.Oge.Kod, s.Oge.Ad, s.Adet * 1000L, s.Oge.Fiyat, s.Secenekler, s.Not)).ToList()) { KisaKod = kod },
                    new JsonSerializerOptions(JsonSerializerDefaults.Web))!.ToJsonString();
            // Any name Coz returns outside the cases above throws PlatformEslemeHatasi instead of
            // yielding a payload.
            default: throw new PlatformEslemeHatasi("Platform tanınmadı.");
        }

        // Local function capturing the values drawn above, so every generic payload carries the
        // same order; it reads only the first name from each GenelSema field list.
        JsonNode GenelYuk(GenelSema s)
        {
            var n = new JsonObject
            {
                [s.Id[0]] = "T" + no, [s.Kod[0]] = kod, [s.Zaman[0]] = zaman.ToString("O", CultureInfo.InvariantCulture),
                [s.Odeme[0]] = odeme == PlatformOdemeTuru.KapidaNakit ? "CASH" : odeme == PlatformOdemeTuru.KapidaKart ? "CARD_ON_DELIVERY" : "ONLINE",
                [s.Teslimat[0]] = teslimat == PlatformTeslimatTuru.RestoranKuryesi ? "RESTAURANT" : teslimat == PlatformTeslimatTuru.GelAl ? "PICKUP" : "PLATFORM",
                [s.Ara[0]] = Tutar(ara), [s.Indirim[0]] = Tutar(indirim), [s.TeslimatUcreti[0]] = Tutar(teslimatUcreti), [s.Toplam[0]] = Tutar(toplam), [s.Komisyon[0]] = Tutar(komisyon), [s.Not[0]] = siparisNotu,
                [s.Kalemler[0]] = new JsonArray(secimler.Select(x => (JsonNode)new JsonObject
                {
                    [s.KalemId[0]] = x.Oge.Kod, [s.KalemAd[0]] = x.Oge.Ad, [s.KalemAdet[0]] = x.Adet, [s.KalemFiyat[0]] = Tutar(x.Oge.Fiyat), [s.KalemNot[0]] = x.Not,
                    [s.Secenekler[0]] = new JsonArray(x.Secenekler.Select(c => (JsonNode)new JsonObject { [s.SecenekGrup[0]] = c.Grup, [s.SecenekAd[0]] = c.Ad, [s.SecenekFiyat[0]] = Tutar(c.EkFiyat) }).ToArray()),
                }).ToArray()),
            };
            // Customer, phone, address and directions go through Yaz, so their schema names may be
            // dotted paths into nested objects.
            Yaz(n, s.Musteri[0], ad); Yaz(n, s.Telefon[0], tel);
            Yaz(n, s.Adres[0], $"{sokak} No:{kapiNo} Kat:{kat}, {ilce}");
            Yaz(n, s.Tarif[0], "Eczane yanı");
            return n;
        }
    }

    /// <summary>
    /// Splits the path on dots, walks or creates each intermediate object, then sets the last
    /// segment. For "a.b", an object "a" is added if absent and "b" is set inside it. A path
    /// without dots sets the key on the root, and an intermediate that exists but is not an object
    /// is replaced by a new one.
    /// </summary>
    private static void Yaz(JsonObject kok, string yol, string deger)
    {
        var p = yol.Split('.'); var d = kok;
        foreach (var s in p[..^1])
            d = (d[s] as JsonObject) ?? (JsonObject)(d[s] = new JsonObject());
        d[p[^1]] = deger;
    }

    /// <summary>
    /// Converts hundredths to a decimal amount, e.g. 1500 gives 15.
    /// </summary>
    internal static decimal Tutar(long k) => k / 100m;

    /// <summary>
    /// One chosen order line: menu item, quantity, the options picked for it and an optional line
    /// note.
    /// </summary>
    private sealed record Secim(TestMenuOgesi Oge, int Adet, IReadOnlyList<PlatformSecenekDto> Secenekler, string? Not);
}
