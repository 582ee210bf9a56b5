/*
 * Holds part of the quick-sale screen's view model: the sale's observable state and the code that
 * turns the current settings into payment options, favourite-button sizing and a layout name.
 * AyarlariBagla attaches a settings publisher and a sound player, and every later Degisti event
 * reruns AyarlariUygula. The stored layout name is combined with the short-screen flag to give the
 * effective layout, from which the layout flags and column widths are read. Observable fields
 * raise change notifications for their dependent text and command properties, so bindings refresh
 * when totals, cash or customer change.
 */
using System;
using System.Linq;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Donanim;
using VelnoZo.Servisler.Kampanyalar;

using CommunityToolkit.Mvvm.ComponentModel;
using Microsoft.EntityFrameworkCore;

using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.Fisler;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.OnKasa;
using VelnoZo.Sunum.Ozellikler;
using VelnoZo.Sunum.Terazi;

using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.Cariler;
using VelnoZo.Servisler.Vardiyalar;

namespace VelnoZo.Sunum.HizliSatis;

public sealed partial class HizliSatisViewModel : ObservableObject, IDisposable
{
    /// <summary>
    /// EtkinDuzen depends on this flag, so changing it re-raises notifications for every
    /// layout-derived property listed here.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(
        nameof(EtkinDuzen), nameof(DuzenKlasik), nameof(DuzenYanYana), nameof(DuzenGenisFavori),
        nameof(FavoriAlanYuksekligi), nameof(SolSutunGenisligi), nameof(OrtaSutunGenisligi),
        nameof(SagSutunGenisligi), nameof(DuzenSepetSolda), nameof(KompaktToplamGorunur),
        nameof(DuzenDegistirMetni))]
    private bool _kisaEkran;

    /// <summary>
    /// Any earlier publisher is unsubscribed before the new one is subscribed, so repeated calls
    /// never leave a handler attached twice. Settings are then applied at once rather than waiting
    /// for the first change event. If yayin is null, nothing is subscribed and Ayar falls back to
    /// the default values.
    /// </summary>
    public void AyarlariBagla(AyarYayini yayin, ISesCalici ses)
    {
        _ses = ses;
        if (_ayarYayini is not null)
            _ayarYayini.Degisti -= AyarlarDegisti;
        _ayarYayini = yayin;
        if (yayin is not null)
            yayin.Degisti += AyarlarDegisti;
        AyarlariUygula();
    }

    private void AyarlarDegisti(object? sender, AyarDegerleri e) => AyarlariUygula();

    /// <summary>
    /// Ayar is read once into a local, so every value below comes from the same settings snapshot
    /// even if the publisher changes mid-way.
    /// </summary>
    private void AyarlariUygula()
    {
        var ayar = Ayar;
        NakitAcik = ayar.OdemeTuruAcik(global::VelnoZo.Data.Varliklar.OdemeTuru.Nakit);
        KartAcik = ayar.OdemeTuruAcik(global::VelnoZo.Data.Varliklar.OdemeTuru.Kart);
        VeresiyeAcik = ayar.OdemeTuruAcik(global::VelnoZo.Data.Varliklar.OdemeTuru.Veresiye);
        // Banknote shortcut buttons are built only while cash payment is enabled; otherwise the
        // list is empty. In the size switch that follows, any unrecognised keyword gives the 132
        // by 136 button.
        HizliBanknotlar = NakitAcik
            ? ayar.HizliBanknotlar.Select(t => new BanknotDugmesi(t)).ToList()
            : Array.Empty<BanknotDugmesi>();
        (FavoriSutun, FavoriSatir) = ayar.FavoriIzgara;
        (FavoriDugmeGenisligi, FavoriDugmeYuksekligi) = ayar.Metin("Favori.DugmeBoyutu") switch
        {
            "Kucuk" => (108d, 112d),
            "Buyuk" => (160d, 164d),
            "EkstraBuyuk" => (196d, 200d),
            _ => (132d, 136d),
        };
        FavoriResimGoster = ayar.Mantik("Favori.ResimGoster");
        FavoriFiyatGoster = ayar.Mantik("Favori.FiyatGoster");
        FavoriYaziBoyutu = ayar.Sayi("Favori.YaziBoyutu");
        FavoriFiyatBoyutu = ayar.Sayi("Favori.FiyatBoyutu");
        FavoriBosluk = ayar.Sayi("Favori.Bosluk");
        FavoriKoseYuvarlakligi = ayar.Sayi("Favori.KoseYuvarlakligi");
        // Only Klasik, GenisFavori and SepetSolda are accepted as stored; any other text, for
        // example an empty value, becomes YanYana.
        var duzen = ayar.Metin("HizliSatis.Duzen");
        Duzen = duzen is "Klasik" or "GenisFavori" or "SepetSolda"
            ? ayar.Metin("HizliSatis.Duzen")
            : "YanYana";
        // Menu settings are reapplied on every settings change, and cafe settings only while
        // KafeModu is on.
        MenuAyarlariniUygula();
        if (KafeModu)
            KafeAyarlariniUygula();
    }

    /// <summary>
    /// Half of the configured spacing; with FavoriBosluk 12, each tile edge gets 6.
    /// </summary>
    public double FavoriDosemeKenari => FavoriBosluk / 2d;

    /// <summary>
    /// A short screen overrides Klasik and YanYana with GenisFavori, while GenisFavori and
    /// SepetSolda are kept. For example, KisaEkran true with Duzen Klasik gives GenisFavori, and
    /// with Duzen SepetSolda gives SepetSolda.
    /// </summary>
    public string EtkinDuzen =>
        KisaEkran && Duzen is not ("GenisFavori" or "SepetSolda") ? "GenisFavori" : Duzen;

    public bool DuzenKlasik => EtkinDuzen == "Klasik";
    public bool DuzenYanYana => EtkinDuzen == "YanYana";
    public bool DuzenGenisFavori => EtkinDuzen == "GenisFavori";
    public bool DuzenSepetSolda => EtkinDuzen == "SepetSolda";
    /// <summary>
    /// The compact total is shown only in the two layouts that a short screen can end up in.
    /// </summary>
    public bool KompaktToplamGorunur => DuzenGenisFavori || DuzenSepetSolda;

    /// <summary>
    /// Returns star-sized grid width text; GenisFavori widens the left column to 1.3* only when the
    /// screen is not short, and unknown layouts fall back to *.
    /// </summary>
    public string SolSutunGenisligi => EtkinDuzen switch
    {
        "YanYana" => "*",
        "GenisFavori" => KisaEkran ? "*" : "1.3*",
        "SepetSolda" => "1.25*",
        _ => "*",
    };

    public const string VardiyaYokMesaji =
        "Bu kasada açık vardiya yok. Satış yapmadan önce F7 ile vardiya açın.";

    private readonly IDbContextFactory<PosDbContext> _fabrika;
    private readonly KasaOturumu _oturum;
    private readonly IFisYazici _yazici;
    private readonly IDiyalogServisi _diyalog;
    private readonly IYoneticiOnayiSaglayici _onay;
    private readonly FisAyarlari _fisAyarlari;
    private readonly FisVerisiOlusturucu _fisOlusturucu;
    private readonly IBarkodKaynagi _barkodKaynagi;
    private readonly IArayuzDagitici _dagitici;
    private readonly TimeProvider _zaman;
    private readonly IOturumServisi _oturumServisi;
    private readonly IGezinmeServisi _gezinme;
    private readonly IOnKasaDiyaloglari _onKasaDiyaloglari;
    private bool _odemeSuruyor;
    private bool _kaynakBaslatildi;
    private bool _disposed;
    private Guid? _vardiyaAcIstekId;
    private Guid? _sonSatisId;

    /// <summary>
    /// Without an attached publisher, the built-in defaults are used, so AyarlariUygula works
    /// before AyarlariBagla has a publisher.
    /// </summary>
    private AyarDegerleri Ayar => _ayarYayini?.Guncel ?? AyarDegerleri.Varsayilanlar;
    private AyarYayini? _ayarYayini;
    private ISesCalici? _ses;
    private DateOnly? _gunSonuHatirlatilanGun;

    [ObservableProperty]
    private SepetSatiriViewModel? _seciliSatir;
    [ObservableProperty]
    private Guid _istekId;
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IndirimToplamMetni))]
    private long _fisIndirimi;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(AraToplamMetni))]
    private long _araToplam;

    /// <summary>
    /// Changing the discount total also refreshes the discount texts and re-evaluates whether
    /// IndirimiSilCommand can run.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(IndirimToplamMetni), nameof(IndirimVar), nameof(IndirimAciklamasi),
        nameof(MusteriKazanciMetni))]
    [NotifyCanExecuteChangedFor(nameof(IndirimiSilCommand))]
    private long _indirimToplam;

    [ObservableProperty]
    private long _kdvToplam;
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(GenelToplamMetni))]
    private long _genelToplam;
    [ObservableProperty]
    private int _urunAdedi;
    [ObservableProperty]
    private MesajTuru _mesajTuru = MesajTuru.Bilgi;
    /// <summary>
    /// The shift badge text depends on both the open flag and the opening time, so each of them
    /// notifies it.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(VardiyaRozetMetni))]
    private bool _vardiyaAcik;
    [ObservableProperty]
    private Guid? _acikVardiyaId;
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(VardiyaRozetMetni))]
    private DateTime? _vardiyaAcilisZamani;
    [ObservableProperty]
    private bool _yonetimPaneliGorebilir;
    [ObservableProperty]
    private bool _mesgul;
    [ObservableProperty]
    private string? _sonFisNo;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SonParaUstuMetni))]
    private long _sonParaUstu;

    [ObservableProperty]
    private bool _fisBasilamadi;
    [ObservableProperty]
    private FisVerisi? _sonFis;

    [ObservableProperty]
    private ZRaporu? _sonRapor;
    public const string SepetDoluGezinmeMesaji =
        "Sepette ürün var. Ekrandan ayrılmadan önce satışı tamamlayın ya da F3 ile işlemi iptal edin.";

    private readonly IGorselSecici _gorselSecici;
    private readonly ITartimServisi _tartim;
    [ObservableProperty]
    private bool _favoriVar;

    private bool _fisAnahtariYuklendi;

    // Kafe ekranı — dokunmatik sekmeler, ürün kartı ızgarası ve bekleyen satırlar.
    [ObservableProperty, NotifyPropertyChangedFor(nameof(KafeBaslik))]
    private KafeMenuSekmesi? _seciliKafeMenusu;

    [ObservableProperty]
    private int? _sonCagriNo;

    [ObservableProperty]
    private bool _kafeKategoriSolda;

    [ObservableProperty]
    private bool _kafeFiyatAlt;
    private KuponSonucu? _kupon;
    private DamgaKartiTanimi? _damgaKarti;
    [ObservableProperty]
    private long _kuponIndirimi;

    [ObservableProperty]
    private long _damgaIndirimi;
    private int _eklemeSayaci;
    [ObservableProperty, NotifyPropertyChangedFor(nameof(KonumMetni))]
    private MenuSekmesi? _seciliSekme;

    /// <summary>
    /// A page change refreshes the page text and the availability of both paging commands.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(SayfaMetni)), NotifyCanExecuteChangedFor(nameof(OncekiSayfaCommand), nameof(SonrakiSayfaCommand))]
    private int _sayfa;

    /// <summary>
    /// Setting or clearing the sale's customer refreshes all customer-related display properties
    /// together.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(MusteriVar), nameof(MusteriMetni), nameof(MusteriNotu), nameof(MusteriNotuVar))]
    private MusteriSatisBilgisi? _satisMusterisi;

    [ObservableProperty, NotifyPropertyChangedFor(nameof(MusteriMetni))]
    private long _puanKullanimi;

    /// <summary>
    /// Each change to the cash received recomputes the change and remaining-cash values and their
    /// texts.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(AlinanNakitVar), nameof(AlinanNakitMetni), nameof(ParaUstu), nameof(ParaUstuMetni), nameof(KalanNakit), nameof(KalanNakitMetni))]
    private long _alinanNakit;
    private readonly IOzellikSecimDiyalogu _ozellikSecici;
    private readonly IPosCihazi _pos;

    [ObservableProperty]
    private bool _posBekleniyor;

    private bool _seriSatisYuklendi;
    /// <summary>
    /// Holds only the last removed row, its index and the version of its undo offer, so only one
    /// removal can be undone.
    /// </summary>
    private (SepetSatiriViewModel Satir, int Indeks, long Surum)? _sonSilinen;
    private long _geriAlSurumu;
    [ObservableProperty]
    private bool _geriAlGorunur;
}
