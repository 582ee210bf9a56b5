namespace VelnoZo.Ortak.Sozlesmeler;

// Enums travel as numbers in the web JSON, so the order of members is their wire value.

public enum FisTuru
{
    Satis,
    Iade,
}

/// <summary>
/// On dört alerjen; bit n-1, MenuBilgileri.Alerjenler'deki n numarasına karşılık gelir.
/// </summary>
[Flags]
public enum Alerjen
{
    Gluten = 1 << 0,
    Kabuklular = 1 << 1,
    Yumurta = 1 << 2,
    Balik = 1 << 3,
    YerFistigi = 1 << 4,
    Soya = 1 << 5,
    Sut = 1 << 6,
    SertKabukluMeyveler = 1 << 7,
    Kereviz = 1 << 8,
    Hardal = 1 << 9,
    Susam = 1 << 10,
    Sulfitler = 1 << 11,
    AciBakla = 1 << 12,
    Yumusakcalar = 1 << 13,
}

[Flags]
public enum DiyetEtiketi
{
    Vegan = 1 << 0,
    Vejetaryen = 1 << 1,
    Glutensiz = 1 << 2,
    Laktozsuz = 1 << 3,
    Aci = 1 << 4,
    SekerIlavesiz = 1 << 5,
    Helal = 1 << 6,
}

public enum IsletmeSektoru
{
    Kafe,
    Restoran,
    Market,
    Bufe,
    Pastane,
    Firin,
    Bar,
    Diger,
}

public enum KatalogDegisiklikTuru
{
    PlatformSiparisiGeldi,
    PlatformSiparisiAsamasi,
    BildirimYonlendirmesi,
    PlatformBaglantisi,
}

public enum LisansHataKodu
{
    LisansYok,
}

// Portal-side values: no member is named anywhere in the code.
public enum LisansDurumu { }

public enum KullaniciRolu { }

public enum OdemeYontemi { }
