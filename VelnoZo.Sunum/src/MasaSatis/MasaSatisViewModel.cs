/*
 * Drives a two-stage table-service screen. In the entry stage, a table number is typed on the
 * keypad or tapped on the area-filtered grid; it is resolved through MasaSatisServisi and the
 * table's open ticket, if any, is loaded. In the order stage, the Kalemler rows are edited locally
 * and only written back when a save runs. Database work opens a PosDbContext from the factory for
 * each operation and disposes it afterwards, and failures are reported through Bildir instead of
 * being rethrown. The shared state is _adisyon (the ticket as last read back), _kanal and the
 * delivery customer fields, which MasaGirisineDonAsync clears together. KalemleriYukle must follow
 * every change of _adisyon so rows, totals and button texts match it.
 */
using System.Collections.ObjectModel;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Donanim;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Sunum.Fisler;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.Garson;
using VelnoZo.Sunum.HizliSatis;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Ozellikler;
using VelnoZo.Sunum.Terazi;
using VelnoZo.Sunum.Yazdirma;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.MasaSatis;

/// <summary>
/// Masa satış ekranı: iki aşamalı akış.
/// 1) Masa girişi — masa numarası numpad'i ya da alan sekmeli masa ızgarası; boş masada yeni adisyon,
///    dolu masada açık adisyon yüklenir.
/// 2) Sipariş — ürün paneli (kategori sekmeleri, arama, barkod) + sipariş listesi (artı/eksi, sil, iskonto,
///    ikram, kurs) + toplam / ödenen / kalan şeridi; Kaydet, Ödeme Al, masa taşı/birleştir, iptal.
/// Paket / gel-al siparişleri ve rezervasyonlar da bu ekrandan yönetilir.
/// </summary>
public sealed partial class MasaSatisViewModel : ObservableObject
{
    /// <summary>
    /// Set from outside after construction. BaslatAsync consults it once after loading to open a
    /// table a notification is waiting on; a null value means no table is opened that way.
    /// </summary>
    public VelnoZo.Sunum.Garson.BildirimMerkezi? BildirimMerkezi { get; set; }

    private async Task BekleyenBildirimMasasiniAcAsync()
    {
        // BekleyenMasayiAl yields a nullable table number, and the pattern below only proceeds
        // when a value came back.
        var masaNo = BildirimMerkezi?.BekleyenMasayiAl();
        if (masaNo is { } no)
            await BildirimdenMasaAcAsync(no);
    }

    /// <summary>
    /// Opens a table on behalf of a notification. It is ignored for non-positive numbers or while
    /// another operation runs, and refused with a warning when the current ticket has unsaved
    /// edits. Otherwise it leaves any open order stage and takes the same MasaAcAsync path as the
    /// keypad.
    /// </summary>
    public async Task BildirimdenMasaAcAsync(int masaNo)
    {
        if (masaNo <= 0 || Mesgul)
            return;
        if (KaydedilmemisDegisiklikVar)
        {
            Bildir($"Masa {masaNo} bildirimi: önce bu adisyondaki değişiklikleri kaydedin (Kaydet) ya da geri alın.",
                MesajTuru.Uyari);
            return;
        }
        // Leaving the order stage first resets ticket, channel and rows; the unsaved-edit check
        // above has already stopped the call when it reports pending edits.
        if (SipariteMi)
            await MasaGirisineDonAsync(null, MesajTuru.Bilgi);

        // The number is written into the keypad buffer so MasaAcAsync parses and validates it
        // exactly as a typed entry; an unknown table therefore shows the keypad error.
        MasaNoMetni = masaNo.ToString(Bicim.Tr);
        await MasaAcAsync();
    }

    /// <summary>
    /// Builds a campaign preview for one product. It returns null when no active rules are loaded.
    /// Otherwise it returns a delegate that, given a quantity and unit price, asks
    /// KampanyaMotoru.EnIyi for the best rule for this product and its category. Ekle uses it both
    /// to stamp new rows and to check whether merging into an existing row keeps the same campaign.
    /// </summary>
    private Func<long, long, VelnoZo.Servisler.Kampanyalar.KampanyaSonucu?>? KampanyaOnizlemesi(
        Guid urunId, bool ondalikli)
    {
        if (_kampanyalar.Count == 0)
            return null;
        // The category comes from the loaded catalog; a product missing there is passed with a
        // null category.
        var kategori = _katalog.Urunler.FirstOrDefault(u => u.UrunId == urunId)?.KategoriId;
        // The local time is fixed when the delegate is built, so every call through it evaluates
        // time-bound rules against the moment Ekle ran.
        var zaman = TimeZoneInfo.ConvertTime(_zaman.GetUtcNow(), _zaman.LocalTimeZone).DateTime;
        // The rule list is captured into a local so the delegate keeps this snapshot even if
        // BaslatAsync later assigns a new list.
        var kurallar = _kampanyalar;
        return (miktar, fiyat) => VelnoZo.Servisler.Kampanyalar.KampanyaMotoru.EnIyi(
            kurallar, new VelnoZo.Servisler.Kampanyalar.KampanyaSatiri(urunId, kategori, miktar, fiyat, ondalikli), zaman);
    }
    /// <summary>
    /// Shared text for an invalid table number. It is shown on the keypad as GirisHatasi and as a
    /// warning after the move, merge and item-move number prompts.
    /// </summary>
    public const string HataliMasaMesaji = "Hatalı masa";

    private readonly IDbContextFactory<PosDbContext> _fabrika;
    private readonly IOturumServisi _oturum;
    private readonly IDiyalogServisi _diyalog;
    private readonly IYoneticiOnayiSaglayici _onay;
    private readonly IGezinmeServisi? _gezinme;
    private readonly IMasaSatisDiyaloglari? _diyaloglar;
    private readonly IFisYazici? _yazici;
    private readonly FisAyarlari? _fisAyarlari;
    private readonly AyarYayini? _ayarlar;
    private readonly TimeProvider _zaman;
    private readonly ITartimServisi? _tartim;
    private readonly IOzellikSecimDiyalogu? _ozellikSecici;
    private readonly BolumYazdirici? _bolumYazdirici;
    /// <summary>
    /// Starts as an empty catalog so filtering and lookups work before BaslatAsync has loaded
    /// anything; it is replaced as a whole on load.
    /// </summary>
    private SatisKatalogu _katalog = new([], []);
    private IReadOnlyList<VelnoZo.Servisler.Kampanyalar.KampanyaKurali> _kampanyalar = [];
    /// <summary>
    /// Holds the department-printer problem text from the latest print. Callers reset it to null
    /// before printing and append it to their own message afterwards.
    /// </summary>
    private string? _yazdirmaUyarisi;
    /// <summary>
    /// The ticket as last read from the database, or null for a ticket not saved yet. Rows, paid
    /// amount, course state, the bill-request flag and the change check are all derived from it.
    /// </summary>
    private VelnoZo.Servisler.MasaSatis.AdisyonDetayi? _adisyon;
    /// <summary>
    /// Id sent when saving a ticket that does not exist yet. It is regenerated from UuidV7.Yeni
    /// after every save and whenever a table or delivery order is opened, so each new ticket gets
    /// its own id.
    /// </summary>
    private Guid _yeniAdisyonId = VelnoZo.Data.Ortak.UuidV7.Yeni();
    private SatisKanali _kanal = SatisKanali.Masa;
    /// <summary>
    /// True only while a confirmed navigation is being awaited, which makes
    /// KaydedilmemisDegisiklikVar report false during that window.
    /// </summary>
    private bool _kapanisOnaylandi;
    /// <summary>
    /// Delivery customer fields are only sent with a save. They are cleared after a delivery ticket
    /// is first saved and whenever the screen returns to table entry.
    /// </summary>
    private string? _paketMusteriAdi;
    private string? _paketMusteriTelefon;
    private string? _paketTeslimatAdresi;
    private Guid? _paketMusteriId;

    /// <summary>
    /// Four services are mandatory and rejected when null; the rest are optional. Each feature that
    /// needs an optional service (payment window, printers, scale, option picker, settings,
    /// navigation) checks for null and either falls back or reports that it is unavailable. A
    /// missing TimeProvider defaults to the system clock.
    /// </summary>
    public MasaSatisViewModel(IDbContextFactory<PosDbContext> fabrika, IOturumServisi oturum,
        IDiyalogServisi diyalog, IYoneticiOnayiSaglayici onay,
        IGezinmeServisi? gezinme = null, IMasaSatisDiyaloglari? diyaloglar = null,
        IFisYazici? yazici = null, FisAyarlari? fisAyarlari = null, AyarYayini? ayarlar = null, TimeProvider? zaman = null,
        ITartimServisi? tartim = null, IOzellikSecimDiyalogu? ozellikSecici = null,
        BolumYazdirici? bolumYazdirici = null)
    {
        _bolumYazdirici = bolumYazdirici;
        _tartim = tartim;
        _ozellikSecici = ozellikSecici;
        _fabrika = fabrika ?? throw new ArgumentNullException(nameof(fabrika));
        _oturum = oturum ?? throw new ArgumentNullException(nameof(oturum));
        _diyalog = diyalog ?? throw new ArgumentNullException(nameof(diyalog));
        _onay = onay ?? throw new ArgumentNullException(nameof(onay));
        _gezinme = gezinme;
        _diyaloglar = diyaloglar;
        _yazici = yazici;
        _fisAyarlari = fisAyarlari;
        _ayarlar = ayarlar;
        _zaman = zaman ?? TimeProvider.System;
        // Rows added to Kalemler get SatirDegisti attached so edits inside a row refresh totals,
        // and rows listed in OldItems are detached. Every collection change also recomputes totals
        // and the change flag.
        Kalemler.CollectionChanged += (_, e) =>
        {
            if (e.NewItems is not null)
                foreach (AdisyonSatiriViewModel y in e.NewItems)
                    y.PropertyChanged += SatirDegisti;
            if (e.OldItems is not null)
                foreach (AdisyonSatiriViewModel y in e.OldItems)
                    y.PropertyChanged -= SatirDegisti;
            ToplamlariGuncelle();
        };
        // The user caption is computed once here and does not follow later session changes.
        var aktif = oturum.Aktif;
        KullaniciMetni = aktif is null ? string.Empty : $"{aktif.AdSoyad} · {aktif.RolAdi}";
    }

    // ---- Durum ----

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(MasaGirisindeMi))]
    [NotifyPropertyChangedFor(nameof(SipariteMi))]
    private MasaSatisAsamasi _asama = MasaSatisAsamasi.MasaGirisi;

    /// <summary>
    /// Keypad buffer: holds at most four digits and is cleared after each successful open or
    /// rejected entry.
    /// </summary>
    [ObservableProperty] private string _masaNoMetni = string.Empty;

    /// <summary>
    /// A non-empty value means the last keypad entry was rejected; TusBas clears it on the next
    /// digit.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(GirisHatasiVar))]
    private string _girisHatasi = string.Empty;

    /// <summary>
    /// Null in the entry stage. It is set for a real table, for a draft delivery order with a
    /// placeholder table, or for a loaded delivery ticket.
    /// </summary>
    [NotifyPropertyChangedFor(nameof(AktifMasaBasligi))]
    [ObservableProperty] private MasaOzeti? _aktifMasa;
    [ObservableProperty] private string _adisyonBilgisi = string.Empty;
    [ObservableProperty] private string _mesaj = string.Empty;
    [ObservableProperty] private MesajTuru _mesajTuru;
    /// <summary>
    /// Re-entry guard: the table-open, save, cancel and move commands return immediately while it
    /// is true.
    /// </summary>
    [ObservableProperty] private bool _mesgul;

    public bool MasaGirisindeMi => Asama == MasaSatisAsamasi.MasaGirisi;

    public bool SipariteMi => Asama == MasaSatisAsamasi.Siparis;

    public bool GirisHatasiVar => GirisHatasi.Length > 0;

    /// <summary>
    /// Reads 'Aktif Adisyon' once the ticket exists in the database and 'Yeni Adisyon' before the
    /// first save. Because it also depends on _adisyon, KalemleriYukle raises its change
    /// notification explicitly.
    /// </summary>
    public string AktifMasaBasligi => AktifMasa is null
        ? string.Empty
        : _adisyon is not null ? $"{AktifMasa.Ad} - Aktif Adisyon" : $"{AktifMasa.Ad} - Yeni Adisyon";

    public string KullaniciMetni { get; }

    /// <summary>Tüm masalar. <see cref="GorunenMasalar"/>, üstteki alan sekmesiyle seçili olanlardır.</summary>
    public ObservableCollection<MasaDugmesi> Masalar { get; } = [];

    /// <summary>Seçili alan sekmesindeki masalar.</summary>
    public ObservableCollection<MasaDugmesi> GorunenMasalar { get; } = [];

    /// <summary>Masası bulunan alanların sekmeleri ("Tümü" her zaman en başta, varsa Alansız en sonda).
    /// Yalnızca "Tümü" kalırsa sekme çubuğu gösterilmez.</summary>
    public ObservableCollection<MasaAlaniSekmesi> AlanSekmeleri { get; } = [];

    /// <summary>Alansız masalar sekmesinin etiketi.</summary>
    public const string AlansizAdi = "Alansız";

    /// <summary>
    /// Changing the selected area tab rebuilds GorunenMasalar through OnSeciliAlanSekmesiChanged.
    /// </summary>
    [ObservableProperty] private MasaAlaniSekmesi? _seciliAlanSekmesi;
    [ObservableProperty] private bool _alanSekmeleriGorunur;

    partial void OnSeciliAlanSekmesiChanged(MasaAlaniSekmesi? value) => GorunenMasalariDoldur();

    public ObservableCollection<KategoriSekmesi> Kategoriler { get; } = [];

    public ObservableCollection<FavoriKutucugu> Urunler { get; } = [];

    public ObservableCollection<AdisyonSatiriViewModel> Kalemler { get; } = [];

    [ObservableProperty] private KategoriSekmesi? _seciliKategori;
    [ObservableProperty] private string _aramaMetni = string.Empty;
    [ObservableProperty] private AdisyonSatiriViewModel? _seciliKalem;
    [ObservableProperty] private string _toplamMetni = Bicim.Para(0);
    [ObservableProperty] private string _odenenMetni = Bicim.Para(0);
    [ObservableProperty] private string _kalanMetni = Bicim.Para(0);
    [ObservableProperty] private bool _odemeVar;
    [ObservableProperty] private bool _adisyonBos = true;
    [ObservableProperty] private bool _degisiklikVar;
    [ObservableProperty] private bool _gelAlDurumuVar;
    [ObservableProperty] private bool _paketSiparisiVar;
    [ObservableProperty] private bool _rezervasyonVar;

    /// <summary>
    /// The category tab and the search text both rebuild the product tiles; a non-empty search text
    /// takes precedence over the tab.
    /// </summary>
    partial void OnSeciliKategoriChanged(KategoriSekmesi? value) => UrunleriFiltrele();

    partial void OnAramaMetniChanged(string value) => UrunleriFiltrele();

    public ObservableCollection<GelAlDurumSatiri> GelAlDurumlari { get; } = [];

    public ObservableCollection<PaketSiparisDugmesi> PaketSiparisleri { get; } = [];

    public ObservableCollection<RezervasyonSatiri> YaklasanRezervasyonlar { get; } = [];

    /// <summary>
    /// A null tab or the 'Tümü' tab shows every table, and any other tab matches on AlanId. The
    /// 'Alansız' tab therefore has a null AlanId and shows exactly the tables without an area.
    /// </summary>
    private void GorunenMasalariDoldur()
    {
        var sekme = SeciliAlanSekmesi;
        GorunenMasalar.Clear();
        foreach (var m in Masalar.Where(m =>
                     sekme is null || sekme.Tumu || m.Masa.AlanId == sekme.AlanId))
            GorunenMasalar.Add(m);
    }

    /// <summary>
    /// Rebuilds the area tabs from the current Masalar, so MasalariYenileAsync fills Masalar before
    /// calling this.
    /// </summary>
    private void AlanSekmeleriniKur(IReadOnlyList<MasaAlaniOzeti> alanlar)
    {
        var secili = SeciliAlanSekmesi;
        AlanSekmeleri.Clear();
        // 'Tümü' is always first and counts every table along with the occupied ones.
        AlanSekmeleri.Add(new MasaAlaniSekmesi(null, "Tümü", Masalar.Count, Masalar.Count(m => m.Dolu), Tumu: true));

        foreach (var alan in alanlar)
        {
            var masalari = Masalar.Where(m => m.Masa.AlanId == alan.AlanId).ToList();
            // Areas without tables get no tab.
            if (masalari.Count > 0)
                AlanSekmeleri.Add(new MasaAlaniSekmesi(alan.AlanId, alan.Ad, masalari.Count, masalari.Count(m => m.Dolu)));
        }

        var alansiz = Masalar.Where(m => m.Masa.AlanId is null).ToList();
        // Visibility is decided before 'Alansız' is appended. When only 'Tümü' exists, the bar is
        // hidden and no 'Alansız' tab is added. Example: two named areas plus three unassigned
        // tables give Tümü, A, B, Alansız; no named areas give just Tümü and a hidden bar.
        AlanSekmeleriGorunur = AlanSekmeleri.Count > 1;
        if (AlanSekmeleriGorunur && alansiz.Count > 0)
            AlanSekmeleri.Add(new MasaAlaniSekmesi(null, AlansizAdi, alansiz.Count, alansiz.Count(m => m.Dolu)));

        // The previous selection is restored by matching Tumu, AlanId and name, which also
        // separates 'Tümü' from 'Alansız' even though both have a null AlanId. If that tab
        // vanished, the selection falls back to 'Tümü'.
        SeciliAlanSekmesi = AlanSekmeleri.FirstOrDefault(x =>
            secili is not null && x.Tumu == secili.Tumu && x.AlanId == secili.AlanId && x.Ad == secili.Ad) ?? AlanSekmeleri[0];
        // Called explicitly so the grid is refilled even when the selection setter raised no
        // change.
        GorunenMasalariDoldur();
    }

    /// <summary>
    /// Single status-line channel. Each call replaces the previous message, so the last call in a
    /// flow is what the user sees.
    /// </summary>
    private void Bildir(string mesaj, MesajTuru tur = MesajTuru.Bilgi)
    {
        Mesaj = mesaj;
        MesajTuru = tur;
    }

    /// <summary>
    /// Reading this with no active session throws InvalidOperationException. Commands that read it
    /// inside their try blocks turn that into a reported error.
    /// </summary>
    private Guid PersonelId =>
        _oturum.Aktif?.PersonelId ?? throw new InvalidOperationException("Oturum kapalı; yeniden giriş yapın.");

    /// <summary>Ekran açıldığında yükleme: satış kataloğu (kategoriler + favori kutucuklar) ve masa planı.</summary>
    public async Task BaslatAsync()
    {
        try
        {
            // One context serves the catalog, the campaign rules and the table plan. It is passed
            // to MasalariYenileAsync so that method does not open and dispose its own.
            await using var db = await _fabrika.CreateDbContextAsync();
            _katalog = await new MasaKatalogServisi(db).GetirAsync();
            _kampanyalar = await VelnoZo.Servisler.Kampanyalar.KampanyaServisi.AktifKurallarAsync(db);

            Kategoriler.Clear();
            Kategoriler.Add(new KategoriSekmesi(null, "Tümü", string.Empty));
            // The 'Favoriler' tab appears only when at least one product has a quick-key order.
            if (_katalog.Urunler.Any(u => u.HizliTusSirasi is not null))
                Kategoriler.Add(new KategoriSekmesi(null, "Favoriler", string.Empty, Favoriler: true));
            // Categories with no products in the loaded catalog get no tab.
            foreach (var k in _katalog.Kategoriler.Where(k => _katalog.Urunler.Any(u => u.KategoriId == k.KategoriId)))
                Kategoriler.Add(new KategoriSekmesi(k.KategoriId, k.Ad, k.Renk));

            // Selecting 'Tümü' can trigger filtering through the change callback; the explicit
            // call makes sure the tiles are rebuilt even when the setter raised no change.
            SeciliKategori = Kategoriler[0];
            UrunleriFiltrele();

            await MasalariYenileAsync(db);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // A load failure stops here, so a pending notification is not opened on a half-loaded
            // screen.
            Bildir($"Masa satış ekranı yüklenemedi: {ex.Message}", MesajTuru.Hata);
            return;
        }

        // Opening the notified table runs in its own try, so its failure is reported separately
        // and does not hide a successful load.
        try { await BekleyenBildirimMasasiniAcAsync(); }
        catch (Exception ex) when (ex is not OperationCanceledException)
        { Bildir($"Bildirimdeki masa açılamadı: {ex.Message}", MesajTuru.Hata); }
    }

    /// <summary>
    /// Refreshes tables, upcoming reservations, area tabs, delivery orders and takeaway statuses,
    /// in that order. A context passed by the caller is used and left open; a context created here
    /// is disposed in finally.
    /// </summary>
    private async Task MasalariYenileAsync(PosDbContext? db = null)
    {
        var kendi = db is null;
        db ??= await _fabrika.CreateDbContextAsync();
        try
        {
            var servis = new MasaSatisServisi(db, _zaman);
            var liste = await servis.MasalariGetirAsync();
            var alanlar = await servis.AlanlariGetirAsync();
            Masalar.Clear();
            var simdi = _zaman.GetUtcNow().UtcDateTime;
            // Reservation lead time comes from 'Masa.RezervasyonOnSure' in minutes, or 120 when
            // settings are missing. It is handed to each MasaDugmesi together with the current UTC
            // time.
            var onSure = TimeSpan.FromMinutes(_ayarlar?.Guncel.Sayi("Masa.RezervasyonOnSure") ?? 120);
            foreach (var m in liste)
                Masalar.Add(new MasaDugmesi(m, simdi, onSure));
            // Reservations load before the tabs are rebuilt, and the tabs are rebuilt only after
            // Masalar holds the fresh tables, because the tab counts read Masalar.
            await YaklasanRezervasyonlariYenileAsync(db);
            AlanSekmeleriniKur(alanlar);
            await PaketSiparisleriniYenileAsync(db);
        }
        finally
        {
            if (kendi)
                await db.DisposeAsync();
        }
    }

    // ---- Masa numarası numpad'i ----

    [RelayCommand]
    public void TusBas(string? tus)
    {
        // Accepts only all-digit keys and stops at four characters. A lone '0' is replaced rather
        // than extended: '0' then '7' gives '7', while '12' then '3' gives '123'.
        if (string.IsNullOrEmpty(tus) || !tus.All(char.IsDigit) || MasaNoMetni.Length >= 4)
            return;
        GirisHatasi = string.Empty;
        MasaNoMetni = MasaNoMetni == "0" ? tus : MasaNoMetni + tus;
    }

    [RelayCommand]
    public void Sil()
    {
        // Backspace on the keypad buffer; an empty buffer is left as it is.
        if (MasaNoMetni.Length > 0)
            MasaNoMetni = MasaNoMetni[..^1];
    }

    [RelayCommand]
    public void Temizle()
    {
        MasaNoMetni = string.Empty;
        GirisHatasi = string.Empty;
    }

    [RelayCommand]
    public async Task MasaAcAsync()
    {
        if (Mesgul)
            return;
        // Non-numeric, zero and negative input, like an unknown table further down, goes through
        // HataliMasa, which shows the error and clears the buffer.
        if (!int.TryParse(MasaNoMetni.Trim(), out var no) || no <= 0)
        {
            HataliMasa();
            return;
        }
        MasaOzeti? masa;
        try
        {
            // This context only lives for the lookup; MasayaGecAsync opens its own.
            await using var db = await _fabrika.CreateDbContextAsync();
            masa = await new MasaSatisServisi(db, _zaman).MasaBulAsync(no);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir($"Masa okunamadı: {ex.Message}", MesajTuru.Hata);
            return;
        }
        if (masa is null)
        {
            HataliMasa();
            return;
        }
        await MasayaGecAsync(masa);
    }

    private void HataliMasa()
    {
        GirisHatasi = HataliMasaMesaji;
        MasaNoMetni = string.Empty;
    }

    /// <summary>Masa ızgarasındaki bir masaya dokunma: numarayı doldurur ve açar.</summary>
    [RelayCommand]
    public async Task MasaSecAsync(MasaDugmesi? dugme)
    {
        if (dugme is null || Mesgul)
            return;
        // Fills the keypad buffer and reuses MasaAcAsync, so a tap rereads the table from the
        // database instead of relying on the grid's copy.
        MasaNoMetni = dugme.No.ToString(Bicim.Tr);
        await MasaAcAsync();
    }

    /// <summary>
    /// Loads the table's open ticket, or null for an empty table, and switches to the order stage.
    /// A fresh _yeniAdisyonId and the table channel are set so that a save from here creates a
    /// dine-in ticket. KalemleriYukle then rebuilds the rows from the loaded ticket.
    /// </summary>
    private async Task MasayaGecAsync(MasaOzeti masa)
    {
        Mesgul = true;
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            var adisyon = await new MasaSatisServisi(db, _zaman).AcikAdisyonGetirAsync(masa.MasaId);
            _adisyon = adisyon;
            _yeniAdisyonId = VelnoZo.Data.Ortak.UuidV7.Yeni();
            _kanal = SatisKanali.Masa;
            AktifMasa = masa;
            KalemleriYukle();
            GirisHatasi = string.Empty;
            MasaNoMetni = string.Empty;
            AramaMetni = string.Empty;
            // The stage changes only after the rows are loaded; on failure the screen stays in
            // table entry and shows the error.
            Asama = MasaSatisAsamasi.Siparis;
            Bildir(adisyon is null
                ? $"{masa.Ad} boş: yeni adisyon başlatıldı."
                : $"{masa.Ad} açık adisyonu yüklendi ({adisyon.Kalemler.Count} kalem).");
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir($"Masa açılamadı: {ex.Message}", MesajTuru.Hata);
        }
        finally
        {
            Mesgul = false;
        }
    }

    /// <summary>Sipariş listesini <see cref="_adisyon"/>'dan doldurur; <paramref name="korunacakYeniler"/> verilirse
    /// henüz kaydedilmemiş satırlar yüklemenin sonuna eklenir.</summary>
    private void KalemleriYukle(IEnumerable<AdisyonSatiriViewModel>? korunacakYeniler = null)
    {
        // The bill-request and course properties read _adisyon directly, so they are re-announced
        // whenever the list is rebuilt from it.
        OnPropertyChanged(nameof(AktifHesapIstendi));
        OnPropertyChanged(nameof(HesapIstendiDugmeMetni));
        MarsDurumunuBildir();
        // Preserved rows are materialised before Kalemler is cleared, so a sequence that reads
        // Kalemler still yields them.
        var yeniler = korunacakYeniler?.ToList();
        Kalemler.Clear();
        if (_adisyon is not null)
            foreach (var k in _adisyon.Kalemler)
                Kalemler.Add(AdisyonSatiriViewModel.Kayitli(k));
        if (yeniler is not null)
            foreach (var y in yeniler)
                Kalemler.Add(y);
        OnPropertyChanged(nameof(AktifMasaBasligi));
        // The opening time is stored as UTC and shown in local time as hours and minutes, next to
        // the staff member who opened the ticket.
        AdisyonBilgisi = _adisyon is null
            ? "Yeni adisyon"
            : $"Açılış {DateTime.SpecifyKind(_adisyon.AcilisZamani, DateTimeKind.Utc).ToLocalTime():HH:mm} · {_adisyon.AcanPersonel}";
        ToplamlariGuncelle();
    }

    // ---- Sipariş: ürün paneli ----

    /// <summary>Arama metnine, favorilere ya da seçili kategoriye göre ürün kutucuklarını doldurur (en çok 300).</summary>
    public void UrunleriFiltrele()
    {
        var metin = (AramaMetni ?? string.Empty).Trim();
        var kategori = SeciliKategori;
        IEnumerable<KatalogUrunu> filtreli = _katalog.Urunler;
        // A search term ignores the selected tab. It matches when every word appears,
        // Turkish-aware, in the name plus label, or when any barcode starts with the term,
        // compared ordinally. Without a term, 'Favoriler' keeps quick-key products in quick-key
        // order and a category tab filters by id. 'Tümü' has neither an id nor the favourite flag,
        // so it keeps the whole catalog.
        if (metin.Length > 0)
            filtreli = filtreli.Where(u =>
                Ortak.TurkceArama.TumKelimelerIcinde($"{u.Ad} {u.Etiket}", metin)
                || u.Barkodlar.Any(b => b.StartsWith(metin, StringComparison.Ordinal)));
        else if (kategori is not null && kategori.Favoriler)
            filtreli = filtreli.Where(u => u.HizliTusSirasi is not null).OrderBy(u => u.HizliTusSirasi);
        else if (kategori?.KategoriId is { } kid)
            filtreli = filtreli.Where(u => u.KategoriId == kid);

        // The tile list is rebuilt from scratch on every filter change.
        Urunler.Clear();
        // At most 300 tiles are created. Scale products and decimal products both get the
        // TeraziliMi flag on their tile.
        foreach (var u in filtreli.Take(300))
            Urunler.Add(new FavoriKutucugu(
                u.UrunId, u.Etiket, u.SatisFiyati, u.BirimKisaAd,
                TeraziliMi: u.TeraziliMi || u.OndalikliMi, Resim: u.Resim, KategoriRengi: u.KategoriRengi));
    }

    /// <summary>Ürün kutucuğuna dokunma: ondalıklı üründe miktar teraziden ya da miktar diyaloğundan alınır,
    /// gerekiyorsa özellik seçilir, sonra ürün sepete eklenir.</summary>
    [RelayCommand]
    public async Task UrunEkleAsync(FavoriKutucugu? kutucuk)
    {
        // Only acts in the order stage; a tile whose product is no longer in the loaded catalog is
        // ignored.
        if (kutucuk is null || !SipariteMi)
            return;
        var urun = _katalog.Urunler.FirstOrDefault(u => u.UrunId == kutucuk.UrunId);
        if (urun is null)
            return;
        // The default quantity is one whole unit in the Olcekler.Miktar scale; only decimal
        // products replace it.
        long miktar = Olcekler.Miktar;
        if (urun.OndalikliMi)
        {
            if (_tartim is not null)
            {
                // With a scale service the weighed value is used; a null result means the weighing
                // was abandoned, and nothing is added.
                var tarti = await _tartim.TartAsync(TartimIstegi.Olustur(urun.Ad, urun.SatisFiyati, urun.BirimKisaAd));
                if (tarti is not { } t)
                    return;
                miktar = t;
            }
            else
            {
                // Without a scale, the quantity is typed with '1' prefilled. Cancel returns
                // silently, and an unparsable entry shows the '0,5' example.
                var metin = await _diyalog.MetinIsteAsync(urun.Ad, $"Miktar ({urun.BirimKisaAd})", "1");
                if (metin is null)
                    return;
                if (Bicim.MiktarCoz(metin, true) is not { } m)
                {
                    Bildir("Miktar geçersiz (ör. 0,5).", MesajTuru.Uyari);
                    return;
                }
                miktar = m;
            }
        }
        // Options are asked only for option-enabled, non-decimal products. A null result
        // (cancelled or failed) aborts the add, while an empty list proceeds without options.
        var ozellikler = await OzellikSecAsync(urun.UrunId, urun.OzellikAktifMi && !urun.OndalikliMi, urun.SatisFiyati);
        if (ozellikler is null)
            return;
        Ekle(urun.UrunId, urun.Ad, urun.BirimKisaAd, urun.OndalikliMi, urun.SatisFiyati, miktar, ozellikler);
    }

    [RelayCommand]
    public async Task AraEnterAsync()
    {
        // Enter in the search box tries a barcode lookup first; only when that finds nothing do
        // the filtered tiles decide.
        var metin = (AramaMetni ?? string.Empty).Trim();
        if (metin.Length == 0 || !SipariteMi)
            return;
        BarkodCozumu? cozum;
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            cozum = await new BarkodSorguServisi(db).CozAsync(metin);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir($"Barkod okunamadı: {ex.Message}", MesajTuru.Hata);
            return;
        }

        if (cozum is not null)
        {
            // A barcode that resolves to an inactive product is reported instead of sold.
            if (!cozum.Aktif)
            {
                Bildir($"'{cozum.UrunAdi}' satışta değil (pasif).", MesajTuru.Uyari);
                return;
            }
            var ozellikler = await OzellikSecAsync(cozum.UrunId, cozum.OzellikAktifMi && !cozum.OndalikliMi, cozum.BirimFiyat);
            if (ozellikler is null)
                return;
            // The barcode result supplies its own quantity and unit price; the search text is
            // cleared after the add.
            Ekle(cozum.UrunId, cozum.UrunAdi, cozum.BirimKisaAd, cozum.OndalikliMi, cozum.BirimFiyat, cozum.Miktar, ozellikler);
            AramaMetni = string.Empty;
            return;
        }

        // Fallback: exactly one visible tile is added as if it had been tapped, and the text is
        // cleared even when that add was cancelled. Zero or several tiles only produce a warning
        // and keep the text.
        if (Urunler.Count == 1)
        {
            await UrunEkleAsync(Urunler[0]);
            AramaMetni = string.Empty;
        }
        else
            Bildir(Urunler.Count == 0 ? $"'{metin}' bulunamadı." : "Birden çok ürün eşleşti; listeden seçin.",
                MesajTuru.Uyari);
    }

    /// <summary>Sepete ekler: aynı ürün, fiyat, özellik seti ve kampanyayla kaydedilmemiş, indirimsiz/ikramsız
    /// bir satır varsa (ondalıklı ürün hariç) onun miktarı artar; değilse yeni satır açılır.</summary>
    public void Ekle(Guid urunId, string ad, string birim, bool ondalikli, long birimFiyat, long miktar,
        IReadOnlyList<VelnoZo.Sunum.Ozellikler.SepetOzelligi>? ozellikler = null)
    {
        // The option key is the sorted, comma-joined option ids, so choosing the same options in a
        // different order still matches the same row.
        ozellikler ??= [];
        var anahtar = string.Join(",", ozellikler.Select(o => o.Id).OrderBy(i => i));
        // The effective unit price adds every option surcharge to the base price. Merging compares
        // against this combined price, while a new row receives the base price and the options
        // separately.
        var fiyat = birimFiyat + ozellikler.Sum(o => o.EkFiyat);
        var kampanya = KampanyaOnizlemesi(urunId, ondalikli);
        // Decimal products never merge, so each weighing stays its own row. A row merges only when
        // it is unsaved, neither comped nor discounted, has the same price and option key, and its
        // campaign for the merged quantity equals the preview's campaign. Example: adding 1 to an
        // unsaved row of 2 compares both campaign results at quantity 3.
        var mevcut = ondalikli
            ? null
            : Kalemler.FirstOrDefault(k => !k.KayitliMi && k.UrunId == urunId
                && !k.Ikram && k.Indirim == 0 && k.BirimFiyat == fiyat && k.OzellikAnahtari == anahtar
                && k.KampanyaKimligi(k.Miktar + miktar) == kampanya?.Invoke(k.Miktar + miktar, fiyat)?.KampanyaId);
        // Raising Miktar notifies SatirDegisti, which refreshes the totals.
        if (mevcut is not null)
            mevcut.Miktar += miktar;
        else
        {
            // A new row receives the current UTC time, its options and the campaign preview
            // delegate.
            mevcut = AdisyonSatiriViewModel.Yeni(urunId, ad, birim, ondalikli, birimFiyat, miktar, _zaman.GetUtcNow().UtcDateTime, ozellikler, kampanya);
            Kalemler.Add(mevcut);
        }
        // The touched row becomes the selection, so the plus, minus and discount commands used
        // without an argument act on it next.
        SeciliKalem = mevcut;
        Bildir($"{ad} eklendi.");
    }

    /// <summary>Özellikli ürün sepete eklenmeden önce özellik seçimi. Özellik gerekmiyorsa boş liste,
    /// seçim iptal edildiyse ya da yükleme başarısızsa <c>null</c> döner. <paramref name="tabanFiyat"/> ürünün
    /// taban satış fiyatıdır.</summary>
    private async Task<IReadOnlyList<VelnoZo.Sunum.Ozellikler.SepetOzelligi>?> OzellikSecAsync(
        Guid urunId, bool gerekli, long tabanFiyat)
    {
        // When no option picker is registered, option products are added without options.
        if (!gerekli || _ozellikSecici is null)
            return [];
        try
        {
            UrunOzellikleri? secim;
            // The context is disposed before the dialog opens, so no database connection stays
            // open while the user chooses.
            await using (var db = await _fabrika.CreateDbContextAsync())
                secim = await new OzellikServisi(db).SecimIcinGetirAsync(urunId);
            if (secim is null)
                return [];
            // The quick-option recorder gets the factory and a lambda for PersonelId, so the staff
            // id is only read if it actually records something.
            var vm = new OzellikSecimViewModel(secim, tabanFiyat, null, false,
                HizliOzellikKaydi.Olustur(_fabrika, urunId, () => PersonelId, _onay));
            await _ozellikSecici.GosterAsync(vm);
            // The dialog's result is passed through unchanged.
            return vm.Sonuc;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir("Özellikler yüklenemedi: " + ex.Message, MesajTuru.Hata);
            return null;
        }
    }

    // ---- Sipariş: sipariş listesi ----

    /// <summary>Bir artır/bir azalt adımı — ondalıklı kalemde artırma yoktur.</summary>
    private static long Adim(AdisyonSatiriViewModel s) => s.OndalikliMi ? 0 : Olcekler.Miktar;

    [RelayCommand]
    public void Artir(AdisyonSatiriViewModel? satir)
    {
        // Plus and minus fall back to the selected row when the button passes no row.
        satir ??= SeciliKalem;
        if (satir is null)
            return;
        // Decimal rows cannot be stepped by one unit; the product has to be added again with a new
        // weight.
        if (satir.OndalikliMi)
        {
            Bildir("Kilogram / litre ürünün miktarı için ürünü yeniden ekleyin.", MesajTuru.Uyari);
            return;
        }
        satir.Miktar += Adim(satir);
    }

    [RelayCommand]
    public void Azalt(AdisyonSatiriViewModel? satir)
    {
        satir ??= SeciliKalem;
        if (satir is null)
            return;
        // A decimal row, or a row at or below one unit, is deleted instead of decremented. The
        // deletion goes through SatirSil, so its paid-row rule still applies.
        if (satir.OndalikliMi || satir.Miktar <= Olcekler.Miktar)
        {
            SatirSil(satir);
            return;
        }
        // A decrement may not drop below the paid quantity. With 3 ordered and 3 paid, stepping to
        // 2 is refused; with 3 ordered and 2 paid, stepping to 2 is allowed.
        if (satir.Miktar - Olcekler.Miktar < satir.OdenenMiktar)
        {
            Bildir($"'{satir.UrunAdi}' ödenmiş miktarın altına indirilemez.", MesajTuru.Uyari);
            return;
        }
        satir.Miktar -= Olcekler.Miktar;
    }

    [RelayCommand]
    public void SatirSil(AdisyonSatiriViewModel? satir)
    {
        satir ??= SeciliKalem;
        if (satir is null)
            return;
        // Rows with any paid quantity cannot be removed.
        if (satir.OdenmisVar)
        {
            Bildir($"'{satir.UrunAdi}' kaleminin ödemesi alınmış; silinemez.", MesajTuru.Uyari);
            return;
        }
        // Removing a stored row only changes the screen. The deletion reaches the database at the
        // next save, where the saved-row count in ToplamlariGuncelle marks a change and
        // KayitliKalemAzaldi asks for a cancel reason.
        Kalemler.Remove(satir);
        Bildir(satir.KayitliMi
            ? $"'{satir.UrunAdi}' silinecek (kaydedince; yetki gerekebilir)."
            : $"'{satir.UrunAdi}' çıkarıldı.");
    }

    /// <summary>İskonto: tutar (<c>Bicim.TutarCoz</c>) ya da yüzde (<c>10%</c>, <c>%10</c>). Ödenmiş satırda
    /// değiştirilemez; satırın ham tutarını aşamaz; 0 iskontoyu kaldırır.</summary>
    [RelayCommand]
    public async Task IndirimUygulaAsync(AdisyonSatiriViewModel? satir)
    {
        satir ??= SeciliKalem;
        if (satir is null)
            return;
        if (satir.OdenmisVar)
        {
            Bildir($"'{satir.UrunAdi}' kaleminin ödemesi alınmış; indirim değiştirilemez.", MesajTuru.Uyari);
            return;
        }
        // The prompt is prefilled with the current discount, converted from the Olcekler.Para
        // scale into currency units with up to two decimals, or left empty when there is none.
        var metin = await _diyalog.MetinIsteAsync(
            "İskonto", $"{satir.UrunAdi} — indirim tutarı (₺) ya da yüzde (%10)",
            satir.Indirim > 0 ? ((decimal)satir.Indirim / Olcekler.Para).ToString("0.##", Bicim.Tr) : "");
        if (metin is null)
            return;

        var deger = metin.Trim();
        long indirim;
        // An empty answer or '0' removes the discount. A '%' at either end selects a percentage.
        // Anything else must parse as an amount through Bicim.TutarCoz.
        if (deger.Length == 0 || deger == "0")
            indirim = 0;
        else if (deger.StartsWith('%') || deger.EndsWith('%'))
        {
            // The percentage is parsed with Turkish number rules and must lie between 0 and 100,
            // both ends included.
            if (!decimal.TryParse(deger.Trim('%', ' '), System.Globalization.NumberStyles.Number, Bicim.Tr, out var yüzde)
                || yüzde < 0 || yüzde > 100)
            {
                Bildir("Yüzde geçersiz (ör. %10).", MesajTuru.Uyari);
                return;
            }
            // The percentage applies to the row's gross amount and rounds half away from zero: a
            // gross of 1255 at %10 is 125.5 and becomes 126.
            indirim = (long)Math.Round(satir.Brut * yüzde / 100m, MidpointRounding.AwayFromZero);
        }
        else if (Bicim.TutarCoz(deger) is not { } tutar)
        {
            Bildir("İndirim geçersiz (ör. 10 ya da %10).", MesajTuru.Uyari);
            return;
        }
        else
            indirim = tutar;

        // A discount above the gross amount is rejected; an equal discount is allowed and brings
        // the row to zero.
        if (indirim > satir.Brut)
        {
            Bildir("İndirim satır tutarını aşamaz.", MesajTuru.Uyari);
            return;
        }
        // Discount and comp exclude each other, so setting a discount clears the comp flag.
        satir.Ikram = false;
        satir.Indirim = indirim;
        Bildir(indirim == 0 ? $"'{satir.UrunAdi}' indirimi kaldırıldı." : $"'{satir.UrunAdi}' için {Bicim.Para(indirim)} indirim.");
    }

    private void SatirDegisti(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Only amount, change-flag and quantity changes matter for totals and the change check;
        // other row properties are ignored.
        if (e.PropertyName is nameof(AdisyonSatiriViewModel.Tutar) or nameof(AdisyonSatiriViewModel.DegistiMi) or nameof(AdisyonSatiriViewModel.Miktar))
            ToplamlariGuncelle();
    }

    private void ToplamlariGuncelle()
    {
        // The total sums the row amounts on screen, while the paid figure comes from the stored
        // ticket. Unsaved edits therefore change the total but never the paid amount.
        var toplam = Kalemler.Sum(k => k.Tutar);
        var odenen = _adisyon?.OdenenToplam ?? 0;
        ToplamMetni = Bicim.Para(toplam);
        OdenenMetni = Bicim.Para(odenen);
        // The remaining amount is clamped at zero: a total of 100 with 120 paid shows 0, not -20.
        KalanMetni = Bicim.Para(Math.Max(0, toplam - odenen));
        OdemeVar = odenen > 0;
        AdisyonBos = Kalemler.Count == 0;
        // Masaya dönmede ve menüye çıkışta kayıp uyarısı için.
        var kayitliKimlikler = _adisyon?.Kalemler.Select(k => k.KalemId).ToHashSet() ?? new HashSet<Guid>();
        // A change exists when any row is new or modified, or when the number of stored rows on
        // screen differs from the stored ticket. The count comparison catches deletions: a ticket
        // of 3 stored items with one removed gives 2 against 3.
        DegisiklikVar = Kalemler.Any(k => !k.KayitliMi || k.DegistiMi)
            || kayitliKimlikler.Count != Kalemler.Count(k => k.KayitliMi);
    }

    /// <summary>Sipariş değişikliklerini adisyona kaydeder ve masa girişine döner.</summary>
    [RelayCommand]
    public async Task KaydetAsync()
    {
        // Needs an active table and an idle screen.
        if (AktifMasa is null || Mesgul)
            return;
        // With nothing to save, the screen returns to entry; the message names the table only when
        // a stored ticket exists.
        if (!DegisiklikVar)
        {
            await MasaGirisineDonAsync(_adisyon is null ? null : $"{AktifMasa.Ad}: değişiklik yok.");
            return;
        }
        // A null result means the save failed or was declined and the user was already told, so
        // the order stage stays open.
        var sonuc = await SiparisiKaydetAsync();
        if (sonuc is null)
            return;
        // Table name and print warning are copied first because MasaGirisineDonAsync clears
        // AktifMasa. The message below reads PaketModu before the channel is reset.
        var masaAdi = AktifMasa.Ad;
        var yazdirmaUyarisi = _yazdirmaUyarisi;
        // A result without a ticket is reported as all items removed, the ticket cancelled and the
        // table empty.
        var mesaj = sonuc.Adisyon is not null
            ? $"{masaAdi} kaydedildi · {sonuc.Adisyon.Kalemler.Count} kalem · {Bicim.Para(sonuc.Adisyon.Toplam)} ({(PaketModu ? "sipariş açık" : "masa dolu")})."
            : $"{masaAdi}: tüm ürünler çıkarıldı, adisyon iptal edildi; masa boş.";
        // A department-printing problem turns the success message into a warning.
        await MasaGirisineDonAsync(mesaj + (yazdirmaUyarisi is null ? string.Empty : " " + yazdirmaUyarisi),
            yazdirmaUyarisi is null ? MesajTuru.Basari : MesajTuru.Uyari);
    }

    /// <summary>Sipariş kaydedilemediyse <c>null</c> (hata zaten kullanıcıya bildirildi). Yetkisiz işlemde
    /// yönetici onayı istenip yeniden denenir; adisyon değişmişse güncel adisyon yüklenir, yeni satırlar korunur.</summary>
    private async Task<SiparisKaydetSonucu?> SiparisiKaydetAsync()
    {
        var masa = AktifMasa;
        if (masa is null)
            return null;
        // A ticket that does not exist yet needs at least one row; a stored ticket may be sent
        // with no rows.
        if (_adisyon is null && Kalemler.Count == 0)
        {
            Bildir("Adisyona en az bir ürün ekleyin.", MesajTuru.Uyari);
            return null;
        }
        // An active sales lock stops the save with its own message.
        if (SaltOkunurMu())
            return null;

        // The request items and the kitchen routing list are snapshotted before any await, because
        // KalemleriYukle later replaces the row objects. Only the increase is routed for stored
        // rows: a stored row of 2 raised to 5 sends 3, while new rows send their full quantity.
        // Notes are trimmed, and blank ones are dropped.
        var kalemler = Kalemler.Select(k => k.Girdi()).ToList();
        // Bölüm yazıcılarına yalnız yeni ya da miktarı artan kalemler gider.
        var hazirlik = Kalemler.Where(k => !k.KayitliMi || k.Miktar > k.KayitliMiktar)
            .Select(k => new YonlendirilecekKalem(k.UrunId, k.UrunAdi, k.KayitliMi ? k.Miktar - k.KayitliMiktar : k.Miktar, k.OndalikliMi,
                k.Ozellikler.Select(o => o.Etiket).ToList(), string.IsNullOrWhiteSpace(k.Not) ? null : k.Not.Trim()) { KalemId = k.KalemId }).ToList();
        // Clearing the warning here means KaydetAsync reports only problems from this save's
        // printing.
        _yazdirmaUyarisi = null;
        // A ticket not stored yet is sent with _yeniAdisyonId and no expected version; a stored
        // one sends its own id and its Surum as BeklenenSurum.
        var adisyonId = _adisyon?.AdisyonId ?? _yeniAdisyonId;
        long? surum = _adisyon?.Surum;
        string? iptalSebebi = null;
        // When stored items were removed or reduced, a cancel reason is asked before anything is
        // sent. A null answer means the dialog was cancelled. A blank answer counts as no reason,
        // unless 'Masa.SebepZorunlu' (default true) requires one.
        if (KayitliKalemAzaldi())
        {
            iptalSebebi = await IptalSebebiSecAsync("Kayıtlı ürün siliniyor / azaltılıyor. Sebep:");
            if (iptalSebebi is null)
            {
                Bildir("Sipariş kaydedilmedi: iptal sebebi seçilmedi.", MesajTuru.Uyari);
                return null;
            }
            if (string.IsNullOrWhiteSpace(iptalSebebi))
            {
                if (SebepZorunlu)
                {
                    Bildir("Sipariş kaydedilmedi: iptal sebebi seçin.", MesajTuru.Uyari);
                    return null;
                }
                iptalSebebi = null;
            }
        }

        // Busy is raised only after the reason dialog, so that dialog runs on an idle screen.
        Mesgul = true;
        try
        {
            Guid? onaylayan = null;
            // Retry loop for missing permission. Each YetkisizIslem asks for a manager approval
            // and resends with that approver, for up to three approvals (deneme 0 to 2). A further
            // refusal falls through to the outer MasaIslemException handler.
            for (var deneme = 0; ; deneme++)
            {
                try
                {
                    await using var db = await _fabrika.CreateDbContextAsync();
                    var sonuc = await new MasaSatisServisi(db, _zaman).SiparisKaydetAsync(new SiparisKaydetIstegi
                    {
                        MasaId = masa.MasaId,
                        AdisyonId = adisyonId,
                        BeklenenSurum = surum,
                        KasaId = _oturum.KasaId,
                        PersonelId = PersonelId,
                        OnaylayanPersonelId = onaylayan,
                        Kalemler = kalemler,
                        Kanal = _kanal,
                        MusteriAdi = _paketMusteriAdi,
                        MusteriTelefon = _paketMusteriTelefon,
                        IptalSebebi = iptalSebebi,
                        MusteriId = _paketMusteriId,
                        TeslimatAdresi = _paketTeslimatAdresi,
                    });
                    // On success, the ticket read back becomes the new base, and a fresh id is
                    // prepared for the next new ticket. The delivery header is then updated and
                    // the rows rebuilt before printing.
                    _adisyon = sonuc.Adisyon;
                    _yeniAdisyonId = VelnoZo.Data.Ortak.UuidV7.Yeni();
                    PaketKaydiSonrasi();
                    KalemleriYukle();
                    // Items waiting for a course fire are removed using the stored ticket, and the
                    // remaining items get their stored course before going to the department
                    // printers.
                    await BolumlereYazdirAsync(MarsiBekleyenleriAyikla(hazirlik, sonuc.Adisyon), masa.Ad);
                    return sonuc;
                }
                catch (MasaIslemException ex) when (ex.Kod == MasaHataKodu.YetkisizIslem && deneme < 3)
                {
                    // The exception may name the permission it needs; row deletion is assumed when
                    // it does not.
                    onaylayan = await _onay.OnayIsteAsync(ex.Message, ex.GerekenYetki ?? Yetki.SatirSilme);
                    if (onaylayan is null)
                    {
                        Bildir("Sipariş kaydedilmedi: yönetici onayı alınamadı.", MesajTuru.Uyari);
                        return null;
                    }
                }
                catch (MasaIslemException ex) when (ex.Kod is MasaHataKodu.KalemAzaltilamaz or MasaHataKodu.AdisyonKapanmis)
                {
                    // Conflict recovery: unsaved rows are kept, the current ticket is reloaded,
                    // the kept rows are appended, and null is returned so the user saves again.
                    var yeniler = Kalemler.Where(k => !k.KayitliMi).ToList();
                    await using var db = await _fabrika.CreateDbContextAsync();
                    var servis = new MasaSatisServisi(db, _zaman);
                    // masa.MasaId boşsa (taslak paket) AdisyonId ile, değilse açık adisyon sorgusuyla güncel adisyon yüklenir
                    var guncel = masa.MasaId == Guid.Empty
                        ? await servis.AdisyonGetirAsync(adisyonId)
                        : await servis.AcikAdisyonGetirAsync(masa.MasaId);
                    // For a real table the reloaded open ticket, possibly null, is used. For a
                    // draft delivery order it is kept only while still open; otherwise the screen
                    // treats it as a new ticket.
                    _adisyon = masa.MasaId != Guid.Empty || guncel is { Durum: AdisyonDurumu.Acik } ? guncel : null;
                    KalemleriYukle(yeniler);
                    Bildir($"{ex.Message} Güncel adisyon yüklendi; yeni eklediğiniz ürünler korundu, tekrar kaydedin.", MesajTuru.Uyari);
                    return null;
                }
            }
        }
        catch (MasaIslemException ex)
        {
            // Other service errors, including a permission refusal past the approval limit, are
            // shown with their own message.
            Bildir(ex.Message, MesajTuru.Hata);
            return null;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir($"Sipariş kaydedilemedi: {ex.Message}", MesajTuru.Hata);
            return null;
        }
        finally
        {
            Mesgul = false;
        }
    }

    /// <summary>Kalemleri sipariş bölümlerine yönlendirip bölüm yazıcılarına basar. Yazdırma başarısızlığı satışı
    /// bozmaz: uyarı ya da hata metni <see cref="_yazdirmaUyarisi"/>'na yazılır.</summary>
    private async Task BolumlereYazdirAsync(IReadOnlyList<YonlendirilecekKalem> kalemler, string masaAdi)
    {
        var yazdirici = _bolumYazdirici;
        // A missing printer service, a closed one or an empty item list makes this a no-op.
        if (yazdirici is null || !yazdirici.Acik || kalemler.Count == 0)
            return;
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            // SiparisYonlendirici resolves the items to their department targets before anything
            // is printed.
            var hedefler = await SiparisYonlendirici.BolumleriIsleAsync(db, kalemler);
            var garson = _oturum.Aktif?.AdSoyad;
            // The heading joins table and waiter name when a session exists. The screen title
            // prefers the stored ticket's table name.
            var hatalar = await yazdirici.YazdirAsync(hedefler, garson is null ? masaAdi : $"{masaAdi} · {garson}",
                _zaman.GetUtcNow().UtcDateTime, adisyonId: _adisyon?.AdisyonId, personelAdi: garson,
                ekranBasligi: _adisyon?.MasaAdi ?? masaAdi);
            // Returned error texts are joined with spaces into one warning.
            if (hatalar.Count > 0)
                _yazdirmaUyarisi = string.Join(" ", hatalar);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            _yazdirmaUyarisi = $"Bölüm fişleri basılamadı: {ex.Message}";
        }
    }

    // ---- Gezinme ----

    [RelayCommand]
    public async Task GeriDonAsync()
    {
        if (!SipariteMi)
            return;
        // Unsaved edits are dropped only after confirmation; going back never saves them.
        if (DegisiklikVar && !await _diyalog.OnaylaAsync("Kaydedilmemiş değişiklik", "Adisyondaki kaydedilmemiş değişiklikler silinsin mi?"))
            return;
        await MasaGirisineDonAsync(null);
    }

    private async Task MasaGirisineDonAsync(string? mesaj, MesajTuru tur = MesajTuru.Bilgi)
    {
        // Resets all order-stage state: ticket, channel, delivery customer fields, header and
        // rows. Clearing Kalemler also recomputes totals, now without a ticket.
        _adisyon = null;
        _kanal = SatisKanali.Masa;
        _paketMusteriAdi = _paketMusteriTelefon = _paketTeslimatAdresi = null;
        _paketMusteriId = null;
        AktifMasa = null;
        Kalemler.Clear();
        MasaNoMetni = string.Empty;
        GirisHatasi = string.Empty;
        Asama = MasaSatisAsamasi.MasaGirisi;
        // Without a message, the prompt to enter a table number is shown.
        Bildir(mesaj ?? "Masa numarasını girin.", tur);
        try
        {
            // A failed refresh replaces the caller's message with a warning; the stage change has
            // already happened.
            await MasalariYenileAsync();
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir($"Masa listesi yenilenemedi: {ex.Message}", MesajTuru.Uyari);
        }
    }

    // ---- Ödeme ve fiş ----

    [RelayCommand]
    public async Task OdemeAlAsync()
    {
        if (AktifMasa is null || Mesgul)
            return;
        // An empty list is refused before any save is attempted.
        if (Kalemler.Count == 0)
        {
            Bildir("Adisyonda ürün yok.", MesajTuru.Uyari);
            return;
        }
        // Pending edits are saved first and a failed save stops payment, so the payment window
        // works on the stored ticket rather than on screen rows.
        if (DegisiklikVar && await SiparisiKaydetAsync() is null)
            return;
        // Payment needs a stored ticket; this covers the case where none exists after the save
        // step.
        if (_adisyon is null)
        {
            Bildir("Adisyonda ürün yok.", MesajTuru.Uyari);
            return;
        }
        if (_diyaloglar is null)
        {
            Bildir("Ödeme penceresi bu ortamda açılamıyor.", MesajTuru.Hata);
            return;
        }
        // The payment view model is built from the stored ticket, and OdemeSonrasiAsync inspects
        // it after the window closes.
        var odeme = OdemeViewModelOlustur(_adisyon);
        await _diyaloglar.OdemePenceresiGosterAsync(odeme);
        await OdemeSonrasiAsync(odeme);
    }

    public MasaOdemeViewModel OdemeViewModelOlustur(VelnoZo.Servisler.MasaSatis.AdisyonDetayi adisyon)
        => new(_fabrika, _oturum, _onay, adisyon, _zaman);

    public async Task OdemeSonrasiAsync(MasaOdemeViewModel odeme)
    {
        var masaAdi = AktifMasa?.Ad ?? "Masa";
        // A closing result means the ticket was settled: the receipt is printed according to the
        // settings and the screen returns to entry. A closing without a receipt number is reported
        // as fully comped.
        var kapanis = odeme.KapanisSonucu;
        if (kapanis is not null)
        {
            var fisMesaji = await FisBasAsync(kapanis);
            await MasaGirisineDonAsync((kapanis.FisNo is null
                    ? $"{masaAdi} kapandı (tamamı ikram)."
                    : $"{masaAdi} kapandı · Fiş {kapanis.FisNo} · {Bicim.Para(kapanis.GenelToplam)}.") + fisMesaji,
                MesajTuru.Basari);
            return;
        }
        // Otherwise the payment was partial or abandoned. The ticket is reread by id to show the
        // new remaining amount, and a missing ticket is reported as a warning.
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            _adisyon = await new MasaSatisServisi(db, _zaman).AdisyonGetirAsync(odeme.Adisyon.AdisyonId);
            KalemleriYukle();
            Bildir(_adisyon is null ? "Adisyon bulunamadı." : $"{masaAdi} açık · Kalan {Bicim.Para(_adisyon.Kalan)}.",
                _adisyon is null ? MesajTuru.Uyari : MesajTuru.Bilgi);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir($"Adisyon yenilenemedi: {ex.Message}", MesajTuru.Hata);
        }
    }

    private async Task<string> FisBasAsync(HesapKapatSonucu kapanis)
    {
        // Nothing is printed when the closing produced no sale id or when no printer or receipt
        // settings exist.
        if (kapanis.SatisId is not { } satisId || _yazici is null || _fisAyarlari is null)
            return string.Empty;
        // 'Satis.FisYazdirma' picks the mode: 'Yazdirma' never prints, 'Sor' asks first, and any
        // other value, including the 'Otomatik' default, prints directly.
        var mod = _ayarlar?.Guncel.Metin("Satis.FisYazdirma") ?? "Otomatik";
        if (mod == "Yazdirma")
            return string.Empty;
        if (mod == "Sor" && !await _diyalog.OnaylaAsync("Fiş", "Fiş yazdırılsın mı?"))
            return string.Empty;
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            var fis = await new FisVerisiOlusturucu(_fisAyarlari).OlusturAsync(db, satisId);
            await _yazici.YazdirAsync(fis);
            // The returned text starts with a space because it is appended to the closing message.
            // A print failure is returned as text rather than thrown, so the closing still goes
            // through.
            return " Fiş yazdırıldı.";
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            return $" Fiş yazdırılamadı ({ex.Message}); Hızlı Satış'tan yeniden basılabilir.";
        }
    }

    public Func<Guid, Task>? FisOnizlemeAc { get; set; }

    [RelayCommand]
    public async Task FisOnizleAsync()
    {
        // The preview opener is set from outside; without it the command only warns.
        if (FisOnizlemeAc is null)
        {
            Bildir("Fiş önizleme bu kurulumda kullanılamıyor.", MesajTuru.Uyari);
            return;
        }
        try
        {
            Guid? id;
            // The last sale of this register is looked up, and the context is disposed before the
            // preview opens.
            await using (var db = await _fabrika.CreateDbContextAsync())
                id = await SonFisBulucu.SonSatisIdAsync(db, _oturum.KasaId);
            if (id is not { } satisId)
            {
                Bildir("Önizlenecek fiş yok.", MesajTuru.Uyari);
                return;
            }
            await FisOnizlemeAc(satisId);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir($"Fiş önizlemesi açılamadı: {ex.Message}", MesajTuru.Hata);
        }
    }

    [RelayCommand]
    public async Task FisTekrarAsync()
    {
        if (_yazici is null || _fisAyarlari is null)
        {
            Bildir("Bu kurulumda yazıcı tanımlı değil.", MesajTuru.Uyari);
            return;
        }
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            // Reprints the most recent sale of this register, rebuilding the receipt data from the
            // database.
            if (await SonFisBulucu.SonSatisIdAsync(db, _oturum.KasaId) is not { } satisId)
            {
                Bildir("Yeniden basılacak fiş yok.", MesajTuru.Uyari);
                return;
            }
            var fis = await new FisVerisiOlusturucu(_fisAyarlari).OlusturAsync(db, satisId);
            await _yazici.YazdirAsync(fis);
            Bildir($"{fis.FisNo} fişi yeniden basıldı.", MesajTuru.Basari);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir($"Fiş yazdırılamadı: {ex.Message}", MesajTuru.Hata);
        }
    }

    [RelayCommand]
    public async Task AnaMenuAsync()
    {
        // Pending edits in the order stage need confirmation; the entry stage leaves without
        // asking.
        if (SipariteMi && DegisiklikVar
            && !await _diyalog.OnaylaAsync("Kaydedilmemiş değişiklik", "Adisyondaki kaydedilmemiş değişiklikler silinsin mi?"))
            return;
        // The flag makes KaydedilmemisDegisiklikVar false while navigation is awaited, so any
        // check during navigation sees the discard as already confirmed. It is reset afterwards
        // for the case where the screen stays.
        _kapanisOnaylandi = true;
        if (_gezinme is not null)
            await _gezinme.GitAsync(Ekran.EkranSecimi);
        _kapanisOnaylandi = false;
    }

    [RelayCommand]
    public async Task ModaGecAsync(string? mod)
    {
        // 'Kafe' and 'Market' map to their screens. Any other value, null included, maps to this
        // screen and the command returns without doing anything.
        var hedef = mod switch
        {
            "Kafe" => Ekran.KafeModu,
            "Market" => Ekran.HizliSatis,
            _ => Ekran.MasaSatis,
        };
        if (hedef == Ekran.MasaSatis)
            return;
        if (SipariteMi && DegisiklikVar
            && !await _diyalog.OnaylaAsync("Kaydedilmemiş değişiklik", "Adisyondaki kaydedilmemiş değişiklikler silinsin mi?"))
            return;
        _kapanisOnaylandi = true;
        if (_gezinme is not null)
            await _gezinme.GitAsync(hedef);
        _kapanisOnaylandi = false;
    }

    [RelayCommand]
    public async Task MutfakEkraniAcAsync()
    {
        if (SipariteMi && DegisiklikVar
            && !await _diyalog.OnaylaAsync("Kaydedilmemiş değişiklik", "Adisyondaki kaydedilmemiş değişiklikler silinsin mi?"))
            return;
        // Same confirm-then-flag pattern as the main-menu command, here opening the kitchen
        // screen.
        _kapanisOnaylandi = true;
        if (_gezinme is not null)
            await _gezinme.GitAsync(Ekran.MutfakEkrani);
        _kapanisOnaylandi = false;
    }

    [RelayCommand]
    public async Task CikisAsync()
    {
        if (SipariteMi && DegisiklikVar
            && !await _diyalog.OnaylaAsync("Kaydedilmemiş değişiklik", "Adisyondaki kaydedilmemiş değişiklikler silinsin mi?"))
            return;
        // Logout follows the same pattern, with CikisYapAsync in place of screen navigation.
        _kapanisOnaylandi = true;
        if (_gezinme is not null)
            await _gezinme.CikisYapAsync();
        _kapanisOnaylandi = false;
    }

    /// <summary>
    /// True only in the order stage, with pending edits and no confirmed navigation in progress.
    /// BildirimdenMasaAcAsync uses it to refuse switching tables.
    /// </summary>
    public bool KaydedilmemisDegisiklikVar => !_kapanisOnaylandi && SipariteMi && DegisiklikVar;

    // ---- Gel-al durumları ----

    private async Task GelAlDurumlariniYenileAsync(PosDbContext db)
    {
        // Rebuilt from the service list on each refresh; GelAlDurumuVar tells whether the list has
        // entries.
        var liste = await new MasaSatisServisi(db, _zaman).GelAlDurumlariAsync();
        GelAlDurumlari.Clear();
        foreach (var d in liste)
            GelAlDurumlari.Add(new GelAlDurumSatiri(d));
        GelAlDurumuVar = GelAlDurumlari.Count > 0;
    }

    [RelayCommand]
    public Task GelAlHazirAsync(GelAlDurumSatiri? satir) => GelAlDurumAyarlaAsync(satir, SiparisHazirlikDurumu.Hazir);

    [RelayCommand]
    public Task GelAlTeslimAsync(GelAlDurumSatiri? satir) => GelAlDurumAyarlaAsync(satir, SiparisHazirlikDurumu.TeslimEdildi);

    private async Task GelAlDurumAyarlaAsync(GelAlDurumSatiri? satir, SiparisHazirlikDurumu durum)
    {
        if (satir is null)
            return;
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            // The new status is stored and the list is reread on the same context. A handed-over
            // order that is still unpaid gets a warning instead of a success message.
            await new MasaSatisServisi(db, _zaman).HazirlikDurumuAyarlaAsync(satir.Siparis.AdisyonId, durum);
            await GelAlDurumlariniYenileAsync(db);
            Bildir(durum == SiparisHazirlikDurumu.Hazir
                    ? $"{satir.Baslik} hazır: sipariş ekranında \"Hazır\" sütununda görünür."
                    : $"{satir.Baslik} teslim edildi." + (satir.Siparis.Odendi ? string.Empty : " Ödemesi alınmadı; siparişi açıp ödemeyi alın."),
                durum == SiparisHazirlikDurumu.TeslimEdildi && !satir.Siparis.Odendi ? MesajTuru.Uyari : MesajTuru.Basari);
        }
        catch (MasaIslemException ex)
        {
            Bildir(ex.Message, MesajTuru.Hata);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir($"Sipariş durumu güncellenemedi: {ex.Message}", MesajTuru.Hata);
        }
    }

    // ---- İptal ve ikram sebepleri ----

    private bool SebepZorunlu => _ayarlar?.Guncel.Mantik("Masa.SebepZorunlu") ?? true;

    /// <summary>
    /// Reads a comma-separated reason list from settings; a missing or empty setting falls back to
    /// the default text passed in.
    /// </summary>
    private IReadOnlyList<string> Sebepler(string anahtar, string varsayilan)
    {
        var liste = SebepListeleri.Ayristir(_ayarlar?.Guncel.Metin(anahtar));
        return liste.Count > 0 ? liste : SebepListeleri.Ayristir(varsayilan);
    }

    /// <summary>
    /// Shows the cancel reason choice. Callers treat a null result as a cancelled dialog and a
    /// blank one as no reason chosen.
    /// </summary>
    private Task<string?> IptalSebebiSecAsync(string etiket)
        => _diyalog.SecimIsteAsync("İptal sebebi", etiket,
            Sebepler("Masa.IptalSebepleri", "Müşteri vazgeçti,Yanlış sipariş,Ürün hatalı / bozuk,Uzun bekleme,Diğer"), true);

    [RelayCommand]
    public async Task IkramDegistirAsync(AdisyonSatiriViewModel? satir)
    {
        satir ??= SeciliKalem;
        if (satir is null)
            return;
        // Rows with paid quantity cannot change their comp status.
        if (satir.OdenmisVar)
        {
            Bildir($"'{satir.UrunAdi}' kaleminin ödemesi alınmış; ikram değiştirilemez.", MesajTuru.Uyari);
            return;
        }
        // A comped row is switched back without a prompt, and its reason is cleared.
        if (satir.Ikram)
        {
            satir.Ikram = false;
            satir.IkramSebebi = null;
            Bildir($"'{satir.UrunAdi}' ikramı kaldırıldı.");
            return;
        }
        var sebep = await _diyalog.SecimIsteAsync("İkram sebebi", $"{satir.UrunAdi} — neden ikram ediliyor?",
            Sebepler("Masa.IkramSebepleri", "Müşteri memnuniyeti,Gecikme telafisi,Sürekli müşteri,Tadım / tanıtım,Personel,Diğer"), true);
        // Cancel leaves the row unchanged; a blank choice is accepted only when reasons are not
        // mandatory.
        if (sebep is null)
            return;
        if (string.IsNullOrWhiteSpace(sebep) && SebepZorunlu)
        {
            Bildir("İkram için sebep seçin.", MesajTuru.Uyari);
            return;
        }
        // Comping clears any discount, the counterpart of IndirimUygulaAsync clearing the comp.
        // The reason is stored trimmed, or as null.
        satir.Ikram = true;
        satir.Indirim = 0;
        satir.IkramSebebi = string.IsNullOrWhiteSpace(sebep) ? null : sebep.Trim();
        Bildir($"'{satir.UrunAdi}' ikram edildi ({satir.IkramSebebi ?? "sebepsiz"}).");
    }

    private bool KayitliKalemAzaldi()
    {
        // A ticket that is not stored yet has nothing to reduce.
        if (_adisyon is null)
            return false;
        // Each stored item is compared with its row on screen by KalemId; a missing row or a lower
        // quantity counts as a reduction. Example: stored 4 shown as 3 returns true, while raising
        // it to 5 does not.
        var ekrandakiler = Kalemler.Where(k => k.KayitliMi).ToDictionary(k => k.KalemId);
        return _adisyon.Kalemler.Any(k => !ekrandakiler.TryGetValue(k.KalemId, out var satir) || satir.Miktar < k.Miktar);
    }

    // ---- Masa işlemleri: taşı, birleştir, ürün taşı, iptal ----

    private async Task<VelnoZo.Servisler.MasaSatis.AdisyonDetayi?> KayitliAdisyonAsync()
    {
        // Common gate for table operations. It returns null when there is no table or the screen
        // is busy, saves pending edits first and aborts when that save fails, and asks for a save
        // when there is still no stored ticket.
        if (AktifMasa is null || Mesgul)
            return null;
        if (DegisiklikVar && await SiparisiKaydetAsync() is null)
            return null;
        if (_adisyon is null)
        {
            Bildir("Önce siparişi kaydedin.", MesajTuru.Uyari);
            return null;
        }
        return _adisyon;
    }

    private async Task<MasaOzeti?> HedefMasaSorAsync(string baslik, string etiket)
    {
        // Cancel returns null silently, and an invalid or unknown number returns null after a
        // warning, so callers only need the null check.
        var metin = await _diyalog.MetinIsteAsync(baslik, etiket, string.Empty);
        if (metin is null)
            return null;
        if (!int.TryParse(metin.Trim(), out var no) || no <= 0)
        {
            Bildir(HataliMasaMesaji, MesajTuru.Uyari);
            return null;
        }
        await using var db = await _fabrika.CreateDbContextAsync();
        var masa = await new MasaSatisServisi(db, _zaman).MasaBulAsync(no);
        if (masa is null)
            Bildir(HataliMasaMesaji, MesajTuru.Uyari);
        return masa;
    }

    [RelayCommand]
    public async Task MasaTasiAsync()
    {
        var adisyon = await KayitliAdisyonAsync();
        if (adisyon is null)
            return;
        var hedef = await HedefMasaSorAsync("Masa taşı", $"{adisyon.MasaAdi} hangi (boş) masaya taşınsın? Masa no:");
        if (hedef is null)
            return;
        // Moves the stored ticket to the chosen table with its version as BeklenenSurum; on
        // success the screen returns to table entry.
        await IslemYapAsync(s => s.MasaTasiAsync(new MasaTasimaIstegi
        {
            AdisyonId = adisyon.AdisyonId,
            BeklenenSurum = adisyon.Surum,
            HedefMasaId = hedef.MasaId,
            KasaId = _oturum.KasaId,
            PersonelId = PersonelId,
        }), $"{adisyon.MasaAdi} → {hedef.Ad} taşındı.");
    }

    [RelayCommand]
    public async Task MasaBirlestirAsync()
    {
        var adisyon = await KayitliAdisyonAsync();
        if (adisyon is null)
            return;
        var kaynak = await HedefMasaSorAsync("Masaları birleştir", $"Hangi masanın adisyonu {adisyon.MasaAdi} ile birleştirilsin? Masa no:");
        if (kaynak is null)
            return;
        // The prompted table is the source. It must have an open ticket, and that ticket must not
        // be the current one; its ticket is merged into the current table's ticket.
        if (kaynak.AcikAdisyonId is not { } kaynakId)
        {
            Bildir($"{kaynak.Ad} boş; birleştirilecek adisyon yok.", MesajTuru.Uyari);
            return;
        }
        if (kaynakId == adisyon.AdisyonId)
        {
            Bildir("Aynı masa seçildi.", MesajTuru.Uyari);
            return;
        }
        await IslemYapAsync(s => s.AdisyonBirlestirAsync(new AdisyonBirlestirmeIstegi
        {
            KaynakAdisyonId = kaynakId,
            HedefAdisyonId = adisyon.AdisyonId,
            KasaId = _oturum.KasaId,
            PersonelId = PersonelId,
        }), $"{kaynak.Ad} → {adisyon.MasaAdi} birleştirildi.");
    }

    [RelayCommand]
    public async Task UrunTasiAsync(AdisyonSatiriViewModel? satir)
    {
        satir ??= SeciliKalem;
        if (satir is null)
        {
            Bildir("Taşınacak ürünü seçin.", MesajTuru.Uyari);
            return;
        }
        // The id is captured before KayitliAdisyonAsync, because a save inside it rebuilds the
        // rows; the stored ticket is searched by this id afterwards.
        var kalemId = satir.KalemId;
        var adisyon = await KayitliAdisyonAsync();
        if (adisyon is null)
            return;
        var kalem = adisyon.Kalemler.FirstOrDefault(k => k.KalemId == kalemId);
        // When the stored ticket has no item with this id, the user is asked to pick the row again
        // after saving.
        if (kalem is null)
        {
            Bildir("Ürün kaydedildikten sonra yeniden seçin.", MesajTuru.Uyari);
            return;
        }
        // Only the unpaid part can move: 3 units with 1 paid leave 2 units.
        var serbest = kalem.Miktar - kalem.OdenenMiktar;
        if (serbest <= 0)
        {
            Bildir($"'{kalem.UrunAdi}' ödenmiş; taşınamaz.", MesajTuru.Uyari);
            return;
        }
        var miktar = serbest;
        // Exactly one free whole unit moves without asking. More than one unit, or any decimal
        // item, prompts for an amount above zero and at most the free quantity, prefilled with all
        // of it.
        if (serbest > Olcekler.Miktar || kalem.OndalikliMi)
        {
            var metin = await _diyalog.MetinIsteAsync("Ürün taşı",
                $"{kalem.UrunAdi} — taşınacak miktar ({kalem.BirimKisaAd}, en fazla {Bicim.Miktar(serbest, kalem.OndalikliMi)})",
                Bicim.Miktar(serbest, kalem.OndalikliMi));
            if (metin is null)
                return;
            if (Bicim.MiktarCoz(metin, kalem.OndalikliMi) is not { } girilen || girilen <= 0 || girilen > serbest)
            {
                Bildir("Miktar geçersiz.", MesajTuru.Uyari);
                return;
            }
            miktar = girilen;
        }
        var hedef = await HedefMasaSorAsync("Ürün taşı",
            $"{Bicim.Miktar(miktar, kalem.OndalikliMi)} × {kalem.UrunAdi} hangi masaya taşınsın? Masa no:");
        if (hedef is null)
            return;
        // Moving an item to the ticket's own table is refused.
        if (hedef.MasaId == adisyon.MasaId)
        {
            Bildir("Ürün zaten bu masada.", MesajTuru.Uyari);
            return;
        }

        Mesgul = true;
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            var servis = new MasaSatisServisi(db, _zaman);
            // A fresh id is supplied as YeniAdisyonId together with the item id and the amount to
            // move.
            await servis.KalemTasiAsync(new KalemTasimaIstegi
            {
                KaynakAdisyonId = adisyon.AdisyonId,
                BeklenenSurum = adisyon.Surum,
                HedefMasaId = hedef.MasaId,
                YeniAdisyonId = VelnoZo.Data.Ortak.UuidV7.Yeni(),
                Kalemler = [new KalemOdemesi(kalemId, miktar)],
                KasaId = _oturum.KasaId,
                PersonelId = PersonelId,
            });
            // The source ticket is reread. If it is gone or no longer open, the table has emptied
            // and the screen returns to entry; otherwise the rows are rebuilt from it.
            var guncel = await servis.AdisyonGetirAsync(adisyon.AdisyonId);
            var mesaj = $"{Bicim.Miktar(miktar, kalem.OndalikliMi)} × {kalem.UrunAdi} → {hedef.Ad} taşındı.";
            if (guncel is null || guncel.Durum != AdisyonDurumu.Acik)
            {
                // Busy is cleared before returning to entry; the finally block clears it again.
                Mesgul = false;
                await MasaGirisineDonAsync($"{mesaj} {adisyon.MasaAdi} boşaldı.", MesajTuru.Basari);
                return;
            }
            _adisyon = guncel;
            KalemleriYukle();
            Bildir(mesaj, MesajTuru.Basari);
        }
        catch (MasaIslemException ex)
        {
            Bildir(ex.Message, MesajTuru.Hata);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir($"Ürün taşınamadı: {ex.Message}", MesajTuru.Hata);
        }
        finally
        {
            Mesgul = false;
        }
    }

    [RelayCommand]
    public async Task MasaIptalAsync()
    {
        if (AktifMasa is null || Mesgul)
            return;
        // A ticket that was never stored is discarded, after confirmation when rows were added.
        if (_adisyon is null)
        {
            if (Kalemler.Count > 0 && !await _diyalog.OnaylaAsync("Adisyonu boşalt", "Eklenen ürünler silinsin mi?"))
                return;
            await MasaGirisineDonAsync($"{AktifMasa.Ad}: adisyon kaydedilmeden kapatıldı.");
            return;
        }
        // Tickets with any payment cannot be cancelled.
        if (_adisyon.OdenenToplam > 0)
        {
            Bildir("Ödeme alınmış adisyon iptal edilemez; kalan tutarı alıp hesabı kapatın.", MesajTuru.Uyari);
            return;
        }
        var adisyon = _adisyon;
        var sebep = await IptalSebebiSecAsync($"{adisyon.MasaAdi} ({Bicim.Para(adisyon.Toplam)}) neden iptal ediliyor?");
        // A reason is always required here, whatever 'Masa.SebepZorunlu' says: cancel returns
        // silently, and a blank choice shows a warning.
        if (string.IsNullOrWhiteSpace(sebep))
        {
            if (sebep is not null)
                Bildir("İptal için sebep seçin.", MesajTuru.Uyari);
            return;
        }

        Mesgul = true;
        try
        {
            Guid? onaylayan = null;
            // Approval retry as in SiparisiKaydetAsync, but with at most two approvals; a third
            // permission refusal reaches the outer handler.
            for (var deneme = 0; ; deneme++)
            {
                try
                {
                    await using var db = await _fabrika.CreateDbContextAsync();
                    await new MasaSatisServisi(db, _zaman).AdisyonIptalAsync(new AdisyonIptalIstegi
                    {
                        AdisyonId = adisyon.AdisyonId,
                        BeklenenSurum = adisyon.Surum,
                        Sebep = sebep,
                        KasaId = _oturum.KasaId,
                        PersonelId = PersonelId,
                        OnaylayanPersonelId = onaylayan,
                    });
                    break;
                }
                catch (MasaIslemException ex) when (ex.Kod == MasaHataKodu.YetkisizIslem && deneme < 2)
                {
                    onaylayan = await _onay.OnayIsteAsync(ex.Message, ex.GerekenYetki ?? Yetki.FisIptali);
                    if (onaylayan is null)
                    {
                        Bildir("Masa iptal edilmedi: yönetici onayı alınamadı.", MesajTuru.Uyari);
                        return;
                    }
                }
            }
            // Busy is cleared before returning to entry and again in finally.
            Mesgul = false;
            await MasaGirisineDonAsync($"{adisyon.MasaAdi} iptal edildi ({sebep}).", MesajTuru.Basari);
        }
        catch (MasaIslemException ex)
        {
            Bildir(ex.Message, MesajTuru.Hata);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir($"Masa iptal edilemedi: {ex.Message}", MesajTuru.Hata);
        }
        finally
        {
            Mesgul = false;
        }
    }

    /// <summary>
    /// Runs one service operation on a fresh context and returns to table entry with the success
    /// text; the returned ticket is not used. On error, the order stage stays and a message is
    /// shown.
    /// </summary>
    private async Task IslemYapAsync(Func<MasaSatisServisi, Task<VelnoZo.Servisler.MasaSatis.AdisyonDetayi>> islem, string basariMesaji)
    {
        Mesgul = true;
        try
        {
            await using (var db = await _fabrika.CreateDbContextAsync())
                await islem(new MasaSatisServisi(db, _zaman));
            Mesgul = false;
            await MasaGirisineDonAsync(basariMesaji, MesajTuru.Basari);
        }
        catch (MasaIslemException ex)
        {
            Bildir(ex.Message, MesajTuru.Hata);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir($"İşlem yapılamadı: {ex.Message}", MesajTuru.Hata);
        }
        finally
        {
            Mesgul = false;
        }
    }

    // ---- Satış kilidi ve yazıcı durumu ----

    public SatisKilidi? SatisKilidi { get; set; }

    public YaziciDurumu? YaziciDurumu { get; set; }

    /// <summary>
    /// A non-null SatisEngeli from the sales lock blocks the operation and is shown as an error;
    /// without a lock object, sales proceed.
    /// </summary>
    private bool SaltOkunurMu()
    {
        var engel = SatisKilidi?.SatisEngeli;
        if (engel is null)
            return false;
        Bildir(engel, MesajTuru.Hata);
        return true;
    }

    // ---- Marş (kurslu servis) ----

    public bool MarsAcik => _ayarlar?.Guncel.Mantik("Mars.Acik") ?? false;

    /// <summary>
    /// Course names configured under 'Mars.Kurslar', as listed by SiparisBolumleri.Listele.
    /// </summary>
    private IReadOnlyList<string> KursListesi => SiparisBolumleri.Listele(_ayarlar?.Guncel.Metin("Mars.Kurslar"));

    /// <summary>
    /// Distinct course names of stored items still waiting for a fire, ordered by the configured
    /// rules. Without settings every course sorts equal and keeps its first-seen order.
    /// </summary>
    public IReadOnlyList<string> BekleyenKurslar
    {
        get
        {
            var kurallar = _ayarlar is null ? null : MarsKurallari.Oku(_ayarlar.Guncel);
            return (_adisyon?.Kalemler ?? Array.Empty<AdisyonKalemiDetayi>())
                .Where(k => k.MarsBekliyor && k.Kurs is not null)
                .Select(k => k.Kurs!)
                .Distinct(MarsKurallari.Karsilastirici)
                .OrderBy(k => kurallar?.Sira(k) ?? 0)
                .ToList();
        }
    }

    /// <summary>
    /// The fire button names the first pending course in that order.
    /// </summary>
    public bool MarsBekleyenVar => BekleyenKurslar.Count > 0;

    public string MarsDugmeMetni => BekleyenKurslar.Count > 0 ? $"Marş Ver: {BekleyenKurslar[0]}" : "Marş Ver";

    /// <summary>
    /// These values are computed from _adisyon, so they are re-announced whenever the rows are
    /// reloaded.
    /// </summary>
    private void MarsDurumunuBildir()
    {
        OnPropertyChanged(nameof(BekleyenKurslar));
        OnPropertyChanged(nameof(MarsBekleyenVar));
        OnPropertyChanged(nameof(MarsDugmeMetni));
    }

    /// <summary>Marşı bekleyen kalemleri yazdırma listesinden çıkarır; kalanlara adisyondaki kursu işler.</summary>
    private static IReadOnlyList<YonlendirilecekKalem> MarsiBekleyenleriAyikla(IReadOnlyList<YonlendirilecekKalem> kalemler,
        VelnoZo.Servisler.MasaSatis.AdisyonDetayi? adisyon)
    {
        // Without a stored ticket, nothing is filtered.
        if (adisyon is null)
            return kalemler;
        // Items whose stored counterpart waits for a fire are dropped, and items without a KalemId
        // always pass. Passing items with a stored counterpart get its Kurs through a with-copy.
        var bekleyen = adisyon.Kalemler.Where(k => k.MarsBekliyor).Select(k => k.KalemId).ToHashSet();
        var kurslar = adisyon.Kalemler.ToDictionary(k => k.KalemId, k => k.Kurs);
        return kalemler
            .Where(k => k.KalemId is not { } id || !bekleyen.Contains(id))
            .Select(k => k.KalemId is { } id && kurslar.TryGetValue(id, out var kurs) ? k with { Kurs = kurs } : k)
            .ToList();
    }

    [RelayCommand]
    public void KursDegistir(AdisyonSatiriViewModel? satir)
    {
        satir ??= SeciliKalem;
        if (satir is null)
            return;
        // Items already sent to the kitchen keep their course.
        if (!satir.KursDegistirilebilir)
        {
            Bildir($"'{satir.UrunAdi}' mutfağa gönderildi; kursu değiştirilemez.", MesajTuru.Uyari);
            return;
        }
        // With no configured courses, the command does nothing.
        var kurslar = KursListesi;
        if (kurslar.Count == 0)
            return;
        // Cycles through the courses and then back to none. With courses A, B, C: no course gives
        // A, A gives B, and C (index 2, next index 3 is not below 3) gives null, meaning sent
        // immediately. A course missing from the list gives index -1 and restarts at A.
        var sira = satir.Kurs is null ? -1 : kurslar.ToList().FindIndex(k => MarsKurallari.Karsilastirici.Equals(k, satir.Kurs));
        satir.Kurs = sira + 1 < kurslar.Count ? kurslar[sira + 1] : null;
        // Totals are recomputed so the change flag reflects the new course.
        ToplamlariGuncelle();
        Bildir(satir.Kurs is null ? $"'{satir.UrunAdi}': kurssuz (hemen gider)." : $"'{satir.UrunAdi}': {satir.Kurs}");
    }

    [RelayCommand]
    public async Task MarsVerAsync()
    {
        if (AktifMasa is null || Mesgul)
            return;
        // Pending edits are saved first, so the fire works on stored items.
        if (DegisiklikVar && await SiparisiKaydetAsync() is null)
            return;
        var adisyon = _adisyon;
        if (adisyon is null || !MarsBekleyenVar)
        {
            Bildir("Marşı bekleyen kurs yok.", MesajTuru.Uyari);
            return;
        }
        try
        {
            MarsSonucu sonuc;
            await using (var db = await _fabrika.CreateDbContextAsync())
                sonuc = await new MasaSatisServisi(db, _zaman).MarsVerAsync(adisyon.AdisyonId, null, PersonelId, _oturum.KasaId);
            // The service returns the updated ticket and the items to print; the rows are rebuilt
            // from the ticket before printing.
            _adisyon = sonuc.Adisyon;
            KalemleriYukle();
            _yazdirmaUyarisi = null;
            // Printing uses the items the service returned, without the course filtering that
            // saving applies.
            await BolumlereYazdirAsync(sonuc.Kalemler, AktifMasa.Ad);
            Bildir($"{AktifMasa.Ad}: {sonuc.Kurs} marşı verildi ({sonuc.Kalemler.Count} kalem)."
                    + (_yazdirmaUyarisi is null ? string.Empty : " " + _yazdirmaUyarisi),
                _yazdirmaUyarisi is null ? MesajTuru.Basari : MesajTuru.Uyari);
        }
        catch (MasaIslemException ex)
        {
            Bildir(ex.Message, MesajTuru.Hata);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir($"Marş verilemedi: {ex.Message}", MesajTuru.Hata);
        }
    }

    // ---- Kanallı satış: paket / gel-al ----

    public Func<PaketServisViewModel>? PaketServisOlustur { get; set; }

    /// <summary>Aktif satış masa servisi dışında bir kanaldaysa (paket, gel-al vb.) <c>true</c>.</summary>
    public bool PaketModu => _kanal != SatisKanali.Masa;

    private async Task PaketSiparisleriniYenileAsync(PosDbContext db)
    {
        // Rebuilds the open delivery orders and then, on the same context, the takeaway status
        // list.
        var liste = await new MasaSatisServisi(db, _zaman).PaketSiparisleriniGetirAsync();
        PaketSiparisleri.Clear();
        foreach (var s in liste)
            PaketSiparisleri.Add(new PaketSiparisDugmesi(s));
        PaketSiparisiVar = PaketSiparisleri.Count > 0;
        await GelAlDurumlariniYenileAsync(db);
    }

    /// <summary>Yeni gel-al siparişi başlatır.</summary>
    [RelayCommand]
    public Task YeniGelAlAsync() => YeniPaketSiparisiAsync(SatisKanali.GelAl);

    /// <summary>Paket sipariş alma ekranini acar (musteri + adres girisi).</summary>
    [RelayCommand]
    public Task YeniPaketAsync()
        => PaketServisOlustur is null || _diyaloglar is null
            ? YeniPaketSiparisiAsync(SatisKanali.Paket)
            : PaketServisAcAsync();

    /// <summary>Paket servis ekranını açar; bir sipariş başlangıcı seçildiyse onu sepete taşır.</summary>
    [RelayCommand]
    public async Task PaketServisAcAsync()
    {
        // Only works from table entry on an idle screen; the sales lock is checked before the
        // window opens.
        if (Mesgul || !MasaGirisindeMi || PaketServisOlustur is null || _diyaloglar is null)
            return;
        if (SaltOkunurMu())
            return;
        // The delivery view model is disposed when this method ends.
        using var vm = PaketServisOlustur();
        await vm.YukleAsync();
        await _diyaloglar.PaketServisPenceresiGosterAsync(vm);
        // The plan is refreshed whatever the window's outcome was.
        try { await MasalariYenileAsync(); }
        catch (Exception ex) when (ex is not OperationCanceledException)
        { Bildir($"Liste yenilenemedi: {ex.Message}", MesajTuru.Uyari); }
        // Only a chosen order start continues into the order stage.
        if (vm.Sonuc is not { } sonuc)
            return;
        PaketBaslat(sonuc);
    }

    /// <summary>Müşteri ve adres bilgisiyle kayıtsız yeni bir paket adisyonu başlatır; tekrarlanan siparişin
    /// kalemleri sepete eklenir.</summary>
    public void PaketBaslat(PaketSiparisBaslangici s)
    {
        // Starts a draft delivery ticket. Channel and customer data are kept for the first save,
        // and no stored ticket exists yet.
        _kanal = SatisKanali.Paket;
        _paketMusteriAdi = s.MusteriAdi;
        _paketMusteriTelefon = string.IsNullOrWhiteSpace(s.Telefon) ? null : s.Telefon;
        _paketMusteriId = s.MusteriId;
        _paketTeslimatAdresi = s.Adres;
        _adisyon = null;
        _yeniAdisyonId = VelnoZo.Data.Ortak.UuidV7.Yeni();
        var baslik = "Yeni Paket" + (_paketMusteriAdi is null ? string.Empty : $" · {_paketMusteriAdi}");
        // The placeholder MasaOzeti uses Guid.Empty as its table id. SiparisiKaydetAsync relies on
        // that to reload a draft by ticket id after a conflict.
        AktifMasa = new MasaOzeti(Guid.Empty, 0, baslik, null, true, null, 0, 0, null, null, null);
        KalemleriYukle();
        // "Tekrarla": geçmiş siparişin kalemleri bugünkü fiyatlarla eklenir; katalogda bulunmayan ürün atlanır.
        foreach (var k in s.Kalemler)
        {
            // Repeated items are added at current catalog prices through Ekle, so matching items
            // can merge. Option ids missing in the source become Guid.Empty.
            var urun = _katalog.Urunler.FirstOrDefault(u => u.UrunId == k.UrunId);
            if (urun is not null)
                Ekle(urun.UrunId, urun.Ad, urun.BirimKisaAd, urun.OndalikliMi, urun.SatisFiyati, k.Miktar, [.. k.Ozellikler.Select(o => new VelnoZo.Sunum.Ozellikler.SepetOzelligi(o.Id ?? Guid.Empty, o.GrupAdi, o.Ad, o.EkFiyat))]);
        }
        GirisHatasi = string.Empty;
        MasaNoMetni = string.Empty;
        AramaMetni = string.Empty;
        Asama = MasaSatisAsamasi.Siparis;
        // The message counts rows after merging, which can be fewer than the repeated items.
        Bildir($"{baslik}{(s.Adres is null ? string.Empty : $" · {s.Adres}")}" + (s.Kalemler.Count > 0 ? $" · {Kalemler.Count} kalem tekrarlandı." : ": ürünleri ekleyin."));
    }

    public async Task YeniPaketSiparisiAsync(SatisKanali kanal)
    {
        if (Mesgul || !MasaGirisindeMi)
            return;
        if (SaltOkunurMu())
            return;
        var kanalAdi = VelnoZo.Servisler.Satislar.KanalAdlari.Ad(kanal);
        // Name and phone are optional. Cancelling either prompt aborts, while a blank answer is
        // stored as null. This path sets no address and no customer id.
        var ad = await _diyalog.MetinIsteAsync($"Yeni {kanalAdi} siparişi", "Müşteri adı (isteğe bağlı)", string.Empty);
        if (ad is null)
            return;
        var tel = await _diyalog.MetinIsteAsync($"Yeni {kanalAdi} siparişi", "Telefon (isteğe bağlı)", string.Empty);
        if (tel is null)
            return;
        _kanal = kanal;
        _paketMusteriAdi = string.IsNullOrWhiteSpace(ad) ? null : ad.Trim();
        _paketMusteriTelefon = string.IsNullOrWhiteSpace(tel) ? null : tel.Trim();
        _adisyon = null;
        _yeniAdisyonId = VelnoZo.Data.Ortak.UuidV7.Yeni();
        var baslik = $"Yeni {kanalAdi}" + (_paketMusteriAdi is null ? string.Empty : $" · {_paketMusteriAdi}");
        AktifMasa = new MasaOzeti(Guid.Empty, 0, baslik, null, true, null, 0, 0, null, null, null);
        KalemleriYukle();
        GirisHatasi = string.Empty;
        MasaNoMetni = string.Empty;
        AramaMetni = string.Empty;
        Asama = MasaSatisAsamasi.Siparis;
        Bildir($"{baslik}: ürünleri ekleyip kaydedin (F9) ya da ödemeyi alın (F12).");
    }

    [RelayCommand]
    public async Task PaketSiparisSecAsync(PaketSiparisDugmesi? dugme)
    {
        if (dugme is null || Mesgul)
            return;
        Mesgul = true;
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            var adisyon = await new MasaSatisServisi(db, _zaman).AdisyonGetirAsync(dugme.Siparis.AdisyonId);
            // An order that was closed in the meantime is reported, and the list is refreshed
            // instead of loading it.
            if (adisyon is null || adisyon.Durum != AdisyonDurumu.Acik)
            {
                Bildir($"{dugme.Baslik} artık açık değil.", MesajTuru.Uyari);
                await PaketSiparisleriniYenileAsync(db);
                return;
            }
            PaketAdisyonunuYukle(adisyon);
            Bildir($"{adisyon.MasaAdi} yüklendi ({adisyon.Kalemler.Count} kalem).");
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir($"Sipariş açılamadı: {ex.Message}", MesajTuru.Hata);
        }
        finally
        {
            Mesgul = false;
        }
    }

    private void PaketAdisyonunuYukle(VelnoZo.Servisler.MasaSatis.AdisyonDetayi adisyon)
    {
        // The channel comes from the stored ticket, the customer fields are cleared, and the
        // header is built from the ticket's table id, number and name.
        _kanal = adisyon.Kanal;
        _paketMusteriAdi = _paketMusteriTelefon = _paketTeslimatAdresi = null;
        _paketMusteriId = null;
        _adisyon = adisyon;
        _yeniAdisyonId = VelnoZo.Data.Ortak.UuidV7.Yeni();
        AktifMasa = new MasaOzeti(adisyon.MasaId, adisyon.MasaNo, adisyon.MasaAdi, null, true, adisyon.AdisyonId, adisyon.Toplam, adisyon.Kalan, adisyon.AcilisZamani, null, null);
        KalemleriYukle();
        GirisHatasi = string.Empty;
        MasaNoMetni = string.Empty;
        AramaMetni = string.Empty;
        Asama = MasaSatisAsamasi.Siparis;
    }

    /// <summary>Kaydetme sonrası: artık kimliği doluyor → AktifMasa başlığını güncelle.</summary>
    private void PaketKaydiSonrasi()
    {
        // Only for non-table channels after a successful save: the draft header with Guid.Empty is
        // replaced by the stored ticket's table data, and the customer fields are cleared.
        if (!PaketModu || _adisyon is null)
            return;
        _paketMusteriAdi = _paketMusteriTelefon = _paketTeslimatAdresi = null;
        _paketMusteriId = null;
        AktifMasa = new MasaOzeti(_adisyon.MasaId, _adisyon.MasaNo, _adisyon.MasaAdi, null, true, _adisyon.AdisyonId, _adisyon.Toplam, _adisyon.Kalan, _adisyon.AcilisZamani, null, null);
    }

    /// <summary>Açık adisyonda hesap istendi mi (saklanan zamandan okunur).</summary>
    public bool AktifHesapIstendi => _adisyon?.HesapIstendiZamani is not null;

    /// <summary>Hesap durumu butonu etiketi (<see cref="HesapIstendiDegistirAsync"/>).</summary>
    public string HesapIstendiDugmeMetni => AktifHesapIstendi ? "Hesap İsteğini Kaldır" : "Hesap İstendi";

    /// <summary>
    /// Reloads the upcoming reservations through RezervasyonServisi.YaklasanlarAsync, converting
    /// each entry with the local time zone.
    /// </summary>
    private async Task YaklasanRezervasyonlariYenileAsync(PosDbContext db)
    {
        YaklasanRezervasyonlar.Clear();
        var liste = await new RezervasyonServisi(db, _zaman).YaklasanlarAsync(24);
        foreach (var r in liste)
            YaklasanRezervasyonlar.Add(new RezervasyonSatiri(r, _zaman.LocalTimeZone));
        RezervasyonVar = YaklasanRezervasyonlar.Count > 0;
    }

    [RelayCommand]
    public async Task HesapIstendiDegistirAsync()
    {
        var adisyon = _adisyon;
        if (adisyon is null)
        {
            Bildir("Önce siparişi kaydedin.", MesajTuru.Uyari);
            return;
        }
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            var servis = new MasaSatisServisi(db, _zaman);
            // The flag is flipped from its current state and the ticket reread, so the button text
            // follows what was stored.
            await servis.HesapIstendiAyarlaAsync(adisyon.AdisyonId, !AktifHesapIstendi);
            _adisyon = await servis.AdisyonGetirAsync(adisyon.AdisyonId);
            OnPropertyChanged(nameof(AktifHesapIstendi));
            OnPropertyChanged(nameof(HesapIstendiDugmeMetni));
            Bildir(AktifHesapIstendi ? $"{AktifMasa?.Ad}: hesap istendi olarak işaretlendi." : $"{AktifMasa?.Ad}: hesap isteği kaldırıldı.");
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir($"İşaretlenemedi: {ex.Message}", MesajTuru.Hata);
        }
    }

    [RelayCommand]
    public async Task TakmaAdVerAsync()
    {
        var adisyon = _adisyon;
        if (adisyon is null)
        {
            Bildir("Önce siparişi kaydedin.", MesajTuru.Uyari);
            return;
        }
        // Prefilled with the current nickname. Cancel returns; a blank answer is still sent and
        // reported as removing the name.
        var metin = await _diyalog.MetinIsteAsync("Müşteri Adı", "Masadaki müşteri (ör. Mustafa Bey):", adisyon.MusteriTakmaAdi ?? string.Empty);
        if (metin is null)
            return;
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            var servis = new MasaSatisServisi(db, _zaman);
            await servis.TakmaAdAyarlaAsync(adisyon.AdisyonId, metin);
            _adisyon = await servis.AdisyonGetirAsync(adisyon.AdisyonId);
            Bildir(string.IsNullOrWhiteSpace(metin) ? "Müşteri adı kaldırıldı." : $"{AktifMasa?.Ad}: {metin.Trim()}");
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir($"Kaydedilemedi: {ex.Message}", MesajTuru.Hata);
        }
    }

    [RelayCommand]
    public async Task RezervasyonEkleAsync()
    {
        if (_diyaloglar is null)
        {
            Bildir("Rezervasyon penceresi bu ortamda açılamıyor.", MesajTuru.Uyari);
            return;
        }
        // PersonelId is read before the window opens, so a closed session throws here. A saved
        // reservation returns the screen to table entry, which refreshes the plan.
        var vm = new RezervasyonViewModel(_fabrika, PersonelId, _zaman);
        await _diyaloglar.RezervasyonPenceresiGosterAsync(vm);
        if (vm.Kaydedildi)
            await MasaGirisineDonAsync($"Rezervasyon kaydedildi: {vm.MusteriAdi}.", MesajTuru.Basari);
    }

    [RelayCommand]
    public Task RezervasyonGeldiAsync(RezervasyonSatiri? r) => RezervasyonDurumuAsync(r, RezervasyonDurumu.Geldi);

    [RelayCommand]
    public async Task RezervasyonIptalAsync(RezervasyonSatiri? r)
    {
        if (r is null || !await _diyalog.OnaylaAsync("Rezervasyon", $"{r.MusteriAdi} rezervasyonu iptal edilsin mi?"))
            return;
        await RezervasyonDurumuAsync(r, RezervasyonDurumu.Iptal);
    }

    private async Task RezervasyonDurumuAsync(RezervasyonSatiri? r, RezervasyonDurumu durum)
    {
        if (r is null)
            return;
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            // The new status is stored, then the plan is refreshed on the same context so the
            // table buttons and the reservation list follow.
            await new RezervasyonServisi(db, _zaman).DurumAyarlaAsync(r.Ozet.RezervasyonId, durum);
            await MasalariYenileAsync(db);
            Bildir(durum == RezervasyonDurumu.Geldi ? $"{r.MusteriAdi} geldi." : $"{r.MusteriAdi} rezervasyonu iptal edildi.");
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir($"Rezervasyon güncellenemedi: {ex.Message}", MesajTuru.Hata);
        }
    }

    /// <summary>Masa girişi ekranındayken ve meşgul değilken masa planını yeniler; hatalar yutulur.</summary>
    public async Task PlaniTazeleAsync()
    {
        if (!MasaGirisindeMi || Mesgul)
            return;
        try
        {
            await MasalariYenileAsync();
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
        }
    }
}
