/*
 * Backs the shifts and reports section of the admin panel. It loads shifts, shows or prints the
 * X/Z report of the selected shift, closes an open shift after a cash count and an authorization
 * step, and pages through a receipt archive. Selecting a receipt loads its line items and
 * payments. Every database step opens its own short-lived context from Baglam.Fabrika inside
 * CalistirAsync. YukleAsync loads shifts first and then the first receipt page, and later commands
 * act on SeciliVardiya or SeciliFis.
 */
using System.Collections.ObjectModel;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Donanim;
using VelnoZo.Servisler.Raporlar;
using VelnoZo.Servisler.Vardiyalar;
using VelnoZo.Sunum.Fisler;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Raporlar;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Vardiya &amp; Raporlar: vardiya listesi + X / Z raporları + fiş arşivi (ödeme kırılımı) +
/// seçili fişi yeniden bastırma.
/// </summary>
public sealed partial class VardiyaRaporViewModel : YonetimBolumu
{
    /// <summary>
    /// Built once from the receipt settings available at construction and reused for every reprint.
    /// </summary>
    private readonly FisVerisiOlusturucu _fisOlusturucu;

    /// <summary>
    /// Target of the report, print, PDF and close commands; kept across reloads by matching
    /// VardiyaId.
    /// </summary>
    [ObservableProperty]
    private VardiyaGorunumu? _seciliVardiya;

    [ObservableProperty]
    private DateTime _fisBaslangic;

    [ObservableProperty]
    private DateTime _fisBitis;

    /// <summary>
    /// When true the receipt query is restricted to Baglam.KasaId, otherwise all registers are
    /// included.
    /// </summary>
    [ObservableProperty]
    private bool _sadeceBuKasa;

    /// <summary>Fiş No filtresi. Boş → filtre yok.</summary>
    [ObservableProperty]
    private string _fisNoFiltre = string.Empty;

    // --- DATA-04 sayfalama ---------------------------------------------------------

    /// <summary>Sayfa başına fiş sayısı.</summary>
    [ObservableProperty]
    private int _sayfaBoyutu = 50;

    /// <summary>1-tabanlı aktif sayfa. <see cref="SayfaMetni"/> da buna bağlı.</summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SayfaMetni))]
    private int _sayfa = 1;

    /// <summary>
    /// Page count reported by the service; when it is 0 SayfaMetni shows "Kayıt yok" and
    /// SonrakiSayfaAsync does nothing, because Sayfa &gt;= 0 holds.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SayfaMetni))]
    private int _sayfaSayisi;

    /// <summary>Filtreye uyan toplam fiş (tüm sayfalar). 500'e kırpılmaz — DATA-04'ün özü.</summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SayfaMetni))]
    private int _toplamKayit;

    /// <summary>
    /// Example: Sayfa 2, SayfaSayisi 5 and ToplamKayit 230 give "Sayfa 2 / 5 · 230 fiş".
    /// </summary>
    public string SayfaMetni => SayfaSayisi == 0 ? "Kayıt yok" : $"Sayfa {Sayfa} / {SayfaSayisi} · {ToplamKayit} fiş";

    /// <summary>
    /// Assigning this runs OnSeciliFisChanged, which loads or clears the detail below.
    /// </summary>
    [ObservableProperty]
    private FisGorunumu? _seciliFis;

    /// <summary>Seçili fişin kalem kırılımı — RPT-18.</summary>
    [ObservableProperty]
    private FisDetayi? _fisDetayi;

    /// <summary>
    /// One-line summary of the selected receipt, rebuilt in FisAcAsync.
    /// </summary>
    [ObservableProperty]
    private string _fisOzetMetni = string.Empty;

    /// <summary>
    /// These collections are cleared and refilled in place rather than replaced, so bound views
    /// keep the same instance.
    /// </summary>
    public ObservableCollection<VardiyaGorunumu> Vardiyalar { get; } = new();
    public ObservableCollection<FisGorunumu> Fisler { get; } = new();
    public ObservableCollection<FisDetaySatiriGorunumu> FisSatirlari { get; } = new();

    public VardiyaRaporViewModel(YonetimBaglami baglam)
        : base(baglam)
    {
        _fisOlusturucu = new FisVerisiOlusturucu(baglam.FisAyarlari);
        // Today is taken from the injected clock converted to local time, so the date follows the
        // machine's time zone and not UTC.
        var bugun = TimeZoneInfo.ConvertTime(baglam.Zaman.GetUtcNow(), TimeZoneInfo.Local).Date;
        // The default range covers the last seven days plus today, e.g. day 3 through day 10. The
        // backing fields are set directly, so no change notification fires during construction.
        _fisBaslangic = bugun.AddDays(-7);
        _fisBitis = bugun;
    }

    public override string Baslik => "Vardiya & Raporlar";

    public override async Task YukleAsync()
    {
        // Order matters only for display; the receipt fetch always restarts at page 1.
        await VardiyalariYukleAsync();
        await FisleriGetirAsync();
    }

    [RelayCommand]
    public async Task VardiyalariYukleAsync()
    {
        await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new RaporServisi(db);
            // At most 200 shifts are listed.
            var vardiyalar = await servis.VardiyalariGetirAsync(new VardiyaSorgusu { AzamiKayit = 200 });

            // The id is captured before the list is rebuilt, because the old wrapper objects are
            // discarded and the match can only go by id.
            var seciliId = SeciliVardiya?.VardiyaId;
            Vardiyalar.Clear();
            foreach (var v in vardiyalar) Vardiyalar.Add(new VardiyaGorunumu(v));

            // Seçim korunur: yenileme sonrası aynı vardiya; yoksa bu kasanın açık vardiyası;
            // o da yoksa ilk kayıt.
            SeciliVardiya = Vardiyalar.FirstOrDefault(v => v.VardiyaId == seciliId)
                            ?? Vardiyalar.FirstOrDefault(v => v.AcikMi && v.Ozet.KasaId == Baglam.KasaId)
                            ?? Vardiyalar.FirstOrDefault();
        });
    }

    /// <summary>Seçili vardiyanın güncel X / Z raporunu gösterir (kapalıysa Z).</summary>
    [RelayCommand]
    public async Task RaporGosterAsync()
    {
        var v = SeciliVardiya;
        if (v is null) { Bildir("Bir vardiya seçin.", MesajTuru.Uyari); return; }
        ZRaporu? rapor = null;
        await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            rapor = await new VardiyaServisi(db, Baglam.Zaman).ZRaporuGetirAsync(v.VardiyaId);
        });
        // rapor stays null if CalistirAsync failed or the service returned nothing; in that case
        // no dialog is shown.
        if (rapor is null) return;
        await Baglam.Diyalog.RaporGosterAsync(
            rapor.Kapali ? "Z Raporu" : "X Raporu (Ara Rapor)",
            RaporMetniOlusturucu.Olustur(rapor));
    }

    /// <summary>Seçili açık vardiyayı kapatır (blind count — sayım ekranı).</summary>
    [RelayCommand]
    public async Task VardiyaKapatAsync()
    {
        var v = SeciliVardiya;
        // Only open shifts can be closed; a closed or missing selection stops here with a warning.
        if (v is null || !v.AcikMi) { Bildir("Kapatmak için açık bir vardiya seçin.", MesajTuru.Uyari); return; }

        IReadOnlyList<KupurSayimi>? kupurler = null;
        long? sayilan;
        // If a denomination-count dialog is available it is used; otherwise a single amount is
        // typed in as text.
        if (Baglam.KupurSayimiGoster is { } sayimAc)
        {
            // Küpür kör sayım: sistem tutarı gösterilmez; saydıkça toplam nakit oluşur.
            var sayim = new KupurSayimViewModel($"{v.KasaMetni} — kör sayım");
            await sayimAc(sayim);
            // A null result means the count was cancelled, and the shift stays open.
            if (sayim.Sonuc is null) return;
            kupurler = sayim.Sonuc;
            // The counted cash is the sum of each denomination's total.
            sayilan = kupurler.Sum(k => k.Toplam);
        }
        else
        {
            var sayilanMetni = await Baglam.Diyalog.MetinIsteAsync(
                "Vardiya Kapat", $"{v.KasaMetni} — çekmecede saydığınız nakit tutarını girin (₺):");
            if (sayilanMetni is null) return;
            // TutarCoz may yield null for unparseable text, which the check below rejects.
            sayilan = Bicim.TutarCoz(sayilanMetni);
        }
        if (sayilan is null) { Bildir("Sayılan nakit tutarı geçersiz.", MesajTuru.Uyari); return; }

        if (!await Baglam.Diyalog.OnaylaAsync("Vardiya Kapat",
            $"{v.KasaMetni} vardiyası {Bicim.Para(sayilan.Value)} sayımla kapatılsın mı? Bu işlem geri alınamaz."))
            return;

        // Read before entering the delegate so the request carries the user who started the close.
        var personel = Baglam.PersonelId;
        VardiyaKapatmaSonucu? sonuc = null;
        // The method stops if the wrapper reports failure or no closing result came back; nothing
        // is reloaded or printed then.
        if (!await CalistirAsync(async () =>
        {
            // Vardiya kapatma yetkiyle çalışır; onaylayan personel isteğe yazılır.
            sonuc = await YetkiyleCalistirAsync(async onaylayan =>
            {
                await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                return await new VardiyaServisi(db, Baglam.Zaman).VardiyaKapatAsync(new VardiyaKapatIstegi
                {
                    VardiyaId = v.VardiyaId,
                    PersonelId = personel,
                    OnaylayanPersonelId = onaylayan,
                    SayilanNakit = sayilan.Value,
                    Kupurler = kupurler,
                    Aciklama = "Yönetim panelinden kapatıldı",
                });
            }, Yetki.VardiyaKapatma);
        }) || sonuc is null) return;

        await VardiyalariYukleAsync();
        // A missing difference counts as zero. Example: Fark -1500 shows "Kasa açığı" with the
        // amount as 1500; Fark 200 shows "Kasa fazlası".
        var fark = sonuc.Rapor.Nakit.Fark ?? 0;
        var ozet = fark < 0
            ? $"Vardiya kapatıldı. Kasa açığı: {Bicim.Para(-fark)}."
            : fark > 0
                ? $"Vardiya kapatıldı. Kasa fazlası: {Bicim.Para(fark)}."
                : "Vardiya kapatıldı. Kasa tam.";
        // Any nonzero difference, shortage or surplus, is reported as a warning.
        Bildir(ozet, fark == 0 ? MesajTuru.Basari : MesajTuru.Uyari);

        // Z raporu fiziksel olarak FİŞ YAZICISINDAN çıkar — ekrana düşmek mali
        // kayıt sayılmaz.
        var satirlar = RaporMetniOlusturucu.Olustur(sonuc.Rapor);
        // The printer runs before the on-screen dialog. Printing happens only when the setting
        // requires it, and a print failure is appended to the message set just above.
        await ZRaporuYazdirAsync(Baglam, satirlar, this);
        await Baglam.Diyalog.RaporGosterAsync("Z Raporu", satirlar);
    }

    /// <summary>Kapanan vardiyanın Z raporunu, ayar zorunlu kılıyorsa yazıcıya basar.</summary>
    internal static async Task ZRaporuYazdirAsync(
        YonetimBaglami baglam, IReadOnlyList<string> satirlar, YonetimBolumu bolum)
    {
        // When this setting is false nothing is printed and the message is left untouched.
        if (!baglam.Ayarlar.Guncel.Mantik("GunSonu.ZRaporuZorunlu")) return;
        try
        {
            await baglam.Yazici.RaporYazdirAsync("Z RAPORU", satirlar);
            // The status is appended to the current message, so the closing summary and the print
            // result appear together.
            bolum.ZRaporuBildir(bolum.Mesaj + " · Z raporu yazdırıldı.");
        }
        catch (FisYazdirmaException ex)
        {
            // Vardiya zaten kapandı (geri alınamaz) — yazdırma hatası bildirilir, sessizce
            // yutulmaz. Gerekirse arşivden yeniden yazdırılır.
            bolum.ZRaporuBildir(
                bolum.Mesaj + $" · Z raporu yazdırılamadı: {ex.Message}", MesajTuru.Uyari);
        }
    }

    /// <summary>Seçili vardiyanın raporunu yazıcıya basar (X ya da Z — vardiya durumuna göre).</summary>
    [RelayCommand]
    public async Task RaporYazdirAsync()
    {
        // Shares the fetch used by the PDF command; a null result has already been reported.
        var rapor = await SeciliRaporAsync();
        if (rapor is null) return;
        try
        {
            await Baglam.Yazici.RaporYazdirAsync(
                rapor.Kapali ? "Z RAPORU" : "X RAPORU",
                RaporMetniOlusturucu.Olustur(rapor));
            Bildir((rapor.Kapali ? "Z" : "X") + " raporu yazdırıldı.", MesajTuru.Basari);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir("Rapor yazdırılamadı: " + ex.Message, MesajTuru.Hata);
        }
    }

    /// <summary>Seçili vardiyanın raporunu PDF'e kaydeder — arşiv/muhasebe için.</summary>
    [RelayCommand]
    public async Task RaporPdfAsync()
    {
        var rapor = await SeciliRaporAsync();
        if (rapor is null) return;
        // Without a file service the PDF is not even generated.
        if (Baglam.Dosya is null)
        {
            Bildir("Dosya kaydetme bu ortamda kullanılamıyor.", MesajTuru.Uyari);
            return;
        }
        // An open shift has no closing time, so the opening time is used in both the title and the
        // file name.
        var bytes = MetinRaporPdfUretici.Olustur(
            $"{(rapor.Kapali ? "Z" : "X")} Raporu · {rapor.KasaKodu} · {YonetimBicim.Tarih(rapor.KapanisZamani ?? rapor.AcilisZamani)}",
            RaporMetniOlusturucu.Olustur(rapor));
        // The suggested name follows the pattern "z-raporu-{kasa}-yyyyMMdd-HHmm.pdf" in local
        // time; a null result means the save dialog was cancelled and nothing is reported.
        var dosya = await Baglam.Dosya.KaydetAsync(
            $"{(rapor.Kapali ? "z" : "x")}-raporu-{rapor.KasaKodu}-{(rapor.KapanisZamani ?? rapor.AcilisZamani).ToLocalTime():yyyyMMdd-HHmm}.pdf",
            "PDF dosyası (*.pdf)|*.pdf",
            bytes);
        if (dosya is not null) Bildir("Rapor PDF olarak kaydedildi: " + dosya, MesajTuru.Basari);
    }

    /// <summary>
    /// Returns null after a warning when nothing is selected, and also when the fetch fails or
    /// finds no report.
    /// </summary>
    private async Task<ZRaporu?> SeciliRaporAsync()
    {
        var v = SeciliVardiya;
        if (v is null) { Bildir("Bir vardiya seçin.", MesajTuru.Uyari); return null; }
        ZRaporu? rapor = null;
        await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            rapor = await new VardiyaServisi(db, Baglam.Zaman).ZRaporuGetirAsync(v.VardiyaId);
        });
        return rapor;
    }

    // --- Fiş arşivi + yeniden basma ---

    [RelayCommand]
    public Task FisleriGetirAsync() => SayfaGetirAsync(1);

    /// <summary>
    /// Bounds are checked here, so the service is never asked for a page past SayfaSayisi or below
    /// 1.
    /// </summary>
    [RelayCommand]
    public Task SonrakiSayfaAsync()
        => Sayfa >= SayfaSayisi ? Task.CompletedTask : SayfaGetirAsync(Sayfa + 1);

    [RelayCommand]
    public Task OncekiSayfaAsync()
        => Sayfa <= 1 ? Task.CompletedTask : SayfaGetirAsync(Sayfa - 1);

    private async Task SayfaGetirAsync(int sayfa)
    {
        // The local date range is converted to query bounds once, before the database work starts.
        var (bas, bit) = RaporServisi.YerelGunAraligi(FisBaslangic, FisBitis);
        await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new RaporServisi(db);
            // Tüm sayfalar — 500'e kırpma yok (DATA-04).
            var sonuc = await servis.FisleriGetirAsync(new FisSorgusu
            {
                Baslangic = bas,
                Bitis = bit,
                KasaId = SadeceBuKasa ? Baglam.KasaId : null,
                FisNo = string.IsNullOrWhiteSpace(FisNoFiltre) ? null : FisNoFiltre,
                Sayfa = sayfa,
                SayfaBoyutu = SayfaBoyutu,
            });
            Fisler.Clear();
            foreach (var f in sonuc.Kayitlar) Fisler.Add(new FisGorunumu(f));
            // The page number is taken from the result, not the request, so the display shows
            // whichever page the service actually returned.
            Sayfa = sonuc.Sayfa;
            SayfaSayisi = sonuc.SayfaSayisi;
            ToplamKayit = sonuc.ToplamKayit;
        });
    }

    /// <summary>
    /// The detail load is started without awaiting, because partial change hooks cannot be async.
    /// </summary>
    partial void OnSeciliFisChanged(FisGorunumu? value)
    {
        // Seçimle birlikte kalem kırılımı yüklenir (RPT-18).
        if (value is not null) _ = FisAcAsync(value.SatisId);
        else
        {
            FisDetayi = null;
            FisSatirlari.Clear();
            FisOzetMetni = string.Empty;
        }
    }

    /// <summary>
    /// Also public, so a receipt can be opened by id without changing the selection. If the fetch
    /// fails, the previous detail is left as it was.
    /// </summary>
    public async Task FisAcAsync(Guid satisId)
    {
        FisDetayi? detay = null;
        if (!await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            detay = await new RaporServisi(db).FisDetayiGetirAsync(satisId);
        }))
            return;
        FisDetayi = detay;
        FisSatirlari.Clear();
        // A receipt that no longer exists leaves an empty line list and a blank summary.
        if (detay is null) { FisOzetMetni = string.Empty; return; }

        foreach (var s in detay.Satirlar) FisSatirlari.Add(new FisDetaySatiriGorunumu(s));
        // With no payments this is empty, and the trailing payment segment is omitted below.
        var odemeMetni = string.Join(" · ", detay.Odemeler.Select(o => $"{YonetimBicim.OdemeTuruAdi(o.Tur)} {Bicim.Para(o.Tutar)}"));
        // The source receipt number is shown only when KaynakFisNo is set, e.g. "F-12 (kaynak:
        // F-9) · Ara toplam … · Toplam …".
        FisOzetMetni = $"{detay.Ozet.FisNo}"
                       + (detay.KaynakFisNo is null ? "" : $" (kaynak: {detay.KaynakFisNo})")
                       + $" · Ara toplam {Bicim.Para(detay.AraToplam)}"
                       + $" · İndirim {Bicim.Para(detay.IndirimToplam)}"
                       + $" · Toplam {Bicim.Para(detay.Ozet.GenelToplam)}"
                       + (odemeMetni.Length == 0 ? "" : " · " + odemeMetni);
    }

    [RelayCommand]
    public async Task YenidenBasAsync(FisGorunumu? secim = null)
    {
        // A receipt passed as the command parameter takes precedence over the list selection.
        var fis = secim ?? SeciliFis;
        if (fis is null) { Bildir("Yeniden basılacak fişi seçin.", MesajTuru.Uyari); return; }
        await CalistirAsync(async () =>
        {
            FisVerisi veri;
            // The context is disposed before printing, so no database connection is held while the
            // printer works.
            await using (var db = await Baglam.Fabrika.CreateDbContextAsync())
                veri = await _fisOlusturucu.OlusturAsync(db, fis.SatisId);
            await Baglam.Yazici.YazdirAsync(veri);
            Bildir(fis.FisNo + " yeniden basıldı.", MesajTuru.Basari);
        });
    }
}
