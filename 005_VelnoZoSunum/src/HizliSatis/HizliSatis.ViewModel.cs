using VelnoZo_POS.Sunum.Odeme;
using VelnoZo.Servisler.AdisyonServisi;
using VelnoZo.Servisler.SatisDovusturmeServisi;
using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.Extensions.DependencyInjection;
namespace VelnoZo.Sunum.HizliSatis;
public sealed partial class HizliSatisViewModel : ObservableObject, IDisposable
{
    [ObservableProperty] private IReadOnlyList<BanknotDugmesi> hizliBanknotlar = [];
    /// <summary>
    /// The favourite grid fields copy Ayarlarim once, when the view model is built. A later change
    /// to the settings does not reach an existing instance unless these properties are set again.
    /// </summary>
    [ObservableProperty] private int favoriSutun = Ayarlarim.FavoriSutun;
    [ObservableProperty] private int favoriSatir = Ayarlarim.FavoriSatir;
    [ObservableProperty] private double favoriDugmeGenisligi = Ayarlarim.FavoriDugmeGenisligi;
    [ObservableProperty] private double favoriDugmeYuksekligi = Ayarlarim.FavoriDugmeYuksekligi;
    [ObservableProperty] private bool favoriResimGoster = Ayarlarim.FavoriResimGoster;
    [ObservableProperty] private bool favoriFiyatGoster = Ayarlarim.FavoriFiyatGoster;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(FavoriAlanYuksekligi))]
    private double favoriYaziBoyutu = Ayarlarim.FavoriYaziBoyutu;

    [ObservableProperty] private double favoriFiyatBoyutu = Ayarlarim.FavoriFiyatBoyutu;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(FavoriAlanYuksekligi))]
    [NotifyPropertyChangedFor(nameof(FavoriDosemeKenari))]
    private double favoriBosluk = Ayarlarim.FavoriBosluk;

    [ObservableProperty] private double favoriKoseYuvarlakligi = Ayarlarim.FavoriKoseYuvarlakligi;

    /// <summary>
    /// Each name listed here is a computed property. It gets no change notice of its own, so any
    /// new property read from duzen must be added here.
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

    /// <summary>
    /// This list must match the one on duzen entry for entry. A layout property added to only one
    /// list goes stale in the view when the other field changes.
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
    private bool kisaEkran;

    [ObservableProperty] private string barkodGirdisi = "";
    [ObservableProperty] private SepetSatiriViewModel? seciliSatir;
    /// <summary>
    /// Each instance starts with a fresh identifier.
    /// </summary>
    [ObservableProperty] private Guid istekId = Guid.NewGuid();

    /// <summary>
    /// Both fisIndirimi and indirimToplam raise IndirimToplamMetni, so the discount text refreshes
    /// when either one is set.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IndirimToplamMetni))]
    private long fisIndirimi;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(AraToplamMetni))]
    private long araToplam;

    /// <summary>
    /// This also re-queries IndirimiSilCommand.CanExecute, so the remove-discount button enables or
    /// disables as soon as the total changes.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IndirimToplamMetni))]
    [NotifyPropertyChangedFor(nameof(IndirimVar))]
    [NotifyPropertyChangedFor(nameof(IndirimAciklamasi))]
    [NotifyPropertyChangedFor(nameof(MusteriKazanciMetni))]
    [NotifyCanExecuteChangedFor(nameof(IndirimiSilCommand))]
    private long indirimToplam;

    [ObservableProperty] private long kdvToplam;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(GenelToplamMetni))]
    private long genelToplam;

    /// <summary>
    /// The quantity starts at 1, so a scanned item is added once unless the quantity is changed.
    /// </summary>
    [ObservableProperty] private int urunAdedi = 1;
    [ObservableProperty] private string mesaj = "Stok kartı barkodu veya QR kodu okutun";
}
