/*
 * Filters the loaded products into observable stock rows and tracks checkboxes, so an action goes
 * either to every checked product or to the single highlighted one. Panel actions (add, remove,
 * set total) pass through PanelIsleAsync, which checks the input, writes a stock correction and
 * then reloads. The code also merges recent correction and purchase movements, saves the
 * quick-amount buttons setting and creates suppliers. It opens a goods-receipt document read-only
 * and can print it or save it as a PDF. Rows are rebuilt on every filter, so checked state is
 * carried over by product id, and each row's change handler is moved to the new rows.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.Cariler;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Raporlar;
using VelnoZo.Servisler.Stok;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Stok yönetimi (masaüstü, yönetim paneli içinde): tüm ürünlerin mevcut stoğunu gösterir; kritik
/// seviyedeki ve altındaki ürünler ayrı bir önem listesinde durur; ürün seçilince mevcut değer gösterilip
/// elle artırma / azaltma / toplamı düzeltme yapılır (gerekçeli — denetim kaydına geçer). Son
/// güncellemeler listesi elle düzeltme ve mal kabul hareketlerini gösterir.
/// </summary>
public sealed partial class StokYonetimiViewModel : YonetimBolumu
{
    public void StokListesiniFiltrele()
    {
        // Checked ids are captured before the rows are rebuilt. A product hidden by this filter
        // and shown again by a later one comes back unchecked, because only the rows currently
        // listed feed this set.
        var seciliIdler = StokListesi.Where(s => s.Secili).Select(s => s.UrunId).ToHashSet();
        var metin = (StokAramaMetni ?? string.Empty).Trim();
        var kategori = SeciliStokKategorisi();
        // "Tüm kategoriler" passes every product and "Kategorisiz" matches a blank category. Any
        // other value is compared case-insensitively. Uncategorized products sort last (false
        // orders before true), then rows sort by category and name with the Turkish sorter.
        var filtreli = _guncelleUrunleri!
            .Where(u => kategori == "Tüm kategoriler"
                        || (kategori == "Kategorisiz" ? string.IsNullOrWhiteSpace(u.KategoriAdi) : string.Equals(u.KategoriAdi, kategori, StringComparison.CurrentCultureIgnoreCase)))
            .Where(u => !YalnizKritikler || u.MevcutStok <= u.KritikStok)
            .Where(u => StokAramasiEslesir(u, metin))
            .OrderBy(u => string.IsNullOrWhiteSpace(u.KategoriAdi)).ThenBy(u => u.KategoriAdi ?? string.Empty, TurkceArama.Siralayici).ThenBy(u => u.Ad, TurkceArama.Siralayici)
            .Select(u => new StokGuncelleSatiri(u) { Secili = seciliIdler.Contains(u.UrunId) })
            .ToList();
        // The old rows are detached first so that discarded rows no longer call SatirDegisti and
        // change the count.
        foreach (var sat in StokListesi) sat.PropertyChanged -= SatirDegisti;
        StokListesi.Clear();
        foreach (var satir in filtreli) { satir.PropertyChanged += SatirDegisti; StokListesi.Add(satir); }
        // Clearing and adding rows raises no Secili change, so the count and its label are
        // recomputed here.
        SeciliSayisiniGuncelle();
    }

    private void SatirDegisti(object? sender, PropertyChangedEventArgs e)
    {
        // Only checkbox changes affect the selected count; other row property changes are ignored.
        if (e.PropertyName == nameof(StokGuncelleSatiri.Secili)) SeciliSayisiniGuncelle();
    }

    /// <summary>Seçili kutu varsa o ürünler (toplu), yoksa tek seçili satır.</summary>
    public IReadOnlyList<StokGuncelleSatiri> IslemSatirlari()
    {
        // Checked rows take priority. With 3 rows checked and another one highlighted, the 3
        // checked rows are returned. With none checked, the highlighted row is returned alone;
        // with neither, the result is empty.
        var isaretliler = StokListesi.Where(s => s.Secili).ToList();
        return isaretliler.Count > 0 ? isaretliler : SeciliStokSatiri is { } tek ? [tek] : Array.Empty<StokGuncelleSatiri>();
    }

    private void SeciliSayisiniGuncelle()
    {
        var isaretli = StokListesi.Count(s => s.Secili);
        GuncellePaneli.IsaretliSayisi = isaretli;
        // The label prefers the checked count, then the highlighted product's name, then a hint
        // about how to select.
        SeciliSayisiMetni = isaretli > 0 ? $"{isaretli} ürün seçili" : SeciliStokSatiri is { } tek ? "Seçili: " + tek.Ad : "Ürün seçilmedi (kutucukları işaretleyin ya da listeden bir ürüne tıklayın)";
    }

    /// <summary>
    /// Each assignment raises Secili on its row, so SeciliSayisiniGuncelle runs once per row.
    /// </summary>
    [RelayCommand] public void TumunuSec() { foreach (var s in StokListesi) s.Secili = true; }
    [RelayCommand] public void SecimiTemizle() { foreach (var s in StokListesi) s.Secili = false; }

    /// <summary>Seçili ürünlere artır / azalt / toplamı düzelt.</summary>
    [RelayCommand] public Task StokArtirAsync() => TopluUygulaAsync(TopluStokIslemi.Artir);
    [RelayCommand] public Task StokAzaltAsync() => TopluUygulaAsync(TopluStokIslemi.Azalt);
    [RelayCommand] public Task StokAyarlaAsync() => TopluUygulaAsync(TopluStokIslemi.Ayarla);

    private async Task SonGuncellemeleriYukleAsync(PosDbContext db)
    {
        var servis = new StokServisi(db, Baglam.Zaman);
        // Each type is capped at 50, and the merged list is then cut back to the newest 50. If 50
        // corrections are all newer than every purchase, no purchase appears.
        var duzeltme = await servis.HareketleriGetirAsync(new StokHareketSorgusu { Tur = StokHareketTuru.Duzeltme, AzamiKayit = 50 });
        var alis = await servis.HareketleriGetirAsync(new StokHareketSorgusu { Tur = StokHareketTuru.Alis, AzamiKayit = 50 });
        SonGuncellemeler.Clear();
        foreach (var h in duzeltme.Concat(alis).OrderByDescending(h => h.Tarih).Take(50))
            SonGuncellemeler.Add(new StokHareketGorunumu(h));
    }

    /// <summary>Hızlı miktar düğmelerini iki panele uygular; liste boşsa varsayılanlar kullanılır.</summary>
    private void HizliMiktarlariUygula(IReadOnlyList<long> adetler, bool metniYaz)
    {
        // An empty list falls back to the defaults, so both panels always receive some buttons.
        if (adetler.Count == 0) adetler = AyarDegerleri.Varsayilanlar.StokHizliMiktarlar;
        GuncellePaneli.HizliMiktarlariAyarla(adetler);
        KabulPaneli.HizliMiktarlariAyarla(adetler);
        // The editable setting text is filled on the first call and afterwards only when metniYaz
        // is true. A plain reload therefore does not overwrite text the user is editing.
        if (metniYaz || !_hizliAyarMetniYuklendi)
        {
            HizliMiktarAyarMetni = string.Join(", ", adetler);
            _hizliAyarMetniYuklendi = true;
        }
    }

    [RelayCommand] public Task HizliMiktarlariKaydetAsync() => HizliMiktarYazAsync(HizliMiktarAyarMetni);
    [RelayCommand] public Task HizliMiktarlariVarsayilanaDonAsync() =>
        HizliMiktarYazAsync(AyarKatalogu.Bul("Stok.HizliMiktarlar").Varsayilan);

    private async Task HizliMiktarYazAsync(string? metin)
    {
        var tanim = AyarKatalogu.Bul("Stok.HizliMiktarlar");
        // Entries are trimmed and empty pieces dropped, then rejoined before validation. For
        // example, "5, 10,,20" is validated as "5,10,20".
        var adaylar = (metin ?? string.Empty).Split(',', StringSplitOptions.TrimEntries | StringSplitOptions.RemoveEmptyEntries);
        var (deger, hata) = tanim.Dogrula(string.Join(",", adaylar));
        if (hata is not null) { Bildir(hata, MesajTuru.Uyari); return; }
        var personel = Baglam.PersonelId;
        AyarDegerleri? guncel = null;
        // CalistirAsync returning false ends the method. If the save completes but yields null,
        // nothing is published or announced.
        if (!await CalistirAsync(async () => { guncel = await HizliMiktarlariKaydetAsync(personel, deger!); })) return;
        if (guncel is not null)
        {
            // Diğer masaüstleri ve yeniden açılışlar için yayınlanmış genel anlık görüntü de taze kalsın.
            Baglam.Ayarlar.Yayinla(guncel);
            // metniYaz is true so the setting text is rewritten in the saved, validated form.
            HizliMiktarlariUygula(guncel.StokHizliMiktarlar, metniYaz: true);
            Bildir("Hızlı miktar düğmeleri kaydedildi: " + string.Join(" · ", GuncellePaneli.HizliMiktarlar.Select(h => h.Etiket)) +
                   " (ayar değişikliği denetime yazıldı).", MesajTuru.Basari);
        }
    }

    /// <summary>
    /// A new request id is made each time the form opens. Every save attempt until the next open
    /// passes that same id.
    /// </summary>
    [RelayCommand] public void YeniTedarikciAc() { YeniTedarikciAcik = true; _yeniTedarikciIstekId = UuidV7.Yeni(); }

    [RelayCommand]
    public void YeniTedarikciVazgec()
    {
        YeniTedarikciAcik = false;
        // The chained assignment clears all three fields with one value.
        YeniTedarikciAdi = YeniTedarikciTelefon = YeniTedarikciVergiNo = string.Empty;
    }

    [RelayCommand]
    public async Task YeniTedarikciKaydetAsync()
    {
        var ad = (YeniTedarikciAdi ?? string.Empty).Trim();
        if (ad.Length == 0) { Bildir("Yeni tedarikçinin adını yazın.", MesajTuru.Uyari); return; }

        var personel = Baglam.PersonelId;
        var istekId = _yeniTedarikciIstekId;
        var sonuc = false;
        if (!await CalistirAsync(async () => sonuc = await TedarikciOlusturAsync(ad, istekId))) return;
        // A false result leaves the form open with its fields intact; no message is shown here.
        if (!sonuc) return;

        // The form is closed and cleared only after a successful create.
        YeniTedarikciVazgec();
        Bildir("'" + ad + "' tedarikçi olarak eklendi ve mal kabul için seçildi.", MesajTuru.Basari);
    }

    private async Task TedarikcileriDoldurAsync(PosDbContext db, Guid? seciliId)
    {
        var liste = await new TedarikciServisi(db).TedarikcileriListeleAsync(false);
        // With no id given, the current selection is kept. If that supplier is no longer listed,
        // the first one is chosen, or null when the list is empty.
        seciliId ??= SeciliTedarikci?.TedarikciId;
        Tedarikciler.Clear();
        foreach (var tedarikci in liste.OrderBy(t => t.Ad, TurkceArama.Siralayici))
            Tedarikciler.Add(tedarikci);
        SeciliTedarikci = Tedarikciler.FirstOrDefault(t => t.TedarikciId == seciliId) ?? Tedarikciler.FirstOrDefault();
    }

    /// <summary>Hareketten açılan mal kabul belgesi gösteriliyor mu. Belge yalnız okunur gösterilir.</summary>
    public bool BelgeAcik => AcikBelge is not null;

    [RelayCommand]
    public async Task BelgeyiAcAsync(StokHareketGorunumu? hareket)
    {
        // The hareket must exist and be a goods receipt with a non-null source document id;
        // otherwise a warning is shown.
        if (hareket?.Satir is not { MalKabulMu: true, KaynakBelgeId: { } belgeId })
        {
            Bildir("Bu hareket bir mal kabule ait değil (yalnız Alış hareketlerinin belgesi açılır).", MesajTuru.Uyari);
            return;
        }

        MalKabulBelgeDetayi? detay = null;
        if (!await CalistirAsync(async () =>
        {
            // A short-lived context is created for this lookup and disposed by await using.
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            detay = await new AlisRaporuServisi(db).BelgeDetayiAsync(belgeId);
        })) return;
        // When no detail is found, any document already open stays shown.
        if (detay is null) { Bildir("Mal kabul belgesi bulunamadı (silinmiş olabilir).", MesajTuru.Uyari); return; }
        AcikBelge = new MalKabulBelgesiGorunumu(detay);
    }

    [RelayCommand]
    public void BelgeyiKapat() => AcikBelge = null;

    [RelayCommand]
    public async Task BelgeYazdirAsync()
    {
        if (AcikBelge is not { } b) return;
        var satirlar = MalKabulBelgesiCiktisi.Metin(b.Detay);
        // The success message appears only when the print call ran without error.
        if (await CalistirAsync(() => Baglam.Yazici.RaporYazdirAsync("MAL KABUL", satirlar)))
            Bildir("Mal kabul " + b.BelgeNo + " yazdırıldı.", MesajTuru.Basari);
    }

    /// <summary>Açık belgeyi PDF olarak kaydeder (kâğıt yerine dosya) — e-posta veya arşiv için.</summary>
    [RelayCommand]
    public async Task BelgePdfAsync()
    {
        if (AcikBelge is not { } b) return;
        if (Baglam.Dosya is null) { Bildir("Dosya kaydetme bu ortamda kullanılamıyor.", MesajTuru.Uyari); return; }
        // Characters invalid in file names are replaced with '-', and the local document date is
        // appended. For example, document number "A/12" becomes "Mal-Kabul-A-12-" plus the
        // yyyyMMdd date and ".pdf".
        var dosyaAdi = $"Mal-Kabul-{new string(b.BelgeNo.Select(c => Path.GetInvalidFileNameChars().Contains(c) ? '-' : c).ToArray())}-{b.Detay.BelgeTarihi.ToLocalTime():yyyyMMdd}.pdf";
        var yol = await Baglam.Dosya.KaydetAsync(dosyaAdi, "PDF dosyası (*.pdf)|*.pdf", MalKabulBelgesiCiktisi.Pdf(b.Detay, Baglam.FisAyarlari.IsletmeAdi));
        // A null path produces no message.
        if (yol is not null) Bildir("Mal kabul belgesi kaydedildi: " + yol, MesajTuru.Basari);
    }

    /// <summary>
    /// The critical list offers the same category collection as the stock list.
    /// </summary>
    public ObservableCollection<string> KritikKategorileri => StokKategorileri;

    /// <summary>Kritik stok listesini kategori ve arama metnine göre süzer.</summary>
    public void KritikStoklariFiltrele()
    {
        var metin = (KritikAramaMetni ?? string.Empty).Trim();
        // An empty filter is treated as all categories.
        var kategori = string.IsNullOrEmpty(KritikKategoriFiltresi) ? "Tüm kategoriler" : KritikKategoriFiltresi;
        KritikStoklar.Clear();
        foreach (var satir in _kritikTumu)
        {
            var urun = satir.Urun;
            // Özet ürünü olmayan satır yalnız adıyla aranır ve yalnız tüm kategorilerde gösterilir.
            if (urun is not null ? KategoriEslesir(urun, kategori) && StokAramasiEslesir(urun, metin)
                                 : kategori == "Tüm kategoriler" && (metin.Length == 0 || TurkceArama.TumKelimelerIcinde(satir.UrunAdi, metin)))
                KritikStoklar.Add(satir);
        }
        // The summary compares shown rows with all critical rows, for example "3 / 10", or states
        // that none exist.
        KritikOzetMetni = _kritikTumu.Count == 0
            ? "Kritik seviyenin altında ürün yok."
            : $"{KritikStoklar.Count} / {_kritikTumu.Count} kritik ürün gösteriliyor";
    }

    /// <summary>
    /// Both panels are created lazily and share one callback; PanelHedefleri tells them apart by
    /// reference.
    /// </summary>
    public StokPaneli GuncellePaneli => _guncellePaneli ??= new StokPaneli(PanelIsleAsync);

    public StokPaneli KabulPaneli => _kabulPaneli ??= new StokPaneli(PanelIsleAsync);

    private List<UrunOzeti> PanelHedefleri(StokPaneli panel)
    {
        // The receiving panel uses its own checked products; any other panel uses checked
        // stock-list rows. When nothing is checked, the panel's own product is the only target, or
        // the list is empty.
        var hedefler = ReferenceEquals(panel, _kabulPaneli)
            ? KabulIsaretliUrunler()
            : StokListesi.Where(s => s.Secili).Select(s => s.Urun).ToList();
        if (hedefler.Count > 0) return hedefler;
        return panel.Urun is { } tek ? [tek] : [];
    }

    public async Task PanelIsleAsync(StokPaneli panel, StokPaneliIslemi islem)
    {
        // Setting a total never runs in bulk. Add and remove with more than one target go to the
        // bulk path.
        if (islem != StokPaneliIslemi.ToplamiDuzelt && PanelHedefleri(panel) is { Count: > 1 } topluHedefler)
        {
            await PanelTopluIsleAsync(panel, islem, topluHedefler);
            return;
        }

        // When exactly one product is checked and the panel has none, that product is adopted.
        if (islem != StokPaneliIslemi.ToplamiDuzelt && panel.Urun is null)
        {
            var tekHedefler = PanelHedefleri(panel);
            if (tekHedefler is { Count: 1 } tek) panel.Urun = tek[0];
        }
        var urun = panel.Urun;
        if (urun is null) { Bildir("Önce listeden bir ürün seçin.", MesajTuru.Uyari); return; }

        long? miktar = null;
        long? hedef = null;
        string? gerekce;

        if (islem == StokPaneliIslemi.ToplamiDuzelt)
        {
            var yeniMetin = (panel.ToplamStokMetni ?? string.Empty).Trim();
            // These spellings of zero map straight to 0 without calling MiktarCoz.
            var sifirMi = yeniMetin is "0" or "0,0" or "0,00" or "0,000";
            hedef = sifirMi ? 0L : Bicim.MiktarCoz(yeniMetin, urun.OndalikliMi);
            if (hedef is null)
            {
                Bildir(urun.OndalikliMi ? "Toplam stok geçersiz (ör. 12,5)." : "Toplam stok geçersiz (tam sayı girin).", MesajTuru.Uyari);
                return;
            }
            // Unchanged totals and missing reasons are rejected before any write; a reason is
            // required only here.
            if (hedef == urun.MevcutStok) { Bildir(urun.Ad + " stoğu zaten bu değerde.", MesajTuru.Uyari); return; }
            if (string.IsNullOrWhiteSpace(panel.Gerekce))
            {
                Bildir("Toplam stoğu düzeltmek için gerekçe yazın (ör. sayım farkı) — denetim kaydına girer.", MesajTuru.Uyari);
                return;
            }
            gerekce = panel.Gerekce!.Trim();
            // The stored amount is the difference. With current stock 12 and target 8, miktar is
            // -4 and hedef is 8.
            miktar = hedef - urun.MevcutStok;
        }
        else
        {
            // Zero or unparsable amounts are rejected. For removal, the entered amount is negated,
            // so 3 becomes -3.
            miktar = Bicim.MiktarCoz(panel.EklenecekMiktarMetni, urun.OndalikliMi);
            if (miktar is null || miktar == 0)
            {
                Bildir(urun.OndalikliMi ? "Eklenecek miktar geçersiz (ör. 2,5)." : "Eklenecek miktar geçersiz (tam sayı girin).", MesajTuru.Uyari);
                return;
            }
            if (islem == StokPaneliIslemi.Cikar) miktar = -miktar;
            // Add and remove fall back to the panel's default reason when none is typed.
            gerekce = string.IsNullOrWhiteSpace(panel.Gerekce) ? PanelVarsayilanGerekce : panel.Gerekce!.Trim();
        }

        // A fresh request id is made for every action.
        var istekId = UuidV7.Yeni();
        var personel = Baglam.PersonelId;
        StokDuzeltmeSonucu? sonuc = null;
        if (!await CalistirAsync(async () =>
        {
            sonuc = await StokDuzeltmesiYazAsync(istekId, urun, personel, miktar, hedef, gerekce);
        })) return;
        if (sonuc is null) return;

        // After success, the reason is cleared, the data is reloaded, and the panels are refreshed
        // for the same product.
        panel.Gerekce = string.Empty;
        await YukleAsync();
        PanelleriTazele(urun.UrunId);
        // The message uses the amount and new stock returned by the write, not the input. A "+" is
        // added only for positive amounts.
        Bildir($"{urun.Ad}: {(sonuc.Miktar > 0 ? "+" : "")}{Bicim.Miktar(sonuc.Miktar, urun.OndalikliMi)} {urun.BirimKisaAd} {(islem == StokPaneliIslemi.Ekle ? "eklendi" : islem == StokPaneliIslemi.Cikar ? "düşüldü" : "düzeltildi")}. " +
               $"Toplam stok: {Bicim.Miktar(sonuc.YeniStok, urun.OndalikliMi)} {urun.BirimKisaAd} (stok hareketi + denetim kaydı yazıldı).", MesajTuru.Basari);
    }

}
