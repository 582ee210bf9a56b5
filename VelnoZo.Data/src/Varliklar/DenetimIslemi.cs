/*
 * Audit-trail operation kinds, each with an explicit number, using every value from 1 to 34 with
 * no gaps.
 */
namespace VelnoZo.Data.Varliklar;

/// <summary>
/// Denetim izi işlem sınıfı.
/// </summary>
public enum DenetimIslemi
{
    SatirSilme = 1,
    FisIptali = 2,
    Indirim = 3,
    Iade = 4,
    FiyatDegisikligi = 5,
    CekmeceAcma = 6,
    VardiyaAcilis = 7,
    VardiyaKapanis = 8,
    YoneticiOnayi = 9,
    NegatifStokUyarisi = 10,
    PersonelGirisi = 11,
    AyarDegisikligi = 12,
    UrunGuncelleme = 13,
    BarkodSilme = 14,
    StokDuzeltme = 15,
    VeresiyeLimitiDegisikligi = 16,
    CariKartGuncelleme = 17,
    TedarikciOdemesi = 18,
    RolYetkiDegisikligi = 19,
    PersonelKartDegisikligi = 20,
    GarsonSiparisi = 21,
    GarsonOdemesi = 22,
    VeriSifirlama = 23,
    MasaTransferi = 24,
    MasaBirlestirme = 25,
    KalemTasima = 26,
    MalKabul = 27,
    ReceteDegisikligi = 28,
    MarsVerildi = 29,
    WebKomutu = 30,
    PlatformBaglantisi = 31,
    /// <summary>
    /// Numbered 33 yet declared before 32; the explicit values, not declaration order, define each
    /// member, and 35 is the next unused number.
    /// </summary>
    PlatformUrunEslemesi = 33,
    PlatformSiparisi = 32,
    BildirimYonlendirme = 34,
}
