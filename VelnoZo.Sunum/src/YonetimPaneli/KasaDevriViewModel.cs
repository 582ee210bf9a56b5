/*
 * Manages handing over and closing a till's shifts. YukleAsync loads up to 60 shifts for the
 * current till, with the open shift first, plus the active staff. It then selects the first shift,
 * which loads that shift's Z report and records into the observable collections through
 * VardiyaYukleAsync and Doldur. KasaDevriYapAsync checks the counted and carried-over cash, asks
 * for confirmation and a KasaHareketi permission, and closes the shift through KasaDevriServisi.
 * It then prints and shows the closed report and reloads. VardiyaAcAsync opens a shift when none
 * is open. _yukleniyor keeps selection changes made during a reload from starting their own loads.
 */
using System.Collections.ObjectModel;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Raporlar;
using VelnoZo.Servisler.Vardiyalar;
using VelnoZo.Sunum.Raporlar;
using VelnoZo.Data.Ortak;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Kasa Devri / Z Raporu ekranı: vardiya seç (açık veya geçmiş) → özet
/// (ciro, ödeme dağılımı, nakit hareketi), varsa kör sayımla nakdi gör, sonra 'Kasa Devri'
/// ile vardiyayı kapat (snapshot) ve yeni vardiyayı aç. Geçmiş vardiya yalnızca görüntülenir.
/// </summary>
public sealed partial class KasaDevriViewModel : YonetimBolumu
{
    /// <summary>
    /// True only while YukleAsync refills the lists, so OnSeciliVardiyaChanged ignores those
    /// changes; YukleAsync loads the chosen shift itself once the flag is cleared.
    /// </summary>
    private bool _yukleniyor;
    /// <summary>
    /// Kept across failed attempts so a retried handover sends the same IstekId; it is replaced
    /// only after a successful handover.
    /// </summary>
    private Guid _devirIstekId = UuidV7.Yeni();
    private Guid _acmaIstekId = UuidV7.Yeni();
    /// <summary>
    /// Unfiltered log rows of the loaded shift; Loglar is always rebuilt from this list by
    /// LoglariFiltrele.
    /// </summary>
    private List<LogGorunumu> _tumLoglar = [];

    public ObservableCollection<VardiyaSecenegi> Vardiyalar { get; } = [];

    /// <summary>Seçilen vardiyanın özeti (ciro, ödeme dağılımı, nakit akışı) okunabilir satırlar.</summary>
    public ObservableCollection<KpiSatiri> Ozet { get; } = [];

    /// <summary>Ödeme yöntemi dağılımı (tür × satış/iade/net).</summary>
    public ObservableCollection<KpiSatiri> OdemeDagilimi { get; } = [];

    /// <summary>Vardiyadaki satış/iade fişleri (salt okunur).</summary>
    public ObservableCollection<FisKaydiGorunumu> Fisler { get; } = [];

    /// <summary>Nakit giriş/çıkışları.</summary>
    public ObservableCollection<KasaHareketGorunumu> KasaHareketleri { get; } = [];

    /// <summary>Vardiya olayları.</summary>
    public ObservableCollection<LogGorunumu> Loglar { get; } = [];

    /// <summary>Yeni vardiyayı devralabilecek aktif personel.</summary>
    public ObservableCollection<PersonelSecenegi> Personeller { get; } = [];

    /// <summary>
    /// Setting this raises the dependent display properties and, outside a reload, starts loading
    /// the shift's report through OnSeciliVardiyaChanged.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(AcikVardiyaSecili), nameof(DevirYapilabilir), nameof(BaslikMetni))]
    private VardiyaSecenegi? _seciliVardiya;

    /// <summary>
    /// Set after each reload from whether any listed shift is open; it also disables handover.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(DevirYapilabilir))]
    private bool _acikVardiyaYok;

    [ObservableProperty]
    private string _netCiroMetni = Bicim.Para(0);

    [ObservableProperty]
    private string _fisSayisiMetni = "0";

    [ObservableProperty]
    private string _logArama = string.Empty;

    /// <summary>
    /// For an open shift this stays false until a counted amount has been entered (blind count);
    /// for closed shifts Doldur sets it to true.
    /// </summary>
    [ObservableProperty]
    private bool _beklenenNakitGoster;

    [ObservableProperty]
    private string _beklenenNakitMetni = string.Empty;

    [ObservableProperty]
    private string _sayilanNakitMetni = string.Empty;

    /// <summary>
    /// Pre-filled with the opening cash by Doldur only while empty, and cleared after a successful
    /// handover.
    /// </summary>
    [ObservableProperty]
    private string _devredilenNakitMetni = string.Empty;

    [ObservableProperty]
    private PersonelSecenegi? _devralanPersonel;

    [ObservableProperty]
    private string _devirAciklama = string.Empty;

    /// <summary>
    /// An empty value is treated as "0" by VardiyaAcAsync.
    /// </summary>
    [ObservableProperty]
    private string _acilisNakdiMetni = "0";

    public KasaDevriViewModel(YonetimBaglami baglam) : base(baglam) { }

    public override string Baslik => "Kasa Devri";
    public bool AcikVardiyaSecili => SeciliVardiya?.AcikMi == true;
    /// <summary>
    /// Handover needs an open shift selected; AcikVardiyaYok blocks it even if a stale selection
    /// claims to be open.
    /// </summary>
    public bool DevirYapilabilir => AcikVardiyaSecili && !AcikVardiyaYok;
    public string BaslikMetni => SeciliVardiya is null ? "Vardiya seçilmedi"
        : SeciliVardiya.AcikMi ? "Açık vardiya (devredilecek)" : "Geçmiş vardiya (yalnızca görüntüleme)";

    /// <summary>Son kapatılan vardiyanın Z raporu.</summary>
    public VelnoZo.Servisler.Vardiyalar.ZRaporu? SonDevirRaporu { get; private set; }

    public override async Task YukleAsync()
    {
        _yukleniyor = true;
        try
        {
            await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var vardiyalar = await new RaporServisi(db)
                .VardiyalariGetirAsync(new VardiyaSorgusu
                {
                    KasaId = Baglam.KasaId,
                    AzamiKayit = 60
                });
            Vardiyalar.Clear();
            // Descending on a bool puts the open shift (true) before closed ones; ties are ordered
            // newest opening time first.
            foreach (var v in vardiyalar
                         .OrderByDescending(v => v.Durum == VardiyaDurumu.Acik)
                         .ThenByDescending(v => v.AcilisZamani))
                Vardiyalar.Add(new VardiyaSecenegi(v));
            AcikVardiyaYok = !Vardiyalar.Any(v => v.AcikMi);
            Personeller.Clear();
            var personeller = await db.Personeller.AsNoTracking()
                .Where(p => p.Aktif)
                .Select(p => new PersonelSecenegi(p.Id, p.AdSoyad, p.KullaniciKodu))
                .ToListAsync();
            foreach (var p in personeller)
                Personeller.Add(p);
            // Defaults the receiving staff to the logged-in person if they are in the active list,
            // otherwise to the first entry, or null when the list is empty.
            DevralanPersonel = Personeller.FirstOrDefault(p => p.Id == Baglam.PersonelId) ?? Personeller.FirstOrDefault();
        });
        }
        finally
        {
            _yukleniyor = false;
        }

        // The setter raises a change only for a different value, so reselecting the same instance
        // would not reload; that case loads explicitly. An empty list sets the selection to null.
        var secili = Vardiyalar.FirstOrDefault();
        if (ReferenceEquals(SeciliVardiya, secili) && secili is not null)
            await VardiyaYukleAsync(secili);
        else
            SeciliVardiya = secili;

        // With no shifts listed, the report panels from a previous load are cleared.
        if (SeciliVardiya is null)
            Temizle();

        if (AcikVardiyaYok)
            Bildir("Bu kasada açık vardiya yok. Yeni gün için açılış nakdini girip vardiya açın.",
                MesajTuru.Uyari);
    }

    partial void OnSeciliVardiyaChanged(VardiyaSecenegi? value)
    {
        if (_yukleniyor || value is null)
            return;
        // Not awaited: the setter returns before the report arrives.
        _ = VardiyaYukleAsync(value);
    }

    /// <summary>Seçilen vardiyanın rapor özetini yükler (açık/geçmiş).</summary>
    public async Task VardiyaYukleAsync(VardiyaSecenegi vardiya)
    {
        await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new VardiyaServisi(db, Baglam.Zaman);
            // Both queries share one context; the report and the raw records for the same shift
            // are then passed to Doldur with the open flag.
            var rapor = await servis.ZRaporuGetirAsync(vardiya.VardiyaId);
            var kayitlar = await new KasaDevriServisi(db, Baglam.Zaman)
                .VardiyaKayitlariGetirAsync(vardiya.VardiyaId);
            Doldur(rapor, kayitlar, vardiya.AcikMi);
        });
    }

    private void Doldur(ZRaporu r, VardiyaKayitlari kayitlar, bool acik)
    {
        NetCiroMetni = Bicim.Para(r.NetCiro);
        FisSayisiMetni = $"{r.Satislar.FisSayisi} satış · {r.Iadeler.FisSayisi} iade";

        Ozet.Clear();
        Ozet.Add(new KpiSatiri("Satış toplamı", Bicim.Para(r.Satislar.Toplam)));
        Ozet.Add(new KpiSatiri("İade toplamı", Bicim.Para(r.Iadeler.Toplam)));
        Ozet.Add(new KpiSatiri("İndirim", Bicim.Para(r.Satislar.Indirim)));
        Ozet.Add(new KpiSatiri("Açılış nakdi", Bicim.Para(r.Nakit.AcilisNakdi)));
        Ozet.Add(new KpiSatiri("Kasa girişleri", Bicim.Para(r.Nakit.KasaGirisleri)));
        Ozet.Add(new KpiSatiri("Kasa çıkışları", Bicim.Para(r.Nakit.KasaCikislari)));
        Ozet.Add(new KpiSatiri("Nakit tahsilat", Bicim.Para(r.Nakit.NakitTahsilat)));
        // Expected, counted and difference rows appear only for closed shifts, so an open shift's
        // expected cash stays hidden during blind counting.
        if (!acik)
        {
            Ozet.Add(new KpiSatiri("Beklenen nakit", Bicim.Para(r.Nakit.BeklenenNakit)));
            Ozet.Add(new KpiSatiri("Sayılan nakit", r.Nakit.SayilanNakit.HasValue ? Bicim.Para(r.Nakit.SayilanNakit.Value) : "—"));
            // A negative difference is a shortage and a positive one a surplus, both shown as
            // absolute values. For example, Fark -500 gives "Açık " followed by Para(500). Zero
            // has no prefix, and null shows "—".
            Ozet.Add(new KpiSatiri("Kasa farkı", r.Nakit.Fark.HasValue
                ? (r.Nakit.Fark.Value < 0 ? "Açık " : r.Nakit.Fark.Value > 0 ? "Fazla " : "")
                  + Bicim.Para(Math.Abs(r.Nakit.Fark.Value))
                : "—"));
        }

        OdemeDagilimi.Clear();
        foreach (var o in r.OdemeDagilimi)
            OdemeDagilimi.Add(new KpiSatiri(
                YonetimBicim.OdemeTuruAdi(o.Tur),
                $"{Bicim.Para(o.Net)}  (satış {Bicim.Para(o.Satis)}, iade {Bicim.Para(o.Iade)})"));

        BeklenenNakitMetni = Bicim.Para(r.Nakit.BeklenenNakit);
        BeklenenNakitGoster = !acik;

        Fisler.Clear();
        foreach (var f in kayitlar.Fisler)
            Fisler.Add(new FisKaydiGorunumu(f));

        KasaHareketleri.Clear();
        foreach (var h in kayitlar.KasaHareketleri)
            KasaHareketleri.Add(new KasaHareketGorunumu(h));

        // Logs are rebuilt from the new records and immediately filtered with the current search
        // text.
        _tumLoglar = [.. kayitlar.Loglar.Select(l => new LogGorunumu(l))];
        LoglariFiltrele();
        if (acik && string.IsNullOrWhiteSpace(DevredilenNakitMetni))
            DevredilenNakitMetni = (r.Nakit.AcilisNakdi / 100m).ToString("0.##", Bicim.Tr);
    }

    partial void OnLogAramaChanged(string value) => LoglariFiltrele();

    private void LoglariFiltrele()
    {
        Loglar.Clear();
        foreach (var log in _tumLoglar
                     .Where(l => TurkceArama.TumKelimelerIcinde(l.AramaMetni, LogArama)))
            Loglar.Add(log);
    }

    /// <summary>
    /// Resets only the report views; the cash input fields and BeklenenNakitGoster are left as they
    /// are.
    /// </summary>
    private void Temizle()
    {
        Ozet.Clear();
        OdemeDagilimi.Clear();
        Fisler.Clear();
        KasaHareketleri.Clear();
        Loglar.Clear();
        _tumLoglar.Clear();
        NetCiroMetni = Bicim.Para(0);
        FisSayisiMetni = "0";
    }

    [RelayCommand]
    private void BeklenenNakdiGoster()
    {
        // Kör sayım: önce nakdi sayıp sayılan nakdi gir, sonra karşılaştır.
        if (Bicim.TutarCoz(SayilanNakitMetni) is null)
        {
            // The expected cash stays hidden until the counted amount parses, so the count is not
            // influenced by the expected figure.
            Bildir("Kör sayım: önce çekmecedeki nakdi sayıp 'Sayılan nakit' alanına girin.",
                MesajTuru.Uyari);
            return;
        }

        BeklenenNakitGoster = true;
    }

    [RelayCommand]
    public async Task<bool> KasaDevriYapAsync()
    {
        // Rejects the command when no open shift is selected or the till has no open shift.
        if (!DevirYapilabilir || SeciliVardiya is null)
        {
            Bildir("Devir yalnızca açık vardiya için yapılabilir.", MesajTuru.Uyari);
            return false;
        }

        // The counted amount must parse and be zero or more.
        if (Bicim.TutarCoz(SayilanNakitMetni) is not { } sayilan || sayilan < 0)
        {
            Bildir("Çekmecede saydığınız nakdi girin (ör. 1250 ya da 1.250,50).", MesajTuru.Hata);
            return false;
        }
        // An empty carry-over means 0, and text that does not parse becomes -1 so the range check
        // below rejects it. For example, counted 1000 with carry-over 1200 is refused.
        long devredilen = string.IsNullOrWhiteSpace(DevredilenNakitMetni)
            ? 0
            : Bicim.TutarCoz(DevredilenNakitMetni) ?? -1;
        if (devredilen < 0 || devredilen > sayilan)
        {
            Bildir("Devredilen nakit sıfır ile sayılan nakit arasında olmalıdır.", MesajTuru.Hata);
            return false;
        }

        // Used only for the confirmation text; falls back to the logged-in user's name when no
        // receiver is chosen.
        string devralan = DevralanPersonel?.AdSoyad ?? Baglam.Kullanici.AdSoyad;
        // Cancelling the dialog returns false without touching any state; the amount taken from
        // the till is counted minus carried over.
        if (!await Baglam.Diyalog.OnaylaAsync(
                "Kasa Devri",
                $"Açık vardiya kapatılacak (Z raporu) ve yeni vardiya açılacak.\n\n" +
                $"Sayılan nakit: {Bicim.Para(sayilan)}\nYeni vardiyaya devredilen: {Bicim.Para(devredilen)}\n" +
                $"Kasadan alınan: {Bicim.Para(sayilan - devredilen)}\nDevralan: {devralan}\n\n" +
                $"Ciro yeni vardiyada sıfırdan başlar; eski kayıtlar silinmez. Onaylıyor musunuz?"))
            return false;

        // Captured before the awaits, so a selection change during the call does not change which
        // shift is closed.
        var vardiyaId = SeciliVardiya.VardiyaId;
        KasaDevriSonucu? sonuc = null;
        var islemOk = await CalistirAsync(async () =>
        {
            // The service call runs only after YetkiyleCalistirAsync grants KasaHareketi and
            // supplies the approving staff id; otherwise sonuc stays null.
            sonuc = await YetkiyleCalistirAsync(
                async onaylayan =>
                {
                    await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                    return await new KasaDevriServisi(db, Baglam.Zaman).KasaDevriYapAsync(new KasaDevriIstegi
                    {
                        IstekId = _devirIstekId,
                        VardiyaId = vardiyaId,
                        PersonelId = Baglam.PersonelId,
                        OnaylayanPersonelId = onaylayan,
                        SayilanNakit = sayilan,
                        DevredilenNakit = devredilen,
                        DevralanPersonelId = DevralanPersonel?.Id,
                        Aciklama = string.IsNullOrWhiteSpace(DevirAciklama) ? null : DevirAciklama.Trim()
                    });
                },
                Yetki.KasaHareketi);
        });
        // On failure the inputs and the request id are kept, so the user can retry with the same
        // values.
        if (!islemOk || sonuc is null)
            return false;
        // A fresh id ensures the next handover is sent as a separate request.
        _devirIstekId = UuidV7.Yeni();
        SonDevirRaporu = sonuc.KapananRapor;
        SayilanNakitMetni = string.Empty;
        DevredilenNakitMetni = string.Empty;
        DevirAciklama = string.Empty;
        // Z raporu yazdırılır ve ekranda gösterilir.
        var zSatirlari = RaporMetniOlusturucu.Olustur(sonuc.KapananRapor);
        // The report is printed and shown before the reload, which then lists the newly opened
        // shift first.
        await VardiyaRaporViewModel.ZRaporuYazdirAsync(Baglam, zSatirlari, this);
        await Baglam.Diyalog.RaporGosterAsync("Kasa Devri — Kapanan Vardiya (Z Raporu)", zSatirlari);
        await YukleAsync();
        // A missing difference counts as zero, giving a success message instead of a warning.
        var fark = sonuc.KapananRapor.Nakit.Fark ?? 0;
        Bildir(
            $"Kasa devri tamamlandı. Yeni vardiya {Bicim.Para(sonuc.DevredilenNakit)} ile açıldı; ciro sıfırlandı. " +
            $"Kasadan alınan: {Bicim.Para(sonuc.KasadanAlinanNakit)}" +
            (fark == 0 ? " · kasa tam." : fark < 0 ? $" · kasa açığı {Bicim.Para(-fark)}." : $" · kasa fazlası {Bicim.Para(fark)}."),
            fark == 0 ? MesajTuru.Basari : MesajTuru.Uyari);
        return true;
    }

    /// <summary>Açık vardiya yoksa: girilen açılış nakdiyle yeni vardiya açar.</summary>
    [RelayCommand]
    public async Task<bool> VardiyaAcAsync()
    {
        // An empty field parses as "0"; input that does not parse or is negative is rejected.
        if (Bicim.TutarCoz(string.IsNullOrWhiteSpace(AcilisNakdiMetni) ? "0" : AcilisNakdiMetni) is not { } acilis || acilis < 0)
        {
            Bildir("Geçerli bir açılış nakdi girin.", MesajTuru.Hata);
            return false;
        }
        var basarili = await CalistirAsync(async () =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            var servis = new VardiyaServisi(db, Baglam.Zaman);
            await servis.VardiyaAcAsync(new VardiyaAcIstegi
            {
                IstekId = _acmaIstekId,
                KasaId = Baglam.KasaId,
                PersonelId = DevralanPersonel?.Id ?? Baglam.PersonelId,
                AcilisNakdi = acilis
            });
        });
        if (!basarili)
            return false;
        // Replaced only after success, so a failed open retried later reuses the same IstekId.
        _acmaIstekId = UuidV7.Yeni();
        await YukleAsync();
        Bildir($"Vardiya {Bicim.Para(acilis)} açılış nakdiyle açıldı.", MesajTuru.Basari);
        return true;
    }

    /// <summary>
    /// Reloads the shift list and staff and reselects the first shift.
    /// </summary>
    [RelayCommand]
    private Task YenileAsync() => YukleAsync();
}
