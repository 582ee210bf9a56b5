/*
 * Declares the bindable state of the product management panel, grouped into form, list, QR,
 * ingredients and recipe sections, as private fields that the CommunityToolkit MVVM source
 * generator turns into public properties raising change notifications. No logic runs here beyond
 * those generated setters. Numeric inputs such as desi, weight, package quantity, calories and
 * recipe quantity are held as strings, and several fields start with preset text.
 */
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;
using ClosedXML.Excel;
using Microsoft.EntityFrameworkCore;
using PdfSharp.Drawing;
using PdfSharp.Pdf;
using QRCoder;
using MigraTable = MigraDoc.DocumentObjectModel.Table;

namespace VelnoZo.Sunum.YonetimPaneli;

public sealed partial class UrunYonetimiViewModel : YonetimBolumu
{
    // Form alanlari
    [ObservableProperty]
    private KatalogSecenegi? _formMarka;

    [ObservableProperty]
    private string _formSku = "";

    [ObservableProperty]
    private string _formGrupKodu = "";

    [ObservableProperty]
    private bool _formSatisaKapali;

    [ObservableProperty]
    private bool _formVergiHaric;

    [ObservableProperty]
    private string _formKargoSirketi = "";

    /// <summary>
    /// The package unit starts as Kutu rather than empty.
    /// </summary>
    [ObservableProperty]
    private string _formPaketBirimi = "Kutu";

    [ObservableProperty]
    private string _formDesiMetni = "";

    [ObservableProperty]
    private string _formAgirlikMetni = "";

    [ObservableProperty]
    private string _formPaketMiktariMetni = "";

    [ObservableProperty]
    private string _formHazirlanmaBolumu = "";

    [ObservableProperty]
    private string _formKurs = "Urun Mudurlugu";

    [ObservableProperty]
    private string _karMetni = "";

    /// <summary>
    /// Message kind paired with the text above; it starts as Bilgi.
    /// </summary>
    [ObservableProperty]
    private MesajTuru _karTuru = MesajTuru.Bilgi;

    // Liste
    [ObservableProperty]
    private string _seciliKategoriFiltresi;

    /// <summary>
    /// Changing the sort choice also raises PropertyChanged for KategoriyeGoreGruplu, so anything
    /// bound to that property re-reads it whenever the sort changes.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(KategoriyeGoreGruplu))]
    private SecimOgesi<UrunSiralamasi> _seciliSiralama;

    [ObservableProperty]
    private string _listeOzeti = "";

    [ObservableProperty]
    private string _kritikAciklamasi = "";

    [ObservableProperty]
    private string _kartStokAciklamasi = "";

    // QR
    [ObservableProperty]
    private bool _formQrGoster;

    /// <summary>
    /// The QR description starts with a preset sku=URN-0001 string.
    /// </summary>
    [ObservableProperty]
    private string _formQrAciklama = "sku=URN-0001";

    /// <summary>
    /// Held as text and starts as the string 1.
    /// </summary>
    [ObservableProperty]
    private string _formQrEtiketler = "1";

    [ObservableProperty]
    private bool _formTukendi;

    [ObservableProperty]
    private bool _qrDegisti;

    // Icindekiler ve kalori
    [ObservableProperty]
    private string _formIcindekiler = "";

    [ObservableProperty]
    private string _formKaloriMetni = "";

    // Recete
    [ObservableProperty]
    private SecimOgesi<ReceteStokModu>? _seciliReceteModu;

    [ObservableProperty]
    private UrunOzeti? _seciliMalzeme;

    [ObservableProperty]
    private string _malzemeAramaMetni = "";

    /// <summary>
    /// The recipe quantity is text and starts at 1.
    /// </summary>
    [ObservableProperty]
    private string _receteMiktarMetni = "1";

    [ObservableProperty]
    private ReceteSatirGorunumu? _seciliReceteSatiri;

    /// <summary>
    /// Starting summary text, shown until something assigns a new value.
    /// </summary>
    [ObservableProperty]
    private string _receteOzetMetni = "Recete girisine gecildiginde urune bagli recete satirlari burada gorunur.";

    [ObservableProperty]
    private bool _receteDegisti;
}
