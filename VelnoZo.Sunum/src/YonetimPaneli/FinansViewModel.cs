/*
 * Backs a finance management tab: it loads payment types, default and refund payment choices,
 * currency rates, bank accounts, monthly expenses and a busy-hours report, each time through a
 * fresh database context and a FinansServisi built over it. Writes go through YazAsync, which asks
 * for authorization, sets OnaylayanId while the service call runs so the call can pass on the
 * approver, and reports whether anything was written. After most successful writes the full
 * YukleAsync reload runs, then a message is shown. Property-change hooks reload expenses when the
 * month changes and the busy-hours report when the day range changes. A further hook saves the
 * automatic-rate switch, guarded by a flag so that loading the switch does not save it again.
 */
using System.Collections.ObjectModel;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Finans;
using VelnoZo.Sunum.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Finans sekmesi: ödeme türü ekle/etkinleştir/sil, varsayılan ve iade ödeme şekli, para birimi kurları
/// (elle sabitleme + dış kaynaktan toplu güncelleme), banka hesapları, gider takibi ve yoğun saat raporu.
/// Yazma işlemleri yetki onayı ister; onaylayan işlemle birlikte servise iletilir.</summary>
public sealed partial class FinansViewModel : YonetimBolumu
{
    public ObservableCollection<OdemeTuruOzeti> OdemeTurleri { get; } = [];
    /// <summary>
    /// Rebuilt on every load: the two fixed entries Nakit and Kart, then each active payment type
    /// with its Id as the string value.
    /// </summary>
    public ObservableCollection<SecimOgesi> VarsayilanSecenekleri { get; } = [];
    /// <summary>
    /// These values are matched against the stored refund setting in YukleAsync and sent back by
    /// OdemeSekilleriKaydetAsync; an unmatched stored value falls back to the first entry.
    /// </summary>
    public IReadOnlyList<SecimOgesi> IadeSecenekleri { get; } = [
        new("AyniSekil", "Satıştaki ödeme şekliyle"), new("Nakit", "Her zaman nakit"), new("Kart", "Her zaman karta")];
    [ObservableProperty] private OdemeTuruOzeti? _seciliOdemeTuru;
    [ObservableProperty] private SecimOgesi? _seciliVarsayilan;
    [ObservableProperty] private SecimOgesi? _seciliIade;
    [ObservableProperty] private string _yeniOdemeAdi = string.Empty;
    public ObservableCollection<DovizSatiri> Kurlar { get; } = [];
    /// <summary>Açıkken sekme yüklendiğinde altı saatten eski kurlar kendiliğinden tazelenir.</summary>
    [ObservableProperty] private bool _otomatikKur = true;
    [ObservableProperty] private string _sabitKod = "USD";
    /// <summary>
    /// Raw user text that KurSabitleAsync parses into a rate for the currency in SabitKod.
    /// </summary>
    [ObservableProperty] private string _sabitKurMetni = string.Empty;
    public IReadOnlyList<string> DovizKodlari => FinansServisi.Dovizler;
    public ObservableCollection<BankaSatiri> Hesaplar { get; } = [];
    public IReadOnlyList<string> ParaBirimleri { get; } = ["TRY", "USD", "EUR", "GBP"];
    [ObservableProperty] private BankaSatiri? _seciliHesap;
    /// <summary>
    /// Null after YeniHesap clears the form, otherwise the Id of the selected account; it is passed
    /// as the id argument to BankaHesabiKaydetAsync.
    /// </summary>
    [ObservableProperty] private Guid? _hesapId;
    [ObservableProperty] private string _hesapAdi = string.Empty;
    [ObservableProperty] private string _hesapBanka = string.Empty;
    [ObservableProperty] private string _hesapIban = string.Empty;
    [ObservableProperty] private string _hesapParaBirimi = "TRY";
    /// <summary>
    /// Text form of the opening balance; the stored value is in hundredths and is divided by 100
    /// when shown.
    /// </summary>
    [ObservableProperty] private string _hesapAcilisMetni = "0";
    [ObservableProperty] private bool _hesapAktif = true;
    // ---- Gider takibi (aylık; kategori raporu) ----  [v2.3.1.0]
    public ObservableCollection<GiderSatiri> Giderler { get; } = [];
    public ObservableCollection<GiderKategoriToplami> KategoriToplamlari { get; } = [];
    public ObservableCollection<string> KategoriToplamMetinleri { get; } = [];
    /// <summary>
    /// The first entry has an empty value, which GiderEkleAsync cannot parse as a Guid, so choosing
    /// it records the expense with no account.
    /// </summary>
    public ObservableCollection<SecimOgesi> GiderHesaplari { get; } = [];
    public IReadOnlyList<string> GiderKategorileri => FinansServisi.GiderKategorileri;
    [ObservableProperty] private GiderSatiri? _seciliGider;
    [ObservableProperty] private DateTime _giderTarihi = DateTime.Today;
    [ObservableProperty] private string _giderKategori = "Kira";
    [ObservableProperty] private string _giderAciklama = string.Empty;
    [ObservableProperty] private string _giderTutarMetni = string.Empty;
    [ObservableProperty] private SecimOgesi? _giderHesabi;
    /// <summary>
    /// Always the first day of a month; GiderleriYukleAsync uses it as the start of the expense
    /// range.
    /// </summary>
    [ObservableProperty] private DateTime _giderAyi = new(DateTime.Today.Year, DateTime.Today.Month, 1);
    /// <summary>Seçili ayın gider sayısı ve toplamı metni.</summary>
    [ObservableProperty] private string _giderToplamMetni = string.Empty;
    /// <summary>
    /// Not raised automatically; GiderleriYukleAsync raises its change notification whenever the
    /// month's list is reloaded.
    /// </summary>
    public string GiderAyiMetni => GiderAyi.ToString("MMMM yyyy", Bicim.Tr);
    /// <summary>Saat/gün yoğunluğu (son N gün) — en yoğun saat/gün özetiyle. [v2.3.0.0]</summary>
    public ObservableCollection<YogunlukCubugu> SaatCubuklari { get; } = [];
    public ObservableCollection<YogunlukCubugu> GunCubuklari { get; } = [];
    public IReadOnlyList<int> YogunlukGunSecenekleri { get; } = [7, 30, 90];
    [ObservableProperty] private int _yogunlukGun = 30;
    [ObservableProperty] private string _yogunlukOzeti = string.Empty;
    public FinansViewModel(YonetimBaglami baglam) : base(baglam) { }
    public override string Baslik => "Finans";
    /// <summary>
    /// The main block loads everything the later steps read. Expenses, the busy-hours report and
    /// the automatic rate check then run afterwards, each with its own context. The rate check
    /// comes last because it reads Kurlar and OtomatikKur filled in above.
    /// </summary>
    public override async Task YukleAsync()
    {
        await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var s = new FinansServisi(db, Baglam.Zaman);
            OdemeTurleri.Clear();
            foreach (var t in await s.OdemeTurleriAsync(pasiflerDahil: true)) OdemeTurleri.Add(t);
            VarsayilanSecenekleri.Clear();
            VarsayilanSecenekleri.Add(new SecimOgesi("Nakit", "Nakit"));
            VarsayilanSecenekleri.Add(new SecimOgesi("Kart", "Kart"));
            foreach (var t in OdemeTurleri.Where(t => t.Aktif)) VarsayilanSecenekleri.Add(new(t.Id.ToString(), t.Ad));
            var (varsayilan, iade) = await s.OdemeSekilleriAsync();
            // Falls back to Nakit when the stored default is no longer offered, for example a
            // payment type that has since been deactivated.
            SeciliVarsayilan = VarsayilanSecenekleri.FirstOrDefault(v => v.Deger == varsayilan) ?? VarsayilanSecenekleri[0];
            SeciliIade = IadeSecenekleri.FirstOrDefault(v => v.Deger == iade) ?? IadeSecenekleri[0];
            Kurlar.Clear();
            foreach (var k in await s.KurlarAsync()) Kurlar.Add(new DovizSatiri(k));
            // Otomatik güncelleme yükleme sırasında yeniden kaydetmesin diye bayrak altında.
            _otomatikYuklendi = false;
            OtomatikKur = await s.OtomatikGuncellemeAcikAsync();
            _otomatikYuklendi = true;
            var hesaplar = await s.BankaHesaplariAsync();
            Hesaplar.Clear();
            foreach (var h in hesaplar) Hesaplar.Add(new BankaSatiri(h));
            GiderHesaplari.Clear();
            GiderHesaplari.Add(new SecimOgesi(string.Empty, "Kasa / nakit"));
            foreach (var h in hesaplar.Where(h => h.Aktif)) GiderHesaplari.Add(new SecimOgesi(h.Id.ToString(), h.Ad + " (" + h.Banka + ")"));
            // Only assigned when nothing is chosen yet, so a reload does not overwrite the user's
            // current choice.
            GiderHesabi ??= GiderHesaplari[0];
        });
        await GiderleriYukleAsync();
        await YogunSaatleriYukleAsync();
        await OtomatikKurGuncelleAsync();
    }
    /// <summary>
    /// Stays false until YukleAsync has read the stored switch, so OnOtomatikKurChanged ignores the
    /// assignment made during loading.
    /// </summary>
    private bool _otomatikYuklendi;
    /// <summary>Finans sekmesi açılışında kurlar altı saatten eskiyse sessizce tazelenir; elle sabitlenenler hariç,
    /// başarısızlık sayfayı kırmaz (toplu "Kurları güncelle" aynı yolu kullanır).</summary>
    private async Task OtomatikKurGuncelleAsync()
    {
        // Nothing happens when the switch is off or no rate source is configured.
        if (!OtomatikKur || Baglam.KurKaynagi is null) return;
        var esik = Baglam.Zaman.GetUtcNow().UtcDateTime.AddHours(-6);
        // The threshold is six hours before now in UTC. For example, at 14:00 UTC the threshold is
        // 08:00, so an unpinned rate stamped 07:59 triggers a refresh. Pinned rates never trigger
        // one, and one stale unpinned rate is enough.
        if (!Kurlar.Any(k => !k.ElleSabit && k.Kur.KurZamani < esik)) return;
        try
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            await new FinansServisi(db, Baglam.Zaman).KurlariGuncelleAsync(Baglam.KurKaynagi!);
            Kurlar.Clear();
            foreach (var k in await new FinansServisi(db, Baglam.Zaman).KurlarAsync()) Kurlar.Add(new DovizSatiri(k));
        }
        catch (FinansIslemException) { /* güncelleme başarısız: sayfa çalışmaya devam eder */ }
    }
    /// <summary>
    /// Fire-and-forget: the save runs without being awaited, and it only runs once loading has
    /// finished.
    /// </summary>
    partial void OnOtomatikKurChanged(bool value) { if (_otomatikYuklendi) _ = OtomatikKurKaydetAsync(value); }
    private async Task OtomatikKurKaydetAsync(bool acik)
    {
        // The message appears only when authorization was given and the setting was written.
        if (await YazAsync(s => s.OtomatikGuncellemeAyarlaAsync(acik, Baglam.PersonelId, OnaylayanId)))
            Bildir(acik ? "Kurlar otomatik güncellenecek (elle sabitlenenler hariç)." : "Otomatik kur güncellemesi kapatıldı.", MesajTuru.Bilgi);
    }
    /// <summary>
    /// Non-null only while YazAsync runs the operation; the lambdas passed to YazAsync read it at
    /// that moment.
    /// </summary>
    private Guid? OnaylayanId { get; set; }

    /// <summary>Yetki onayı alınarak servis işlemi yeni bir veritabanı bağlamında çalıştırılır; onaylayan işlem süresince
    /// <see cref="OnaylayanId"/> olarak verilir. <c>true</c> = yazıldı.</summary>
    private async Task<bool> YazAsync(Func<FinansServisi, Task> islem, Yetki yetki = Yetki.FinansYonetimi)
    {
        bool tamam = false;
        await CalistirAsync(async () =>
        {
            // YetkiyleCalistirAsync yields null when approval is cancelled. The callback returns a
            // new non-null object, so a completed write turns tamam true.
            tamam = await YetkiyleCalistirAsync(async onaylayan =>
            {
                OnaylayanId = onaylayan;
                try
                {
                    await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                    await islem(new FinansServisi(db, Baglam.Zaman));
                }
                finally { OnaylayanId = null; }
                return new object();
            }, yetki) is not null;   // onay iptal (null) = hiçbir şey yazılmadı
        });
        return tamam;
    }

    [RelayCommand]
    public async Task OdemeTuruEkleAsync()
    {
        var ad = YeniOdemeAdi.Trim();
        if (ad.Length == 0) { Bildir("Ödeme türü adını yazın (ör. Ticket, Sodexo, Havale).", MesajTuru.Uyari); return; }
        // The new type is saved as active and placed after the existing ones: with three types
        // listed, its order number is 4.
        if (!await YazAsync(s => s.OdemeTuruKaydetAsync(null, ad, true, OdemeTurleri.Count + 1, Baglam.PersonelId, OnaylayanId))) return;
        YeniOdemeAdi = string.Empty;
        await YukleAsync();
        Bildir($"'{ad}' ödeme türü eklendi; satış ekranında 'Diğer' altında görünür.", MesajTuru.Basari);
    }
    [RelayCommand]
    public async Task OdemeTuruAktifDegistirAsync(OdemeTuruOzeti? t)
    {
        var secim = t ?? SeciliOdemeTuru;
        if (secim is null) return;
        // Sends the opposite of the current active flag. The message below uses secim captured
        // before the reload, so Aktif true there means the type has just been deactivated.
        if (!await YazAsync(s => s.OdemeTuruKaydetAsync(secim.Id, secim.Ad, !secim.Aktif, secim.SiraNo, Baglam.PersonelId, OnaylayanId))) return;
        await YukleAsync();
        Bildir($"'{secim.Ad}' {(secim.Aktif ? "pasifleştirildi" : "etkinleştirildi")}.", MesajTuru.Basari);
    }
    [RelayCommand]
    public async Task OdemeTuruSilAsync(OdemeTuruOzeti? t)
    {
        var secim = t ?? SeciliOdemeTuru;
        if (secim is null) { Bildir("Silinecek ödeme türünü seçin.", MesajTuru.Uyari); return; }
        if (!await Baglam.Diyalog.OnaylaAsync("Ödeme türü sil", $"'{secim.Ad}' silinsin mi? Fişlerde kullanıldıysa yalnızca pasifleştirilir.")) return;
        var silindi = false;
        // silindi is set inside the operation. False means the service only deactivated the type.
        if (!await YazAsync(async s => silindi = await s.OdemeTuruSilAsync(secim.Id, Baglam.PersonelId, OnaylayanId))) return;
        await YukleAsync();
        Bildir(silindi ? $"'{secim.Ad}' silindi." : $"'{secim.Ad}' geçmiş fişlerde kullanıldığı için pasifleştirildi.", MesajTuru.Basari);
    }
    [RelayCommand]
    public async Task OdemeSekilleriKaydetAsync()
    {
        if (SeciliVarsayilan is null || SeciliIade is null) return;
        if (await YazAsync(s => s.OdemeSekilleriKaydetAsync(SeciliVarsayilan.Deger, SeciliIade.Deger, Baglam.PersonelId, OnaylayanId)))
            Bildir($"Varsayılan ödeme: {SeciliVarsayilan.Ad} · İade: {SeciliIade.Ad}.", MesajTuru.Basari);
    }
    [RelayCommand]
    public async Task KurlariGuncelleAsync()
    {
        if (Baglam.KurKaynagi is null) { Bildir("Kur kaynağı yok; kurları elle girin.", MesajTuru.Uyari); return; }
        var sayi = 0;
        // Uses plain CalistirAsync with no authorization prompt. A false result stops before the
        // reload.
        if (!await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            sayi = await new FinansServisi(db, Baglam.Zaman).KurlariGuncelleAsync(Baglam.KurKaynagi!);
        })) return;
        await YukleAsync();
        // A count of zero is read as every rate being pinned.
        Bildir(sayi == 0 ? "Güncellenecek kur yok (hepsi elle sabit)." : $"{sayi} kur {Baglam.KurKaynagi.Ad}'den güncellendi.", MesajTuru.Basari);
    }
    [RelayCommand]
    public async Task KurSabitleAsync()
    {
        // Dots become commas before parsing with Bicim.Tr, so "34.2150" and "34,2150" are read the
        // same. Zero and negative rates are rejected.
        if (!decimal.TryParse(SabitKurMetni.Replace('.', ','), System.Globalization.NumberStyles.Number, Bicim.Tr, out var kur) || kur <= 0)
        { Bildir("Kuru TL olarak girin (ör. 34,2150).", MesajTuru.Uyari); return; }
        // Captured before the await so that a change to SabitKod during the prompt does not change
        // what is saved or reported.
        var kod = SabitKod;
        // Stored as a whole number scaled by 10000: 34.2150 becomes 342150. A fifth decimal rounds
        // to even, so 34.21505 becomes 342150.
        if (!await YazAsync(s => s.KurSabitleAsync(kod, (long)Math.Round(kur * 10000m), Baglam.PersonelId, OnaylayanId))) return;
        SabitKurMetni = string.Empty;
        await YukleAsync();
        Bildir($"{kod} kuru {kur:N4} ₺ olarak sabitlendi; otomatik güncelleme bu kuru değiştirmez.", MesajTuru.Basari);
    }
    [RelayCommand]
    public async Task SabitiKaldirAsync(DovizSatiri? satir)
    {
        // Only pinned rows can be unpinned; other rows are ignored.
        if (satir is null || !satir.ElleSabit) return;
        if (!await YazAsync(s => s.SabitiKaldirAsync(satir.Kod, Baglam.PersonelId, OnaylayanId))) return;
        await YukleAsync();
        Bildir($"{satir.Kod} kuru yeniden otomatik güncellenecek.", MesajTuru.Basari);
    }

    /// <summary>Seçilen hesabı düzenleme alanlarına aktarır.</summary>
    partial void OnSeciliHesapChanged(BankaSatiri? value)
    {
        // A null selection, as set by YeniHesap, leaves the form fields untouched.
        if (value is null) return;
        var h = value.Hesap;
        HesapId = h.Id;
        HesapAdi = h.Ad;
        HesapBanka = h.Banka;
        HesapIban = h.Iban ?? string.Empty;
        HesapParaBirimi = h.ParaBirimi;
        // Shown with two decimals: a stored 123456 appears as 1234.56 in Bicim.Tr's number format.
        HesapAcilisMetni = (h.AcilisBakiyesi / 100m).ToString("N2", Bicim.Tr);
        HesapAktif = h.Aktif;
    }

    [RelayCommand]
    public void YeniHesap()
    {
        // Cleared first so that the selection hook, which returns on null, does not refill the
        // fields.
        SeciliHesap = null;
        HesapId = null;
        HesapAdi = string.Empty;
        HesapBanka = string.Empty;
        HesapIban = string.Empty;
        HesapParaBirimi = "TRY";
        HesapAcilisMetni = "0";
        HesapAktif = true;
    }

    [RelayCommand]
    public async Task HesapKaydetAsync()
    {
        // Rejected only when TutarCoz fails and the trimmed text is neither "0" nor empty. Those
        // two accepted forms then become 0 through GetValueOrDefault below.
        if (Bicim.TutarCoz(HesapAcilisMetni) is null && HesapAcilisMetni.Trim() is not ("0" or ""))
        { Bildir("Açılış bakiyesi geçersiz.", MesajTuru.Uyari); return; }
        var tutar = Bicim.TutarCoz(HesapAcilisMetni).GetValueOrDefault();
        var id = HesapId;
        if (!await YazAsync(s => s.BankaHesabiKaydetAsync(id, HesapAdi, HesapBanka, HesapIban,
            HesapParaBirimi, tutar, HesapAktif, Baglam.PersonelId, OnaylayanId))) return;
        // The name is captured before YeniHesap clears the form so the message can still show it.
        var ad = HesapAdi;
        YeniHesap();
        await YukleAsync();
        Bildir($"'{ad}' banka hesabı kaydedildi.", MesajTuru.Basari);
    }

    // ---- Gider takibi (v2.3.1.0) ----

    /// <summary>Ay değişince gider listesi yenilenir.</summary>
    partial void OnGiderAyiChanged(DateTime value) => _ = GiderleriYukleAsync();
    /// <summary>
    /// Setting GiderAyi fires OnGiderAyiChanged, which reloads the list. Stepping from the first of
    /// a month always lands on the first of another month.
    /// </summary>
    [RelayCommand]
    public void OncekiAy() { GiderAyi = GiderAyi.AddMonths(-1); }
    [RelayCommand]
    public void SonrakiAy() { GiderAyi = GiderAyi.AddMonths(1); }

    public async Task GiderleriYukleAsync()
    {
        OnPropertyChanged(nameof(GiderAyiMetni));
        // The month bounds are local midnights converted to UTC. In a UTC+3 zone, March runs from
        // 28 Feb 21:00 UTC to 31 Mar 21:00 UTC.
        var bas = DateTime.SpecifyKind(GiderAyi, DateTimeKind.Local).ToUniversalTime();
        var bit = DateTime.SpecifyKind(GiderAyi, DateTimeKind.Local).AddMonths(1).ToUniversalTime();
        IReadOnlyList<GiderOzeti> liste = [];
        // On failure the method returns early, so the lists and totals keep their previous
        // contents.
        if (!await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            liste = await new FinansServisi(db, Baglam.Zaman).GiderlerAsync(bas, bit);
        }))
            return;
        Giderler.Clear();
        foreach (var g in liste) Giderler.Add(new GiderSatiri(g));
        KategoriToplamlari.Clear();
        KategoriToplamMetinleri.Clear();
        // Category totals are computed from the same list by a static helper. The two collections
        // are filled in step, as objects and as display texts.
        foreach (var t in FinansServisi.KategoriToplamlari(liste))
        {
            KategoriToplamlari.Add(t);
            KategoriToplamMetinleri.Add(t.Kategori + " · " + Bicim.Para(t.Tutar));
        }
        GiderToplamMetni = liste.Count == 0 ? "Bu ay gider yok."
            : $"{liste.Count} gider · toplam {Bicim.Para(liste.Sum(g => g.Tutar))}";
    }

    [RelayCommand]
    public async Task GiderEkleAsync()
    {
        // Unparsable, zero and negative amounts are rejected.
        if (Bicim.TutarCoz(GiderTutarMetni) is not { } tutar || tutar <= 0) { Bildir("Gider tutarını girin.", MesajTuru.Uyari); return; }
        // No selection, or the empty-value cash entry, gives a null account.
        Guid? hesap = Guid.TryParse(GiderHesabi?.Deger, out var g) ? g : null;
        // Stamped at local noon before the UTC conversion. In UTC+3 that is 09:00 UTC on the same
        // day, so the expense lands in the month that GiderleriYukleAsync queries for the chosen
        // date.
        var tarih = DateTime.SpecifyKind(GiderTarihi.Date.AddHours(12), DateTimeKind.Local).ToUniversalTime();
        if (!await YazAsync(s => s.GiderEkleAsync(tarih, GiderKategori, GiderAciklama, tutar, hesap,
            Baglam.PersonelId, OnaylayanId), Yetki.FinansYonetimi))
            return;
        Bildir($"{GiderKategori} gideri eklendi: {Bicim.Para(tutar)}.", MesajTuru.Basari);
        GiderTutarMetni = string.Empty;
        GiderAciklama = string.Empty;
        // The full reload also reloads the expense list and its totals.
        await YukleAsync();
    }

    [RelayCommand]
    public async Task GiderSilAsync(GiderSatiri? satir)
    {
        // An explicit row argument takes precedence over the list selection.
        if ((satir ?? SeciliGider) is not { } secim) { Bildir("Silinecek gideri seçin.", MesajTuru.Uyari); return; }
        if (!await Baglam.Diyalog.OnaylaAsync("Gider sil", $"{secim.Kategori} — {secim.TutarMetni} silinsin mi?")) return;
        if (!await YazAsync(s => s.GiderSilAsync(secim.Gider.Id, Baglam.PersonelId, OnaylayanId), Yetki.FinansYonetimi)) return;
        await YukleAsync();
        Bildir("Gider silindi.", MesajTuru.Basari);
    }

    /// <summary>Gün aralığı değişince saat/gün çubukları ve özet yenilenir. [v2.3.0.0]</summary>
    partial void OnYogunlukGunChanged(int value) => _ = YogunSaatleriYukleAsync();

    public async Task YogunSaatleriYukleAsync()
    {
        // The window ends now in UTC and starts YogunlukGun days earlier, so the default of 30
        // covers the last 30 days.
        var bit = Baglam.Zaman.GetUtcNow().UtcDateTime;
        var bas = bit.AddDays(-YogunlukGun);
        YogunSaatRaporu? r = null;
        if (!await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            r = await new FinansServisi(db, Baglam.Zaman).YogunSaatlerAsync(bas, bit);
        })) return;
        if (r is null) return;
        // The highest receipt count is kept at least 1, so the ratio below never divides by zero.
        // With a maximum of 40, an hour with 10 receipts gets a bar of 0.25.
        var maksSaat = Math.Max(1, r.SaatToplamlari.Max(s => s.FisSayisi));
        SaatCubuklari.Clear();
        foreach (var (Saat, Fis, Ciro) in r.SaatToplamlari)
            SaatCubuklari.Add(new YogunlukCubugu($"{Saat:00}", Fis, Ciro, (double)Fis / maksSaat, Saat == r.EnYogunSaat));
        var maksGun = Math.Max(1, r.GunToplamlari.Max(g => g.FisSayisi));
        GunCubuklari.Clear();
        foreach (var (Gun, Fis, Ciro) in r.GunToplamlari)
            GunCubuklari.Add(new YogunlukCubugu(FinansServisi.GunAdlari[Gun][..3], Fis, Ciro, (double)Fis / maksGun, Gun == r.EnYogunGun));
        // If either the busiest hour or the busiest day is missing, the summary reports that there
        // were no completed sales.
        YogunlukOzeti = r.EnYogunSaat is null || r.EnYogunGun is null
            ? $"Son {YogunlukGun} günde tamamlanmış satış yok."
            : $"Son {YogunlukGun} günde en yoğun saat {r.EnYogunSaat:00}:00–{r.EnYogunSaat + 1:00}:00, " +
              $"en yoğun gün {FinansServisi.GunAdlari[r.EnYogunGun.Value]}. Personel planını buna göre yapabilirsiniz.";
    }
}
