/*
 * View-model types for a favorites layout screen: a page whose title tracks its name and tile
 * count, a read-only product picker row copied from a FavoriUrunSecenegi with two notifying flags,
 * and a category filter record.
 */
using System.Collections.ObjectModel;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;

namespace VelnoZo.Sunum.FavoriEkrani;

/// <summary>Bir favoriler sayfası.</summary>
public sealed partial class DuzenSekmesi : ObservableObject
{
    public DuzenSekmesi(Guid? sekmeId, string ad, string renk)
    {
        SekmeId = sekmeId;
        _ad = ad;
        _renk = renk;
        // Baslik reads Dosemeler.Count, so any add, remove or reset must raise its change notice;
        // for example, Ad "Kahve" with three tiles gives "Kahve (3)".
        Dosemeler.CollectionChanged += (_, _) => OnPropertyChanged(nameof(Baslik));
    }

    public Guid? SekmeId { get; }

    public ObservableCollection<DuzenDosemesi> Dosemeler { get; } = [];

    public string Baslik => $"{Ad} ({Dosemeler.Count})";

    [ObservableProperty, NotifyPropertyChangedFor(nameof(Baslik))]
    private string _ad;

    [ObservableProperty] private string _renk;
    [ObservableProperty] private bool _secili;

    public override string ToString() => Ad;
}

/// <summary>Ürün seçicisinin satırı.</summary>
public sealed partial class SecimUrunu : ObservableObject
{
    public SecimUrunu(FavoriUrunSecenegi u)
    {
        UrunId = u.UrunId;
        Ad = u.Ad;
        KisaAd = u.KisaAd;
        KategoriId = u.KategoriId;
        // A null category name is shown as "Kategorisiz".
        KategoriMetni = u.KategoriAdi ?? "Kategorisiz";
        // The price text is formatted once here and does not follow later changes.
        FiyatMetni = Bicim.Para(u.SatisFiyati);
        SatisFiyati = u.SatisFiyati;
        Barkod = u.Barkod;
        VarsayilanEtiket = u.VarsayilanEtiket;
    }

    public Guid UrunId { get; }
    public string Ad { get; }
    public string KisaAd { get; }
    public Guid? KategoriId { get; }
    public string KategoriMetni { get; }
    public string FiyatMetni { get; }
    public long SatisFiyati { get; }
    public string? Barkod { get; }
    public string VarsayilanEtiket { get; }

    /// <summary>
    /// Secili and Sekmede are the only mutable members, and both raise change notifications.
    /// </summary>
    [ObservableProperty] private bool _secili;
    [ObservableProperty] private bool _sekmede;

    public override string ToString() => Ad;
}

public sealed record KategoriSuzgeci(Guid? KategoriId, string Ad)
{
    /// <summary>
    /// Like the other two types, ToString returns only Ad.
    /// </summary>
    public override string ToString() => Ad;
}
