/*
 * Handles the settings-center commands: saving, reverting and resetting draft settings, a live
 * receipt preview, category and cafe-category lists, and system and cloud operations. Most
 * commands run their work through CalistirAsync and act only when it reports success and a result
 * was produced. After a save or reset, YayinlaAsync reads the stored values back, publishes them
 * and reloads the Taslak draft, so the draft always restarts from what was actually saved. List
 * reloads keep the current selection by matching Id. System operations go to the optional
 * Baglam.Sistem service, and invoices come from the optional Baglam.Destek client; each is skipped
 * when absent.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using VelnoZo.Data;
using VelnoZo.Donanim;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.YonetimPaneli;

public sealed partial class AyarlarMerkeziViewModel : YonetimBolumu
{
    /// <summary>
    /// Does nothing when there is no system service. Any failure other than cancellation only
    /// overwrites SenkronMetni, so properties assigned before the failing await keep their new
    /// values and the later ones keep their old ones.
    /// </summary>
    private async Task SistemBilgileriniYenileAsync()
    {
        var sistem = Baglam.Sistem;
        if (sistem is null) return;
        try
        {
            SunucuAdresi = sistem.SunucuAdresi;
            WebAdresi = sistem.WebSitesiAdresi;
            Lisans = await sistem.LisansAsync();
            var senkron = await sistem.SenkronDurumuAsync();
            // Joins up to three parts with " · ": the last sync time or a not-yet text, the
            // pending receipt count, and the note only when it is not null.
            SenkronMetni = (senkron.SonGonderimUtc is { } sonDene ? $"Son eşitleme: {YonetimBicim.Tarih(sonDene)}" : "Henüz eşitlenmedi")
                           + $" · Bekleyen fiş: {senkron.BekleyenFis}"
                           + (senkron.Not is null ? "" : $" · {senkron.Not}");
            var sonYedek = await sistem.SonBulutYedegiAsync();
            BulutYedekMetni = $"Bulut güvenlik yedeği: lisans gereği her gün ve her gün sonunda (Z raporu) veritabanınızın şifreli bir kopyası VelnoZo sunucularına gönderilir; bilgisayar arızasında verileriniz geri getirilebilir. Bu yedek kapatılamaz. {(sonYedek is { } sonY ? $"Son gönderim: {YonetimBicim.Tarih(sonY)}." : "Henüz gönderilmedi.")}";
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            SenkronMetni = $"Bilgi alınamadı: {ex.Message}";
        }
    }

    [RelayCommand]
    private void SekmeSec(AyarSekmesi? sekme)
    {
        // Only the tab that is reference-equal to the argument stays selected.
        // VarsayilanaDonulebilir is raised by hand because it is computed from SeciliSekme's
        // group.
        if (sekme is null) return;
        foreach (var s in Sekmeler) s.Secili = ReferenceEquals(s, sekme);
        SeciliSekme = sekme;
        OnPropertyChanged(nameof(VarsayilanaDonulebilir));
    }

    [RelayCommand]
    public async Task<bool> KaydetAsync()
    {
        var degisenler = Taslak.Degisenler;
        // With no changed keys, no service call is made and the command reports false.
        if (degisenler.Count == 0) { Bildir("Kaydedilecek değişiklik yok.", MesajTuru.Bilgi); return false; }
        AyarKaydetSonucu? sonuc = null;
        // Returns false without publishing when CalistirAsync reports failure or the save produced
        // no result.
        if (!await CalistirAsync(async () => sonuc = await AyarlariKaydetAsync(degisenler)) || sonuc is null) return false;
        await YayinlaAsync();
        // The restart note is added if any saved key is one of the barcode hardware keys checked
        // by YenidenBaslatmaGerektirir.
        var baslatmaGerekti = sonuc!.DegisenAnahtarlar.Any(YenidenBaslatmaGerektirir);
        Bildir($"{sonuc.DegisenSayisi} ayar kaydedildi ve uygulandı." + (baslatmaGerekti ? " Barkod okuyucu değişikliği program yeniden açılınca geçerli olur." : ""), MesajTuru.Basari);
        return true;
    }

    /// <summary>Yalnız bir ayar grubuna bağlı sekme varsayılanlara döndürülebilir.</summary>
    public bool VarsayilanaDonulebilir => SeciliSekme?.Grup is not null;

    [RelayCommand]
    public async Task<bool> VarsayilanlaraDonAsync()
    {
        // Only a tab bound to a settings group can be reset; the user must also confirm first.
        if (SeciliSekme?.Grup is not { } grup) return false;
        if (!await Baglam.Diyalog.OnaylaAsync("Varsayılanlara dön", $"\"{SeciliSekme.Baslik}\" sekmesindeki tüm ayarlar varsayılan değerlere dönecek. Devam edilsin mi?")) return false;
        AyarKaydetSonucu? sonuc = null;
        if (!await CalistirAsync(async () => sonuc = await VarsayilanlaraDonAsync(grup)) || sonuc is null) return false;
        await YayinlaAsync();
        // A result of zero changes is still a success and gets its own message.
        Bildir(sonuc!.DegisenSayisi == 0 ? "Bu sekme zaten varsayılan değerlerde." : $"{sonuc.DegisenSayisi} ayar varsayılana döndü.", MesajTuru.Basari);
        return true;
    }

    [RelayCommand]
    private void Vazgec()
    {
        // Drops every unsaved edit by reloading the draft from the currently published settings.
        // VarsayilanLimitTl is raised explicitly alongside it.
        Taslak.Yukle(Baglam.Ayarlar.Guncel);
        OnPropertyChanged(nameof(VarsayilanLimitTl));
        Bildir("Değişiklikler geri alındı.", MesajTuru.Bilgi);
    }

    /// <summary>Kaydedilen değerleri yeniden okuyup yayınlar ve taslağa yükler.</summary>
    private async Task YayinlaAsync()
    {
        // Uses a fresh context that is disposed when the method ends. The order matters: read the
        // stored values, publish them to the app, then load the same object into the draft.
        await using var db = await Baglam.Fabrika.CreateDbContextAsync();
        var yeni = await Baglam.Ayarlar.Servis(db).GetirAsync();
        Baglam.Ayarlar.Yayinla(yeni);
        Taslak.Yukle(yeni);
        OnPropertyChanged(nameof(VarsayilanLimitTl));
    }

    /// <summary>Barkod donanımına dair ayarlar — program yeniden açılınca geçerli olur.</summary>
    private static bool YenidenBaslatmaGerektirir(string anahtar) =>
        anahtar is "Barkod.OkuyucuTuru" or "Barkod.ComPort" or "Barkod.BaudHizi";

    /// <summary>
    /// The KDS handler runs for every key. An empty key refreshes both previews; otherwise prefixes
    /// are matched ordinally. For example, "Fis.AltBilgi" or "Yazici.KagitGenisligi" refreshes only
    /// the receipt preview, and "Kafe.X" refreshes only the cafe preview.
    /// </summary>
    private void TaslakDegisti(string anahtar)
    {
        KdsTaslakDegisti(anahtar);
        if (anahtar.Length == 0 || anahtar.StartsWith("Kafe.", StringComparison.Ordinal))
            KafeOnizlemesiniGuncelle();
        if (anahtar.Length == 0 || anahtar.StartsWith("Fis.", StringComparison.Ordinal) || anahtar.StartsWith("Isletme.", StringComparison.Ordinal) || anahtar == "Yazici.KagitGenisligi")
            OnizlemeyiGuncelle();
    }

    /// <summary>Fiş önizlemesi — örnek fişin EscPosFisSablonu ile üretilen metin dökümü.</summary>
    public void OnizlemeyiGuncelle()
    {
        var fis = OrnekFis();
        // A draft value of exactly "58" selects 58 mm paper; any other value, including an empty
        // one, falls back to 80 mm.
        var secenek = new FisSablonSecenekleri { KagitGenisligi = Taslak.Metin("Yazici.KagitGenisligi") == "58" ? KagitGenisligi.Mm58 : KagitGenisligi.Mm80 };
        FisOnizlemeSutun = secenek.EtkinSutunSayisi;
        FisOnizleme = string.Join(Environment.NewLine, EscPosFisSablonu.MetinOlustur(fis, secenek));
    }

    private FisVerisi OrnekFis()
    {
        // Applies a snapshot of the draft over FisTabani, so the preview reflects unsaved edits.
        var ayarlar = new FisAyarlari();
        Ayarlar.AyarYayini.FisAyarlariniUygula(ayarlar, Taslak.Anlik(), Baglam.Ayarlar.FisTabani);
        // Quantities look like thousandths, judging by the totals: 1250 of Domates at 4000 gives
        // 5000, and 2000 of Süt at 3250 gives 6500. The line totals sum to 13500+6500+5000+1500 =
        // 26500.
        var satirlar = new[]
        {
            new FisSatiri("Mocha", 1000, "ad", false, 13500, 0, 13500, 1000)
            {
                Ozellikler = new FisOzelligi[] { new("Karamelli", 0), new("Ekstra Shot", 2500) },
            },
            new FisSatiri("Süt 1 L", 2000, "ad", false, 3250, 0, 6500, 100),
            new FisSatiri("Domates", 1250, "kg", true, 4000, 0, 5000, 100),
            new FisSatiri("Ekmek", 1000, "ad", false, 1500, 0, 1500, 100),
        };
        // The cashier name appears only when KasiyerGoster is set, with "Kasiyer" used if there is
        // no active session. The VAT rows add up to the total (12871+129 + 12273+1227 = 26500),
        // and the 30000 cash payment leaves the 3500 change.
        return new FisVerisi(
            ayarlar.IsletmeAdi, ayarlar.UstBilgiSatirlari, "K1", "K1-000123", Baglam.Zaman.GetUtcNow().UtcDateTime,
            ayarlar.KasiyerGoster ? (Baglam.Oturum.Aktif?.AdSoyad ?? "Kasiyer") : string.Empty, false, null, null,
            satirlar, 26500, 0, 26500,
            ayarlar.KdvDokumuGoster
                ? new[] { new FisKdvSatiri(100, 12871, 129), new FisKdvSatiri(1000, 12273, 1227) }
                : Array.Empty<FisKdvSatiri>(),
            new[] { new FisOdemesi("NAKİT", 30000) }, 3500, ayarlar.AltBilgiSatirlari)
        {
            KodTuru = ayarlar.KodTuru,
        };
    }

    [RelayCommand]
    public Task<bool> TestFisiYazdirAsync() => CalistirAsync(async () =>
    {
        // The receipt content comes from the draft through OrnekFis with only FisNo replaced. The
        // printing itself goes through the already configured Baglam.Yazici.
        await Baglam.Yazici.YazdirAsync(OrnekFis() with { FisNo = "TEST-FİŞİ" });
        Bildir("Test fişi yazıcıya gönderildi (kaydedilmiş yazıcı ayarlarıyla).", MesajTuru.Basari);
    });

    [RelayCommand]
    public Task<bool> CekmeceDeneAsync() => CalistirAsync(async () =>
    {
        await Baglam.Yazici.CekmeceAcAsync();
        Bildir("Çekmece açma komutu gönderildi.", MesajTuru.Basari);
    });

    private async Task KategorileriYenileAsync(VelnoZo.Data.PosDbContext db)
    {
        var liste = await new KategoriServisi(db).ListeleAsync();
        KategorileriGoster(liste);
    }

    /// <summary>
    /// Remembers the selected Id, rebuilds the rows, then selects the row with that Id again. The
    /// selection becomes null if nothing was selected or that category is gone.
    /// </summary>
    private void KategorileriGoster(System.Collections.Generic.IReadOnlyList<KategoriKarti> liste)
    {
        var secili = SeciliKategori?.Id;
        Kategoriler.Clear();
        foreach (var kart in liste) Kategoriler.Add(new KategoriSatiri(kart));
        SeciliKategori = Kategoriler.FirstOrDefault(k => secili is { } id && k.Id == id);
    }

    [RelayCommand]
    private void YeniKategori()
    {
        SeciliKategori = null;
        // Clears the form for a new category and starts a new request id for its save.
        _kategoriIstekId = VelnoZo.Data.Ortak.UuidV7.Yeni();
        KategoriAd = KategoriRenk = KategoriIkon = string.Empty;
    }

    [RelayCommand]
    private void RenkSec(string? renk) => KategoriRenk = renk ?? string.Empty;

    [RelayCommand]
    public async Task<bool> KategoriKaydetAsync()
    {
        // A null Id means the save creates a category; otherwise it updates the selected one, and
        // the final message follows the same choice.
        var duzenlenen = SeciliKategori?.Id;
        KategoriKarti? kart = null;
        if (!await CalistirAsync(async () => kart = await KategoriyiKaydetAsync(duzenlenen, KategoriAd, KategoriRenk, KategoriIkon)) || kart is null) return false;
        // A fresh request id after each successful save means the next new-category save does not
        // reuse the id just sent.
        _kategoriIstekId = VelnoZo.Data.Ortak.UuidV7.Yeni();
        await using (var db = await Baglam.Fabrika.CreateDbContextAsync())
            await KategorileriYenileAsync(db);
        // The list is reread from a new context, and the saved category is selected by the Id the
        // service returned.
        SeciliKategori = Kategoriler.FirstOrDefault(k => k.Id == kart!.KategoriId);
        Bildir(duzenlenen is null ? $"'{kart!.Ad}' kategorisi eklendi." : $"'{kart!.Ad}' kategorisi güncellendi.", MesajTuru.Basari);
        return true;
    }

    [RelayCommand]
    private Task KategoriYukari() => KategoriTasiAsync(-1);

    [RelayCommand]
    private Task KategoriAsagi() => KategoriTasiAsync(1);

    /// <summary>
    /// Here yon is -1 for up and 1 for down. The service returns the reordered list, which is shown
    /// directly before the moved category is reselected by Id.
    /// </summary>
    public async Task<bool> KategoriTasiAsync(int yon)
    {
        if (SeciliKategori is not { } k) return false;
        System.Collections.Generic.IReadOnlyList<KategoriKarti>? liste = null;
        if (!await CalistirAsync(async () => liste = await KategoriyiTasiAsync(k.Id, yon)) || liste is null) return false;
        KategorileriGoster(liste!);
        SeciliKategori = Kategoriler.FirstOrDefault(s => s.Id == k.Id);
        return true;
    }

    [RelayCommand]
    public async Task<bool> KategoriSilAsync()
    {
        // Requires a selection and a confirmation. After a successful delete, the list shows the
        // service's returned list and the form is reset through YeniKategori.
        if (SeciliKategori is not { } k) return false;
        if (!await Baglam.Diyalog.OnaylaAsync("Kategoriyi sil", $"'{k.Ad}' kategorisi silinsin mi?")) return false;
        System.Collections.Generic.IReadOnlyList<KategoriKarti>? liste = null;
        if (!await CalistirAsync(async () => liste = await KategoriyiSilAsync(k.Id)) || liste is null) return false;
        KategorileriGoster(liste!);
        YeniKategori();
        Bildir($"'{k.Ad}' kategorisi silindi.", MesajTuru.Basari);
        return true;
    }

    /// <summary>
    /// Skips everything when there is no system service. A null message from the operation means
    /// nothing is shown. The refresh requested by sonraYenile runs even when the operation failed,
    /// because CalistirAsync's result is ignored.
    /// </summary>
    private async Task SistemIslemiAsync(System.Func<ISistemHizmetleri, Task<string?>> islem, bool sonraYenile = false)
    {
        var sistem = Baglam.Sistem;
        if (sistem is null) return;
        await CalistirAsync(async () =>
        {
            var mesaj = await islem(sistem);
            if (mesaj is null) return;
            SistemMesaji = mesaj;
            Bildir(mesaj, MesajTuru.Bilgi);
        });
        if (sonraYenile) await SistemBilgileriniYenileAsync();
    }

    [RelayCommand]
    private Task LisansDogrula() => SistemIslemiAsync(s => s.LisansDogrulaAsync(), sonraYenile: true);

    [RelayCommand]
    private Task SunucuAdresiKaydet()
    {
        static bool Gecerli(string? a) => Uri.TryCreate((a ?? string.Empty).Trim(), UriKind.Absolute, out var u) && (u.Scheme == Uri.UriSchemeHttp || u.Scheme == Uri.UriSchemeHttps);
        if (!Gecerli(SunucuAdresi) || !Gecerli(WebAdresi))
        {
            Bildir("Adresler http:// ya da https:// ile başlayan tam adres olmalıdır (ör. http://192.168.1.10:5080/).", MesajTuru.Uyari);
            return Task.CompletedTask;
        }
        return SistemIslemiAsync(s => s.SunucuAdresiDegistirAsync(SunucuAdresi!.Trim(), WebAdresi!.Trim()));
    }
    [RelayCommand]
    private Task LisansDegistir() => SistemIslemiAsync(async s => await s.LisansDegistirAsync() ? "Lisans anahtarı değiştirildi." : null, sonraYenile: true);
    [RelayCommand]
    private void WebPaneliAc() => Baglam.Sistem?.WebPaneliniAc();

    /// <summary>Destek istemcisi varsa faturalar oradan çekilebilir.</summary>
    public bool FaturalarKullanilabilir => Baglam.Destek is not null;

    [RelayCommand]
    private async Task FaturalariGetirAsync()
    {
        var destek = Baglam.Destek;
        if (destek is null) return;
        try
        {
            // The rows are replaced only after the fetch succeeds, so a failed fetch leaves the
            // previous invoices on screen.
            var liste = await destek.FaturalarAsync();
            Faturalar.Clear();
            foreach (var f in liste) Faturalar.Add(new FaturaSatiri(f));
            FaturaDurumu = Faturalar.Count == 0 ? "Henüz fatura yok." : $"{Faturalar.Count} fatura · görüntülemek / yazdırmak / PDF için birine dokunun (web panelinde açılır).";
        }
        catch (Exception ex) when (ex is VelnoZo.BulutIstemci.BulutErisimHatasi or VelnoZo.BulutIstemci.BulutIstekHatasi or VelnoZo.BulutIstemci.BulutLisansReddi)
        {
            // Only the three cloud client error types are caught here. An access error gets an
            // offline text, the other two show their own message, and any other exception
            // propagates.
            FaturaDurumu = ex is VelnoZo.BulutIstemci.BulutErisimHatasi ? "Çevrimdışı: faturalar internet bağlantısı gelince görüntülenebilir." : ex.Message;
        }
    }

    [RelayCommand]
    private void FaturaAc(FaturaSatiri f) => Baglam.Sistem?.WebSayfasiAc(f is null ? "/panel/faturalar" : $"/panel/faturalar/{f.Fatura.Id}");

    [RelayCommand]
    private void AktivasyonKoduKopyala()
    {
        // Both a license and the system service are required to copy the activation code.
        if (Lisans is null || Baglam.Sistem is null) return;
        Baglam.Sistem.PanoyaKopyala(Lisans.AktivasyonKodu);
        Bildir("Aktivasyon kodu panoya kopyalandı.", MesajTuru.Bilgi);
    }
    [RelayCommand]
    private Task SimdiEsitle() => SistemIslemiAsync(s => s.SimdiEsitleAsync(), sonraYenile: true);
    [RelayCommand]
    private async Task TumunuBulutaAktar()
    {
        // Each bulk cloud transfer asks for confirmation first, and then refreshes the sync
        // information afterwards.
        if (!await Baglam.Diyalog.OnaylaAsync("Tüm verileri buluta aktar", "Bu kasadaki tüm fiş, ürün, cari ve hareketler baştan buluta gönderilecek. Buluttakiler çiftlenmez. Devam edilsin mi?")) return;
        await SistemIslemiAsync(s => s.TumunuBulutaAktarAsync(), sonraYenile: true);
    }
    [RelayCommand]
    private async Task BuluttanCek()
    {
        if (!await Baglam.Diyalog.OnaylaAsync("Buluttan çek", "Web panelindeki tüm ürün, fiyat ve cari kartları baştan bu kasaya alınacak. Bu kasada daha yeni olan kartlar korunur; stok ve bakiyeler değişmez. Devam edilsin mi?")) return;
        await SistemIslemiAsync(s => s.BuluttanCekAsync(), sonraYenile: true);
    }
    [RelayCommand]
    private Task YedekAl() => SistemIslemiAsync(s => s.YedekAlAsync());
    [RelayCommand]
    private async Task YedektenDon()
    {
        // The restore asks for confirmation but does not refresh the system information
        // afterwards.
        if (!await Baglam.Diyalog.OnaylaAsync("Yedekten dön", "Seçeceğiniz yedek, program bir sonraki açılışında mevcut veritabanının YERİNE geçecek. Mevcut veritabanının bir kopyası ayrıca saklanır. Devam edilsin mi?")) return;
        await SistemIslemiAsync(s => s.YedektenDonAsync());
    }
    [RelayCommand]
    private Task GuncellemeDenetle() => SistemIslemiAsync(s => s.GuncellemeDenetleAsync());

    /// <summary>
    /// Keys the option lists by setting key with ordinal comparison, and includes only catalog
    /// entries that define options. Each option's label comes from AyarDegeriMetni, with the raw
    /// value used when that returns null.
    /// </summary>
    private static System.Collections.Generic.Dictionary<string, System.Collections.Generic.IReadOnlyList<SecenekOgesi>> SecenekleriOlustur() =>
        VelnoZo.Servisler.Ayarlar.AyarKatalogu.Tumu
            .Where(t => t.Secenekler is not null)
            .ToDictionary(
                t => t.Anahtar,
                t => (System.Collections.Generic.IReadOnlyList<SecenekOgesi>)t.Secenekler!.Select(d => new SecenekOgesi(d, AyarDegeriMetni(d) ?? d)).ToList(),
                StringComparer.Ordinal);

    public bool KafeKategoriSecili => SeciliKafeKategori is not null;
    public string KafeOzetMetni
    {
        get
        {
            // Only categories shown in cafe mode count. A category adds its products to the total,
            // and it counts as a tab only when it has at least one product. For example, shown
            // categories with 3 and 0 products plus a hidden one with 5 give "3 ürün · 1 menü
            // sekmesi".
            int urunSayisi = KafeKategorileri.Where(k => k.Ozet.KafeModundaGoster).Sum(k => k.Ozet.UrunSayisi);
            int sekmeSayisi = KafeKategorileri.Count(k => k.Ozet.KafeModundaGoster && k.Ozet.UrunSayisi > 0);
            return urunSayisi == 0 ? "Kafe menüsünde henüz ürün yok. Yönetim → Ürün & Barkod'da ürünleri seçip “Seçili Ürünleri Kafe Moduna Aktar” deyin."
                              : $"{urunSayisi} ürün · {sekmeSayisi} menü sekmesi kafe modunda görünüyor.";
        }
    }

    private async Task KafeKategorileriYenileAsync(VelnoZo.Data.PosDbContext db)
    {
        var liste = await new VelnoZo.Servisler.KatalogVeCari.KafeServisi(db, Baglam.Zaman).KategorileriListeleAsync();
        KafeKategorileriGoster(liste);
    }

    /// <summary>
    /// Uses the same keep-selection-by-Id rebuild as the category list, then raises KafeOzetMetni,
    /// which is computed from these rows.
    /// </summary>
    private void KafeKategorileriGoster(System.Collections.Generic.IReadOnlyList<VelnoZo.Servisler.KatalogVeCari.KafeKategoriOzeti> liste)
    {
        var secili = SeciliKafeKategori?.Id;
        KafeKategorileri.Clear();
        foreach (var o in liste) KafeKategorileri.Add(new KafeKategoriSatiri(o));
        SeciliKafeKategori = KafeKategorileri.FirstOrDefault(k => secili is { } id && k.Id == id);
        OnPropertyChanged(nameof(KafeOzetMetni));
    }

    [RelayCommand]
    private void KafeRenkSec(string? renk) => KafeKategoriRenk = renk ?? "";
}
