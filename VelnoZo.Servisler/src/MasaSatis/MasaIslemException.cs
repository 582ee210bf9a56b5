/*
 * Reports a failed table-sales operation: a MasaHataKodu saying what went wrong, the message given
 * to Exception, and optionally the Yetki that would have allowed it.
 */
using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.MasaSatis;

public sealed class MasaIslemException : Exception
{
    public MasaIslemException(MasaHataKodu kod, string mesaj, Yetki? gerekenYetki = null) : base(mesaj)
    {
        Kod = kod;
        GerekenYetki = gerekenYetki;
    }

    public MasaHataKodu Kod { get; }
    /// <summary>
    /// Null unless a permission was passed to the constructor.
    /// </summary>
    public Yetki? GerekenYetki { get; }
}

/// <summary>
/// Members have no explicit values, so each takes its position from zero; inserting or reordering
/// members renumbers every later one.
/// </summary>
public enum MasaHataKodu
{
    GecersizIstek,
    MasaBulunamadi,
    MasaDolu,
    HedefMasaDolu,
    MasaNoKullaniliyor,
    AlanBulunamadi,
    AlanAdiKullaniliyor,
    RezervasyonBulunamadi,
    AdisyonBulunamadi,
    AdisyonKapali,
    AdisyonKapanmis,
    KalemAzaltilamaz,
    OdenmisKalem,
    UrunBulunamadi,
    UrunOzellikYakin,
    UrunOzellikRefactor,
    MiktarGecersiz,
    FiyatGecersiz,
    IndirimGecersiz,
    SebepGerekli,
    OdemeTuruGecersiz,
    OdemeGecersiz,
    KalanVar,
    PersonelBulunamadi,
    PersonelYetkisiYok,
    YetkiYok,
    YetkiGerekli,
    YetkisizIslem,
    YoneticiGerekli,
    YonetimOnayGerekli,
    OnayGecersiz,
    BaskaKasadaDegisti,
    VardiyaAcikDegil,
}
