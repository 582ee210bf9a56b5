/*
 * Holds the bindable state of a quick-sale screen: banknote buttons, favourite-grid sizing and
 * display options, a layout choice, barcode input and a status message. The CommunityToolkit
 * source generator turns each field into a public property that raises PropertyChanged. Dependent
 * names listed in the attributes are notified alongside it.
 */
using CommunityToolkit.Mvvm.ComponentModel;
namespace VelnoZo.Sunum.HizliSatis;
public sealed partial class HizliSatisViewModel : ObservableObject, IDisposable
{
    /// <summary>
    /// Starts as an empty list rather than null.
    /// </summary>
    [ObservableProperty] private IReadOnlyList<BanknotDugmesi> hizliBanknotlar = [];
    /// <summary>
    /// The favourite grid fields start from these values until the settings are applied. A later change
    /// to the settings does not reach an existing instance unless these properties are set again.
    /// </summary>
    [ObservableProperty] private int favoriSutun = 5;
    [ObservableProperty] private int favoriSatir = 4;
    [ObservableProperty] private double favoriDugmeGenisligi = 132;
    [ObservableProperty] private double favoriDugmeYuksekligi = 136;
    [ObservableProperty] private bool favoriResimGoster = true;
    [ObservableProperty] private bool favoriFiyatGoster = true;

    /// <summary>
    /// A font-size change also notifies FavoriAlanYuksekligi.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(FavoriAlanYuksekligi))]
    private double favoriYaziBoyutu = 14;

    [ObservableProperty] private double favoriFiyatBoyutu = 13;

    /// <summary>
    /// One spacing change notifies two dependent names.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(FavoriAlanYuksekligi))]
    [NotifyPropertyChangedFor(nameof(FavoriDosemeKenari))]
    private double favoriBosluk = 8;

    [ObservableProperty] private double favoriKoseYuvarlakligi = 8;

    /// <summary>
    /// Each change to the layout value notifies eleven dependent names in one step.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(EtkinDuzen))]
    [NotifyPropertyChangedFor(nameof(DuzenKlasik))]
    [NotifyPropertyChangedFor(nameof(DuzenYanYana))]
    [NotifyPropertyChangedFor(nameof(DuzenGenisFavori))]
    [NotifyPropertyChangedFor(nameof(FavoriAlanYuksekligi))]
    [NotifyPropertyChangedFor(nameof(SolSutunGenisligi))]
    [NotifyPropertyChangedFor(nameof(OrtaSutunGenisligi))]
    [NotifyPropertyChangedFor(nameof(SagSutunGenisligi))]
    [NotifyPropertyChangedFor(nameof(DuzenSepetSolda))]
    [NotifyPropertyChangedFor(nameof(KompaktToplamGorunur))]
    [NotifyPropertyChangedFor(nameof(DuzenDegistirMetni))]
    private string duzen = "";

    [ObservableProperty] private string barkodGirdisi = "";


    /// <summary>
    /// The generated setter raises notifications only when the new value differs from the current
    /// one.
    /// </summary>
    [ObservableProperty] private string mesaj = "Stok kartı barkodu veya QR kodu okutun";
}
