namespace VelnoZo.Data.Varliklar;

/// <summary>
/// Values are explicit and not in declaration order; VeresiyeSatis is 13. Permissions are stored
/// by member name (PosDbContext), so renaming one would change stored permissions.
/// </summary>
public enum Yetki
{
    SatirSilme = 1,
    FisIptali = 2,
    Indirim = 3,
    Iade = 4,
    FiyatDegistirme = 5,
    CekmeceAcma = 6,
    VardiyaKapatma = 7,
    VeresiyeSatis = 13,
    RaporGorme = 8,
    UrunYonetimi = 9,
    StokYonetimi = 10,
    PersonelYonetimi = 11,
    AyarYonetimi = 12,
    HizliUrunEkleme = 14,
    KasaHareketi = 15,
    FinansYonetimi = 16,
}
