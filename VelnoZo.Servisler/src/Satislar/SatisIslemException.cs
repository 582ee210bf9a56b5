/*
 * Defines the exception that sales code throws to stop an operation on purpose, carrying a
 * SatisHataKodu in Kod alongside the message.
 */
namespace VelnoZo.Servisler.Satislar;

/// <summary>
/// Satış işleminin bir hata koduyla bilerek durdurulduğunu bildirir.
/// </summary>
public sealed class SatisIslemException : Exception
{
    public SatisIslemException(SatisHataKodu kod, string mesaj)
        : base(mesaj)
    {
        Kod = kod;
    }

    public SatisHataKodu Kod { get; }
}

public enum SatisHataKodu
{
    /// <summary>
    /// BekleyenFisServisi.ParkEtAsync throws this when the basket JSON is empty or whitespace.
    /// </summary>
    GecersizIstek,
    KasaBulunamadi,
    VardiyaYok,
    PersonelBulunamadi,
    YetkiGerekli,
    UrunBulunamadi,
    MiktarGecersiz,
    FiyatGecersiz,
    IndirimGecersiz,
    KampanyaSepettenDustu,
    KuponGecersiz,
    DamgaGecersiz,
    MusteriBulunamadi,
    PuanYetersiz,
    VeresiyeLimitiAsildi,
    OdemeGecersiz,
    OdemeTutariUyusmuyor,
    StokYetersiz,
}
