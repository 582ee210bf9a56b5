/*
 * Handles edits to rows already in the quick-sale cart: changing or removing a row's options,
 * making a row complimentary, typing or keypad-entering quantities, deleting with a timed undo,
 * and parking a cart in the database and recalling it later. Option edits pass through
 * IkiziyleBirlestir, which uses SatirBirlesebilirMi to fold a row into an identical twin. The
 * option, complimentary, undo and recall paths end by setting SeciliSatir, recomputing totals and
 * reporting through Bildir. Parked carts are written with ParkJson and read back with ParkOku. The
 * serial-sale switch is kept in the "Satis.SeriSatis" setting, and PosIleOnaylaAsync asks the card
 * device to approve an amount.
 */
namespace VelnoZo.Sunum.HizliSatis;

using System.Text.Json;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Ozellikler;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;

/// <summary>Hızlı Satış ekranı.</summary>
public sealed partial class HizliSatisViewModel : ObservableObject, IDisposable
{
    [RelayCommand]
    private async Task OzellikDuzenleAsync(SepetSatiriViewModel satir)
    {
        // A null argument falls back to the selected row, so the command also works when invoked
        // without a parameter.
        var s = satir ?? SeciliSatir;
        if (s is null)
        {
            Bildir("Önce bir satır seçin.", MesajTuru.Uyari);
            return;
        }

        // Both the row's own flag and an option-picker service are required; without the service
        // there is no dialog to show.
        if (!s.OzellikSecilebilir || _ozellikSecici is null)
        {
            Bildir($"'{s.UrunAdi}' ürününde özellik seçimi kapalı.", MesajTuru.Uyari);
            return;
        }

        try
        {
            // A null result is treated as the product having no active options, and the row is
            // left unchanged.
            var secenekler = await OzellikSecimiGetirAsync(s.UrunId);
            if (secenekler is null)
            {
                Bildir($"'{s.UrunAdi}' için tanımlı aktif özellik yok.", MesajTuru.Uyari);
                return;
            }

            // The row's current option ids are passed so they start out selected, and the
            // quick-add delegate is bound to this product so options created inside the dialog are
            // saved for it.
            var vm = new OzellikSecimViewModel(
                secenekler, s.ListeFiyati,
                s.Ozellikler.Select(o => o.Id),
                true,
                HizliOzellikEkleyici(s.UrunId));
            await _ozellikSecici.GosterAsync(vm);
            if (vm.Sonuc is null)
                return; // iptal — satır dokunulmadan kalır

            // The new options are assigned before the twin search so the comparison sees the row
            // in its edited state.
            s.Ozellikler = vm.Sonuc;
            // The merge may return the twin instead of the edited row, so s is reassigned and the
            // twin becomes the selected row named in the message.
            s = IkiziyleBirlestir(s);
            SeciliSatir = s;
            ToplamlariHesapla();
            Bildir(s.OzellikVar
                ? $"{s.UrunAdi}: {string.Join(", ", s.Ozellikler.Select(o => o.Ad))} · {s.TutarMetni}"
                : $"{s.UrunAdi}: özellikler kaldırıldı · {s.TutarMetni}", MesajTuru.Bilgi);
        }
        catch (Exception ex)
        {
            // Failures while loading choices or showing the dialog only produce an error message.
            Bildir($"Özellikler değiştirilemedi: {ex.Message}", MesajTuru.Hata);
        }
    }

    /// <summary>Özellik değişince satır bir ikiziyle aynı duruma düştüyse (aynı ürün, aynı özellik
    /// özeti, aynı fiyat, ikram durumu ve kampanya) onunla birleştirilir: ikizin miktarı
    /// toplanır, değişen satır silinir. Tartılı ürünler birleştirilmez.</summary>
    private SepetSatiriViewModel IkiziyleBirlestir(SepetSatiriViewModel s)
    {
        // With same-product merging turned off, or for a weighed row, the row stays as it is.
        if (!AyniUrunuBirlestir || s.TeraziliMi)
            return s;

        // The row itself is excluded, and the campaign id must also match, so equal rows under
        // different campaigns stay separate; only the first match is used.
        var ikiz = Satirlar.FirstOrDefault(x => x != s
            && SatirBirlesebilirMi(x, s.UrunId, s.ListeFiyati, s.Carpan, s.PaketFiyati, s.OzellikAnahtari, s.Ikram)
            && x.KampanyaId == s.KampanyaId);
        if (ikiz is null)
            return s;

        // Checked addition throws on overflow before the row is removed, so the cart is not left
        // half-merged; e.g. twin 2 plus edited row 3 gives a twin of 5 and one row fewer.
        ikiz.Miktar = checked(ikiz.Miktar + s.Miktar);
        // The edited row is dropped and the twin is returned, so the caller selects and reports
        // the surviving row.
        Satirlar.Remove(s);
        return ikiz;
    }

    /// <summary>Bir sepet satırı verilen ürün bilgileriyle birleştirilebilir mi? Aynı ürün, ikram
    /// durumu, liste fiyatı, çarpan, paket fiyatı ve özellik anahtarı gerekir; tartılı satırlar
    /// asla birleştirilmez.</summary>
    internal static bool SatirBirlesebilirMi(SepetSatiriViewModel x, Guid urunId, long listeFiyati,
        long carpan, long? paketFiyati, string ozellikAnahtari, bool ikram)
        => !x.TeraziliMi && x.UrunId == urunId && x.Ikram == ikram
           && x.ListeFiyati == listeFiyati && x.Carpan == carpan && x.PaketFiyati == paketFiyati
           && string.Equals(x.OzellikAnahtari, ozellikAnahtari, StringComparison.Ordinal);

    /// <summary>Satırın eklendiği andaki en iyi kampanya ile şimdiki en iyi kampanya aynı mı?
    /// Kampanya listesi boşsa ya da satır paketliyse her zaman uyumludur.</summary>
    private bool KampanyaDurumuAyniMi(SepetSatiriViewModel x, long eklenecek, DateTime simdiYerel)
    {
        if (_kampanyalar.Count == 0 || x.PaketFiyati is not null)
            return true;
        // The quantity that would result after adding is used, so the campaign check covers the
        // row as it would become.
        var mevcut = new VelnoZo.Servisler.Kampanyalar.KampanyaSatiri(
            x.UrunId, x.KategoriId, checked(x.Miktar + eklenecek), x.BirimFiyat, x.OndalikliMi);
        // A row with no recorded add time is evaluated at the current time, so both lookups below
        // use the same moment and always agree.
        var eklenme = x.EklenmeYerel == default ? simdiYerel : x.EklenmeYerel;
        // The best rule at the row's add time is compared with the best rule now; only campaign
        // ids are compared, and two null results count as the same.
        var mevcutKural = VelnoZo.Servisler.Kampanyalar.KampanyaMotoru.EnIyi(_kampanyalar, mevcut, eklenme);
        var simdiKural = VelnoZo.Servisler.Kampanyalar.KampanyaMotoru.EnIyi(_kampanyalar, mevcut, simdiYerel);
        return mevcutKural?.KampanyaId == simdiKural?.KampanyaId;
    }

    [RelayCommand]
    private Task OzellikKaldirAsync(SepetOzellikCocugu? cocuk)
    {
        // Satır artık sepette değilse komut geç gelmiştir — sessizce yok say.
        if (cocuk is null || !Satirlar.Contains(cocuk.Satir))
            return Task.CompletedTask;

        var s = cocuk.Satir;
        // Every entry with the removed option's id is filtered out.
        var kaldi = s.Ozellikler.Where(o => o.Id != cocuk.Ozellik.Id).ToList();
        // An unchanged count means the option was not on the row, so totals are not recomputed and
        // nothing is reported.
        if (kaldi.Count == s.Ozellikler.Count)
            return Task.CompletedTask;

        s.Ozellikler = kaldi;

        // Kalan özelliklerle bir ikizle birleşebilir duruma düştüyse birleştir.
        s = IkiziyleBirlestir(s);

        // The possibly merged row is selected, not the original child's row.
        SeciliSatir = s;
        ToplamlariHesapla();
        Bildir($"{s.UrunAdi}: '{cocuk.Ozellik.Ad}' kaldırıldı · {s.TutarMetni}", MesajTuru.Bilgi);
        return Task.CompletedTask;
    }

    /// <summary>Ürüne hızlı özellik ekleyen temsilciyi döndürür; kayıt başarılıysa bildirim gösterir.</summary>
    internal Func<string, string, long, Task<VelnoZo.Servisler.KatalogVeCari.OzellikKarti?>>
        HizliOzellikEkleyici(Guid urunId)
    {
        // The staff id is read through a lambda, so the person logged in when the option is saved
        // is recorded, not the one at creation time.
        var kaydet = HizliOzellikKaydi.Olustur(_fabrika, urunId, () => _oturum.PersonelId, _onay);
        // The returned delegate takes group, name and extra price in that order and forwards them
        // to the recorder.
        return async (grup, ad, ekFiyat) =>
        {
            var kart = await kaydet(grup, ad, ekFiyat);
            // A null card means nothing was saved; it is passed on without a message.
            if (kart is not null)
                Bildir($"'{kart.Ad}' özelliği kaydedildi (Ayarlar → Ürün Özellikleri).", MesajTuru.Bilgi);
            return kart;
        };
    }

    /// <summary>Entegre POS açık mı (cihaz tanımlı ve "Pos.Entegre" ayarı açık).</summary>
    public bool EntegrePosAcik => _pos is not null && Ayar.Mantik("Pos.Entegre");

    /// <summary>Entegre POS açıksa ödemeyi cihaza gönderir ve onayı bekler. POS kapalıysa ya da
    /// tutar sıfırsa true; cihaz reddederse veya ulaşılamazsa false.</summary>
    private async Task<bool> PosIleOnaylaAsync(long tutar)
    {
        if (!EntegrePosAcik || tutar <= 0)
            return true;

        // PosBekleniyor is set before the request and cleared in finally, so it resets on
        // approval, refusal, error and cancellation alike.
        PosBekleniyor = true;
        Bildir($"{Bicim.Para(tutar)} POS cihazına gönderildi — müşteri kartını okutsun…", MesajTuru.Bilgi);
        try
        {
            // _pos is non-null here because EntegrePosAcik checked it.
            var sonuc = await _pos.OdemeAlAsync(tutar);
            if (sonuc.Onaylandi)
            {
                Bildir($"POS onayı alındı ({sonuc.Referans}).", MesajTuru.Basari);
                _ses?.Cal(SesTuru.OdemeOnaylandi);
                return true;
            }

            Bildir($"POS ödemesi alınamadı: {sonuc.Mesaj}", MesajTuru.Hata);
            return false;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir($"POS cihazına ulaşılamadı: {ex.Message}", MesajTuru.Hata);
            return false;
        }
        finally
        {
            PosBekleniyor = false;
        }
    }

    /// <summary>Satırı ikram eder / geri alır.</summary>
    [RelayCommand]
    private void SatirIkram(SepetSatiriViewModel? satir)
    {
        // Commands arriving for a row no longer in the cart are ignored.
        if (satir is null || !Satirlar.Contains(satir))
            return;
        // Toggling twice restores the row's normal price state.
        satir.Ikram = !satir.Ikram;
        SeciliSatir = satir;
        ToplamlariHesapla();
        Bildir(satir.Ikram ? $"'{satir.UrunAdi}' ikram edildi (0 TL)." : $"'{satir.UrunAdi}' ikramı geri alındı.",
            MesajTuru.Bilgi);
    }

    /// <summary>Satırdaki ürünü yönetim panelinde aratarak açar. Sepet doluysa onay sorar ve
    /// sepeti sıfırlar.</summary>
    [RelayCommand]
    private async Task UrunAyarlarinaGitAsync(SepetSatiriViewModel? satir)
    {
        if (satir is null)
            return;
        // Without a row or a navigation service the command does nothing.
        if (_gezinme is null)
            return;

        // Yönetim paneli yetkisi olmayan kullanıcı ürün ayarlarına ulaşamaz.
        var aktifKullanici = _oturumServisi?.Aktif;
        // A missing session service or no active user is treated the same as lacking panel rights.
        if (aktifKullanici is null || !aktifKullanici.YonetimPaneliGorebilir)
        {
            Bildir("Ürün ayarları için yönetim paneli yetkisi gerekir (Ctrl+L ile yönetici girişi).", MesajTuru.Hata);
            return;
        }

        // Confirmation is only asked when the cart has rows; declining leaves cart and screen
        // untouched.
        if (Satirlar.Count > 0
            && !await _diyalog.OnaylaAsync("Ürün ayarları",
                $"'{satir.UrunAdi}' ürün kartını açmak için satış ekranından çıkılacak.\n" +
                $"Sepetteki {Satirlar.Count} satır iptal edilsin mi?"))
            return;

        // The cart is reset before navigation so leaving the sale screen discards the rows the
        // user agreed to cancel.
        SepetiSifirla();
        // The target is handed over through a static property holding the product name, picked up
        // when the admin panel next opens.
        VelnoZo.Sunum.YonetimPaneli.YonetimPaneliViewModel.SonrakiAcilis =
            new VelnoZo.Sunum.YonetimPaneli.YonetimAcilisHedefi(satir.UrunAdi);
        await _gezinme.GitAsync(Ekran.YonetimPaneli);
    }

    /// <summary>Sepetteki tüm satırları onaylı olarak iptal eder.</summary>
    [RelayCommand]
    private async Task TumSepetiBosaltAsync()
    {
        if (Satirlar.Count == 0)
            return;
        // The prompt shows the row count and grand total so the cashier sees what will be lost.
        if (!await _diyalog.OnaylaAsync("Sepeti boşalt",
            $"Sepetteki {Satirlar.Count} satır ({Bicim.Para(GenelToplam)}) silinsin mi?"))
            return;
        SepetiSifirla();
        Bildir("Sepet boşaltıldı.", MesajTuru.Bilgi);
    }

    /// <summary>Seri satış anahtarının durum metni. Anahtar "Satis.SeriSatis" ayarından yüklenir;
    /// ayar yoksa seri satış açık kabul edilir.</summary>
    public string SeriSatisMetni => SeriSatisAcik ? "Seri Satış: açık" : "Seri Satış: kapalı (miktar sorulur)";

    private async Task SeriSatisAnahtariniYukleAsync(VelnoZo.Data.PosDbContext db)
    {
        // The value is read without tracking because it is only inspected here.
        var deger = await db.Ayarlar.AsNoTracking()
            .Where(a => a.Anahtar == "Satis.SeriSatis").Select(a => a.Deger).FirstOrDefaultAsync();
        // Only "false", in any letter case, turns serial sale off; a missing row or any other text
        // such as "0" keeps it on.
        SeriSatisAcik = deger is null || !string.Equals(deger, "false", StringComparison.OrdinalIgnoreCase);
        // Marks that the stored value has been applied.
        _seriSatisYuklendi = true;
    }

    private async Task SeriSatisKaydetAsync(bool acik)
    {
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            var kayit = await db.Ayarlar.FirstOrDefaultAsync(a => a.Anahtar == "Satis.SeriSatis");
            var deger = acik ? "true" : "false";
            // The setting row is created on first save and updated afterwards.
            if (kayit is null)
                db.Ayarlar.Add(new VelnoZo.Data.Varliklar.Ayar { Anahtar = "Satis.SeriSatis", Deger = deger, Aciklama = "Seri satış anahtarı (otomatik)" });
            else
                kayit.Deger = deger;
            await db.SaveChangesAsync();
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Anahtar kalıcı olmasa da ekrandaki değer tutarlı kalır.
            Bildir($"Seri satış anahtarı kaydedilemedi: {ex.Message}", MesajTuru.Uyari);
        }
    }

    /// <summary>Seri satışı açar/kapatır: açıkken okutulan ürün hemen 1 adet eklenir, kapalıyken
    /// miktar sorulur.</summary>
    [RelayCommand]
    public void SeriSatisDegistir()
    {
        // Flips the flag and tells the cashier how scanning will now behave.
        SeriSatisAcik = !SeriSatisAcik;
        Bildir(SeriSatisAcik ? "Seri satış açık: okutulan ürün hemen 1 adet eklenir."
            : "Seri satış kapalı: okutunca miktar sorulur.", MesajTuru.Bilgi);
    }

    /// <summary>
    /// Devam false means the cashier cancelled and the scan should not be added; Miktar is the
    /// quantity to use.
    /// </summary>
    private async Task<(bool Devam, decimal? Miktar)> SeriSatisMiktariAsync(
        VelnoZo.Servisler.KatalogVeCari.BarkodCozumu c, decimal? carpan)
    {
        // Products sold in whole units need no prompt: the multiplier is used, or 1 when it is
        // null.
        if (!c.OndalikliMi)
            return (true, carpan ?? 1);
        var hedef = _onKasaDiyaloglari;
        // Without a dialog service a decimal product continues with the multiplier, which may be
        // null.
        if (hedef is null)
            return (true, carpan);
        var vm = new OnKasa.MiktarGirisViewModel($"{c.UrunAdi} miktarı", true, c.BirimKisaAd);
        await hedef.MiktarIsteAsync(vm);
        // A cancelled quantity dialog yields (false, null); otherwise the entered amount is
        // returned.
        return vm.Sonuc is null ? (false, null) : (true, vm.Sonuc);
    }

    /// <summary>Satırın miktarını metinden ayarlar.</summary>
    public bool SatirMiktariniYaz(SepetSatiriViewModel satir, string metin)
    {
        // Returns false for rows not in the cart and for weighed rows, whose weight is changed
        // elsewhere.
        if (!Satirlar.Contains(satir))
            return false;
        if (satir.TeraziliMi)
        {
            Bildir("Tartılı ürünün gramajı F6 ile değiştirilir.", MesajTuru.Uyari);
            return false;
        }
        // The row is selected first because SeciliSatirMiktariniAyarla works on the selected row;
        // its result is returned.
        SeciliSatir = satir;
        return SeciliSatirMiktariniAyarla(metin);
    }

    /// <summary>Satırın miktarını numpad ile gir (tartılı satırda etkisiz kalır).</summary>
    [RelayCommand]
    public async Task SatirMiktarGirAsync(SepetSatiriViewModel? satir)
    {
        if (satir is null || !Satirlar.Contains(satir))
            return;
        if (satir.TeraziliMi)
        {
            Bildir("Tartılı ürünün gramajı F6 ile değiştirilir.", MesajTuru.Uyari);
            return;
        }
        // Without the keypad dialog service, the general quantity change runs on this row instead.
        if (_onKasaDiyaloglari is null)
        {
            SeciliSatir = satir;
            await MiktarDegistirAsync();
            return;
        }
        // The keypad opens pre-filled with the row's current quantity, formatted for its unit
        // type.
        var vm = new OnKasa.MiktarGirisViewModel(satir.UrunAdi, satir.OndalikliMi, satir.BirimKisaAd,
            Bicim.Miktar(satir.Miktar, satir.OndalikliMi));
        await _onKasaDiyaloglari.MiktarIsteAsync(vm);
        // The entered value is written with at most three decimals via Bicim.Tr and parsed back
        // through SatirMiktariniYaz; e.g. 1.23456 becomes 1.235.
        if (vm.Sonuc is { } m)
            SatirMiktariniYaz(satir, m.ToString("0.###", Bicim.Tr));
    }

    /// <summary>Silinen son satır geri alma süresi boyunca geri alınabilir.</summary>
    private void GeriAlinabilirSilindi(SepetSatiriViewModel satir, int indeks)
    {
        // Each deletion gets a new version, incremented atomically, so a timer left from an older
        // deletion cannot close a newer undo window.
        var surum = Interlocked.Increment(ref _geriAlSurumu);
        // Only the last deletion is kept; a new one replaces any earlier pending undo.
        _sonSilinen = (satir, indeks, surum);
        GeriAlMetni = $"'{satir.UrunAdi}' silindi.";
        GeriAlGorunur = true;
        // The wait is started without awaiting so deletion returns at once.
        _ = GeriAlSuresiniBekleAsync(surum);
    }

    private async Task GeriAlSuresiniBekleAsync(long surum)
    {
        // If the delay is cancelled or its source disposed, the window is left as it is.
        try { await Task.Delay(GeriAlSuresi, _zaman); }
        catch (Exception ex) when (ex is TaskCanceledException or ObjectDisposedException) { return; }
        // When a dispatcher exists, expiry runs through it rather than on the timer's
        // continuation.
        if (_dagitici is { } d)
            d.Calistir(() => { GeriAlSuresiDoldu(surum); return Task.CompletedTask; });
        else
            GeriAlSuresiDoldu(surum);
    }

    /// <summary>Geri alma penceresinin dolması — yalnız o pencereyi açan sürüm için; eski bir
    /// bekleyici daha yeni bir silmenin geri alma bilgisini silmesin.</summary>
    internal void GeriAlSuresiDoldu(long? surum = null)
    {
        // A null version closes any window; otherwise it must match, e.g. delete A (1), delete B
        // (2), then A's timer fires with 1 and is ignored.
        if (_sonSilinen is not { } s || (surum is not null && s.Surum != surum))
            return;
        _sonSilinen = null;
        GeriAlGorunur = false;
    }

    /// <summary>Penceredeki son silinen satırı sepete geri koyar (CTRL+Z).</summary>
    [RelayCommand]
    public void GeriAl()
    {
        if (_sonSilinen is not { } s)
            return;
        // The window is cleared first so the same row cannot be restored twice.
        _sonSilinen = null;
        GeriAlGorunur = false;
        // The stored index is clamped because the cart may have shrunk; index 5 with 3 rows
        // inserts at position 3, the end.
        var indeks = Math.Clamp(s.Indeks, 0, Satirlar.Count);
        Satirlar.Insert(indeks, s.Satir);
        SeciliSatir = s.Satir;
        ToplamlariHesapla();
        Bildir($"'{s.Satir.UrunAdi}' sepete geri alındı.", MesajTuru.Bilgi);
    }

    /// <summary>
    /// Each row is copied into a ParkSatiri snapshot, and the receipt discount is stored with the
    /// rows.
    /// </summary>
    internal static string ParkJson(IEnumerable<SepetSatiriViewModel> satirlar, long fisIndirimi)
        => JsonSerializer.Serialize(new ParkSepeti(satirlar.Select(s => new ParkSatiri(
            s.UrunId, s.UrunAdi, s.Barkod, s.Miktar, s.ListeFiyati, s.Carpan, s.PaketFiyati,
            s.KdvOrani, s.BirimKisaAd, s.OndalikliMi, s.TeraziliMi, s.MevcutStok,
            s.OzellikSecilebilir, s.Ozellikler, s.Ikram, s.KategoriId, s.EklenmeYerel)).ToList(),
            fisIndirimi));

    internal static (List<SepetSatiriViewModel> Satirlar, long FisIndirimi)? ParkOku(string json)
    {
        try
        {
            // A JSON null literal deserializes to null and is returned as null.
            var p = JsonSerializer.Deserialize<ParkSepeti>(json);
            // Ikram, KategoriId and EklenmeYerel are set by initializer because the constructor
            // does not take them.
            return p is null ? null : (p.Satirlar.Select(x => new SepetSatiriViewModel(
                x.UrunId, x.UrunAdi, x.Barkod, x.Miktar, x.ListeFiyati, x.Carpan, x.PaketFiyati,
                x.KdvOrani, x.BirimKisaAd, x.OndalikliMi, x.TeraziliMi, x.MevcutStok,
                x.OzellikSecilebilir, x.Ozellikler)
            { Ikram = x.Ikram, KategoriId = x.KategoriId, EklenmeYerel = x.EklenmeYerel }).ToList(), p.FisIndirimi);
        }
        catch (JsonException)
        {
            return null; // bozuk içerik
        }
    }

    [RelayCommand]
    public async Task SepetiBekletAsync()
    {
        if (Satirlar.Count == 0)
        {
            Bildir("Bekletilecek ürün yok.", MesajTuru.Uyari);
            return;
        }
        // Parking is ignored while a payment is running.
        if (_odemeSuruyor)
            return;
        // An empty label is allowed; a null result means the dialog was cancelled.
        var etiket = await _diyalog.MetinIsteAsync("Sepeti Beklet",
            "Etiket (ör. Mavi montlu müşteri) — boş bırakılabilir:", string.Empty);
        if (etiket is null)
            return;
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            var fis = new VelnoZo.Servisler.Satislar.BekleyenFisServisi(db, _zaman);
            // The cart is stored with register, staff, label, grand total, row JSON and the sale
            // customer's id if one is set.
            await fis.ParkEtAsync(_oturum.KasaId, _oturum.PersonelId, etiket, GenelToplam,
                ParkJson(Satirlar, FisIndirimi), SatisMusterisi?.MusteriId);
            // The count is captured before the reset clears the rows.
            var sayi = Satirlar.Count;
            SepetiSifirla();
            // The undo window is closed so a row deleted from the parked cart cannot be restored
            // into the next sale.
            _sonSilinen = null;
            GeriAlGorunur = false;
            Bildir($"Sepet bekletildi ({sayi} satır). 'Bekleyenler' ile geri çağırın.", MesajTuru.Basari);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir($"Sepet bekletilemedi: {ex.Message}", MesajTuru.Hata);
        }
    }

    [RelayCommand]
    public async Task BekleyenleriAcAsync()
    {
        var hedef = _onKasaDiyaloglari;
        if (hedef is null)
        {
            Bildir("Bekleyen fişler bu kurulumda açılamıyor.", MesajTuru.Hata);
            return;
        }
        // The list is loaded before it is shown, and the chosen receipt is recalled only after the
        // dialog closes.
        var liste = new OnKasa.BekleyenFislerViewModel(_fabrika, _oturum.KasaId, _zaman);
        await liste.YukleAsync();
        await hedef.BekleyenFislerGosterAsync(liste);
        if (liste.Secilen is { } secilen)
            await BekleyenFisiAlAsync(secilen.Ozet.Id);
    }

    /// <summary>Bekleyen fişi sepete yükler — sepet boşsa sessizce, doluysa onay sorarak.</summary>
    public async Task<bool> BekleyenFisiAlAsync(Guid id)
    {
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            // A null record means the receipt no longer exists.
            var kayit = await new VelnoZo.Servisler.Satislar.BekleyenFisServisi(db, _zaman).GeriAlAsync(id);
            if (kayit is null)
            {
                Bildir("Bu bekleyen fiş artık yok (başka kasada alınmış olabilir).", MesajTuru.Hata);
                return false;
            }
            // The pattern fails when ParkOku returns null for unreadable JSON.
            if (ParkOku(kayit.SepetJson) is not (var liste, var fisIndirimi))
            {
                Bildir("Bekleyen fişin içeriği denetlenemedi — kayıt korundu (bozuk kalem).", MesajTuru.Uyari);
                return false;
            }
            if (liste.Count == 0)
            {
                Bildir("Bekleyen fiş boş — kayıt korundu (içerik denetlenemedi).", MesajTuru.Uyari);
                return false;
            }
            // Every check above runs before the current cart is touched, so any failure leaves it
            // intact; confirmation is only needed when the cart has rows.
            if (Satirlar.Count > 0 && !await _diyalog.OnaylaAsync("Bekleyen fiş", "Sepetteki ürünler silinip bekleyenlerdeki satışa geçilsin mi?"))
                return false;

            SepetiSifirla();
            // Inserting at an increasing, clamped position keeps the stored row order.
            var pos = 0;
            foreach (var satir in liste)
                Satirlar.Insert(Math.Clamp(pos++, 0, Satirlar.Count), satir);
            FisIndirimi = fisIndirimi;
            _sonSilinen = null;
            GeriAlGorunur = false;
            // The first restored row is selected; the list is known to be non-empty.
            SeciliSatir = liste[0];
            // Bekleyen fişteki müşteri geri yüklenir; müşteri artık geçerli değilse yok sayılır.
            if (kayit.MusteriId is { } mid)
                try { await MusteriAtaAsync(mid); } catch (Exception ex) when (ex is not OperationCanceledException) { }
            // Totals are computed once rows, discount and customer are all in place.
            ToplamlariHesapla();
            // Recalling does not delete the stored record.
            Bildir($"Bekleyen fiş alındı: {liste.Count} satır (kayıt, kasiyer onayıyla silinene kadar duruyor).", MesajTuru.Basari);
            return true;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir($"Bekleyen fiş alınamadı: {ex.Message}", MesajTuru.Hata);
            return false;
        }
    }

    // --- Ödeme türü seçimi ---
    [ObservableProperty] private bool nakitAcik = true;
    [ObservableProperty] private bool kartAcik = true;
    [ObservableProperty] private bool veresiyeAcik = true;
}
