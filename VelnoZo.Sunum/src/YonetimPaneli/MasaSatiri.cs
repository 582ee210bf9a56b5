/*
 * Adapts a MasaOzeti for the table list by turning a missing section, area or opening time into a
 * dash and the active and occupied flags into Turkish labels. AlanSecenegi pairs an optional area
 * id with a name.
 */
using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Masa listesindeki bir satır.</summary>
public sealed record MasaSatiri(MasaOzeti Masa)
{
    public Guid MasaId => Masa.MasaId;

    public int No => Masa.No;

    public string Ad => Masa.Ad;

    public string Bolum => Masa.Bolum ?? "—";

    public string AlanAdi => Masa.AlanAdi ?? "—";

    public string AktifMetni => Masa.Aktif ? "Aktif" : "Pasif";

    public bool Dolu => Masa.Dolu;

    public string DurumMetni => Masa.Dolu
        ? "Dolu · " + Bicim.Para(Masa.AcikKalan) + " kalan"
        : "Boş";

    public string AcilisMetni => Masa.AcilisZamani is { } acilis
        ? YonetimBicim.Tarih(acilis)
        : "—";
}

/// <summary>Alan seçim listesindeki bir seçenek.</summary>
public sealed record AlanSecenegi(Guid? AlanId, string Ad)
{
    /// <summary>
    /// Returning Ad lets controls that show an item's text display the option's name.
    /// </summary>
    public override string ToString() => Ad;
}
