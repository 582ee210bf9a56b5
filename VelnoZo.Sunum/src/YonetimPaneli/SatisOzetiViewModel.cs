/*
 * Builds a sales summary for a management panel section over a chosen period of local days.
 * YenileAsync works out the day range, reads a report through a fresh database context, and turns
 * its totals into text properties. It then rebuilds the product table and loads sales movements,
 * receipts and the pending e-document queue, one after another. Search boxes filter the cached
 * report and receipt list in memory without touching the database. Selection changes start
 * movement or receipt-detail loads, except while a list rebuild is restoring the selection. A
 * background loop repeats the silent refresh every ten seconds while the section is selected and
 * live refresh is on.
 */
using System.Collections.ObjectModel;
using VelnoZo.Data;
using VelnoZo.Servisler.EBelge;
using VelnoZo.Servisler.Raporlar;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Satış Özeti: seçili dönemde satılan ürünler, satan kişi, fiş sayısı, net ciro,
/// ürün ürün miktar/tutar toplamı ve ürünler arası arama.
/// </summary>
public sealed partial class SatisOzetiViewModel : YonetimBolumu
{
    /// <inheritdoc />
    public override string Baslik => "Satış Özeti";

    /// <summary>Seçilebilecek dönemler.</summary>
    public static IReadOnlyList<SecimOgesi<SatisDonemi>> Donemler { get; } = new SecimOgesi<SatisDonemi>[]
    {
        new("Bugün", SatisDonemi.Bugun),
        new("Dün", SatisDonemi.Dun),
        new("Son 7 gün", SatisDonemi.Son7Gun),
        new("Bu ay", SatisDonemi.BuAy),
        new("Son 30 gün", SatisDonemi.Son30Gun),
        new("Özel tarih aralığı", SatisDonemi.Ozel),
    };

    /// <summary>Dönem seçim listesi.</summary>
    public IReadOnlyList<SecimOgesi<SatisDonemi>> DonemSecenekleri => Donemler;

    /// <summary>Ürün tablosunda gösterilen satırlar (arama + dönem uygulanmış).</summary>
    public ObservableCollection<UrunSatisOzetiGorunumu> Urunler { get; } = [];

    /// <summary>Seçili ürünün satış hareketleri (kim, kaç fiş, ne kadar).</summary>
    public ObservableCollection<UrunSatisHareketGorunumu> Hareketler { get; } = [];

    /// <summary>
    /// Last successfully loaded report. UrunleriGoster filters it in memory, so typing in the
    /// search box never queries the database. It is null until the first load succeeds.
    /// </summary>
    private SatisOzetiRaporu? _rapor;
    /// <summary>
    /// Prevents a second live loop. It is set in CanliDongusunuBaslat and cleared in the finally
    /// block of CanliDonguAsync.
    /// </summary>
    private bool _canliDonguCalisiyor;
    /// <summary>
    /// True while Urunler is being rebuilt. OnSeciliUrunChanged ignores selection changes during
    /// that time, so restoring the selected row does not reload movements.
    /// </summary>
    private bool _listeYenileniyor;

    /// <summary>10 sn aralıkla verileri tazeleyen canlı okuma aralığı (deterministik testler için).</summary>
    public static readonly TimeSpan CanliYenilemeAraligi = TimeSpan.FromSeconds(10);

    /// <summary>Seçili ürünün gösterime döndürülmüş satır hali (adı, KDV, birim, miktar, tutar).</summary>
    [ObservableProperty]
    private UrunSatisOzetiGorunumu? _seciliUrun;

    /// <summary>Seçili dönem; özel aralıkta başlangıç/bitiş elle seçilir.</summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(OzelAralikMi))]
    private SecimOgesi<SatisDonemi> _seciliDonem;

    /// <summary>
    /// First day of the custom range. Aralik reads it only when the period is Ozel, and the
    /// constructor starts it six days before today.
    /// </summary>
    [ObservableProperty]
    private DateTime _baslangic;

    /// <summary>
    /// Last day of the custom range, inclusive. Aralik uses only its date part.
    /// </summary>
    [ObservableProperty]
    private DateTime _bitis;

    /// <summary>Ürünler arası arama (ürün adı/kategori). Yazdıkça liste anında daralır.</summary>
    [ObservableProperty]
    private string _aramaMetni = string.Empty;

    /// <summary>10 sn'de bir tazeleme (canlı panel).</summary>
    [ObservableProperty]
    private bool _canliYenileme = true;

    /// <summary>
    /// Formatted net revenue. It shows zero money until the first report arrives.
    /// </summary>
    [ObservableProperty]
    private string _netCiroMetni = Bicim.Para(0);

    [ObservableProperty]
    private string _satisMetni = Bicim.Para(0);

    [ObservableProperty]
    private string _iadeMetni = Bicim.Para(0);

    /// <summary>
    /// Receipt count text. With 12 sales and 2 returns it reads "12 (+2 iade)"; with no returns it
    /// is just the sales count.
    /// </summary>
    [ObservableProperty]
    private string _fisSayisiMetni = "0";

    /// <summary>
    /// Counts only products whose sold quantity is above zero, not every row in the report.
    /// </summary>
    [ObservableProperty]
    private string _urunCesidiMetni = "0";

    /// <summary>
    /// Time of the last sale followed by a relative text from OnceMetni, or a dash when the report
    /// has none.
    /// </summary>
    [ObservableProperty]
    private string _sonSatisMetni = "—";

    [ObservableProperty]
    private string _donemMetni = string.Empty;

    /// <summary>
    /// Local wall-clock time of the last successful refresh.
    /// </summary>
    [ObservableProperty]
    private string _sonGuncellemeMetni = string.Empty;

    /// <summary>
    /// Rewritten by HareketleriYukleAsync to show either the all-products count or the selected
    /// product's name.
    /// </summary>
    [ObservableProperty]
    private string _hareketBasligi = "Son satışlar (tüm ürünler)";

    /// <summary>Otomatik gönderilememiş / bekleyen e-Fatura fişleri (en yeni önce).</summary>
    public ObservableCollection<EBelgeKuyrukGorunumu> EBelgeGonderilemeyenler { get; } = [];

    /// <summary>
    /// Row used by EBelgeTekrarGonderAsync when the command is invoked without an argument.
    /// </summary>
    [ObservableProperty]
    private EBelgeKuyrukGorunumu? _seciliEBelge;

    [ObservableProperty]
    private string _eBelgeOzeti = string.Empty;

    /// <summary>Aktif entegratör (yoksa simülasyon).</summary>
    private IEBelgeEntegratoru Entegrator => Baglam.EBelgeEntegratoru ?? new SimulasyonEBelgeEntegratoru();

    /// <summary>
    /// Defaults the custom range to the last seven days, today included, and selects the first
    /// period.
    /// </summary>
    public SatisOzetiViewModel(YonetimBaglami baglam)
        : base(baglam)
    {
        var bugun = Bugun();
        Baslangic = bugun.AddDays(-6);
        Bitis = bugun;
        // The backing field is written directly, so OnSeciliDonemChanged does not run and no load
        // starts from the constructor. Loading begins through YukleAsync.
        _seciliDonem = Donemler[0];
    }

    /// <summary>Özel tarih aralığı seçili mi.</summary>
    public bool OzelAralikMi => SeciliDonem?.Deger == SatisDonemi.Ozel;

    /// <summary>Yerel saate göre bugünün tarihi.</summary>
    private DateTime Bugun() => TimeZoneInfo.ConvertTime(Baglam.Zaman.GetUtcNow(), TimeZoneInfo.Local).Date;

    /// <summary>Seçili dönemin yerel gün aralığı.</summary>
    public (DateTime, DateTime) Aralik()
    {
        // Today is taken from the injected clock Baglam.Zaman rather than the system clock.
        var bugun = Bugun();
        // A null selection behaves like today. If today is 15 March: Son7Gun gives 9–15 March,
        // Son30Gun gives 14 February–15 March, and BuAy gives 1–15 March. Both ends are inclusive
        // days.
        var (bas, bit) = (SeciliDonem?.Deger ?? SatisDonemi.Bugun) switch
        {
            SatisDonemi.Dun => (bugun.AddDays(-1), bugun.AddDays(-1)),
            SatisDonemi.Son7Gun => (bugun.AddDays(-6), bugun),
            SatisDonemi.BuAy => (new DateTime(bugun.Year, bugun.Month, 1), bugun),
            SatisDonemi.Son30Gun => (bugun.AddDays(-29), bugun),
            SatisDonemi.Ozel => (Baslangic.Date, Bitis.Date),
            _ => (bugun, bugun),
        };
        // The inclusive local days are handed to RaporServisi.YerelGunAraligi, and that pair is
        // what every loader here queries with.
        return RaporServisi.YerelGunAraligi(bas, bit);
    }

    /// <summary>Dönemin tüm satış fişleri (arama uygulanmış).</summary>
    public ObservableCollection<SatisFisiGorunumu> Fisler { get; } = [];

    /// <summary>Seçili fişin kalemleri.</summary>
    public ObservableCollection<SatisFisiKalemGorunumu> FisKalemleri { get; } = [];

    /// <summary>Seçili fişin ödemeleri (para üstü dahil).</summary>
    public ObservableCollection<SatisFisiOdemeGorunumu> FisOdemeleri { get; } = [];

    /// <summary>
    /// Every receipt of the period as last read. FisleriGoster filters this list in memory, and it
    /// is replaced only after a successful read.
    /// </summary>
    private IReadOnlyList<SatisFisiOzeti> _tumFisler = Array.Empty<SatisFisiOzeti>();
    /// <summary>
    /// Plays the same role for the receipt list that _listeYenileniyor plays for products,
    /// silencing OnSeciliFisChanged during a rebuild.
    /// </summary>
    private bool _fisListesiYenileniyor;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(FisSecili))]
    private SatisFisiGorunumu? _seciliFis;

    /// <summary>Fiş listesi araması (fiş no / satıcı). Yazdıkça anında daralır.</summary>
    [ObservableProperty]
    private string _fisAramaMetni = string.Empty;

    [ObservableProperty]
    private string _fisListesiBasligi = "Satılan sepetler";

    [ObservableProperty]
    private string _fisDetayBasligi = "Ayrıntı için soldan bir fiş seçin";

    [ObservableProperty]
    private string _fisDetayOzeti = string.Empty;

    /// <inheritdoc />
    public override Task YukleAsync() => YenileAsync(sessiz: false);

    /// <summary>Aralık + ürünler + hareketler + fişler tek seferde tazelenir.</summary>
    [RelayCommand]
    public Task GetirAsync() => YenileAsync(sessiz: false);

    /// <summary>
    /// Tüm bölüm verisini tazeler. <paramref name="sessiz"/>: canlı yenilemede
    /// mesaj gösterme. Ana iş parçacığını bloklamaz (DB async okunur).
    /// </summary>
    private async Task YenileAsync(bool sessiz)
    {
        // This range drives the report query and the period text. Each later loader calls Aralik
        // again for its own query.
        var (bas, bit) = Aralik();
        SatisOzetiRaporu? rapor = null;
        // If CalistirAsync reports failure or no report comes back, the method returns early. All
        // previous texts and lists stay as they were, and this call does not start the live loop.
        if (!await CalistirAsync(async () =>
        {
            // Each operation opens its own context from the factory and disposes it when the
            // lambda ends.
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            rapor = await new SatisOzetiServisi(db).OzetGetirAsync(bas, bit);
        }) || rapor is null)
        {
            return;
        }

        // Stored before UrunleriGoster runs, because that method reads _rapor.
        _rapor = rapor;
        NetCiroMetni = Bicim.Para(rapor.NetTutar);
        SatisMetni = Bicim.Para(rapor.SatisTutari);
        IadeMetni = Bicim.Para(rapor.IadeTutari);
        FisSayisiMetni = rapor.IadeFisSayisi > 0
            ? $"{rapor.SatisFisSayisi} (+{rapor.IadeFisSayisi} iade)"
            : rapor.SatisFisSayisi.ToString(Bicim.Tr);
        UrunCesidiMetni = rapor.Urunler.Count(u => u.SatilanMiktar > 0).ToString(Bicim.Tr);
        SonSatisMetni = rapor.SonSatis is { } s
            ? YonetimBicim.Tarih(s) + " (" + OnceMetni(s, Baglam.Zaman.GetUtcNow().UtcDateTime) + ")"
            : "—";

        DonemMetni = YonetimBicim.Tarih(bas) + " – " + YonetimBicim.Tarih(bit);
        SonGuncellemeMetni = "Son güncelleme: "
            + TimeZoneInfo.ConvertTime(Baglam.Zaman.GetUtcNow(), TimeZoneInfo.Local).ToString("HH:mm:ss", Bicim.Tr);

        // Products are rebuilt in memory first. This restores SeciliUrun before
        // HareketleriYukleAsync reads it. Receipts and e-documents follow, each awaited in turn.
        UrunleriGoster();
        await HareketleriYukleAsync();
        await FisleriYukleAsync();
        await EBelgeYukleAsync();

        // Live refreshes pass sessiz so the ten-second loop does not post a message every cycle.
        if (!sessiz)
        {
            Bildir(rapor.Urunler.Count == 0
                ? "Bu dönemde satış yok."
                : $"{rapor.Urunler.Count} ürün satıldı · net {Bicim.Para(rapor.NetTutar)}.", MesajTuru.Bilgi);
        }

        // Runs after every successful refresh. The guard inside it keeps a refresh started by the
        // loop itself from opening a second loop.
        CanliDongusunuBaslat();
    }

    /// <summary>Arama metnine göre ürün tablosunu (yeniden) oluşturur.</summary>
    private void UrunleriGoster()
    {
        // Before the first report arrives there is nothing to filter.
        if (_rapor is null)
        {
            return;
        }

        // An empty or null search text shows every product.
        var metin = (AramaMetni ?? string.Empty).Trim();
        // One timestamp is shared by all rows, so their relative times are computed against the
        // same moment.
        var simdiUtc = Baglam.Zaman.GetUtcNow().UtcDateTime;
        // The id is kept because Clear drops the old row objects. The selection is found again by
        // id after the rebuild.
        var seciliId = SeciliUrun?.UrunId;
        _listeYenileniyor = true;
        try
        {
            Urunler.Clear();
            // Search matches against the product name and category joined by a space. Every word
            // typed must appear somewhere in that text.
            foreach (var urun in _rapor.Urunler.Where(u =>
                         metin.Length == 0 || TurkceArama.TumKelimelerIcinde(u.UrunAdi + " " + u.KategoriAdi, metin)))
            {
                Urunler.Add(new UrunSatisOzetiGorunumu(urun, simdiUtc));
            }

            // Yenileme seçimi bozmasın: aynı ürün yeni satır nesnesiyle geri yüklenir (satırlar record).
            SeciliUrun = seciliId is { } id
                ? Urunler.FirstOrDefault(u => u.UrunId == id)
                : null;
        }
        finally
        {
            // Reset in finally so a failure while building rows cannot leave selection handling
            // switched off.
            _listeYenileniyor = false;
        }
    }

    /// <summary>Seçili ürünün (yoksa tüm ürünlerin) son satış hareketlerini yükler.</summary>
    public async Task HareketleriYukleAsync()
    {
        var (bas, bit) = Aralik();
        // Snapshot of the selection, so the query and the heading refer to the same product even
        // if the selection changes during the await.
        var urun = SeciliUrun;
        try
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            // With no product selected, movements for all products are read with a limit of 200.
            // With a product selected, the limit is 500.
            var olan = await new SatisOzetiServisi(db).HareketleriGetirAsync(
                bas, bit, urun?.UrunId, urun is null ? 200 : 500);
            // Rows are cleared only after the read succeeds, so a failed read leaves the previous
            // movements on screen.
            Hareketler.Clear();
            foreach (var hareket in olan)
            {
                Hareketler.Add(new UrunSatisHareketGorunumu(hareket));
            }

            HareketBasligi = urun is null
                ? $"Son satışlar (tüm ürünler, en yeni {olan.Count})"
                : $"{urun.UrunAdi}: {olan.Count} satış satırı";
        }
        catch (Exception hata) when (hata is not OperationCanceledException)
        {
            // Read errors become an error message. Cancellation is not caught and propagates to
            // the caller.
            Bildir("Satış ayrıntısı alınamadı: " + hata.Message, MesajTuru.Hata);
        }
    }

    /// <summary>Ürün seçimini kaldırıp tüm satışları gösterir.</summary>
    [RelayCommand]
    public async Task TumUrunlerAsync()
    {
        // With the selection cleared, HareketleriYukleAsync queries all products with the 200-row
        // limit.
        SeciliUrun = null;
        await HareketleriYukleAsync();
    }

    private void CanliDongusunuBaslat()
    {
        // No loop starts if one is already running, if live refresh is off, or if the section is
        // not selected.
        if (_canliDonguCalisiyor || !CanliYenileme || !Secili)
        {
            return;
        }

        _canliDonguCalisiyor = true;
        // The task is not awaited. The loop reports its own errors and clears its flag when it
        // ends.
        _ = CanliDonguAsync();
    }

    private async Task CanliDonguAsync()
    {
        try
        {
            // Both conditions are checked again after the delay, because either can change during
            // the wait.
            while (Secili && CanliYenileme)
            {
                // Delays through the TimeProvider in Baglam.Zaman, so a test clock can advance the
                // interval without real waiting.
                await Task.Delay(CanliYenilemeAraligi, Baglam.Zaman);
                if (!Secili || !CanliYenileme)
                {
                    break;
                }

                // If another load is in progress, this turn is skipped and the loop waits another
                // interval.
                if (Mesgul)
                {
                    continue; // açılış yüklemesi sürüyorsa bir sonraki turu bekle
                }

                // A silent refresh. The CanliDongusunuBaslat call at its end returns at once
                // because the flag is still set.
                await YenileAsync(sessiz: true);
            }
        }
        catch (Exception hata) when (hata is not OperationCanceledException)
        {
            // Any failure other than cancellation ends the loop with a warning. The finally block
            // then allows a later refresh or toggle to start a new one.
            Bildir("Canlı yenileme durdu: " + hata.Message, MesajTuru.Uyari);
        }
        finally
        {
            _canliDonguCalisiyor = false;
        }
    }

    /// <summary>UTC zamana göre Türkçe "x önce" metni.</summary>
    public static string OnceMetni(DateTime utc, DateTime simdiUtc)
    {
        // The input is treated as UTC whatever its Kind. Values are truncated: 30 seconds gives
        // "az önce", 45 minutes gives "45 dk önce", 5 h 20 min gives "5 sa önce", and 50 hours
        // gives "2 gün önce". A future time yields a negative difference and falls under "az
        // önce".
        var fark = simdiUtc - DateTime.SpecifyKind(utc, DateTimeKind.Utc);
        return fark switch
        {
            { TotalMinutes: < 1 } => "az önce",
            { TotalHours: < 1 } => $"{(int)fark.TotalMinutes} dk önce",
            { TotalDays: < 1 } => $"{(int)fark.TotalHours} sa önce",
            _ => $"{(int)fark.TotalDays} gün önce",
        };
    }

    /// <summary>Otomatik gönderilemeyen / bekleyen e-Fatura belgelerini getirir.</summary>
    public async Task EBelgeYukleAsync()
    {
        await using var db = await Baglam.Fabrika.CreateDbContextAsync();
        // Entegrator falls back to a simulation integrator when the context has none configured.
        var liste = await new EBelgeServisi(db, Entegrator, Baglam.Zaman).GonderilemeyenlerAsync();
        EBelgeGonderilemeyenler.Clear();
        foreach (var satir in liste)
        {
            EBelgeGonderilemeyenler.Add(new EBelgeKuyrukGorunumu(satir));
        }

        // The summary names the active integrator whether or not any documents are pending.
        EBelgeOzeti = liste.Count == 0
            ? "Gönderilmeyi bekleyen belge yok. Entegratör: " + Entegrator.Ad + " (entegrasyon hazırlığı)."
            : $"{liste.Count} belge bekliyor / gönderilemedi. Entegratör: {Entegrator.Ad} (entegrasyon hazırlığı).";
    }

    /// <summary>Seçili belgeyi yeniden gönderir.</summary>
    [RelayCommand]
    public async Task EBelgeTekrarGonderAsync(EBelgeKuyrukGorunumu? satir)
    {
        // The command argument takes priority. Without one, the row selected in the list is used.
        satir ??= SeciliEBelge;
        if (satir is null)
        {
            Bildir("Listeden bir belge seçin.", MesajTuru.Uyari);
            return;
        }

        bool tamam;
        // The context is scoped to this block, so it is disposed before EBelgeYukleAsync opens its
        // own.
        await using (var db = await Baglam.Fabrika.CreateDbContextAsync())
        {
            tamam = await new EBelgeServisi(db, Entegrator, Baglam.Zaman).GonderAsync(satir.Satir.Id);
        }

        // The queue is reloaded so the list reflects the result of the send attempt.
        await EBelgeYukleAsync();
        Bildir(tamam ? satir.FisNo + " belgesi gönderildi." : satir.FisNo + " belgesi yine gönderilemedi.",
            tamam ? MesajTuru.Basari : MesajTuru.Hata);
    }

    /// <summary>Bekleyen tüm e-Fatura belgelerini gönderir.</summary>
    [RelayCommand]
    public async Task EBelgeKuyruguIsleAsync()
    {
        int gonderilen;
        await using (var db = await Baglam.Fabrika.CreateDbContextAsync())
        {
            // IsleAsync returns how many documents it sent, and that number goes into the message.
            gonderilen = await new EBelgeServisi(db, Entegrator, Baglam.Zaman).IsleAsync();
        }

        await EBelgeYukleAsync();
        Bildir($"{gonderilen} belge gönderildi.", MesajTuru.Bilgi);
    }

    /// <summary>Bir fiş seçili mi.</summary>
    public bool FisSecili => SeciliFis is not null;

    /// <summary>Dönemdeki tüm satış fişlerini (en yeni önce) getirir; dönem değişince de çağrılır.</summary>
    public async Task FisleriYukleAsync()
    {
        var (bas, bit) = Aralik();
        try
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            // The cache is replaced only when the read succeeds.
            _tumFisler = await new SatisOzetiServisi(db).FisleriGetirAsync(bas, bit);
        }
        catch (Exception hata) when (hata is not OperationCanceledException)
        {
            Bildir("Fiş listesi alınamadı: " + hata.Message, MesajTuru.Hata);
            // On failure the previous cache, list and detail are left as they were.
            return;
        }

        FisleriGoster();
        // An open receipt's detail is read again, because its data may have changed since it was
        // loaded.
        if (SeciliFis is not null)
        {
            await FisDetayiYukleAsync();
        }
    }

    /// <summary>Fiş arama metnine göre fiş listesini (yeniden) oluşturur.</summary>
    private void FisleriGoster()
    {
        var metin = (FisAramaMetni ?? string.Empty).Trim();
        var seciliId = SeciliFis?.SatisId;
        _fisListesiYenileniyor = true;
        try
        {
            Fisler.Clear();
            foreach (var ozet in _tumFisler)
            {
                // The view row is built before filtering, because the search uses its formatted
                // texts.
                var satir = new SatisFisiGorunumu(ozet);
            // The search text combines receipt number, seller, waiter, register code, payment and
            // type texts. Every word typed must appear in it.
            if (metin.Length > 0
                && !TurkceArama.TumKelimelerIcinde(
                    $"{satir.FisNo} {satir.SatanMetni} {ozet.GarsonAdi} {ozet.KasaKodu} {satir.OdemeMetni} {satir.TurMetni}", metin))
            {
                continue;
            }

                Fisler.Add(satir);
            }

            // Yenileme seçimi bozmasın: aynı fiş yeni satır nesnesiyle geri yüklenir.
            SeciliFis = seciliId is { } id ? Fisler.FirstOrDefault(f => f.SatisId == id) : null;
        }
        finally
        {
            _fisListesiYenileniyor = false;
        }

        // Totals come only from visible non-return rows. For five rows including one return, the
        // heading starts "4 satış fişi + 1 iade", followed by cash, card and change sums over
        // those four.
        var satislar = Fisler.Where(f => !f.IadeMi).ToList();
        FisListesiBasligi = Fisler.Count == 0
            ? "Satılan sepetler: bu aralıkta fiş yok"
            : $"{satislar.Count} satış fişi" +
              (Fisler.Count > satislar.Count ? $" + {Fisler.Count - satislar.Count} iade" : string.Empty) +
              $" · nakit {Bicim.Para(satislar.Sum(f => f.Ozet.Nakit))}" +
              $" · kart {Bicim.Para(satislar.Sum(f => f.Ozet.Kart))}" +
              $" · para üstü {Bicim.Para(satislar.Sum(f => f.Ozet.ParaUstu))}";

        // When the earlier selection was filtered out or vanished, the detail panel is emptied.
        if (SeciliFis is null)
        {
            FisDetayiTemizle();
        }
    }

    /// <summary>
    /// Choosing Ozel does not reload. The dates are picked first, and the load runs through
    /// GetirCommand.
    /// </summary>
    partial void OnSeciliDonemChanged(SecimOgesi<SatisDonemi>? value)
    {
        if (value?.Deger != SatisDonemi.Ozel)
        {
            _ = YukleAsync();
        }
    }

    /// <summary>
    /// Typing re-filters the cached report without a database read.
    /// </summary>
    partial void OnAramaMetniChanged(string value) => UrunleriGoster();

    partial void OnSeciliUrunChanged(UrunSatisOzetiGorunumu? value)
    {
        if (_listeYenileniyor)
        {
            return; // yenilemenin seçimi geri yüklemesi
        }

        // Not awaited. HareketleriYukleAsync reports its own read errors.
        _ = HareketleriYukleAsync();
    }

    /// <summary>
    /// Turning live refresh off only stops the loop after its current delay ends.
    /// </summary>
    partial void OnCanliYenilemeChanged(bool value)
    {
        if (value)
        {
            CanliDongusunuBaslat();
        }
    }

    /// <summary>
    /// Typing re-filters the cached receipts without a database read.
    /// </summary>
    partial void OnFisAramaMetniChanged(string value) => FisleriGoster();

    partial void OnSeciliFisChanged(SatisFisiGorunumu? value)
    {
        if (_fisListesiYenileniyor)
        {
            return; // yenilemenin seçimi geri yüklemesi
        }

        // Not awaited. FisDetayiYukleAsync ignores its result if the selection has moved on by
        // then.
        _ = FisDetayiYukleAsync();
    }

    /// <summary>Seçili fişin PDF'ini üretir (ödeme ayrıntısı dahil).</summary>
    /// <remarks>null: fiş seçilmedi ya da bulunamadı.</remarks>
    internal async Task<(string FisNo, byte[] Pdf)?> FisPdfUretAsync()
    {
        var fis = SeciliFis;
        if (fis is null)
        {
            return null;
        }

        await using var db = await Baglam.Fabrika.CreateDbContextAsync();
        // The detail is read again from the database instead of reusing the rows already shown.
        var detay = await new SatisOzetiServisi(db).FisDetayiGetirAsync(fis.SatisId);
        if (detay is null)
        {
            return null;
        }

        var ayar = Baglam.FisAyarlari;
        // Business name and header and footer lines come from the receipt settings in the context.
        var pdf = FisPdfUretici.Olustur(detay, ayar.IsletmeAdi,
            ayar.UstBilgiSatirlari, ayar.AltBilgiSatirlari);
        return (detay.Ozet.FisNo, pdf);
    }

    /// <summary>Seçili fişi PDF olarak geçici dosyaya yazıp varsayılan görüntüleyicide açar.</summary>
    [RelayCommand]
    private async Task FisPdfGoruntuleAsync()
    {
        try
        {
            var uretilen = await FisPdfUretAsync();
            if (uretilen is null)
            {
                Bildir("Önce soldan bir fiş seçin.", MesajTuru.Uyari);
                return;
            }

            // The receipt number goes into the file name, so opening the same receipt again writes
            // to the same path.
            var klasor = Path.Combine(Path.GetTempPath(), "VelnoZo", "Fisler");
            Directory.CreateDirectory(klasor);
            var yol = Path.Combine(klasor, "Fis-" + Guvenli(uretilen.Value.FisNo) + ".pdf");
            await File.WriteAllBytesAsync(yol, uretilen.Value.Pdf);
            // Sistem is optional. When it is null, the file is only written and not opened.
            Baglam.Sistem?.DosyaAc(yol);
            Bildir($"Fiş {uretilen.Value.FisNo} PDF olarak açıldı: {yol}", MesajTuru.Basari);
        }
        catch (Exception hata) when (hata is IOException or UnauthorizedAccessException or InvalidOperationException)
        {
            // Only IO, access and invalid-operation errors become a message. Any other exception
            // propagates.
            Bildir("Fiş PDF'i oluşturulamadı: " + hata.Message, MesajTuru.Hata);
        }
    }

    /// <summary>Seçili fişi kaydet penceresiyle PDF kaydeder.</summary>
    [RelayCommand]
    private async Task FisPdfKaydetAsync()
    {
        try
        {
            var uretilen = await FisPdfUretAsync();
            if (uretilen is null)
            {
                Bildir("Önce soldan bir fiş seçin.", MesajTuru.Uyari);
                return;
            }

            // Saving needs the optional file service. Without it, the user gets a warning instead.
            if (Baglam.Dosya is null)
            {
                Bildir("Bu kasada dosya kaydetme yok.", MesajTuru.Uyari);
                return;
            }

            var yol = await Baglam.Dosya.KaydetAsync(
                "Fis-" + Guvenli(uretilen.Value.FisNo) + ".pdf",
                "PDF dosyası|*.pdf",
                uretilen.Value.Pdf);
            // A null path from KaydetAsync produces no message.
            if (yol is not null)
            {
                Bildir("Fiş PDF olarak kaydedildi: " + yol, MesajTuru.Basari);
            }
        }
        catch (Exception hata) when (hata is IOException or UnauthorizedAccessException or InvalidOperationException)
        {
            Bildir("Fiş PDF'i kaydedilemedi: " + hata.Message, MesajTuru.Hata);
        }
    }

    /// <summary>
    /// Anything other than a letter, digit or hyphen becomes an underscore. For example, "A/12 3"
    /// becomes "A_12_3".
    /// </summary>
    private static string Guvenli(string ad) =>
        new(ad.Select(c => char.IsLetterOrDigit(c) || c == '-' ? c : '_').ToArray());

    /// <summary>
    /// Also used when the selected receipt is gone or its detail cannot be found.
    /// </summary>
    private void FisDetayiTemizle()
    {
        FisKalemleri.Clear();
        FisOdemeleri.Clear();
        FisDetayBasligi = "Ayrıntı için soldan bir fiş seçin";
        FisDetayOzeti = string.Empty;
    }

    /// <summary>Seçili fişin tüm ürünlerini + ödeme dökümünü (para üstü dahil) getirir.</summary>
    public async Task FisDetayiYukleAsync()
    {
        // The selection is snapshotted so the staleness check below can compare against it after
        // the await.
        var fis = SeciliFis;
        if (fis is null)
        {
            FisDetayiTemizle();
            return;
        }

        SatisFisiDetayi? detay;
        try
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            detay = await new SatisOzetiServisi(db).FisDetayiGetirAsync(fis.SatisId);
        }
        catch (Exception hata) when (hata is not OperationCanceledException)
        {
            Bildir("Fiş ayrıntısı alınamadı: " + hata.Message, MesajTuru.Hata);
            return;
        }

        // Hızlı tıklamalar: bu sırada başka fiş seçildiyse cevabı uygulama.
        if (!ReferenceEquals(SeciliFis, fis))
        {
            // The selection changed while the read was in flight. Applying this result would show
            // the wrong receipt's items.
            return;
        }

        // The receipt no longer exists, so the panel is cleared rather than left showing old rows.
        if (detay is null)
        {
            FisDetayiTemizle();
            return;
        }

        FisKalemleri.Clear();
        foreach (var kalem in detay.Kalemler)
        {
            FisKalemleri.Add(new SatisFisiKalemGorunumu(kalem));
        }

        FisOdemeleri.Clear();
        foreach (var odeme in detay.Odemeler)
        {
            FisOdemeleri.Add(new SatisFisiOdemeGorunumu(odeme));
        }

        var gorunum = new SatisFisiGorunumu(detay.Ozet);
        FisDetayBasligi = $"{gorunum.TurMetni} {gorunum.FisNo} · {gorunum.TarihMetni}";
        // The summary always includes seller, register, total and payment. The waiter appears only
        // when set, discount only when above zero, and received cash and change only when cash was
        // paid.
        var ozetParcalari = new List<string>
        {
            "Satan: " + gorunum.SatanMetni,
        };
        if (detay.Ozet.GarsonAdi is { } gnam)
        {
            ozetParcalari.Add("Garson: " + gnam);
        }

        ozetParcalari.Add("Kasa: " + detay.Ozet.KasaKodu);
        ozetParcalari.Add("Toplam: " + gorunum.ToplamMetni);
        if (detay.Ozet.IndirimToplam > 0)
        {
            ozetParcalari.Add("İndirim: " + gorunum.IndirimMetni);
        }

        ozetParcalari.Add("Ödeme: " + gorunum.OdemeMetni);
        if (detay.Ozet.Nakit > 0)
        {
            ozetParcalari.Add("Alınan: " + gorunum.AlinanMetni + " · Para üstü: " + Bicim.Para(detay.Ozet.ParaUstu));
        }

        // Parts are joined with the same " · " separator used by the headings.
        FisDetayOzeti = string.Join(" · ", ozetParcalari);
    }
}
