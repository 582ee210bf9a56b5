/*
 * Holds one tile of the favourites editing screen as an observable view model: fixed product data
 * is set once in the constructor, while the label, custom image, product image and selection state
 * are generated properties that raise change notifications. Derived display values (shown image,
 * shown label, initials) are computed on each read and re-announced through the
 * NotifyPropertyChangedFor attributes whenever the properties they depend on change.
 */
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;

namespace VelnoZo.Sunum.FavoriEkrani;

/// <summary>Favori düzenleme ekranındaki tek döşeme (düğme).</summary>
public sealed partial class DuzenDosemesi : ObservableObject
{
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(Resim), nameof(ResimVar))]
    private byte[]? _urunResmi;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(GorunenEtiket), nameof(BasHarfler))]
    private string _etiket;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(Resim), nameof(ResimVar), nameof(OzelResimVar))]
    private byte[]? _ozelResim;

    [ObservableProperty]
    private bool _secili;

    public DuzenDosemesi(Guid? dosemeId, Guid urunId, string urunAdi, string kategoriAdi,
        long satisFiyati, string varsayilanEtiket, bool urunAktif, string etiket, byte[]? ozelResim,
        byte[]? urunResmi, string kategoriRengi)
    {
        DosemeId = dosemeId;
        UrunId = urunId;
        UrunAdi = urunAdi;
        KategoriMetni = kategoriAdi ?? "Kategorisiz";
        FiyatMetni = Bicim.Para(satisFiyati);
        VarsayilanEtiket = varsayilanEtiket;
        UrunAktif = urunAktif;
        KategoriRengi = kategoriRengi;
        // Backing fields are assigned directly, so construction raises no change notifications; a
        // null label becomes empty so that GorunenEtiket falls back to VarsayilanEtiket.
        _urunResmi = urunResmi;
        _etiket = etiket ?? string.Empty;
        _ozelResim = ozelResim;
    }

    public Guid? DosemeId { get; }
    public Guid UrunId { get; }
    public string UrunAdi { get; }
    public string KategoriMetni { get; }
    public string FiyatMetni { get; }
    public string VarsayilanEtiket { get; }
    public bool UrunAktif { get; }
    public string KategoriRengi { get; }

    public Servisler.KatalogVeCari.DosemeResimIslemi ResimIslemi { get; set; }

    /// <summary>Düğmede çizilen görünüm: düğmeye özel resim varsa o, yoksa ürünün kendi resmi.</summary>
    public byte[]? Resim => OzelResim ?? UrunResmi;
    public bool ResimVar => Resim is { Length: > 0 };
    /// <summary>"Resmi Temizle" yalnız düğmede KENDİ resmi varken anlamlı.</summary>
    public bool OzelResimVar => OzelResim is { Length: > 0 };

    /// <summary>Düğmede görünecek etiket — boşsa varsayılan etiket.</summary>
    public string GorunenEtiket => string.IsNullOrWhiteSpace(Etiket) ? VarsayilanEtiket : Etiket.Trim();

    /// <summary>Görünen etiketin ilk iki kelimesinin baş harfleri (tek kelimede ilk iki harfi),
    /// Türkçe kurallarla büyütülmüş.</summary>
    public string BasHarfler
    {
        get
        {
            // Example: "çay bardağı" gives "ÇB" from the first letters of two words, "Su" gives
            // "SU", a one-letter label stays one letter, and an empty shown label yields an empty
            // string; splitting is only on the space character, so tabs or other whitespace do not
            // separate words.
            var metin = GorunenEtiket;
            var parcalar = metin.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            return (parcalar.Length >= 2
                ? string.Concat(parcalar.Take(2).Select(k => k[0]))
                : metin.Length >= 2 ? metin[..2] : metin).ToUpper(Ortak.TurkceArama.Turkce);
        }
    }

    public override string ToString() => GorunenEtiket;
}
