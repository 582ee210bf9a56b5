/*
 * Holds view models for a settings panel: tabs that carry an optional settings group and a
 * selectable flag, and category rows that wrap a catalog card for display.
 */
using System;
using System.Globalization;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.KatalogVeCari;
using CommunityToolkit.Mvvm.ComponentModel;

namespace VelnoZo.Sunum.YonetimPaneli;

public sealed partial class AyarSekmesi : ObservableObject
{
    public AyarSekmesi(int no, string baslik, string simge, string aciklama, AyarGrubu? grup)
    {
        No = no;
        Baslik = baslik;
        Simge = simge;
        Aciklama = aciklama;
        Grup = grup;
    }

    public int No { get; }
    public string Baslik { get; }
    public string Simge { get; }
    public string Aciklama { get; }
    public AyarGrubu? Grup { get; }

    /// <summary>
    /// The toolkit generates a Secili property from this field that raises change notifications.
    /// </summary>
    [ObservableProperty]
    private bool _secili;
}

public sealed record KategoriSatiri(KategoriKarti Kart)
{
    public Guid Id => Kart.KategoriId;
    public string Ad => Kart.Ad;
    public string Renk => Kart.Renk ?? string.Empty;
    /// <summary>
    /// With no icon, falls back to the name's first letter uppercased by Turkish rules, so
    /// "istanbul" gives "İ"; Ad must then be non-empty.
    /// </summary>
    public string Simge => !string.IsNullOrWhiteSpace(Kart.Ikon) ? Kart.Ikon! : Kart.Ad[..1].ToUpper(new CultureInfo("tr-TR"));
    public string UrunSayisiMetni => $"{Kart.UrunSayisi} ürün";

    public override string ToString() => $"{Ad} · {UrunSayisiMetni}";
}
