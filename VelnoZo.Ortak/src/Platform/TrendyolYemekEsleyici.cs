/*
 * Converts a Trendyol Yemek order JSON element into a PlatformSiparisDto, and maps internal order
 * stages to this platform's status codes and request bodies. Siparis reads the header fields,
 * classifies payment and delivery from raw strings, builds each line with its options through the
 * recursive Ekler, then passes the assembled DTO to Tamamla. Liste runs Siparis over every element
 * ListeAc yields from a response. DurumKodu and DurumGovdesi do no parsing and share only the
 * stage enum.
 */
using System.Text.Json;
using static VelnoZo.Ortak.Platform.J;

namespace VelnoZo.Ortak.Platform;

/// <summary>
/// Trendyol Yemek sipariş eşleyicisi: Restaurant Orders şemasını (packageId, packageCreationDate,
/// deliveryType, payment, lines) ortak sipariş modeline çevirir; durum güncellemesi için
/// kod ve gövde üretir.
/// </summary>
internal sealed class TrendyolYemekEsleyici : IPlatformEsleyici
{
    public string Platform => "TrendyolYemek";

    public PlatformSiparisDto Siparis(JsonElement y)
    {
        string siparisNo = Zorunlu(Metin(y, "id", "packageId"), "id");
        // A missing payment type defaults to "PAY_WITH_CARD", and upper-casing makes the Contains
        // checks below case-insensitive.
        string paymentRaw = (Metin(y, "payment.paymentType", "paymentType") ?? "PAY_WITH_CARD").ToUpperInvariant();
        // CASH is tested first, so a value such as "CASH_ON_DELIVERY" becomes KapidaNakit, not
        // KapidaKart; anything matching neither, including the default, is Online.
        PlatformOdemeTuru odeme = paymentRaw.Contains("CASH") ? PlatformOdemeTuru.KapidaNakit
            : paymentRaw.Contains("ON_DELIVERY") ? PlatformOdemeTuru.KapidaKart
            : PlatformOdemeTuru.Online;

        // A missing delivery type defaults to "GO", which falls to the discard arm and gives
        // PlatformKuryesi; only exact upper-cased "STORE" or "PICKUP" select the other kinds.
        string deliveryRaw = (Metin(y, "deliveryType") ?? "GO").ToUpperInvariant();
        PlatformTeslimatTuru teslimat = deliveryRaw switch
        {
            "STORE" => PlatformTeslimatTuru.RestoranKuryesi,
            "PICKUP" => PlatformTeslimatTuru.GelAl,
            _ => PlatformTeslimatTuru.PlatformKuryesi,
        };

        var kalemler = new List<PlatformKalemDto>();
        foreach (JsonElement l in Dizi(y, "lines"))
        {
            // Siparişle birlikte iptal edilmiş satırlar gelebilir: onları saymayız.
            int adet = Dizi(l, "items").Count(i => Mantik(i, "isCancelled") != true);
            // Quantity is the count of non-cancelled entries in "items"; only when "items" is empty
            // does "quantity" apply, truncated to int, else 1. A line whose items are all
            // cancelled is skipped.
            if (adet == 0 && Dizi(l, "items").Any()) continue;
            // A present quantity below 1, such as 0 or 0.5, casts to 0 and is kept as 0 rather
            // than replaced by 1.
            if (adet == 0) adet = Ondalik(l, "quantity") is decimal k ? (int)k : 1;

            // Seçenekler modifierProducts içinde (iç içe) gelir; ekstra ve çıkarılacak
            // malzemeler ayrı listelerdedir.
            var secenekler = Ekler(Dizi(l, "modifierProducts"), "Seçenek").Concat(
                Dizi(l, "extraIngredients").Select(e => new PlatformSecenekDto("Ekstra",
                    Metin(e, "name") ?? "?", Kurus(Ondalik(e, "price")), Metin(e, "id")))).Concat(
                Dizi(l, "removedIngredients").Select(e => new PlatformSecenekDto("Çıkarılacak",
                    Metin(e, "name") ?? "?", 0, Metin(e, "id")))).ToList();

            // Quantity is stored as adet times 1000 as a long, so 3 counted items give 3000;
            // options are ordered as modifiers, then extras, then removed ingredients priced at 0.
            kalemler.Add(new PlatformKalemDto(
                Metin(l, "productId", "id") ?? "?", // ürün kimliği yoksa hata değil, "?" olur
                Zorunlu(Metin(l, "name"), "lines.name"),
                adet * 1000L, Kurus(Ondalik(l, "price")), secenekler, Metin(l, "note")));
        }

        // Time falls back to DateTime.UtcNow when neither date field yields a value, and KisaKod
        // is set on the DTO before Tamamla receives it.
        return Tamamla(new PlatformSiparisDto(Platform, siparisNo,
            Zaman(y, "packageCreationDate", "orderDate") ?? DateTime.UtcNow,
            Birlestir(" ", Metin(y, "customer.firstName"), Metin(y, "customer.lastName")),
            Metin(y, "address.phone", "customer.phone"),
            Birlestir(", ", Metin(y, "address.address1"), Metin(y, "address.address2"),
                Metin(y, "address.neighborhood"), Etiketli("Apt", Metin(y, "address.apartmentNumber")),
                Etiketli("Kat", Metin(y, "address.floor")), Etiketli("No", Metin(y, "address.doorNumber")),
                Metin(y, "address.district"), Metin(y, "address.city")),
            Metin(y, "address.addressDescription"),
            Metin(y, "customerNote"),
            odeme, teslimat,
            Kurus(Ondalik(y, "grossAmount")), Kurus(Ondalik(y, "totalDiscount")),
            Kurus(Ondalik(y, "deliveryFee")), Kurus(Ondalik(y, "totalPrice")),
            KurusYa(Ondalik(y, "commission")), kalemler)
        { KisaKod = Metin(y, "orderNumber", "orderCode") });
    }

    /// <summary>
    /// Walks modifierProducts depth-first, yielding each modifier before its nested ones; nested
    /// entries take the parent's name as group, so "Sos" with child "Acı" yields ("Seçenek","Sos")
    /// then ("Sos","Acı").
    /// </summary>
    private static IEnumerable<PlatformSecenekDto> Ekler(IEnumerable<JsonElement> liste, string grup)
    {
        foreach (JsonElement m in liste)
        {
            string ad = Metin(m, "name") ?? "?";
            yield return new PlatformSecenekDto(grup, ad, Kurus(Ondalik(m, "price")),
                Metin(m, "productId", "id"));
            foreach (var alt in Ekler(Dizi(m, "modifierProducts"), ad)) yield return alt;
        }
    }

    public IReadOnlyList<PlatformSiparisDto> Liste(JsonElement yanit) => ListeAc(yanit).Select(Siparis).ToList();

    /// <summary>
    /// Reddedildi and Iptal share "unsupplied"; every other stage returns null.
    /// </summary>
    public string? DurumKodu(PlatformSiparisAsamasi asama) => asama switch
    {
        PlatformSiparisAsamasi.Onaylandi => "picked",
        PlatformSiparisAsamasi.Hazir => "invoiced",
        PlatformSiparisAsamasi.Kuryede => "manual-shipped",
        PlatformSiparisAsamasi.TeslimEdildi => "manual-delivered",
        PlatformSiparisAsamasi.Reddedildi or PlatformSiparisAsamasi.Iptal => "unsupplied",
        _ => null
    };

    /// <summary>
    /// All four keys are always present; preparationTime is set only for Onaylandi and reasonId is
    /// fixed at 1 for Reddedildi and Iptal, otherwise both are null.
    /// </summary>
    public Dictionary<string, object?> DurumGovdesi(string no, PlatformSiparisAsamasi asama, string? sebep,
        int hazirlik, DateTime simdi) => new()
    {
        ["packageId"] = no,
        ["preparationTime"] = asama == PlatformSiparisAsamasi.Onaylandi ? hazirlik : null,
        ["reasonId"] = asama is PlatformSiparisAsamasi.Reddedildi or PlatformSiparisAsamasi.Iptal ? 1 : null,
        ["note"] = sebep
    };
}
