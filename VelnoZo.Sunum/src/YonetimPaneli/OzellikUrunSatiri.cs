using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Toplu özellik uygulamada hedef listedeki ürün satırı.</summary>
public sealed partial class OzellikUrunSatiri : ObservableObject
{
    /// <summary>Kategorisiz ürünlerde gösterilen ad.</summary>
    public const string KategorisizAdi = "Kategorisiz";

    /// <summary>
    /// Marks whether this product is a target of the bulk option assignment. The toolkit generates
    /// a public Hedef property that raises change notification, which is why the class is partial.
    /// It starts false, so new rows begin unselected. It is independent of AktifMi, so an inactive
    /// product can still be ticked.
    /// </summary>
    [ObservableProperty] private bool _hedef;

    /// <summary>Ürün özetiyle oluşturur.</summary>
    /// <param name="ozet">Ürün adı, kategori, fiyat ve mevcut özellik adedi.</param>
    public OzellikUrunSatiri(OzellikliUrunOzeti ozet) => Ozet = ozet;

    /// <summary>Ürün özeti.</summary>
    public OzellikliUrunOzeti Ozet { get; }

    /// <summary>Ürün kimliği.</summary>
    public Guid UrunId => Ozet.UrunId;

    /// <summary>Ürün adı.</summary>
    public string Ad => Ozet.Ad;

    /// <summary>Kategori adı; kategorisiz ürünlerde sabit metin.</summary>
    public string KategoriMetni => string.IsNullOrWhiteSpace(Ozet.KategoriAdi) ? KategorisizAdi : Ozet.KategoriAdi!;

    /// <summary>Satış fiyatının Türkçe görünümü.</summary>
    public string FiyatMetni => Bicim.Para(Ozet.SatisFiyati);

    /// <summary>Ürünün özellik durumunu okunur sayıyla anlatan metin.</summary>
    public string DurumMetni => !Ozet.AktifMi ? "Kapalı"
        : $"{Ozet.OzellikSayisi} özellik" + (Ozet.ZorunluMu ? " · zorunlu" : string.Empty);

    /// <summary>Ürünün aktif olup olmadığı.</summary>
    public bool AktifMi => Ozet.AktifMi;
}
