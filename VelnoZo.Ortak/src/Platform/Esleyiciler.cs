using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using System.Text.Json;

namespace VelnoZo.Ortak.Platform;

internal static class J
{
    /// <summary>
    /// Walks a dot-separated path one property at a time, so "payment.status" reads
    /// y["payment"]["status"]. It returns null if a segment is missing, if a step lands on a
    /// non-object, or if the final value is JSON null.
    /// </summary>
    public static JsonElement? Yol(JsonElement e, string yol)
    {
        var c = e;
        foreach (var d in yol.Split('.')) if (c.ValueKind != JsonValueKind.Object || !c.TryGetProperty(d, out var n)) return null; else c = n;
        return c.ValueKind is JsonValueKind.Null or JsonValueKind.Undefined ? null : c;
    }
    /// <summary>
    /// Tries the paths in the order given and returns the first one that resolves. Callers list
    /// their preferred field first, for example "unitPrice" before "paidPrice".
    /// </summary>
    public static JsonElement? Ilk(JsonElement e, params string[] yollar)
    { foreach (var y in yollar) if (Yol(e, y) is { } v) return v; return null; }

    /// <summary>
    /// Strings are used as they are, numbers keep their raw JSON text and booleans become
    /// "true"/"false". An object is read as a localized text, trying "tr", then "TR", then "en".
    /// Results that are blank or whitespace-only become null, and any other result is trimmed.
    /// </summary>
    public static string? Metin(JsonElement e, params string[] yollar)
    {
        var v = Ilk(e, yollar);
        if (v is null) return null;
        var s = v.Value.ValueKind switch
        {
            JsonValueKind.String => v.Value.GetString(),
            JsonValueKind.Number => v.Value.GetRawText(),
            JsonValueKind.True => "true",
            JsonValueKind.False => "false",
            JsonValueKind.Object => Metin(v.Value, "tr", "TR", "en"),
            _ => null
        };
        return string.IsNullOrWhiteSpace(s) ? null : s!.Trim();
    }

    /// <summary>
    /// Accepts a JSON number, or a string parsed with the invariant culture so that "12.50" reads
    /// as 12.50 whatever the machine culture is. Any other kind gives null.
    /// </summary>
    public static decimal? Ondalik(JsonElement e, params string[] yollar)
    {
        var v = Ilk(e, yollar);
        if (v is null) return null;
        if (v.Value.ValueKind == JsonValueKind.Number) return v.Value.GetDecimal();
        if (v.Value.ValueKind == JsonValueKind.String && decimal.TryParse(v.Value.GetString(), NumberStyles.Number, CultureInfo.InvariantCulture, out var d))
            return d;
        return null;
    }

    /// <summary>Para birimleri TL ondalığı gelir; iç modelimiz kuruş.</summary>
    public static long Kurus(decimal? tl) => tl is null ? 0L : (long)decimal.Round(tl.Value * 100, MidpointRounding.AwayFromZero);
    /// <summary>
    /// Unlike Kurus, which maps a missing amount to 0, this keeps null so that an absent value
    /// stays different from a real zero.
    /// </summary>
    public static long? KurusYa(decimal? tl) => tl is null ? null : Kurus(tl);

    /// <summary>
    /// Only JSON true/false literals and strings that bool.TryParse accepts count. A number such as
    /// 1 gives null.
    /// </summary>
    public static bool? Mantik(JsonElement e, params string[] yollar)
    {
        var v = Ilk(e, yollar);
        if (v is null) return null;
        return v.Value.ValueKind switch
        {
            JsonValueKind.True => true,
            JsonValueKind.False => false,
            JsonValueKind.String when bool.TryParse(v.Value.GetString(), out var b) => b,
            _ => null
        };
    }

    /// <summary>
    /// A missing path or a non-array value gives an empty sequence, so callers can always Select
    /// over the result.
    /// </summary>
    public static IEnumerable<JsonElement> Dizi(JsonElement e, params string[] yollar)
    {
        var v = Ilk(e, yollar);
        return v is { ValueKind: JsonValueKind.Array } d ? d.EnumerateArray() : [];
    }

    public static DateTime? Zaman(JsonElement e, params string[] yollar)
    {
        var v = Ilk(e, yollar);
        if (v is null) return null;
        // Numbers above 100,000,000,000 are treated as Unix milliseconds and smaller ones as
        // seconds. For example, 1700000000000 is read as milliseconds and 1700000000 as seconds.
        if (v.Value.ValueKind == JsonValueKind.Number && v.Value.TryGetInt64(out var n))
            return (n > 100_000_000_000L ? DateTimeOffset.FromUnixTimeMilliseconds(n) : DateTimeOffset.FromUnixTimeSeconds(n)).UtcDateTime;
        // A string with no offset is assumed to be UTC, and the result is always converted to a
        // UTC DateTime.
        if (v.Value.ValueKind == JsonValueKind.String && DateTimeOffset.TryParse(v.Value.GetString(), CultureInfo.InvariantCulture, DateTimeStyles.AdjustToUniversal | DateTimeStyles.AssumeUniversal, out var z))
            return z.UtcDateTime;
        return null;
    }

    /// <summary>
    /// Gives "Kat 3" for the value "3". A null value stays null so that Birlestir drops the
    /// labelled part entirely.
    /// </summary>
    public static string? Etiketli(string etiket, string? deger) => deger is null ? null : $"{etiket} {deger}";

    /// <summary>
    /// Throws PlatformEslemeHatasi when a required field is absent, which aborts mapping of the
    /// whole order.
    /// </summary>
    public static string Zorunlu(string? s, string alan)
        => s ?? throw new PlatformEslemeHatasi($"Zorunlu alan yok: {alan}.");

    public static string? Birlestir(string ayrac, params string?[] parcalar)
    {
        // Blank parts are skipped and the rest are trimmed. If nothing is left, the method returns
        // null rather than an empty string.
        var s = string.Join(ayrac, parcalar.Where(p => !string.IsNullOrWhiteSpace(p)).Select(p => p!.Trim()));
        return s.Length == 0 ? null : s;
    }

    /// <summary>Cevap çıplak dizi ya da content/data/orders/foodOrders/items/results anahtarında dizi biçimindedir.</summary>
    public static IEnumerable<JsonElement> ListeAc(JsonElement e)
    {
        // When the response is itself an array, it is enumerated directly.
        if (e.ValueKind == JsonValueKind.Array) return e.EnumerateArray();
        // The first key that resolves decides the result. If its value is an object, the search
        // repeats inside it, so {"data":{"content":[...]}} still reaches the array. If the value
        // is a scalar, the recursion yields an empty sequence.
        foreach (var adlar in new[] { "content", "data", "orders", "foodOrders", "items", "results" })
            if (Yol(e, adlar) is { } d) return d.ValueKind == JsonValueKind.Array ? d.EnumerateArray() : ListeAc(d);
        return [];
    }

    public static PlatformSiparisDto Tamamla(PlatformSiparisDto s)
    {
        // Only a subtotal or total of zero or less is recomputed; positive platform values are
        // kept. For example, with AraToplam 0, items of 1500 and 2500, a discount of 500 and a
        // delivery fee of 1000, the subtotal becomes 4000 and the total 4500. The total is clamped
        // at 0.
        var araToplam = s.AraToplam > 0 ? s.AraToplam : s.Kalemler.Sum(k => k.SatirToplami);
        var toplam = s.Toplam > 0 ? s.Toplam : Math.Max(0, araToplam - s.Indirim + s.TeslimatUcreti);
        return s with { AraToplam = araToplam, Toplam = toplam };
    }
}

internal sealed class YemeksepetiEsleyici : IPlatformEsleyici
{
    public string Platform => "Yemeksepeti";

    public PlatformSiparisDto Siparis(JsonElement y)
    {
        // The order number comes from "token", then "code", then "id". If none of them is present,
        // mapping fails.
        var siparisNo = J.Zorunlu(J.Metin(y, "token", "code", "id"), "token");
        // "pickup" means the customer collects the order, and a missing type counts as "delivery".
        // For a delivery, an explicit vendorDelivery of true selects the restaurant's own courier,
        // and anything else selects the platform's courier.
        var teslimat = (J.Metin(y, "expeditionType") ?? "delivery").ToLowerInvariant() == "pickup"
            ? PlatformTeslimatTuru.GelAl
            : (J.Mantik(y, "delivery.vendorDelivery", "vendorDelivery") == true
                ? PlatformTeslimatTuru.RestoranKuryesi
                : PlatformTeslimatTuru.PlatformKuryesi);
        var odemeDurum = (J.Metin(y, "payment.status") ?? "").ToLowerInvariant();
        var odemeTip = (J.Metin(y, "payment.type") ?? "").ToLowerInvariant();
        // A "paid" status wins over the payment type. Otherwise a type containing "card" means
        // card at the door, and everything else, including an empty type, means cash.
        var odeme = odemeDurum == "paid" ? PlatformOdemeTuru.Online
            : odemeTip.Contains("card", StringComparison.Ordinal) ? PlatformOdemeTuru.KapidaKart
            : PlatformOdemeTuru.KapidaNakit;

        // Quantity is stored in thousandths, so 1.5 becomes 1500 and a missing quantity becomes
        // 1000. The item code falls back to the name, then to "?".
        var kalemler = J.Dizi(y, "products").Select(p => new PlatformKalemDto(
            J.Metin(p, "remoteCode", "id") ?? J.Metin(p, "name") ?? "?",
            J.Zorunlu(J.Metin(p, "name"), "products.name"),
            (long)((J.Ondalik(p, "quantity") ?? 1) * 1000),
            J.Kurus(J.Ondalik(p, "unitPrice", "paidPrice")),
            Secenekler(J.Dizi(p, "selectedToppings")).ToList(),
            J.Metin(p, "comment"))).ToList();

        // Every entry in deliveryFees is summed, each rounded to kuruş separately.
        var teslimattaki = J.Dizi(y, "price.deliveryFees").Sum(f => J.Kurus(J.Ondalik(f, "value")));

        // When "createdAt" is missing or unparseable, the current UTC time is used. Tamamla then
        // fills in a subtotal or total that the platform did not send.
        return J.Tamamla(new PlatformSiparisDto(
            Platform, siparisNo, J.Zaman(y, "createdAt") ?? DateTime.UtcNow,
            J.Birlestir(" ", J.Metin(y, "customer.firstName"), J.Metin(y, "customer.lastName")),
            J.Metin(y, "customer.mobilePhone"),
            J.Birlestir(", ",
                J.Metin(y, "delivery.address.street"),
                J.Metin(y, "delivery.address.number"),
                J.Metin(y, "delivery.address.building"),
                J.Etiketli("Kat", J.Metin(y, "delivery.address.floor")),
                J.Etiketli("Daire", J.Metin(y, "delivery.address.flatNumber")),
                J.Metin(y, "delivery.address.district"),
                J.Metin(y, "delivery.address.city")),
            J.Metin(y, "delivery.address.deliveryInstructions"),
            J.Metin(y, "comments.customerComment"),
            odeme, teslimat,
            J.Kurus(J.Ondalik(y, "price.subTotal")),
            J.Kurus(J.Ondalik(y, "price.discountAmountTotal")),
            teslimattaki,
            J.Kurus(J.Ondalik(y, "price.grandTotal")),
            J.KurusYa(J.Ondalik(y, "price.commission")),
            kalemler) { KisaKod = J.Metin(y, "shortCode", "code") });
    }

    /// <summary>
    /// Flattens nested toppings depth-first. A child's group name is its parent's name, so topping
    /// "Sos" with child "Acı" yields ("Sos","Acı") directly after the "Sos" entry. Top-level
    /// entries use their "type", or "Seçenek" if it is absent.
    /// </summary>
    private static IEnumerable<PlatformSecenekDto> Secenekler(IEnumerable<JsonElement> liste, string? ust = null)
    {
        foreach (var t in liste)
        {
            var ad = J.Metin(t, "name") ?? "?";
            yield return new PlatformSecenekDto(ust ?? J.Metin(t, "type") ?? "Seçenek", ad,
                J.Kurus(J.Ondalik(t, "price")), J.Metin(t, "remoteCode", "id"));
            foreach (var alt in Secenekler(J.Dizi(t, "children"), ad)) yield return alt;
        }
    }

    public IReadOnlyList<PlatformSiparisDto> Liste(JsonElement yanit) => J.ListeAc(yanit).Select(Siparis).ToList();

    /// <summary>
    /// Stages not listed here, such as TeslimEdildi, have no status code and map to null.
    /// </summary>
    public string? DurumKodu(PlatformSiparisAsamasi a) => a switch
    {
        PlatformSiparisAsamasi.Onaylandi => "order_accepted",
        PlatformSiparisAsamasi.Reddedildi or PlatformSiparisAsamasi.Iptal => "order_rejected",
        PlatformSiparisAsamasi.Hazir => "order_prepared",
        PlatformSiparisAsamasi.Kuryede => "order_picked_up",
        _ => null
    };

    /// <summary>
    /// For an acceptance, acceptanceTime is simdi plus the preparation minutes, written with a
    /// literal "Z". For example, simdi 12:00 with hazirlik 20 gives "...T12:20:00.000Z". A
    /// rejection or cancellation sends reason "CLOSED", with sebep as the message.
    /// </summary>
    public Dictionary<string, object?> DurumGovdesi(string no, PlatformSiparisAsamasi a, string? sebep, int hazirlik, DateTime simdi) =>
        new()
        {
            ["status"] = DurumKodu(a),
            ["acceptanceTime"] = a == PlatformSiparisAsamasi.Onaylandi
                ? simdi.AddMinutes(hazirlik).ToString("yyyy-MM-ddTHH:mm:ss.fffZ", CultureInfo.InvariantCulture) : null,
            ["reason"] = a is PlatformSiparisAsamasi.Reddedildi or PlatformSiparisAsamasi.Iptal ? "CLOSED" : null,
            ["message"] = sebep
        };
}

internal sealed class GetirYemekEsleyici : IPlatformEsleyici
{
    public string Platform => "GetirYemek";

    public PlatformSiparisDto Siparis(JsonElement y)
    {
        var siparisNo = J.Zorunlu(J.Metin(y, "id", "foodOrderId"), "id");
        // Lower-casing uses Turkish rules so that "KAPIDA" becomes "kapıda", with a dotless ı, and
        // matches the ordinal Contains check below.
        var odemeMetin = (J.Metin(y, "paymentMethodText") ?? "").ToLower(CultureInfo.GetCultureInfo("tr-TR"));
        var odemeKod = (int)(J.Ondalik(y, "paymentMethod") ?? 1);
        // Text containing "kapıda" wins over the numeric code, and inside it "nakit" selects cash,
        // otherwise card. Without that text, code 3 means cash, 4 means card, and any other code,
        // including the default 1, means online.
        var odeme = odemeMetin.Contains("kapıda", StringComparison.Ordinal)
            ? (odemeMetin.Contains("nakit", StringComparison.Ordinal) ? PlatformOdemeTuru.KapidaNakit : PlatformOdemeTuru.KapidaKart)
            : odemeKod switch { 3 => PlatformOdemeTuru.KapidaNakit, 4 => PlatformOdemeTuru.KapidaKart, _ => PlatformOdemeTuru.Online };

        var teslimatKod = (int)(J.Ondalik(y, "deliveryType") ?? 1);
        // A missing deliveryType defaults to 1, which is treated the same as any code other than 2
        // or 3: the platform's courier.
        var teslimat = teslimatKod == 3 ? PlatformTeslimatTuru.GelAl
            : teslimatKod == 2 ? PlatformTeslimatTuru.RestoranKuryesi
            : PlatformTeslimatTuru.PlatformKuryesi;

        // Option categories are flattened so that each option carries its category's name as its
        // group.
        var kalemler = J.Dizi(y, "products").Select(p => new PlatformKalemDto(
            J.Metin(p, "product", "id") ?? "?",
            J.Zorunlu(J.Metin(p, "name"), "products.name"),
            (long)((J.Ondalik(p, "count") ?? 1) * 1000),
            J.Kurus(J.Ondalik(p, "price")),
            J.Dizi(p, "optionCategories").SelectMany(c => J.Dizi(c, "options")
                .Select(o => new PlatformSecenekDto(J.Metin(c, "name") ?? "Seçenek", J.Metin(o, "name") ?? "?",
                    J.Kurus(J.Ondalik(o, "price")), J.Metin(o, "option", "id")))).ToList(),
            J.Metin(p, "note"))).ToList();

        var toplam = J.Kurus(J.Ondalik(y, "totalPrice"));
        var indirimli = J.KurusYa(J.Ondalik(y, "totalDiscountedPrice"));
        var teslimatFee = J.Kurus(J.Ondalik(y, "deliveryFee"));
        var not = J.Birlestir(" · ", J.Metin(y, "clientNote"),
            J.Mantik(y, "doNotKnock") == true ? "Zili çalmayın" : null,
            J.Mantik(y, "dropOffAtDoor") == true ? "Kapıya bırakın" : null);

        // The subtotal is derived from the total minus the delivery fee. For example, totalPrice
        // 150, totalDiscountedPrice 130 and deliveryFee 20 give a subtotal of 13000, a discount of
        // 2000 and a final total of 13000 kuruş. Without a discounted price, the discount is 0 and
        // the total is used as it is.
        return J.Tamamla(new PlatformSiparisDto(
            Platform, siparisNo,
            J.Zaman(y, "checkoutDate", "createdAt") ?? DateTime.UtcNow,
            J.Metin(y, "client.name"),
            J.Metin(y, "client.contactPhoneNumber", "client.clientPhoneNumber"),
            J.Birlestir(", ",
                J.Metin(y, "client.deliveryAddress.address"),
                J.Etiketli("Apt", J.Metin(y, "client.deliveryAddress.aptNo")),
                J.Etiketli("Kat", J.Metin(y, "client.deliveryAddress.floor")),
                J.Etiketli("No", J.Metin(y, "client.deliveryAddress.doorNo")),
                J.Metin(y, "client.deliveryAddress.district"),
                J.Metin(y, "client.deliveryAddress.city")),
            J.Metin(y, "client.deliveryAddress.description"),
            not, odeme, teslimat,
            Math.Max(0, toplam - teslimatFee),
            indirimli is { } i ? Math.Max(0, toplam - i) : 0,
            teslimatFee,
            indirimli ?? toplam,
            J.KurusYa(J.Ondalik(y, "commission")),
            kalemler) { KisaKod = J.Metin(y, "confirmationId") });
    }

    public IReadOnlyList<PlatformSiparisDto> Liste(JsonElement yanit) => J.ListeAc(yanit).Select(Siparis).ToList();

    /// <summary>
    /// Rejection and cancellation share the "cancel" code. Stages not listed here map to null.
    /// </summary>
    public string? DurumKodu(PlatformSiparisAsamasi a) => a switch
    {
        PlatformSiparisAsamasi.Onaylandi => "verify",
        PlatformSiparisAsamasi.Hazir => "prepare",
        PlatformSiparisAsamasi.Kuryede => "handover",
        PlatformSiparisAsamasi.TeslimEdildi => "deliver",
        PlatformSiparisAsamasi.Reddedildi or PlatformSiparisAsamasi.Iptal => "cancel",
        _ => null
    };

    public Dictionary<string, object?> DurumGovdesi(string no, PlatformSiparisAsamasi a, string? sebep, int hazirlik, DateTime simdi) =>
        new()
        {
            ["cancelNote"] = a is PlatformSiparisAsamasi.Reddedildi or PlatformSiparisAsamasi.Iptal ? sebep : null,
            // Hazırlık süresi yalnız onayda geçerli (dk)
            ["preparationTime"] = a == PlatformSiparisAsamasi.Onaylandi ? hazirlik : (object?)null
        };
}
