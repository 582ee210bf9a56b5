/*
 * Handles the customer, discount and payment side of the quick-sale screen. It covers per-line
 * campaigns, coupons, stamp-card free items, loyalty points, cash taken and change, the paged
 * favourites grid, and the payment panel that ends in a sale. The discount state (_kupon,
 * _damgaKarti, KuponIndirimi, DamgaIndirimi, PuanKullanimi) is shared across these methods. Each
 * change to it is followed by ToplamlariHesapla so the totals pick it up. Every database step
 * opens its own short-lived context from _fabrika and disposes it with await using.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Cariler;
using VelnoZo.Servisler.Finans;
using VelnoZo.Servisler.Kampanyalar;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.OnKasa;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Yazdirma;

namespace VelnoZo.Sunum.HizliSatis;

public sealed partial class HizliSatisViewModel : ObservableObject, IDisposable
{
    /// <summary>Satırın en iyi kampanyasını hesaplayıp satıra yazar.</summary>
    private void KampanyaUygula(SepetSatiriViewModel s)
    {
        // sonuc stays null for treat lines and package-priced lines, so the writes at the end
        // clear any campaign left over from an earlier evaluation instead of keeping stale values.
        KampanyaSonucu? sonuc = null;
        if (!s.Ikram)
        {
            // Paket fiyatlı satırlara ayrıca kampanya uygulanmaz.
            if (s.PaketFiyati == null && _kampanyalar.Count > 0)
            {
                // A line with no recorded local add time (default DateTime) is evaluated at the
                // current time converted into the configured local zone; otherwise the time the
                // line was added is used, so re-evaluating later keeps the original moment.
                var simdi = s.EklenmeYerel == default
                    ? TimeZoneInfo.ConvertTime(_zaman.GetUtcNow(), _zaman.LocalTimeZone).DateTime
                    : s.EklenmeYerel;
                // EnIyi returns a single result for this line from the loaded campaigns, or null
                // when none applies.
                sonuc = KampanyaMotoru.EnIyi(_kampanyalar,
                    new KampanyaSatiri(s.UrunId, s.KategoriId, s.Miktar, s.BirimFiyat, s.OndalikliMi), simdi);
            }
        }
        s.KampanyaId = sonuc?.KampanyaId;
        s.KampanyaAdi = sonuc?.Ad;
        // A null result gives a zero discount, not a null one.
        s.KampanyaIndirimi = sonuc?.Indirim ?? 0;
    }

    /// <summary>
    /// Null whenever no coupon is currently applied.
    /// </summary>
    public string? KuponKodu => _kupon?.Kod;

    /// <summary>Sepetin damga hesabının beklediği biçimi (ikramlar hariç).</summary>
    private IEnumerable<DamgaSatiri> DamgaSatirlari =>
        Satirlar.Where(s => !s.Ikram).Select(s => new DamgaSatiri(s.UrunId, s.KategoriId, s.Miktar, s.BirimFiyat));

    /// <summary>
    /// Sepet değiştiğinde kupon/damga indirimlerini yeniden hesaplar: sepet asgari tutarın altına
    /// indiyse kupon, uygun ürün kalmadıysa damga hakkı kaldırılır ve durum çubuğu uyarır.
    /// </summary>
    private void KuponVeDamgaGuncelle(long netler)
    {
        // Copied into locals so the removal messages can still name the coupon or card after the
        // fields are cleared.
        var kupon = _kupon;
        if (kupon != null)
        {
            // An AsgariSepet of zero or less means there is no minimum. With a minimum of 5000 and
            // netler of 4999 the coupon is dropped; at 5000 it stays and its discount is
            // recomputed from netler.
            if (kupon.Tanim.AsgariSepet > 0 && netler < kupon.Tanim.AsgariSepet)
            {
                _kupon = null;
                KuponIndirimi = 0;
                Bildir($"Sepet {Bicim.Para(kupon.Tanim.AsgariSepet)} altına indi; '{kupon.Kod}' kuponu kaldırıldı.", MesajTuru.Uyari);
            }
            else
                KuponIndirimi = KuponKurallari.IndirimHesapla(kupon.Tanim, netler);
        }
        var damgaKarti = _damgaKarti;
        if (damgaKarti != null)
        {
            // Recomputed against the current non-treat lines on every call, so removing or editing
            // lines changes the free-item discount.
            DamgaIndirimi = DamgaServisi.BedavaIndirimi(damgaKarti, DamgaSatirlari);
            // A zero discount means no eligible product is left, which is the only case in which
            // the card is dropped here.
            if (DamgaIndirimi == 0)
            {
                _damgaKarti = null;   // uygun ürün kalmadı — hak sepette tutulmaz
                Bildir($"Sepette '{damgaKarti.Ad}' kapsamında ürün kalmadı; bedava hakkı kaldırıldı.", MesajTuru.Uyari);
            }
        }
    }

    [RelayCommand]
    public async Task KuponGirAsync()
    {
        // Coupon entry is refused on an empty basket.
        if (Satirlar.Count == 0) { Bildir("Sepet boş.", MesajTuru.Uyari); return; }
        // The current code is prefilled. A null result means the dialog was cancelled. An empty
        // string is passed on and handled as removal.
        var metin = await _diyalog.MetinIsteAsync("Kupon", "Kupon kodu (boş bırakılırsa kupon kaldırılır):", _kupon?.Kod ?? "");
        if (metin == null) return;   // iptal
        await KuponUygulaAsync(metin);
    }

    /// <summary>Doğrular; geçerliyse sepete uygular. Geçersizse neden gösterilir ve sepete dokunulmaz.</summary>
    public async Task<bool> KuponUygulaAsync(string kod)
    {
        // A blank or whitespace-only code removes the coupon and still reports success.
        if (string.IsNullOrWhiteSpace(kod))
        {
            _kupon = null;
            KuponIndirimi = 0;
            ToplamlariHesapla();
            Bildir("Kupon kaldırıldı.", MesajTuru.Bilgi);
            return true;
        }
        try
        {
            // The amount used for validation is each line's gross minus its own line discount,
            // summed.
            long net = Satirlar.Sum(s => s.Brut - s.SatirIndirimi);
            await using var db = await _fabrika.CreateDbContextAsync();
            var servis = new KuponServisi(db, _zaman);
            // When DogrulaAsync throws KuponIslemException, this assignment never happens, so the
            // earlier coupon and totals remain. Other exception types are not caught here.
            _kupon = await servis.DogrulaAsync(kod, net, SatisMusterisi?.MusteriId);
            ToplamlariHesapla();
            // KuponIndirimi is read after ToplamlariHesapla has run.
            Bildir($"'{_kupon.Kod}' kuponu uygulandı: −{Bicim.Para(KuponIndirimi)}.", MesajTuru.Basari);
            return true;
        }
        catch (KuponIslemException ex)
        {
            Bildir(ex.Message, MesajTuru.Hata);
            return false;
        }
    }

    /// <summary>
    /// Etkin damga kartı varsa kaldırır; yoksa seçili müşterinin bedava hakkı olan ve sepette uygun
    /// ürünü bulunan ilk damga kartını etkin kılar.
    /// </summary>
    [RelayCommand]
    public async Task DamgaKullanAsync()
    {
        // Acts as a toggle: a second call removes the active card.
        if (_damgaKarti != null)
        {
            _damgaKarti = null;
            DamgaIndirimi = 0;
            ToplamlariHesapla();
            Bildir("Damga kartı bedava hakkı kaldırıldı.", MesajTuru.Bilgi);
            return;
        }
        var musteri = SatisMusterisi;
        // Stamp cards belong to a customer, so one must be selected first.
        if (musteri == null) { Bildir("Damga kullanmak için önce müşteri seçin (Ctrl+M).", MesajTuru.Uyari); return; }
        await using var db = await _fabrika.CreateDbContextAsync();
        var servis = new DamgaServisi(db);
        var kartlar = await servis.MusteriDamgalariAsync(musteri.MusteriId);
        // The candidate is the first card, in the order returned, that has a free right and yields
        // a positive free-item discount on the current lines.
        var aday = kartlar.Where(d => d.BedavaHakkiVar).Select(d => d.Kart)
            .FirstOrDefault(k => DamgaServisi.BedavaIndirimi(k, DamgaSatirlari) > 0);
        if (aday == null)
        {
            // With no cards it says none are defined; otherwise it lists every card's text joined
            // with " · ".
            Bildir(kartlar.Count == 0 ? "Tanımlı damga kartı yok."
                : string.Join(" · ", kartlar.Select(d => d.Metin)) + " (sepette uygun ürün / hak yok)", MesajTuru.Uyari);
            return;
        }
        // DamgaIndirimi is not set directly here; the message reads it after ToplamlariHesapla.
        _damgaKarti = aday;
        ToplamlariHesapla();
        Bildir($"{aday.Ad}: 1 ürün bedava (−{Bicim.Para(DamgaIndirimi)}).", MesajTuru.Basari);
    }

    public SatisKilidi SatisKilidi { get; set; }

    public YaziciDurumu YaziciDurumu { get; set; }

    /// <summary>
    /// Never below 1, so the page-count division in Goster cannot divide by zero. Example: 4
    /// columns × 3 rows gives 12, while 0 rows gives 1.
    /// </summary>
    public int SayfaBoyutu => Math.Max(1, FavoriSutun * FavoriSatir);

    public bool SayfalamaGorunur => SayfaSayisi > 1;

    /// <summary>
    /// Sayfa is zero-based and shown one-based, e.g. Sayfa 0 of 3 pages shows "1 / 3".
    /// </summary>
    public string SayfaMetni => $"{Sayfa + 1} / {SayfaSayisi}";

    public bool SekmeCubuguGorunur => MenuSekmeleri.Count > 1;

    public string KonumMetni => SeciliSekme?.Baslik ?? "Favoriler";

    /// <summary>
    /// The empty-grid text differs depending on whether any tab exists at all.
    /// </summary>
    public string IzgaraBosMetni => MenuSekmeleri.Count != 0
        ? "Bu sekmede gösterilecek ürün yok. “Favorileri Düzenle” ile ürün ekleyin."
        : "Henüz favori ürün yok. “Favorileri Düzenle” ile sekmeler oluşturup sık satılan ürünleri ekleyin.";

    /// <summary>Favori ekranını yükler; okunamazsa boş ekran gösterilir. Önceki sekme hâlâ varsa
    /// aynı sekme ve sayfa yeniden seçilir.</summary>
    private async Task MenuYukleAsync()
    {
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            // On any read failure the screen falls back to an empty tab list and a warning instead
            // of throwing.
            _ekran = await new FavoriEkraniServisi(db).EkranGetirAsync(FavoriResimGoster);
        }
        catch (Exception ex)
        {
            _ekran = Array.Empty<FavoriEkraniSekmesi>();
            Bildir($"Favoriler okunamadı: {ex.Message}", MesajTuru.Uyari);
        }
        var onceki = SeciliSekme?.SekmeId;     // temizlemeden önce okunur
        MenuSekmeleri.Clear();
        Favoriler.Clear();
        foreach (var sekme in _ekran)
        {
            // Each tile is added both to the flat Favoriler list and to its own tab's list.
            var kutucuklar = sekme.Dosemeler.Select(Kutucuk).ToList();
            foreach (var kutucuk in kutucuklar) Favoriler.Add(kutucuk);
            MenuSekmeleri.Add(new MenuSekmesi(sekme.SekmeId, sekme.Ad, sekme.Renk, kutucuklar));
        }
        // True when any tab holds at least one tile.
        FavoriVar = Favoriler.Count > 0;
        // These are computed properties with no setter, so their change notifications are raised
        // by hand.
        OnPropertyChanged(nameof(SekmeCubuguGorunur));
        OnPropertyChanged(nameof(IzgaraBosMetni));
        // The previously selected tab is found again by id, falling back to the first tab, or null
        // when there are none. The old page is kept only for the same tab, and Goster clamps it if
        // the tab now has fewer pages.
        var sec = MenuSekmeleri.FirstOrDefault(s => s.SekmeId == onceki) ?? MenuSekmeleri.FirstOrDefault();
        Goster(sec, sec?.SekmeId == onceki ? Sayfa : 0);
    }

    /// <summary>Menü ayarları değişince sayfa boyutunu yeniler ve ızgarayı ilk sayfadan yeniden gösterir.</summary>
    private void MenuAyarlariniUygula()
    {
        // SayfaBoyutu is computed from the column and row settings, so it is announced by hand
        // before the grid is rebuilt from page 0.
        OnPropertyChanged(nameof(SayfaBoyutu));
        Goster(SeciliSekme ?? MenuSekmeleri.FirstOrDefault(), 0);
    }

    [RelayCommand]
    public Task SekmeSecAsync(MenuSekmesi? sekme)
    {
        if (sekme != null) Goster(sekme, 0);          // yeni sekme — önceki sayfa burada geçersiz
        return Task.CompletedTask;
    }

    [RelayCommand]
    public void IlkSekmeyeDon() => Goster(MenuSekmeleri.FirstOrDefault(), 0);

    /// <summary>
    /// CanExecute predicates for the previous and next page commands, based on the zero-based page.
    /// </summary>
    private bool OncekiVar() => Sayfa > 0;
    private bool SonrakiVar() => Sayfa < SayfaSayisi - 1;

    [RelayCommand(CanExecute = nameof(OncekiVar))]
    public void OncekiSayfa() => Goster(SeciliSekme, Sayfa - 1);

    [RelayCommand(CanExecute = nameof(SonrakiVar))]
    public void SonrakiSayfa() => Goster(SeciliSekme, Sayfa + 1);

    /// <summary>
    /// "AnaMenuyeDon" ayarında, ürün eklendikten sonra ilk menü sekmesine döner; zaten ilk
    /// sekmedeyse dokunulmaz.
    /// </summary>
    private void EklemeSonrasiMenu(int oncekiSayac)
    {
        // Nothing happens when the add counter is unchanged since oncekiSayac (nothing was added)
        // or when there is at most one tab.
        if (_eklemeSayaci == oncekiSayac || MenuSekmeleri.Count <= 1) return;
        if (ReferenceEquals(SeciliSekme, MenuSekmeleri[0])) return;
        // Returns to the first tab only when the setting is exactly "AnaMenuyeDon".
        if (Ayar.Metin("HizliMenu.EklemeSonrasi") == "AnaMenuyeDon") IlkSekmeyeDon();
    }

    private void Goster(MenuSekmesi? sekme, int sayfa)
    {
        // A null tab is shown as an empty list with a single empty page.
        var kutucuklar = sekme?.Kutucuklar ?? Array.Empty<FavoriKutucugu>();
        SeciliSekme = sekme;
        // Ceiling division: 25 tiles with a page size of 12 gives (25+11)/12 = 3 pages, while 0
        // tiles gives 0, raised to 1.
        SayfaSayisi = Math.Max(1, (kutucuklar.Count + SayfaBoyutu - 1) / SayfaBoyutu);
        // Out-of-range requests are clamped: page 5 of 3 becomes 2, and -1 becomes 0.
        Sayfa = Math.Clamp(sayfa, 0, SayfaSayisi - 1);
        Izgara.Clear();
        // Page 2 with a size of 12 skips 24 tiles, so 25 tiles leave one on that page.
        foreach (var k in kutucuklar.Skip(Sayfa * SayfaBoyutu).Take(SayfaBoyutu)) Izgara.Add(k);
        IzgaraBos = Izgara.Count == 0;
        // Only the shown tab is marked selected, matched by reference; with a null tab none is.
        foreach (var sekmeKutusu in MenuSekmeleri) sekmeKutusu.Secili = ReferenceEquals(sekmeKutusu, sekme);
    }

    private static FavoriKutucugu Kutucuk(FavoriUrun f) =>
        new(f.UrunId, f.Etiket, f.SatisFiyati, f.BirimKisaAd, f.TeraziliMi, f.Resim, f.KategoriRengi);

    public bool MusteriVar => SatisMusterisi != null;
    /// <summary>
    /// Shows the name and point balance, plus the used amount only when points are in use; empty
    /// when no customer is set.
    /// </summary>
    public string MusteriMetni => SatisMusterisi is { } m
        ? m.Ad + " · Puan " + Bicim.Para(m.Puan) + (PuanKullanimi > 0 ? " · kullanılan " + Bicim.Para(PuanKullanimi) : "")
        : "";

    public string MusteriNotu => SatisMusterisi?.Notlar ?? "";

    public bool MusteriNotuVar => !string.IsNullOrEmpty(SatisMusterisi?.Notlar);

    [RelayCommand]
    public async Task MusteriSecAsync()
    {
        // Without the front-desk dialog service customer selection is unavailable.
        if (_onKasaDiyaloglari == null)
        {
            Bildir("Müşteri seçimi bu kurulumda kullanılamıyor.", MesajTuru.Hata);
            return;
        }
        try
        {
            // The search view model is given the current grand total.
            var secim = new MusteriSecimViewModel(_fabrika, GenelToplam);
            await secim.AraAsync();
            await _onKasaDiyaloglari.MusteriSecAsync(secim);
            var secilen = secim.SecilenMusteri;
            // No selection leaves the current customer unchanged.
            if (secilen == null) return;
            await MusteriAtaAsync(secilen.MusteriId);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Cancellation is not caught and propagates; other failures become an error message.
            Bildir("Müşteri seçilemedi: " + ex.Message, MesajTuru.Hata);
        }
    }

    public async Task MusteriAtaAsync(Guid musteriId)
    {
        await using var db = await _fabrika.CreateDbContextAsync();
        var servis = new SadakatServisi(db);
        // The service result may be null, so the info message below is shown only for a found
        // customer.
        SatisMusterisi = await servis.MusteriBilgisiAsync(musteriId);
        PuanKullanimi = 0;                      // yeni müşteri — önceki kullanım geçersiz
        // The stamp card was chosen from the previous customer's cards, so it is dropped along
        // with its discount.
        _damgaKarti = null;
        DamgaIndirimi = 0;
        ToplamlariHesapla();
        if (SatisMusterisi is { } m)
            Bildir($"Müşteri: {m.Ad} · puan {Bicim.Para(m.Puan)}" + (m.Notlar != null ? " · Not: " + m.Notlar : ""), MesajTuru.Bilgi);
    }

    [RelayCommand]
    public void MusteriKaldir()
    {
        // Clears the same customer-bound state as MusteriAtaAsync; the coupon is left in place.
        SatisMusterisi = null;
        PuanKullanimi = 0;
        _damgaKarti = null;
        DamgaIndirimi = 0;
        ToplamlariHesapla();
    }

    /// <summary>Puan bakiyesinden, genel toplamı sıfırlamayacak kadar bir tutarı indirim olarak kullanır.</summary>
    [RelayCommand]
    public async Task PuanKullanAsync()
    {
        var m = SatisMusterisi;
        if (m == null) { Bildir("Önce müşteri seçin (Ctrl+M).", MesajTuru.Uyari); return; }
        // Caps use one unit below GenelToplam plus the points already in use, and at the balance.
        // Example: balance 5000, GenelToplam 3000, nothing used gives min(5000, 2999) = 2999.
        var azami = Math.Min(m.Puan, Math.Max(0, GenelToplam + PuanKullanimi - 1));
        if (azami <= 0) { Bildir($"{m.Ad} için kullanılabilir puan yok.", MesajTuru.Uyari); return; }
        var metin = await _diyalog.MetinIsteAsync("Puan kullan",
            $"{m.Ad} · puan {Bicim.Para(m.Puan)}\nKullanılacak tutar (₺, 0 = kaldır):", (azami / 100m).ToString("0.00", Bicim.Tr));
        if (metin == null) return;
        // Unparseable or negative input is rejected; 0 is accepted and clears point use.
        if (Bicim.TutarCoz(metin) is not { } coz || coz < 0) { Bildir("Geçerli bir tutar girin.", MesajTuru.Hata); return; }
        // An amount above the cap is quietly reduced to it rather than rejected.
        PuanKullanimi = Math.Min(coz, azami);
        ToplamlariHesapla();
        Bildir(PuanKullanimi == 0 ? "Puan kullanımı kaldırıldı." : Bicim.Para(PuanKullanimi) + " puan indirimi uygulandı.", MesajTuru.Bilgi);
    }

    public bool AlinanNakitVar => AlinanNakit > 0;

    public string AlinanNakitMetni => Bicim.Para(AlinanNakit);

    /// <summary>
    /// Change is never negative, e.g. 25000 taken against 18750 gives 6250.
    /// </summary>
    public long ParaUstu => Math.Max(0, AlinanNakit - GenelToplam);

    public string ParaUstuMetni => Bicim.Para(ParaUstu);

    /// <summary>
    /// Zero until some cash is taken, so no remaining amount shows before the first banknote; 5000
    /// taken of 18750 leaves 13750.
    /// </summary>
    public long KalanNakit => AlinanNakit <= 0 ? 0 : Math.Max(0, GenelToplam - AlinanNakit);

    public string KalanNakitMetni => Bicim.Para(KalanNakit);

    [RelayCommand]
    private void BanknotIleOde(BanknotDugmesi? dugme)
    {
        if (dugme == null)
            return;
        if (Satirlar.Count == 0) { Bildir("Sepet boş.", MesajTuru.Uyari); return; }
        // Stops when the cash payment type is not usable.
        if (!OdemeTuruKullanilabilir(OdemeTuru.Nakit, "Nakit"))
            return;
        // Presses add up; taking cash here only records it and does not complete the sale.
        AlinanNakit += dugme.Tutar;
        // The message reports change if there is any, otherwise the remaining amount, otherwise an
        // exact amount.
        Bildir(ParaUstu > 0
            ? $"Alınan {AlinanNakitMetni} · Para üstü {ParaUstuMetni} — F1 / Nakit ile satışı tamamlayın."
            : KalanNakit > 0
                ? $"Alınan {AlinanNakitMetni} · Kalan {KalanNakitMetni}"
                : $"Alınan {AlinanNakitMetni} · Tam tutar — F1 / Nakit ile satışı tamamlayın.", MesajTuru.Bilgi);
    }

    [RelayCommand]
    private void ParaUstuSil()
    {
        AlinanNakit = 0;
        Bildir("Alınan nakit ve para üstü sıfırlandı.", MesajTuru.Bilgi);
    }

    /// <summary>
    /// Ödeme panelini açar; panel kapandıktan sonra seçilen ödemeler doğrulanıp satış tamamlanır.
    /// </summary>
    [RelayCommand]
    public async Task OdemePaneliAsync()
    {
        if (Satirlar.Count == 0) { Bildir("Sepet boş.", MesajTuru.Uyari); return; }
        if (_onKasaDiyaloglari == null)
        {
            Bildir("Ödeme paneli bu kurulumda kullanılamıyor.", MesajTuru.Hata);
            return;
        }
        // Starts empty so the panel can still open if the custom payment types cannot be read.
        IReadOnlyList<VelnoZo.Servisler.Finans.OdemeTuruOzeti> ozel = Array.Empty<VelnoZo.Servisler.Finans.OdemeTuruOzeti>();
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            ozel = await new FinansServisi(db).OdemeTurleriAsync(false);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Özel ödeme yöntemleri okunamadı — panel yerleşik ödemelerle (nakit/kart/veresiye) yine çalışır.
        }
        // The panel is built, shown and awaited until closed, and only then is its result
        // processed.
        var panel = OdemePaneliOlustur(ozel);
        await _onKasaDiyaloglari.OdemePaneliGosterAsync(panel);
        await OdemePaneliSonucunuIsleAsync(panel);
    }

    /// <summary>Ödeme paneli örneğini genel toplam, özel ödeme türleri ve açık ödeme türleriyle kurar.</summary>
    internal OdemePaneliViewModel OdemePaneliOlustur(IReadOnlyList<VelnoZo.Servisler.Finans.OdemeTuruOzeti> ozel)
        => new(GenelToplam,
            ozel,
            Ayar.OdemeTuruAcik(OdemeTuru.Nakit), Ayar.OdemeTuruAcik(OdemeTuru.Kart), Ayar.OdemeTuruAcik(OdemeTuru.Veresiye),
            _onKasaDiyaloglari == null ? null : VeresiyeMusterisiSecAsync,
            async () => { await IndirimGirAsync(); return GenelToplam; });

    /// <summary>Panel sonucunu doğrular ve satışı kaydeder; ödeme yoksa, toplam uyuşmazsa veya POS
    /// onayı alınamazsa satış yapılmaz.</summary>
    public async Task<bool> OdemePaneliSonucunuIsleAsync(OdemePaneliViewModel panel)
    {
        var odemeler = panel.Sonuc;
        // A null or empty result means the panel closed without payments, and no sale is made.
        if (odemeler == null || odemeler.Count <= 0) return false;

        var odemeToplami = odemeler.Sum(o => o.Tutar);
        // The sum must equal the total exactly, e.g. 6000 cash + 3000 card against 10000 is
        // rejected.
        if (odemeToplami != GenelToplam)
        {
            Bildir($"Ödemeler ({Bicim.Para(odemeToplami)}) toplamla ({GenelToplamMetni}) uyuşmuyor; satış yapılmadı.", MesajTuru.Hata);
            return false;
        }
        // Kart ödemelerinin toplamı POS ile onaylanır.
        if (!await PosIleOnaylaAsync(panel.KartToplami)) return false;
        // The function ignores its argument and always returns the panel's payment list.
        Func<long, IReadOnlyList<VelnoZo.Servisler.Satislar.OdemeGirdisi>> parcalar = _ => odemeler;
        // The panel's customer is passed only when at least one payment is on credit (Veresiye).
        if (!odemeler.Any(o => o.Tur == OdemeTuru.Veresiye)) return await TamamlaAsync(parcalar, null);
        return await TamamlaAsync(parcalar, panel.Musteri);
    }

    /// <summary>Veresiye için müşteri seçtirir; vade uyarısı onaylanmazsa seçim iptal sayılır.</summary>
    private async Task<(Guid Id, string Ad)?> VeresiyeMusterisiSecAsync()
    {
        // Every null return from this method means the selection was cancelled or is unavailable.
        if (_onKasaDiyaloglari == null) return null;
        var secim = new MusteriSecimViewModel(_fabrika, GenelToplam);
        await secim.AraAsync();
        await _onKasaDiyaloglari.MusteriSecAsync(secim);
        var m = secim.SecilenMusteri;
        if (m == null) return null;
        // A customer whose due-date warning is declined is treated as not selected.
        if (!await VadeUyarisiOnaylandiAsync(m.MusteriId, m.Ad)) return null;
        return (m.MusteriId, m.Ad);
    }

    private async Task<VelnoZo.Servisler.KatalogVeCari.UrunOzellikleri?> OzellikSecimiGetirAsync(Guid urunId)
    {
        // Product options are read through their own short-lived context.
        await using var db = await _fabrika.CreateDbContextAsync();
        var servis = new OzellikServisi(db);
        return await servis.SecimIcinGetirAsync(urunId);
    }
}
