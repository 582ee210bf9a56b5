/*
 * Three enums used by the activity panel: the kind of action an entry records, the record type it
 * was read from, and the rule that marked it suspicious. Their members carry no explicit values,
 * so each number is its position.
 */
namespace VelnoZo.Ortak.Denetim;

/// <summary>Yapılanlar panelindeki bir kaydın türü.</summary>
public enum YapilanTuru
{
    Satis,
    Iade,
    Indirim,
    FisIptali,
    SatirSilme,
    MasaAcildi,
    MasaKapandi,
    MasaIptal,
    StokDegisikligi,
    FiyatDegisikligi,
    UrunDegisikligi,
    AyarDegisikligi,
    PersonelGirisi,
    Vardiya,
    CekmeceAcma,
    YoneticiOnayi,
    Garson,
    CariIslem,
    VeriSifirlama,
    MasaTasima,
    Diger,
}

/// <summary>Kaydın okunduğu kaynak.</summary>
public enum YapilanKaynagi
{
    Denetim,
    Fis,
    Adisyon,
}

/// <summary>Bir kaydı şüpheli sayan kural.</summary>
public enum SupheKurali
{
    SifirTutarliSatis,
    YuksekIndirim,
    SikIndirim,
    YogunIptalIade,
    AbsurtFiyat,
    YuksekTutar,
    SatissizMasa,
    SiparisSonrasiSilme,
    SatissizCekmece,
}
