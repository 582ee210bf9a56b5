/*
 * Holds the product form's observable state: typed inputs kept as raw text, dropdown selections,
 * barcode entry fields, per-field validation messages and café display settings. The
 * CommunityToolkit generator turns each field into a public property that raises change
 * notifications. Some fields also re-notify the derived properties OzellikKullanilabilir,
 * FormHatasiVar or FormKafeRengiGorunen.
 */
using VelnoZo.Servisler.KatalogVeCari;
using CommunityToolkit.Mvvm.ComponentModel;

namespace VelnoZo.Sunum.YonetimPaneli;

public sealed partial class UrunYonetimiViewModel : YonetimBolumu
{
    [ObservableProperty] private KatalogSecenegi? formKdv;
    /// <summary>
    /// Changing the unit re-notifies OzellikKullanilabilir, so bindings re-read it.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(OzellikKullanilabilir))]
    private KatalogSecenegi? formBirim;
    /// <summary>
    /// Numeric inputs stay strings so any typed text can be held; the critical stock starts at
    /// "30".
    /// </summary>
    [ObservableProperty] private string formKritikStokMetni = "30";
    [ObservableProperty] private bool formAktif = true;

    [ObservableProperty] private string formHizliTusMetni = "1";

    [ObservableProperty] private string formSatisFiyatiMetni = "";
    [ObservableProperty] private string formAlisFiyatiMetni = "";
    [ObservableProperty] private string formAcilisStoguMetni = "";

    /// <summary>
    /// The weighed flag also feeds OzellikKullanilabilir, like the unit above.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(OzellikKullanilabilir))]
    private bool formTeraziliMi;
    [ObservableProperty] private string formTeraziKodu = "0000000";

    [ObservableProperty] private string mevcutFiyatMetni = "";
    [ObservableProperty] private string mevcutStokMetni = "";
    [ObservableProperty] private string yeniFiyatMetni = "";
    [ObservableProperty] private string yeniBarkodMetni = "";
    /// <summary>
    /// The barcode multiplier starts at "1" rather than empty.
    /// </summary>
    [ObservableProperty] private string yeniBarkodCarpanMetni = "1";
    [ObservableProperty] private string yeniBarkodOzelFiyatMetni = "";

    /// <summary>Barkodlar tablosunda seçili satır.</summary>
    [ObservableProperty] private BarkodSatiri? seciliBarkod;

    /// <summary>Alan-bazlı doğrulama hataları.</summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(FormHatasiVar))] private string? barkodHatasi;
    /// <summary>
    /// Every error field re-notifies FormHatasiVar. A new error field needs the same attribute, or
    /// bindings to FormHatasiVar will not refresh when it changes.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(FormHatasiVar))] private string? adHatasi;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(FormHatasiVar))] private string? satisFiyatiHatasi;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(FormHatasiVar))] private string? alisFiyatiHatasi;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(FormHatasiVar))] private string? acilisStoguHatasi;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(FormHatasiVar))] private string? kritikStokHatasi;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(FormHatasiVar))] private string? hizliTusHatasi;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(FormHatasiVar))] private string? formHatasi;
    [ObservableProperty] private bool formKafeGoster;

    [ObservableProperty] private KatalogSecenegi? formKafeKategori;
    /// <summary>
    /// Setting the colour re-notifies FormKafeRengiGorunen; the default is a hex colour string.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(FormKafeRengiGorunen))]
    private string formKafeRengi = "#6B7280";

    [ObservableProperty] private string formKafeSiraMetni = "";

    [ObservableProperty] private bool kafeDegisti;
}
