/*
 * Error codes carried by the catalog exceptions and the customer/supplier account exceptions.
 * Members have no explicit values, so each one's number is its position, starting at zero.
 */
namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>Katalog işlemlerinin hata kodları (<see cref="KatalogIslemException.Kod"/>).</summary>
public enum KatalogHataKodu
{
    /// <summary>
    /// Being 0, GecersizIstek is also what an unset code of this type reads as.
    /// </summary>
    GecersizIstek,
    FiyatGecersiz,
    FiyatAyni,
    MiktarGecersiz,
    BarkodGecersiz,
    BarkodBulunamadi,
    BarkodZatenKayitli,
    BelgeZatenKayitli,
    SkuZatenKayitli,
    TeraziKoduGecersiz,
    TeraziKoduZatenKayitli,
    KayitBulunamadi,
    UrunBulunamadi,
    BirimBulunamadi,
    KategoriBulunamadi,
    TedarikciBulunamadi,
    PersonelBulunamadi,
    PersonelGecersiz,
    KdvOraniGecersiz,
    MarkaGecersiz,
    GorselGecersiz,
    SurumUyusmazligi,
    IslemBasarisiz,
    YetkiYok,
    Yetkisiz,
    YetkisizDegisim,
    YetkiKesildi,
    YetkiYetersizOnaylanmamis,
    OnayGerekli,
    YoneticiOnayiGerekli
}

/// <summary>Cari (müşteri / tedarikçi) işlemlerinin hata kodları (<see cref="CariIslemException.Kod"/>).</summary>
public enum CariHataKodu
{
    /// <summary>
    /// The same holds here: GecersizIstek is this enum's 0.
    /// </summary>
    GecersizIstek,
    BilgiGecersiz,
    MusteriBulunamadi,
    TedarikciBulunamadi,
    PersonelBulunamadi,
    KasaBulunamadi,
    VardiyaAcikDegil,
    KasadaYeterliNakitYok,
    OdemeTuruGecersiz,
    BorcYok,
    TahsilatBorcuAsiyor,
    EszamanliDegisiklik,
    YetkiYok,
    IslemYetkisiYok,
    YonetimUstYoneticiGerekli
}
