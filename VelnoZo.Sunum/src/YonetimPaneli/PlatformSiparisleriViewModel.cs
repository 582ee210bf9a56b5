/*
 * Runs the online-platform order panel: polling platforms, accepting or rejecting orders, moving
 * accepted orders through their stages, mapping platform product codes to register products, and
 * loading daily reconciliation. Every action has two paths. When Baglam.Platformlar is set, the
 * work goes through that automation object. Otherwise each call opens its own DbContext from the
 * factory and uses PlatformSiparisServisi with the source matched by platform name. After any
 * change, ListeyiYenileAsync reloads the order list from the database, restores the selection by
 * order Id, and recomputes the silent-platform warning.
 */
using System.Collections.ObjectModel;

using VelnoZo.Data.Varliklar;

using VelnoZo.Ortak.Platform;

using VelnoZo.Sunum.Platform;

using VelnoZo.Servisler.Platform;


using VelnoZo.Sunum.Ortak;


using CommunityToolkit.Mvvm.ComponentModel;

using CommunityToolkit.Mvvm.Input;

using Microsoft.EntityFrameworkCore;



namespace VelnoZo.Sunum.YonetimPaneli;



/// <summary>

/// Online platform siparişlerinin işlem penceresi: platformlar yoklanır, siparişler kabul/red edilir,

/// kabul edilen sipariş mutfağa gönderilir; aşama ve iptal sebebi platforma bildirilir.

/// Ürün eşleme ve günlük platform mutabakatı da buradan yönetilir.

/// </summary>

public sealed partial class PlatformSiparisleriViewModel : YonetimBolumu
{
    public PlatformSiparisleriViewModel(YonetimBaglami baglam) : base(baglam)
    {
    }

    public override string Baslik => "Platform Siparişleri";

    /// <summary>Arka plan yöneticisi varsa onun adaptörleri; yoksa (test) sahte test kaynağı.</summary>
    private PlatformOtomasyonu? Otomasyon => Baglam.Platformlar;

    /// <summary>
    /// Built again on every access. With automation, its adapters are cast to
    /// IPlatformSiparisKaynagi, and Cast throws if one does not implement it. Otherwise the
    /// context's sources are used, or the static test source alone when that list is empty.
    /// </summary>
    private IReadOnlyList<IPlatformSiparisKaynagi> Kaynaklar =>
        Otomasyon?.Adaptorler.Cast<IPlatformSiparisKaynagi>().ToList()
        ?? (Baglam.PlatformKaynaklari.Count > 0 ? Baglam.PlatformKaynaklari : new[] { TestKaynagi });

    /// <summary>
    /// Returns the first source whose Platform equals the name. The ! only silences the nullability
    /// warning, so with no match null is handed to the service call.
    /// </summary>
    private IPlatformSiparisKaynagi Kaynak(string platform) =>
        Kaynaklar.FirstOrDefault(k => k.Platform == platform)!;

    public bool OnizlemeYok => SeciliSiparis is null;

    /// <summary>
    /// Setting the selection also raises change notification for OnizlemeYok.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(OnizlemeYok))]
    private PlatformSiparisGorunumu? _seciliSiparis;

    /// <summary>
    /// Cleared and refilled by ListeyiYenileAsync, so row objects are replaced after every refresh.
    /// </summary>
    public ObservableCollection<PlatformSiparisGorunumu> Siparisler { get; } = [];

    [ObservableProperty]
    private string _uyariMetni = string.Empty;

    [ObservableProperty]
    private bool _uyariVar;

    [ObservableProperty]
    private int _seciliSekme;

    /// <summary>
    /// Filled only on the automation path of YoklaAsync, from adapters in test mode.
    /// </summary>
    public ObservableCollection<string> TestPlatformlari { get; } = [];

    [ObservableProperty]
    private string? _testPlatformu;

    /// <summary>
    /// Static, so it is shared by every instance of this view model. Orders added to it are picked
    /// up by the next fallback poll.
    /// </summary>
    public static ManuelPlatformKaynagi TestKaynagi { get; } = new("Test Platformu");

    public string HazirlikNotu =>
        "ENTEGRASYON HAZIRLIĞI: Platform API'leri sözleşmeli entegratörlere partner dokümanıyla açılır; " +
        "uç noktalar Entegrasyon dokümanı ile doğrulanmalı. Ayarlar → Online Sipariş Platformları'nda test modu " +
        "gerçekçi sipariş üretir; canlıya geçiş için platformdan alınan kimlik bilgilerini girin.";

    /// <summary>
    /// Polls first so the order list and warning are current, then loads mappings and the
    /// reconciliation for RaporGunu.
    /// </summary>
    public override async Task YukleAsync()
    {
        await YoklaAsync();
        await EslemeleriYukleAsync();
        await RaporlariYukleAsync();
    }

    /// <summary>
    /// Errors from either path are gathered into one list. When it has entries, that warning
    /// replaces the "new orders" message.
    /// </summary>
    [RelayCommand]
    public async Task YoklaAsync()
    {
        var hatalar = new List<string>();
        var yeni = 0;
        if (Otomasyon is { } o)
        {
            // TurAsync returns both the new-order count and how many were auto-accepted, and
            // appends its errors to hatalar.
            var (y, kabul) = await o.TurAsync(Baglam.KasaId, Baglam.Oturum.Aktif?.PersonelId, hatalar);
            yeni = y;
            if (kabul > 0)
                Bildir($"{kabul} sipariş otomatik kabul edildi.", MesajTuru.Basari);
            TestPlatformlari.Clear();
            foreach (var a in o.Adaptorler.Where(a => a.TestModu))
                TestPlatformlari.Add(a.Platform);
            // Keeps the chosen test platform if it is still in test mode. Otherwise it falls back
            // to the first one, or null when none are left.
            if (TestPlatformu is null || !TestPlatformlari.Contains(TestPlatformu))
                TestPlatformu = TestPlatformlari.FirstOrDefault();
        }
        else
        {
            // One DbContext serves all sources, which are polled one after another.
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new PlatformSiparisServisi(db, Baglam.Zaman);
            foreach (var kaynak in Kaynaklar)
            {
                // Only HTTP, timeout and invalid-operation failures are caught, so one unreachable
                // platform does not stop the others. Any other exception leaves the loop and the
                // method.
                try { yeni += await servis.YoklaAsync(kaynak); }
                catch (Exception ex) when (ex is HttpRequestException or TimeoutException or InvalidOperationException)
                {
                    hatalar.Add($"{kaynak.Platform} yoklanamadı: {ex.Message}");
                }
            }
        }

        await ListeyiYenileAsync();
        if (hatalar.Count > 0)
            Bildir(string.Join(" ", hatalar), MesajTuru.Uyari);
        else if (yeni > 0)
            Bildir($"{yeni} yeni platform siparişi.", MesajTuru.Uyari);
    }

    private async Task ListeyiYenileAsync()
    {
        await using var db = await Baglam.Fabrika.CreateDbContextAsync();
        var servis = new PlatformSiparisServisi(db, Baglam.Zaman);
        // The Id is saved before Clear because the rebuilt rows are new objects. If the order is
        // no longer listed, the selection becomes null.
        var secili = SeciliSiparis?.Siparis.Id;
        Siparisler.Clear();
        foreach (var s in await servis.ListeleAsync())
            Siparisler.Add(new PlatformSiparisGorunumu(s));
        SeciliSiparis = Siparisler.FirstOrDefault(s => s.Siparis.Id == secili);

        // With automation, only adapters with YoklamaYapar are checked for silence. In the
        // fallback, every source is checked.
        var yoklanan = (Otomasyon is { } o
            ? o.Adaptorler.Where(a => a.YoklamaYapar).Select(a => a.Platform).ToList()
            : Kaynaklar.Select(k => k.Platform).ToList());
        // Uzun süredir sipariş bildirmeyen platformlar için uyarı gösterilir.
        var uyarDk = (int)Math.Clamp(Baglam.Ayarlar.Guncel.Sayi("Platform.UyariDakika"), 1, 240);
        // Uses the minutes from the setting clamped to 1–240: a setting of 0 becomes 1 and 500
        // becomes 240.
        var sessiz = await servis.SessizPlatformlarAsync(yoklanan, uyarDk);
        UyariVar = sessiz.Count > 0;
        // A Dakika of int.MaxValue marks a platform that has never sent anything, which gets its
        // own wording.
        UyariMetni = string.Join(" · ", sessiz.Select(s =>
            s.Dakika == int.MaxValue
                ? $"{PlatformKatalogu.Ad(s.Platform)} hiç bildirim göndermedi"
                : $"{PlatformKatalogu.Ad(s.Platform)} {s.Dakika} dakikadır sipariş bildirmedi — bağlantıyı kontrol edin"));
    }

    [RelayCommand]
    public async Task TestSiparisiOlusturAsync()
    {
        // The automation path needs a selected test platform. Without one, the method drops
        // through to the local test source.
        if (Otomasyon is { } o && TestPlatformu is { } tp)
        {
            // The poll runs only if CalistirAsync reports success.
            if (await CalistirAsync(() => o.TestSiparisiAsync(tp)))
                await YoklaAsync();
            return;
        }

        await using (var db = await Baglam.Fabrika.CreateDbContextAsync())
        {
            // Takes the first product by name that is active, open for sale and whose unit is not
            // fractional.
            var urun = db.Urunler.Where(u => u.Aktif && !u.SatisaKapali && !u.Birim.OndalikliMi)
                .OrderBy(u => u.Ad).Select(u => new { u.Ad, u.SatisFiyati }).FirstOrDefault();
            if (urun is null)
            {
                Bildir("Test siparişi için adetle satılan aktif bir ürün gerekli.", MesajTuru.Uyari);
                return;
            }

            // The order goes into the static test source, and the following YoklaAsync imports it.
            // The DbContext block closes before that poll.
            TestKaynagi.TestSiparisiEkle(
                [new PlatformSiparisKalemi(urun.Ad, 2000, urun.SatisFiyati)],
                "Test Müşteri", "Test Mah. 1. Sok. No:1");
        }

        await YoklaAsync();
    }

    [RelayCommand]
    public async Task KabulEtAsync(PlatformSiparisGorunumu? satir)
    {
        // Uses the row passed by the command, or the selection when it is null, and only proceeds
        // for orders still awaiting a decision.
        if ((satir ?? SeciliSiparis) is not { YeniMi: true } s)
        {
            Bildir("Karar bekleyen bir sipariş seçin.", MesajTuru.Uyari);
            return;
        }

        // With automation, the terminal's routing may allow watching a platform without accepting
        // it.
        if (Otomasyon is { } a && !await a.KabulEdebilirMiAsync(s.Siparis.Platform))
        {
            Bildir("Bu terminal bu platformun siparişlerini yalnız izler (Ayarlar → Bildirim Yönlendirme).", MesajTuru.Uyari);
            return;
        }

        PlatformKabulSonucu? sonuc = null;
        // sonuc is set inside the lambda. A failed run or a null result only refreshes the list
        // and skips kitchen dispatch.
        if (!await CalistirAsync(async () =>
        {
            if (Otomasyon is { } o)
                sonuc = await o.KabulEtAsync(s.Siparis.Id, Baglam.KasaId, Baglam.PersonelId);
            else
            {
                await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                sonuc = await new PlatformSiparisServisi(db, Baglam.Zaman).KabulEtAsync(
                    s.Siparis.Id, Baglam.KasaId, Baglam.PersonelId, Kaynak(s.Siparis.Platform));
            }
        }) || sonuc is null)
        {
            await ListeyiYenileAsync();
            return;
        }

        var mesaj = $"{sonuc.Baslik} kabul edildi: Paket siparişi açıldı (Masa Satış → Gel-Al / Paket).";
        // Kitchen dispatch runs on both paths through the static helper, and the current settings
        // are read lazily through the delegate.
        var hatalar = await PlatformOtomasyonu.MutfagaGonderAsync(
            sonuc, s.Siparis.Platform, Baglam.Bolumler, Baglam.Yazici, () => Baglam.Ayarlar.Guncel);
        if (hatalar.Count > 0)
            mesaj += " " + string.Join(" ", hatalar);
        if (sonuc.BildirimHatasi is { } bildirim)
            mesaj += " " + bildirim;
        await ListeyiYenileAsync();
        // Any kitchen error or platform notification error turns the message into a warning.
        Bildir(mesaj, hatalar.Count > 0 || sonuc.BildirimHatasi is not null ? MesajTuru.Uyari : MesajTuru.Basari);
    }

    [RelayCommand]
    public async Task RedAsync(PlatformSiparisGorunumu? satir)
    {
        if ((satir ?? SeciliSiparis) is not { YeniMi: true } s)
        {
            Bildir("Karar bekleyen bir sipariş seçin.", MesajTuru.Uyari);
            return;
        }

        // A null reason means the dialog was cancelled. An empty string is still sent, unlike
        // IptalAsync, which rejects blank reasons.
        var sebep = await Baglam.Diyalog.MetinIsteAsync("Siparişi reddet", "Red sebebi (platforma bildirilir)", "Ürün tükendi");
        if (sebep is null)
            return;
        var tamam = await CalistirAsync(async () =>
        {
            if (Otomasyon is { } o)
                await o.RedAsync(s.Siparis.Id, sebep, Baglam.PersonelId);
            else
            {
                await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                await new PlatformSiparisServisi(db, Baglam.Zaman).RedAsync(s.Siparis.Id, sebep, Kaynak(s.Siparis.Platform), personelId: Baglam.PersonelId);
            }
        });
        // Refreshes even when the call failed, so the list shows the database state.
        await ListeyiYenileAsync();
        if (tamam)
            Bildir($"{s.Baslik} reddedildi.", MesajTuru.Bilgi);
    }

    /// <summary>
    /// These four commands differ only in the target stage passed to AsamaAsync.
    /// </summary>
    [RelayCommand]
    public Task HazirlaniyorAsync(PlatformSiparisGorunumu? satir) =>
        AsamaAsync(satir, PlatformSiparisDurumu.Hazirlaniyor);

    [RelayCommand]
    public Task HazirAsync(PlatformSiparisGorunumu? satir) =>
        AsamaAsync(satir, PlatformSiparisDurumu.Hazir);

    [RelayCommand]
    public Task KuryedeAsync(PlatformSiparisGorunumu? satir) =>
        AsamaAsync(satir, PlatformSiparisDurumu.Kuryede);

    [RelayCommand]
    public Task TeslimEdildiAsync(PlatformSiparisGorunumu? satir) =>
        AsamaAsync(satir, PlatformSiparisDurumu.TeslimEdildi);

    [RelayCommand]
    public async Task IptalAsync(PlatformSiparisGorunumu? satir)
    {
        // && binds tighter than ||, so a row is refused if it belongs to another register, or if
        // it is neither processable nor new.
        if ((satir ?? SeciliSiparis) is not { } s || s.Siparis.BaskaKasada || !s.IslenebilirMi && !s.YeniMi)
        {
            Bildir("İptal edilecek siparişi seçin.", MesajTuru.Uyari);
            return;
        }

        var sebep = await Baglam.Diyalog.MetinIsteAsync("Siparişi iptal et", "İptal sebebi (platforma bildirilir)", "Müşteri vazgeçti");
        if (string.IsNullOrWhiteSpace(sebep))
            return;
        // Passes the row itself, so AsamaAsync does not fall back to the selection.
        await AsamaAsync(s, PlatformSiparisDurumu.Iptal, sebep);
    }

    /// <summary>
    /// Sipariş aşamasını ilerletir ve platforma bildirir (hazırlanıyor / hazır / kuryede / teslim / iptal).
    /// </summary>
    private async Task AsamaAsync(PlatformSiparisGorunumu? satir, PlatformSiparisDurumu yeni, string? sebep = null)
    {
        // Cancellation skips the IslenebilirMi check, which lets new orders admitted by IptalAsync
        // be cancelled.
        if ((satir ?? SeciliSiparis) is not { } s || !s.IslenebilirMi && yeni != PlatformSiparisDurumu.Iptal)
        {
            Bildir("Kabul edilmiş bir sipariş seçin.", MesajTuru.Uyari);
            return;
        }

        // Durum değişikliği yetki ister; onaylayan kişi platform işlemine iletilir.
        PlatformAsamaSonucu? sonuc = null;
        // CalistirAsync wraps the permission step. YetkiyleCalistirAsync requires
        // Yetki.AyarYonetimi and supplies the approver's id to the stage call.
        var tamam = await CalistirAsync(async () =>
        {
            sonuc = await YetkiyleCalistirAsync(async onaylayan =>
            {
                if (Otomasyon is { } a)
                    return await a.AsamaAsync(s.Siparis.Id, yeni, Baglam.KasaId, Baglam.PersonelId, sebep,
                        onaylayanId: onaylayan);
                await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                return await new PlatformSiparisServisi(db, Baglam.Zaman).AsamaAyarlaAsync(
                    s.Siparis.Id, yeni, Baglam.KasaId, Baglam.PersonelId, Kaynak(s.Siparis.Platform), sebep: sebep,
                    onaylayanId: onaylayan);
            }, Yetki.AyarYonetimi);
        });
        // Refreshes whatever the outcome, but reports only when the call succeeded and returned a
        // result.
        await ListeyiYenileAsync();
        if (tamam && sonuc is not null)
            Bildir($"{s.Baslik}: {PlatformAsamalari.Ad((PlatformSiparisAsamasi)yeni)}."
                + (sonuc.FisNo is { } fisNo ? $" Hesap kapandı (fiş {fisNo})." : string.Empty)
                + (sonuc.Uyari is { } uyari ? $" {uyari}" : string.Empty)
                + (sonuc.BildirimHatasi is { } bildirim ? $" {bildirim}" : string.Empty),
                sonuc.Uyari is null && sonuc.BildirimHatasi is null ? MesajTuru.Basari : MesajTuru.Uyari);
    }

    // ---- Ürün eşleme: kanal ürün kodu ↔ kasa ürünü ----

    [ObservableProperty]
    private UrunEslemeGorunumu? _seciliEsleme;

    /// <summary>
    /// Counts mapping rows whose Eslesti is false, recalculated on each mapping load.
    /// </summary>
    [ObservableProperty]
    private int _eslenmeyenSayisi;

    public ObservableCollection<UrunEslemeGorunumu> Eslemeler { get; } = [];

    /// <summary>
    /// Offers every active product, without the sale and unit filters used for test orders.
    /// </summary>
    public ObservableCollection<KasaUrunSecenegi> KasaUrunleri { get; } = [];

    /// <summary>
    /// The load task is discarded, so the property setter does not wait for it and its exceptions
    /// are not observed here.
    /// </summary>
    partial void OnSeciliEslemeChanged(UrunEslemeGorunumu? value) => _ = OzellikleriYukleAsync(value);

    private async Task OzellikleriYukleAsync(UrunEslemeGorunumu? e)
    {
        // Returns early when the row has no chosen register product, or when no row is selected.
        if (e?.SeciliUrunId is not { } urunId)
            return;
        await using var db = await Baglam.Fabrika.CreateDbContextAsync();
        var ozellikler = await new PlatformUrunEslemeServisi(db, Baglam.Zaman).OzelliklerAsync(urunId);
        // Replaces the option list of that row object only.
        e.Ozellikler.Clear();
        foreach (var o in ozellikler)
            e.Ozellikler.Add(o);
    }

    [RelayCommand]
    public async Task EslemeleriYukleAsync()
    {
        await using var db = await Baglam.Fabrika.CreateDbContextAsync();
        // The database query finishes before the collection is cleared, so the list is empty only
        // briefly.
        var satirlar = await new PlatformUrunEslemeServisi(db, Baglam.Zaman).ListeleAsync();
        Eslemeler.Clear();
        foreach (var e in satirlar)
            Eslemeler.Add(new UrunEslemeGorunumu(e));
        EslenmeyenSayisi = satirlar.Count(s => !s.Eslesti);

        KasaUrunleri.Clear();
        // AsNoTracking because the names are only read for the picker.
        var urunler = await db.Urunler.AsNoTracking().Where(u => u.Aktif).OrderBy(u => u.Ad)
            .Select(u => new { u.Id, u.Ad }).ToListAsync();
        foreach (var u in urunler)
            KasaUrunleri.Add(new KasaUrunSecenegi(u.Id, u.Ad));
    }

    [RelayCommand]
    public async Task EslemeKaydetAsync(UrunEslemeGorunumu? satir)
    {
        // No row and no selection means a silent return, while a row without a product gets a
        // warning.
        if ((satir ?? SeciliEsleme) is not { } e)
            return;
        if (e.SeciliUrunId is not { } urunId)
        {
            Bildir("Kasadaki ürünü seçin.", MesajTuru.Uyari);
            return;
        }

        // On failure CalistirAsync returns false and nothing is reloaded. ToDictionary throws if
        // two options share an Anahtar.
        if (!await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            // Seçenek eşlemeleri de yazılır.
            await new PlatformUrunEslemeServisi(db, Baglam.Zaman).KaydetAsync(
                e.Satir.Platform, e.DisUrunKodu, e.DisUrunAdi, urunId,
                e.Secenekler.ToDictionary(s => s.Anahtar, s => s.OzellikId),
                Baglam.PersonelId);
        })) return;
        // Order rows are reloaded as well, since a new mapping can change how platform orders are
        // shown.
        await EslemeleriYukleAsync();
        await ListeyiYenileAsync();
        Bildir($"'{e.DisUrunAdi}' eşlendi.", MesajTuru.Basari);
    }

    // ---- Mutabakat: günlük platform hak edişi ----

    [ObservableProperty]
    private DateTime _raporGunu = DateTime.Today;

    /// <summary>
    /// Holds the rows from the last RaporlariYukleAsync call.
    /// </summary>
    public ObservableCollection<MutabakatGorunumu> Mutabakat { get; } = [];

    /// <summary>Kanal bazlı günlük toplamlar.</summary>
    public ObservableCollection<KanalGorunumu> KanalRaporu { get; } = [];

    [RelayCommand]
    public async Task RaporlariYukleAsync()
    {
        // Local midnight of RaporGunu converted to UTC. In a UTC+3 zone it becomes 21:00 UTC of
        // the previous day, and the window ends 24 hours later.
        var bas = DateTime.SpecifyKind(RaporGunu.Date, DateTimeKind.Local).ToUniversalTime();
        await using var db = await Baglam.Fabrika.CreateDbContextAsync();
        var servis = new PlatformSiparisServisi(db, Baglam.Zaman);
        Mutabakat.Clear();
        // Both reports use the same half-open window, from bas up to the start of the next day.
        foreach (var m in await servis.MutabakatAsync(bas, bas.AddDays(1)))
            Mutabakat.Add(new MutabakatGorunumu(m));
        KanalRaporu.Clear();
        foreach (var k in await servis.KanalRaporuAsync(bas, bas.AddDays(1)))
            KanalRaporu.Add(new KanalGorunumu(k));
    }

    /// <summary>
    /// Builds the dialog from the rows already in Mutabakat, so a RaporGunu change without
    /// reloading shows the earlier day's figures under the new date.
    /// </summary>
    [RelayCommand]
    public Task MutabakatGosterAsync() =>
        Baglam.Diyalog.RaporGosterAsync("Platform Mutabakatı",
            PlatformSiparisServisi.MutabakatSatirlari(Mutabakat.Select(m => m.S).ToList(), RaporGunu));
}
