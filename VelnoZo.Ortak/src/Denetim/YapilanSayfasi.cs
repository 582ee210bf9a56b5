/*
 * Holds the data behind one audit log row and the helpers that turn its stored codes into Turkish
 * labels and filter text. Raw operation strings go through DenetimdenTur to become a YapilanTuru.
 * TurAdi, KuralAdi and IslemAdi then pick the display names for the type, each suspicion rule and
 * the exact operation. A record becomes suspicious only when SupheBayragi items are added to its
 * Supheler list, which drives SupheliMi and SupheMetni. MetinIcinde does the text matching with a
 * single shared tr-TR culture.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VelnoZo.Ortak.Denetim;

/// <summary>
/// A single log entry built with init-only properties. Its suspicion flags are added later, because
/// the list itself cannot be replaced.
/// </summary>
public sealed class YapilanKaydi
{
    public Guid Id { get; init; }
    public DateTime ZamanUtc { get; init; }
    /// <summary>
    /// Defaults to the Denetim source when the creator does not set one.
    /// </summary>
    public YapilanKaynagi Kaynak { get; init; } = YapilanKaynagi.Denetim;
    public YapilanTuru Tur { get; init; }
    /// <summary>
    /// Shows "—" when no staff name is given, so the display never holds an empty name.
    /// </summary>
    public string PersonelAdi { get; init; } = "—";
    public string? OnaylayanAdi { get; init; }
    public string? KasaAdi { get; init; }
    public string Ozet { get; init; } = string.Empty;
    public string? Ayrinti { get; init; }
    /// <summary>
    /// These amounts are nullable so that a missing amount can be told apart from a real zero.
    /// </summary>
    public long? Tutar { get; init; }
    public long? BrutTutar { get; init; }
    public long? IndirimTutari { get; init; }
    public double? FiyatSapmaKati { get; init; }
    /// <summary>Masa, satış kaydı olmadan kapandı.</summary>
    public bool SatissizKapandi { get; init; }
    public string? VarlikTuru { get; init; }
    public Guid? VarlikId { get; init; }
    public Guid? SatisId { get; init; }
    public Guid? AdisyonId { get; init; }
    /// <summary>
    /// This property has only a getter and starts as an empty list, so callers add flags to this
    /// instance. SupheliMi and SupheMetni are computed from it on every read.
    /// </summary>
    public List<SupheBayragi> Supheler { get; } = [];
    /// <summary>
    /// This is false while the list is empty and turns true as soon as one flag is added.
    /// </summary>
    public bool SupheliMi => Supheler.Count > 0;
    /// <summary>
    /// Two flags with descriptions "A" and "B" give "A · B". With no flags the result is an empty
    /// string.
    /// </summary>
    public string SupheMetni => string.Join(" · ", Supheler.Select(s => s.Aciklama));
    public string TurAdi => YapilanAdlari.TurAdi(Tur);
}

/// <summary>Panel filtreleri. <paramref name="SadeceSupheli"/>: yalnızca şüphe bayrağı
/// taşıyan kayıtlar.</summary>
public sealed record YapilanSuzgeci(
    string? Personel = null,
    YapilanTuru? Tur = null,
    string? Metin = null,
    bool SadeceSupheli = false);

public static class YapilanAdlari
{
    /// <summary>
    /// Any enum value not listed here, including Diger, is shown as "Diğer".
    /// </summary>
    public static string TurAdi(YapilanTuru t) => t switch
    {
        YapilanTuru.Satis => "Satış",
        YapilanTuru.Iade => "İade",
        YapilanTuru.Indirim => "İndirim",
        YapilanTuru.FisIptali => "Fiş iptali",
        YapilanTuru.SatirSilme => "Satır silme",
        YapilanTuru.MasaAcildi => "Masa açıldı",
        YapilanTuru.MasaKapandi => "Masa kapandı",
        YapilanTuru.MasaIptal => "Masa iptali",
        YapilanTuru.StokDegisikligi => "Stok değişikliği",
        YapilanTuru.FiyatDegisikligi => "Fiyat değişikliği",
        YapilanTuru.UrunDegisikligi => "Ürün değişikliği",
        YapilanTuru.AyarDegisikligi => "Ayar değişikliği",
        YapilanTuru.PersonelGirisi => "Personel girişi",
        YapilanTuru.Vardiya => "Vardiya",
        YapilanTuru.CekmeceAcma => "Çekmece açma",
        YapilanTuru.YoneticiOnayi => "Yönetici onayı",
        YapilanTuru.Garson => "Garson",
        YapilanTuru.CariIslem => "Cari işlem",
        YapilanTuru.VeriSifirlama => "Veri sıfırlama",
        YapilanTuru.MasaTasima => "Masa taşıma / birleştirme",
        _ => "Diğer",
    };

    /// <summary>
    /// An unlisted rule falls back to its enum member name, so a new rule still shows something
    /// readable.
    /// </summary>
    public static string KuralAdi(SupheKurali k) => k switch
    {
        SupheKurali.SifirTutarliSatis => "0 TL satış",
        SupheKurali.YuksekIndirim => "Yüksek indirim",
        SupheKurali.SikIndirim => "Sık indirim",
        SupheKurali.YogunIptalIade => "Yoğun iptal / iade",
        SupheKurali.AbsurtFiyat => "Absürt fiyat",
        SupheKurali.YuksekTutar => "Çok yüksek tutar",
        SupheKurali.SatissizMasa => "Satışsız masa",
        SupheKurali.SiparisSonrasiSilme => "Siparişten sonra silme",
        SupheKurali.SatissizCekmece => "Satışsız çekmece açma",
        _ => k.ToString(),
    };

    /// <summary>
    /// Matching is exact and case-sensitive. "FisIptali" becomes MasaIptal only when the entity
    /// type is exactly "Adisyon", and any other entity type or null gives FisIptali. Unknown codes
    /// give Diger.
    /// </summary>
    public static YapilanTuru DenetimdenTur(string islem, string? varlikTuru) => islem switch
    {
        "SatirSilme" => YapilanTuru.SatirSilme,
        "FisIptali" => varlikTuru == "Adisyon" ? YapilanTuru.MasaIptal : YapilanTuru.FisIptali,
        "Indirim" => YapilanTuru.Indirim,
        "Iade" => YapilanTuru.Iade,
        "FiyatDegisikligi" => YapilanTuru.FiyatDegisikligi,
        "CekmeceAcma" => YapilanTuru.CekmeceAcma,
        "VardiyaAcilis" or "VardiyaKapanis" => YapilanTuru.Vardiya,
        "YoneticiOnayi" => YapilanTuru.YoneticiOnayi,
        "NegatifStokUyarisi" or "StokDuzeltme" or "MalKabul" => YapilanTuru.StokDegisikligi,
        "PersonelGirisi" => YapilanTuru.PersonelGirisi,
        "AyarDegisikligi" or "RolYetkiDegisikligi" or "PersonelKartDegisikligi" => YapilanTuru.AyarDegisikligi,
        "BarkodSilme" or "UrunGuncelleme" or "ReceteDegisikligi" => YapilanTuru.UrunDegisikligi,
        "TedarikciOdemesi" or "CariKartGuncelleme" or "VeresiyeLimitiDegisikligi" => YapilanTuru.CariIslem,
        "WebKomutu" or "GarsonOdemesi" or "GarsonSiparisi" => YapilanTuru.Garson,
        "VeriSifirlama" => YapilanTuru.VeriSifirlama,
        "KalemTasima" or "MasaTransferi" or "MasaBirlestirme" => YapilanTuru.MasaTasima,
        _ => YapilanTuru.Diger,
    };

    /// <summary>
    /// These are finer labels for codes that would otherwise collapse into a shared type name.
    /// Every other code goes through DenetimdenTur with a null entity type. For example, "Indirim"
    /// gives "İndirim", and "FisIptali" always gives "Fiş iptali", never "Masa iptali".
    /// </summary>
    public static string IslemAdi(string islem) => islem switch
    {
        "VardiyaAcilis" => "Vardiya açılışı",
        "VardiyaKapanis" => "Vardiya kapanışı",
        "NegatifStokUyarisi" => "Eksi stok uyarısı",
        "StokDuzeltme" => "Stok düzeltme",
        "MalKabul" => "Mal kabul",
        "ReceteDegisikligi" => "Reçete değişikliği",
        "RolYetkiDegisikligi" => "Rol yetkisi değişikliği",
        "PersonelKartDegisikligi" => "Personel kartı değişikliği",
        "UrunGuncelleme" => "Ürün güncelleme",
        "BarkodSilme" => "Barkod silme",
        "VeresiyeLimitiDegisikligi" => "Veresiye limiti",
        "CariKartGuncelleme" => "Cari kart",
        "TedarikciOdemesi" => "Tedarikçi ödemesi",
        "GarsonSiparisi" => "Garson siparişi",
        "GarsonOdemesi" => "Garson ödemesi",
        "WebKomutu" => "Web POS işlemi",
        null => "—",
        _ => TurAdi(DenetimdenTur(islem, null)),
    };

    /// <summary>Türkçe kültürüyle, büyük/küçük harf ve aksan farkı gözetmeden arama.</summary>
    public static bool MetinIcinde(string? kaynak, string aranan)
        => kaynak is not null && Tr.CompareInfo.IndexOf(kaynak, aranan,
            System.Globalization.CompareOptions.IgnoreCase | System.Globalization.CompareOptions.IgnoreNonSpace) >= 0;

    private static readonly System.Globalization.CultureInfo Tr = new("tr-TR");
}
