/*
 * Wraps product sales-summary rows and single sale movements into formatted strings for the
 * management panel. Quantities are shown through Bicim.Miktar with the unit's short name appended.
 */
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Raporlar;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Ürün özeti satırının ekran görünümü.</summary>
public sealed record UrunSatisOzetiGorunumu(UrunSatisOzetiSatiri Satir, DateTime Simdi)
{
    public Guid UrunId => Satir.UrunId;
    public string UrunAdi => Satir.UrunAdi;
    /// <summary>
    /// A null, empty or whitespace category name falls into the Kategorisiz group.
    /// </summary>
    public string KategoriGrubu => string.IsNullOrWhiteSpace(Satir.KategoriAdi) ? "Kategorisiz" : Satir.KategoriAdi;

    public string SatilanMetni => Bicim.Miktar(Satir.SatilanMiktar, Satir.OndalikliMi) + " " + Satir.BirimKisaAd;

    /// <summary>
    /// A zero return quantity shows a dash instead of 0 with a unit.
    /// </summary>
    public string IadeMetni => Satir.IadeMiktar == 0
        ? "—"
        : Bicim.Miktar(Satir.IadeMiktar, Satir.OndalikliMi) + " " + Satir.BirimKisaAd;

    public string NetMiktarMetni => Bicim.Miktar(Satir.NetMiktar, Satir.OndalikliMi) + " " + Satir.BirimKisaAd;

    public string CiroMetni => Bicim.Para(Satir.NetTutar);
    public long NetTutar => Satir.NetTutar;
    public int FisSayisi => Satir.FisSayisi;

    public string IlkSatisMetni => YonetimBicim.Tarih(Satir.IlkSatis);
    public string SonSatisMetni => YonetimBicim.Tarih(Satir.SonSatis);
    /// <summary>
    /// Simdi is fixed when the row is built, so the how-long-ago text is measured against that
    /// moment, not the time of display.
    /// </summary>
    public string SonSatisOnceMetni => SatisOzetiViewModel.OnceMetni(Satir.SonSatis, Simdi);
}

/// <summary>Hareket satırının ekran görünümü.</summary>
public sealed record UrunSatisHareketGorunumu(UrunSatisHareketi Hareket)
{
    /// <summary>
    /// Tarih is relabelled as UTC whatever its stored Kind, then converted to local time and
    /// formatted with the Bicim.Tr culture.
    /// </summary>
    public string TarihMetni => DateTime.SpecifyKind(Hareket.Tarih, DateTimeKind.Utc)
        .ToLocalTime()
        .ToString("dd.MM.yyyy HH:mm:ss", Bicim.Tr);
    public string FisNo => Hareket.FisNo;
    /// <summary>
    /// Any type other than Iade is labelled as a sale.
    /// </summary>
    public string TurMetni => Hareket.Tur == SatisTuru.Iade ? "İade" : "Satış";
    public bool IadeMi => Hareket.Tur == SatisTuru.Iade;

    public string UrunAdi => Hareket.UrunAdi;
    public string MiktarMetni => Bicim.Miktar(Hareket.Miktar, Hareket.OndalikliMi) + " " + Hareket.BirimKisaAd;
    public string BirimFiyatMetni => Bicim.Para(Hareket.BirimFiyat);
    public string TutarMetni => Bicim.Para(Hareket.Tutar);
    public string KasaKodu => Hareket.KasaKodu;
    public string PersonelAdi => Hareket.PersonelAdi;
}
