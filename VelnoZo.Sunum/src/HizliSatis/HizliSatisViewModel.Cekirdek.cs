/*
 * Runs the core of the quick-sale screen. A barcode comes from the input box or a scanner event,
 * an optional "count*barcode" multiplier is split off, an open shift is required, and the code is
 * resolved against the database. The result is added to the cart under a single-slot semaphore.
 * Unknown codes can be defined on the spot through the quick product dialog and then added with
 * the same multiplier. After a sale, the post-sale step plays a sound, may open the drawer, prints
 * or asks about a receipt, and checks the end-of-day reminder.
 */
using System.Collections.ObjectModel;
using System.Globalization;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Donanim;
using VelnoZo.Servisler.Kampanyalar;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Fisler;
using VelnoZo.Sunum.OnKasa;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Ozellikler;
using VelnoZo.Sunum.Terazi;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.HizliSatis;

/// <summary>
/// Hızlı satış ekranının çekirdeği: kurulum, sepet ve ızgara koleksiyonları, toplam metinleri,
/// barkod girişi, vardiya durumu ve satış sonrası işler.
/// </summary>
public sealed partial class HizliSatisViewModel
{
    /// <summary>Sepete ekleme ve satış kaydı aynı anda tek iş yürütür.</summary>
    private readonly SemaphoreSlim _kilit = new(1, 1);
    private IReadOnlyList<KampanyaKurali> _kampanyalar = [];
    private DateTime _kampanyaYuklemeUtc;
    private IReadOnlyList<FavoriEkraniSekmesi> _ekran = [];
    private IReadOnlyList<KafeMenusu> _kafeMenusu = [];
    /// <summary>Açık vardiya yoksa açılışta vardiya açma penceresi sorulsun mu (varsayılan: hayır, F7).</summary>
    private bool _vardiyaZorunluSor;

    public HizliSatisViewModel(IDbContextFactory<PosDbContext> fabrika, KasaOturumu oturum, IFisYazici yazici,
        IDiyalogServisi diyalog, IYoneticiOnayiSaglayici onay, FisAyarlari fisAyarlari,
        IBarkodKaynagi? barkodKaynagi = null, IArayuzDagitici? dagitici = null, TimeProvider? zaman = null,
        IOturumServisi? oturumServisi = null, IGezinmeServisi? gezinme = null,
        IOnKasaDiyaloglari? onKasaDiyaloglari = null, IGorselSecici? gorselSecici = null,
        ITartimServisi? tartim = null, IOzellikSecimDiyalogu? ozellikSecici = null, IPosCihazi? pos = null)
    {
        // Core services are required and throw on null. The optional ones below are stored even
        // when null, because the null-forgiving operator only silences the warning, so code using
        // them checks for null first.
        _fabrika = fabrika ?? throw new ArgumentNullException(nameof(fabrika));
        _oturum = oturum ?? throw new ArgumentNullException(nameof(oturum));
        _yazici = yazici ?? throw new ArgumentNullException(nameof(yazici));
        _diyalog = diyalog ?? throw new ArgumentNullException(nameof(diyalog));
        _onay = onay ?? throw new ArgumentNullException(nameof(onay));
        _fisAyarlari = fisAyarlari ?? throw new ArgumentNullException(nameof(fisAyarlari));
        _fisOlusturucu = new FisVerisiOlusturucu(fisAyarlari);
        _barkodKaynagi = barkodKaynagi!;
        _dagitici = dagitici!;
        // Without a TimeProvider the system clock is used; a supplied provider drives shift
        // display times, the end-of-day reminder and the credit-term age instead.
        _zaman = zaman ?? TimeProvider.System;
        _oturumServisi = oturumServisi!;
        _gezinme = gezinme!;
        _onKasaDiyaloglari = onKasaDiyaloglari!;
        _gorselSecici = gorselSecici!;
        _tartim = tartim!;
        _ozellikSecici = ozellikSecici!;
        _pos = pos!;
        IstekId = UuidV7.Yeni();
        // User name, role and admin-panel visibility are filled only when a session service with
        // an active user is given; otherwise they keep their defaults.
        if (oturumServisi?.Aktif is { } aktif)
        {
            KullaniciAdi = aktif.AdSoyad;
            RolAdi = aktif.RolAdi;
            YonetimPaneliGorebilir = aktif.YonetimPaneliGorebilir;
        }
        if (_barkodKaynagi is not null)
            _barkodKaynagi.BarkodOkundu += BarkodKaynagi_BarkodOkundu;
        // Settings are applied last, after every field above has been assigned.
        AyarlariUygula();
    }

    /// <summary>Sepet satırları (ekleme sırasıyla).</summary>
    public ObservableCollection<SepetSatiriViewModel> Satirlar { get; } = [];
    /// <summary>Seçili sekmenin o sayfadaki kutucukları.</summary>
    public ObservableCollection<FavoriKutucugu> Izgara { get; } = [];
    public ObservableCollection<MenuSekmesi> MenuSekmeleri { get; } = [];
    /// <summary>Tüm sekmelerdeki kutucuklar.</summary>
    public ObservableCollection<FavoriKutucugu> Favoriler { get; } = [];
    public ObservableCollection<KafeMenuSekmesi> KafeMenuleri { get; } = [];
    public ObservableCollection<KafeKarti> KafeKartlari { get; } = [];

    public string AraToplamMetni => Bicim.Para(AraToplam);
    public string IndirimToplamMetni => Bicim.Para(IndirimToplam);
    public string GenelToplamMetni => Bicim.Para(GenelToplam);
    public string SonParaUstuMetni => Bicim.Para(SonParaUstu);
    public bool SonCagriVar => SonCagriNo is not null;
    /// <summary>
    /// An open shift shows its local opening time as day.month hour:minute after a separator, or
    /// just the open label if no time is known; a closed shift shows only the closed label.
    /// </summary>
    public string VardiyaRozetMetni => VardiyaAcik
        ? "Vardiya açık" + (VardiyaAcilisZamani is { } t ? " · " + t.ToString("dd.MM HH:mm", Bicim.Tr) : string.Empty)
        : "Vardiya kapalı";

    /// <summary>Favori ızgarasının yüksekliği: satır başına düğme + aralık, üstte sekme şeridi.</summary>
    public double FavoriAlanYuksekligi => FavoriSatir * (FavoriDugmeYuksekligi + FavoriBosluk) + FavoriYaziBoyutu * 3;
    /// <summary>
    /// The Klasik layout collapses the middle column to zero width; every other layout sizes it to
    /// its content.
    /// </summary>
    public string OrtaSutunGenisligi => EtkinDuzen == "Klasik" ? "0" : "Auto";
    /// <summary>
    /// GenisFavori and SepetSolda give the right column one star share; every other layout gives it
    /// 1.2 shares.
    /// </summary>
    public string SagSutunGenisligi => EtkinDuzen switch
    {
        "GenisFavori" => "*",
        "SepetSolda" => "*",
        _ => "1.2*",
    };

    /// <summary>Aynı ürün yeniden okutulunca yeni satır yerine mevcut satırın miktarı artar.</summary>
    private bool AyniUrunuBirlestir => Ayar.Mantik("Barkod.AyniUrunuBirlestir");

    /// <summary>
    /// Returns true when the payment type is enabled in settings; otherwise it warns, naming the
    /// type, and returns false so the caller can stop before taking that payment.
    /// </summary>
    private bool OdemeTuruKullanilabilir(OdemeTuru tur, string ad)
    {
        if (Ayar.OdemeTuruAcik(tur)) return true;
        Bildir($"{ad} ödemesi ayarlarda kapalı (Ayarlar → Ödeme).", MesajTuru.Uyari);
        return false;
    }

    /// <summary>Barkod alanında Enter: "3*barkod" çarpanla ekler.</summary>
    [RelayCommand]
    private async Task BarkodOkutAsync()
    {
        // Blank input is ignored. The box is cleared before the await, so it is already empty for
        // the next entry while this code is processed.
        var ham = (BarkodGirdisi ?? string.Empty).Trim();
        if (ham.Length == 0) return;
        BarkodGirdisi = string.Empty;
        await BarkodIsleAsync(ham);
    }

    private void BarkodKaynagi_BarkodOkundu(object? sender, BarkodOkunduEventArgs e)
    {
        // With a dispatcher the processing is queued through it; without one it is started and not
        // awaited.
        if (_dagitici is { } d) d.Calistir(() => BarkodIsleAsync(e.Barkod));
        else _ = BarkodIsleAsync(e.Barkod);
    }

    /// <summary>Barkodu çözüp sepete ekler; bilinmeyen barkod kasada yeni ürün olarak tanımlanabilir.</summary>
    public async Task BarkodIsleAsync(string ham)
    {
        decimal? carpan = null;
        var barkod = ham.Trim();
        // A multiplier is split off only when the star comes after the first character.
        // "3*8690000000001" gives multiplier 3 and that barcode, and "2,5*X" gives 2.5. A leading
        // "*" keeps the whole text as the barcode.
        var yildiz = barkod.IndexOf('*');
        if (yildiz > 0)
        {
            carpan = Bicim.CarpanCoz(barkod[..yildiz]);
            barkod = barkod[(yildiz + 1)..].Trim();
            // A zero, negative or unreadable multiplier, or nothing after the star, rejects the
            // entry: "0*X" and "3*" both end here.
            if (carpan is null || barkod.Length == 0)
            {
                Bildir($"'{ham}' okunamadı: çarpan*barkod biçiminde girin (ör. 3*8690000000001).", MesajTuru.Hata);
                return;
            }
        }
        // The shift check comes after the format check, so a malformed entry is reported as such
        // even with no open shift. With a closed shift nothing is looked up.
        if (!VardiyaAcik)
        {
            Bildir(VardiyaYokMesaji, MesajTuru.Hata);
            _ses?.Cal(SesTuru.BarkodHatasi);
            return;
        }

        BarkodCozumu? cozum;
        try
        {
            // Lookup errors other than cancellation are shown and end processing; cancellation
            // propagates to the caller.
            await using var db = await _fabrika.CreateDbContextAsync();
            cozum = await new BarkodSorguServisi(db).CozAsync(barkod);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir("Barkod okunamadı: " + ex.Message, MesajTuru.Hata);
            return;
        }

        if (cozum is null)
        {
            await BilinmeyenBarkodAsync(barkod, carpan);
            return;
        }

        // The quantity question runs before the semaphore is taken, so no dialog waits while
        // holding it. When devam comes back false nothing is added.
        var (devam, miktar) = await MiktarSorAsync(cozum, carpan);
        if (!devam) return;
        // Only the cart insert runs under the semaphore, and the finally block releases it even
        // when adding throws.
        await _kilit.WaitAsync();
        try
        {
            await CozumuSepeteEkleAsync(cozum, miktar);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir("Ürün eklenemedi: " + ex.Message, MesajTuru.Hata);
        }
        finally
        {
            _kilit.Release();
        }
    }

    private async Task BilinmeyenBarkodAsync(string barkod, decimal? carpan)
    {
        _ses?.Cal(SesTuru.BarkodHatasi);
        if (_onKasaDiyaloglari is null)
        {
            Bildir($"'{barkod}' barkodlu ürün bulunamadı.", MesajTuru.Hata);
            return;
        }
        // The quick-add view model is loaded before its dialog opens. A null KaydedilenUrunId
        // afterwards counts as nothing saved and ends with a warning.
        var vm = new HizliUrunEkleViewModel(_fabrika, _oturum, _onay, barkod, _zaman);
        await vm.YukleAsync();
        await _onKasaDiyaloglari.HizliUrunEkleAsync(vm);
        if (vm.KaydedilenUrunId is not { } urunId)
        {
            Bildir($"'{barkod}' barkodlu ürün bulunamadı; tanımlanmadı.", MesajTuru.Uyari);
            return;
        }
        // The new product is added with the typed multiplier, or with null when none was given.
        await FavoriUrunuEkleAsync(urunId, null, carpan);
    }

    /// <summary>Kasadaki açık vardiyayı okur.</summary>
    private async Task VardiyaDurumunuOkuAsync(PosDbContext db)
    {
        // If several shifts are open for this till, the one opened last wins.
        var vardiya = await db.Vardiyalar.AsNoTracking()
            .Where(v => v.KasaId == _oturum.KasaId && v.Durum == VardiyaDurumu.Acik)
            .OrderByDescending(v => v.AcilisZamani)
            .Select(v => new { v.Id, v.AcilisZamani })
            .FirstOrDefaultAsync();
        AcikVardiyaId = vardiya?.Id;
        // The stored opening time is taken as UTC and converted to the time provider's local zone
        // for display.
        VardiyaAcilisZamani = vardiya is null ? null
            : TimeZoneInfo.ConvertTime(DateTime.SpecifyKind(vardiya.AcilisZamani, DateTimeKind.Utc), _zaman.LocalTimeZone);
        VardiyaAcik = vardiya is not null;
    }

    /// <summary>Satış kaydından sonra: ses, nakitte çekmece, ayara göre fiş, gün sonu hatırlatması.</summary>
    private async Task SatisSonrasiAsync(string mesaj, bool nakitOdemesi)
    {
        _ses?.Cal(SesTuru.SatisTamamlandi);
        // The drawer opens only for cash payments, and only when the setting allows it.
        if (nakitOdemesi && Ayar.Mantik("Yazici.NakitteCekmeceAc"))
            await CekmeceAcAsync();
        // The && short-circuits, so with receipt printing off the "Sor" question is never shown.
        // Otherwise "Yazdirma" skips printing, "Sor" asks, and any other value prints.
        var bas = FisYazdirAcik && Ayar.SatisSonrasiFis switch
        {
            "Yazdirma" => false,
            "Sor" => await _diyalog.OnaylaAsync("Fiş", "Fiş yazdırılsın mı?"),
            _ => true,
        };
        if (bas)
            await FisBasAsync(mesaj);
        GunSonuHatirlatmasiniDenetle();
    }

    /// <summary>Gün sonu saati geçmişse vardiya açıkken günde bir kez hatırlatır.</summary>
    private void GunSonuHatirlatmasiniDenetle()
    {
        if (!VardiyaAcik) return;
        var metin = Ayar.Metin("GunSonu.HatirlatmaSaati");
        // A setting that is empty or not in HH:mm form turns the reminder off.
        if (!TimeOnly.TryParseExact(metin, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out var saat))
            return;
        var simdi = _zaman.GetLocalNow().DateTime;
        var bugun = DateOnly.FromDateTime(simdi);
        // With "22:00" set, the first sale at or after 22:00 shows the warning and records today,
        // and later sales that day stay silent. Sales before 22:00 never trigger it.
        if (TimeOnly.FromDateTime(simdi) < saat || _gunSonuHatirlatilanGun == bugun) return;
        _gunSonuHatirlatilanGun = bugun;
        Bildir($"Gün sonu saati ({metin}) geldi: vardiyayı kapatıp Z raporunu almayı unutmayın.", MesajTuru.Uyari);
    }

    /// <summary>
    /// Veresiye vade uyarısı: müşterinin borcu varsa ve son tahsilatından (hiç yoksa ilk
    /// borcundan) bu yana ayardaki gün geçtiyse onay ister. Ayar 0 ise uyarı kapalıdır.
    /// </summary>
    private async Task<bool> VadeUyarisiOnaylandiAsync(Guid musteriId, string ad)
    {
        var gun = Ayar.Sayi("Veresiye.VadeUyariGunu");
        // A zero or negative day count disables the check entirely.
        if (gun <= 0) return true;
        await using var db = await _fabrika.CreateDbContextAsync();
        var bakiye = await db.Musteriler.AsNoTracking().Where(m => m.Id == musteriId).Select(m => m.Bakiye).FirstOrDefaultAsync();
        // A customer whose balance is zero or negative is never asked about.
        if (bakiye <= 0) return true;
        var hareketler = db.CariHareketler.AsNoTracking().Where(h => h.MusteriId == musteriId);
        // The clock starts at the latest collection, or at the earliest debt entry if there has
        // never been a collection. With neither, the sale goes ahead.
        var sonTahsilat = await hareketler.Where(h => h.Tur == CariHareketTuru.Tahsilat)
            .OrderByDescending(h => h.OlusturmaZamani).Select(h => (DateTime?)h.OlusturmaZamani).FirstOrDefaultAsync();
        var baslangic = sonTahsilat ?? await hareketler.Where(h => h.Tur == CariHareketTuru.Borc)
            .OrderBy(h => h.OlusturmaZamani).Select(h => (DateTime?)h.OlusturmaZamani).FirstOrDefaultAsync();
        // With 30 days set and the last collection 40 days ago, 40 ≥ 30, so the user must confirm;
        // at 20 days the sale proceeds without asking.
        if (baslangic is not { } b || (_zaman.GetUtcNow().UtcDateTime - b).TotalDays < gun) return true;
        return await _diyalog.OnaylaAsync("Vade uyarısı",
            $"{ad}: {Bicim.Para(bakiye)} borç {gun} günden uzun süredir ödenmedi.\nYine de veresiye satış yapılsın mı?");
    }

    /// <summary>Bekletilen sepetin JSON içeriği.</summary>
    internal sealed record ParkSepeti(IReadOnlyList<ParkSatiri> Satirlar, long FisIndirimi);
}
