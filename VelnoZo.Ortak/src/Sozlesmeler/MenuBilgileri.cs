/*
 * Holds the fixed allergen and diet tables for menu items and converts integer flag sets to and
 * from them, plus helpers that clamp calorie and ingredient input. Each table entry's enum value
 * is used as a bit mask: decoding ANDs it against the input flags, and cleaning keeps only bits
 * that some table entry defines. AlerjenNumaralari builds on AlerjenleriAc, so both follow the
 * table's order. The class keeps no mutable state.
 */
using System.Collections.Generic;
using System.Linq;

namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Menü ve tarifler için paylaşılan alerjen, diyet ve besin sabitleri ile yardımcı yöntemler.
/// </summary>
public static class MenuBilgileri
{
    /// <summary>
    /// Menü öğesi içindekiler alanı için azami uzunluk.
    /// </summary>
    public const int IcindekilerAzamiUzunluk = 1000;

    /// <summary>
    /// Kalori için kabul edilen üst sınır (kcal).
    /// </summary>
    public const int AzamiKalori = 5000;

    /// <summary>
    /// 14 alerjen tablosu, numara sırasıyla.
    /// </summary>
    public static IReadOnlyList<AlerjenBilgisi> Alerjenler { get; } =
    [
        new AlerjenBilgisi(Alerjen.Gluten, 1, "gluten", "Gluten", "Gluten içeren tahıllar (buğday, çavdar, arpa, yulaf…)"),
        new AlerjenBilgisi(Alerjen.Kabuklular, 2, "kabuklular", "Kabuklular", "Kabuklular (karides, yengeç, ıstakoz…)"),
        new AlerjenBilgisi(Alerjen.Yumurta, 3, "yumurta", "Yumurta", "Yumurta ve ürünleri"),
        new AlerjenBilgisi(Alerjen.Balik, 4, "balik", "Balık", "Balık ve ürünleri"),
        new AlerjenBilgisi(Alerjen.YerFistigi, 5, "yer-fistigi", "Yer fıstığı", "Yer fıstığı ve ürünleri"),
        new AlerjenBilgisi(Alerjen.Soya, 6, "soya", "Soya", "Soya ve ürünleri"),
        new AlerjenBilgisi(Alerjen.Sut, 7, "sut", "Süt", "Süt ve ürünleri (laktoz dahil)"),
        new AlerjenBilgisi(Alerjen.SertKabukluMeyveler, 8, "sert-kabuklu", "Sert kabuklu meyveler", "Sert kabuklu meyveler (badem, fındık, ceviz, kaju, antep fıstığı…)"),
        new AlerjenBilgisi(Alerjen.Kereviz, 9, "kereviz", "Kereviz", "Kereviz ve ürünleri"),
        new AlerjenBilgisi(Alerjen.Hardal, 10, "hardal", "Hardal", "Hardal ve ürünleri"),
        new AlerjenBilgisi(Alerjen.Susam, 11, "susam", "Susam", "Susam tohumu ve ürünleri"),
        new AlerjenBilgisi(Alerjen.Sulfitler, 12, "sulfit", "Sülfitler", "Kükürt dioksit ve sülfitler (>10 mg/kg)"),
        new AlerjenBilgisi(Alerjen.AciBakla, 13, "aci-bakla", "Acı bakla", "Acı bakla (lupin) ve ürünleri"),
        new AlerjenBilgisi(Alerjen.Yumusakcalar, 14, "yumusakcalar", "Yumuşakçalar", "Yumuşakçalar (midye, kalamar, ahtapot…)"),
    ];

    /// <summary>Diyet etiketleri.</summary>
    public static IReadOnlyList<DiyetBilgisi> Diyetler { get; } =
    [
        new DiyetBilgisi(DiyetEtiketi.Vegan, "vegan", "Vegan", "🌱"),
        new DiyetBilgisi(DiyetEtiketi.Vejetaryen, "vejetaryen", "Vejetaryen", "🥬"),
        new DiyetBilgisi(DiyetEtiketi.Glutensiz, "glutensiz", "Glutensiz", "🌾"),
        new DiyetBilgisi(DiyetEtiketi.Laktozsuz, "laktozsuz", "Laktozsuz", "🥛"),
        new DiyetBilgisi(DiyetEtiketi.Aci, "aci", "Acı", "🌶"),
        new DiyetBilgisi(DiyetEtiketi.SekerIlavesiz, "seker-ilavesiz", "Şeker ilavesiz", "∅"),
        new DiyetBilgisi(DiyetEtiketi.Helal, "helal", "Helal", "☪"),
    ];

    /// <summary>
    /// Keeps each entry whose enum value shares at least one bit with the flags, so results come
    /// out in table order; flags of 0 give an empty list. A new list is built on every call.
    /// </summary>
    public static IReadOnlyList<AlerjenBilgisi> AlerjenleriAc(int bayraklar)
        => Alerjenler.Where(a => (bayraklar & (int)a.Deger) != 0).ToList();

    /// <summary>
    /// Decodes diet flags the same way as allergens, returning matching Diyetler entries in table
    /// order.
    /// </summary>
    public static IReadOnlyList<DiyetBilgisi> DiyetleriAc(int bayraklar)
        => Diyetler.Where(d => (bayraklar & (int)d.Deger) != 0).ToList();

    /// <summary>
    /// ORs all allergen values into one mask on every call and ANDs the input with it, so any bit
    /// not used by an allergen entry is cleared; zero stays zero.
    /// </summary>
    public static int AlerjenTemizle(int bayraklar)
        => bayraklar & Alerjenler.Aggregate(0, (t, a) => t | (int)a.Deger);

    /// <summary>
    /// Same masking as AlerjenTemizle but built from the diet table, so it clears bits that no diet
    /// entry defines.
    /// </summary>
    public static int DiyetTemizle(int bayraklar)
        => bayraklar & Diyetler.Aggregate(0, (t, d) => t | (int)d.Deger);

    /// <summary>
    /// Joins the table numbers of the decoded allergens with ", "; flags for Gluten and Süt give
    /// "1, 7", and no flags give an empty string.
    /// </summary>
    public static string AlerjenNumaralari(int bayraklar) =>
        string.Join(", ", AlerjenleriAc(bayraklar).Select(a => a.No));

    /// <summary>
    /// Kaloriyi 1..AzamiKalori aralığında kabul eder; aralık dışındaki değerler için null döner.
    /// </summary>
    public static int? KaloriTemizle(int? kcal) =>
        kcal is > 0 and <= AzamiKalori ? kcal : null;

    /// <summary>
    /// İçindekiler metnini kırpar ve azami uzunlukla sınırlar; boşsa null döner.
    /// </summary>
    public static string? IcindekilerTemizle(string? metin)
    {
        // A null input stays null through the conditional access, and whitespace-only text trims
        // to empty; the next check rejects both.
        var temiz = metin?.Trim();
        if (string.IsNullOrEmpty(temiz)) return null;
        // Length is counted in chars after trimming; a 1200-char text keeps its first 1000 chars.
        return temiz.Length <= IcindekilerAzamiUzunluk ? temiz : temiz[..IcindekilerAzamiUzunluk];
    }
}
