using System.Collections.ObjectModel;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// IP-15 stok panelinin durumu ve işlemleri. SRP: pencere yalnız olayı ve alanları taşır; seçim,
/// ayrıntı ve işlem buradadır. Gerçek hareket, yapıcıya verilen geri çağrıyla üst katmanda yapılır.
/// </summary>
public sealed partial class StokPaneli : ObservableObject
{
    private readonly Func<StokPaneli, StokPaneliIslemi, Task> _isle;

    /// <summary>Hızlı miktar düğmeleri: basılan adet eklenecek miktar alanına eklenir (düzenlenebilir kalır).</summary>
    public ObservableCollection<HizliMiktarDugmesi> HizliMiktarlar { get; } = [];

    /// <summary>
    /// The callback does the real stock movement; this panel only collects selection and input and
    /// passes itself along with the operation.
    /// </summary>
    internal StokPaneli(Func<StokPaneli, StokPaneliIslemi, Task> isle)
    {
        _isle = isle;
    }

    /// <summary>
    /// Seçili ürün. Değişince mevcut stok düzeltme alanına dolar ve eklenecek miktar temizlenir.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(UrunVar), nameof(UrunAdi), nameof(KritikStokMetni),
        nameof(BirimMetni), nameof(KritikMi), nameof(BilgiMetni), nameof(IslemYapilabilir),
        nameof(HizliMiktarGorunur))]
    private UrunOzeti? _urun;

    /// <summary>
    /// Seçilen ürünün mevcut stoğu (düzeltme alanı buradan dolar). <see cref="Urun"/> ayarlanınca
    /// <see cref="OnUrunChanged"/> ile güncellenir; seçim yoksa boş.
    /// </summary>
    [ObservableProperty]
    private string _toplamStokMetni = string.Empty;

    /// <summary>
    /// Çoklu seçimde işaretli ürün sayısı.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(CokluMu), nameof(CokluMetni), nameof(IslemYapilabilir),
        nameof(HizliMiktarGorunur))]
    private int _isaretliSayisi;

    public bool CokluMu => IsaretliSayisi > 0;
    public string CokluMetni => IsaretliSayisi <= 0
        ? string.Empty
        : $"{IsaretliSayisi} ürün işaretli: + / − işaretli ürünlerin hepsine uygulanır (her biri ayrı stok hareketi).";

    /// <summary>
    /// Selecting one product or ticking several products both enable the buttons.
    /// </summary>
    public bool IslemYapilabilir => UrunVar || CokluMu;
    public bool UrunVar => Urun is not null;
    public string UrunAdi => Urun?.Ad ?? "Ürün seçilmedi";
    public string BirimMetni => Urun?.BirimKisaAd ?? string.Empty;
    /// <summary>Panelde gösterilen kritik stok miktarı ve birimi.</summary>
    public string KritikStokMetni => Urun is { } u
        ? Bicim.Miktar(u.KritikStok, u.OndalikliMi) + " " + u.BirimKisaAd
        : "—";
    /// <summary>Kritik miktar tanımlıysa ve mevcut stok bu miktarı aşmıyorsa true.</summary>
    public bool KritikMi => Urun is { KritikStok: > 0 } u && !(u.MevcutStok > u.KritikStok);
    public string BilgiMetni => Urun is { } u
        ? (string.IsNullOrWhiteSpace(u.KategoriAdi) ? "Kategorisiz" : u.KategoriAdi) + " · "
          + (u.Barkodlar.FirstOrDefault() ?? "barkodsuz")
          + (string.IsNullOrWhiteSpace(u.StokKodu) ? "" : " · Stok kodu " + u.StokKodu)
        : "Listeden bir ürün seçin: toplam ve kritik stok burada görünür.";

    /// <summary>Hızlı düğmelerin gösterilmesi; çoklu seçimde de aynı hızlı girişler geçerlidir.</summary>
    public bool HizliMiktarGorunur => IslemYapilabilir && HizliMiktarlar.Count > 0;

    /// <summary>Verilen adetlerle hızlı düğme setini kurar.</summary>
    public void HizliMiktarlariAyarla(IEnumerable<long> adetler)
    {
        // Clearing before adding means repeated calls replace the button set instead of growing
        // it.
        HizliMiktarlar.Clear();
        foreach (var a in adetler)
        {
            HizliMiktarlar.Add(new HizliMiktarDugmesi(a));
        }
        // Changes to the collection do not raise this property's change, so it is raised by hand
        // once the set is rebuilt.
        OnPropertyChanged(nameof(HizliMiktarGorunur));
    }

    [RelayCommand]
    private void HizliMiktarEkle(HizliMiktarDugmesi? dugme)
    {
        if (dugme is null)
        {
            return;
        }
        // Without a selected product, as in multi-selection, the text is formatted as whole units.
        var ondalikli = Urun?.OndalikliMi ?? false;
        // Elle yazılan değer yoksa artış sıfırdan başlar.
        var mevcut = string.IsNullOrWhiteSpace(EklenecekMiktarMetni)
            ? 0L
            : Bicim.MiktarCoz(EklenecekMiktarMetni, true) ?? 0L;
        // Adet is in whole units and is multiplied by 1000 to match the scale of MiktarCoz and
        // Miktar. For example, pressing +50 on an empty field adds 50 000 and shows as 50. Text
        // that cannot be parsed counts as 0, so a press replaces it.
        EklenecekMiktarMetni = Bicim.Miktar(mevcut + dugme.Adet * 1000L, ondalikli);
    }

    /// <summary>Yeni seçili ürünün mevcut stoğu düzeltme alanına dolar; hazır miktar yeni ürünle geçerli değildir.</summary>
    partial void OnUrunChanged(UrunOzeti? value)
    {
        // A null selection empties the correction field, so no old product's stock is left behind.
        ToplamStokMetni = value is null ? string.Empty : Bicim.Miktar(value.MevcutStok, value.OndalikliMi);
        // Clearing the quantity stops an amount typed for the previous product from being applied
        // to the new one.
        EklenecekMiktarMetni = string.Empty;
    }

    /// <summary>Eklenecek miktar (serbest metin).</summary>
    [ObservableProperty]
    private string _eklenecekMiktarMetni = string.Empty;

    /// <summary>
    /// Düzeltme gerekçesi (örn. «sayım»).
    /// </summary>
    [ObservableProperty]
    private string _gerekce = string.Empty;

    [RelayCommand]
    private Task Ekle() => _isle(this, StokPaneliIslemi.Ekle);

    [RelayCommand]
    private Task Cikar() => _isle(this, StokPaneliIslemi.Cikar);

    /// <summary>
    /// This sets the stock to a new total rather than applying a change, and is handled separately
    /// from adding or removing.
    /// </summary>
    [RelayCommand]
    private Task ToplamiKaydet() => _isle(this, StokPaneliIslemi.ToplamiDuzelt);
}
