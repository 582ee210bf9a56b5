namespace VelnoZo.Servisler.Iadeler;

/// <summary>
/// İade sürecinde kontrol edilen bir hata; <see cref="Kod"/> hatanın türünü taşır.
/// </summary>
public sealed class IadeIslemException : Exception
{
    /// <summary>
    /// The message is for display; callers should branch on Kod.
    /// </summary>
    public IadeIslemException(IadeHataKodu kod, string mesaj) : base(mesaj)
    {
        Kod = kod;
    }

    public IadeHataKodu Kod { get; }
}

public enum IadeHataKodu
{
    GecersizIstek,
    KasaBulunamadi,
    KasaPasif,
    VardiyaAcikDegil,
    PersonelBulunamadi,
    YetkiYok,
    YoneticiOnayiGerekli,
    SatisBulunamadi,
    SatisIadeEdilemez,
    TamamiIadeEdilmis,
    SatirBulunamadi,
    MiktarGecersiz,
    IadeMiktariAsiyor,
    OdemeGecersiz,
    KasaNakitYetersiz,
}
