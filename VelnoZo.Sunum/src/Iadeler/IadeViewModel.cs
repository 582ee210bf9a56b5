/*
 * Drives a point-of-sale return screen. Receipts are searched by day or recent range, and a chosen
 * completed sale is loaded with how much of each line was already returned. Entered quantities are
 * checked and sent to IadeServisi, with a retry under manager approval when the service asks for
 * one. After that the return receipt is printed, the drawer is opened for cash refunds, and the
 * lines are reloaded. KaynakSatisId and IstekId tie every submission to the loaded sale, so a
 * receipt must be loaded before IadeEtAsync will submit, and each database step opens and disposes
 * its own context from the factory.
 */
using System.Collections.ObjectModel;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Data.Ortak;
using VelnoZo.Servisler.Iadeler;
using VelnoZo.Donanim;
using VelnoZo.Sunum.Fisler;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.Iadeler;

/// <summary>Fişten iade ekranı: fiş numarasıyla satış bulunur, satırların iade miktarları
/// girilir ve <see cref="IadeServisi"/> üzerinden iade alınır. Tüm kalan miktarlar F2 ile
/// doldurulabilir.</summary>
public sealed partial class IadeViewModel : ObservableObject
{
    /// <summary>
    /// No context is kept between calls: search, load, save and receipt building each create a
    /// short-lived one and dispose it with await using.
    /// </summary>
    private readonly IDbContextFactory<PosDbContext> _fabrika;
    private readonly KasaOturumu _oturum;
    private readonly IFisYazici _yazici;
    private readonly IDiyalogServisi _diyalog;
    private readonly IYoneticiOnayiSaglayici _onay;
    private readonly FisVerisiOlusturucu _fisOlusturucu;
    private readonly TimeProvider _zaman;
    /// <summary>
    /// Guards IadeEtAsync against a second, overlapping call; Mesgul mirrors it for the view.
    /// </summary>
    private bool _islemSuruyor;
    /// <summary>
    /// Caches the printable receipt for the latest return so reprints don't rebuild it; cleared
    /// after every new return and built lazily in FisBasAsync.
    /// </summary>
    private FisVerisi? _sonFis;

    /// <summary>Arama sonucunda seçilen fiş; seçim değişince fiş doğrudan açılır.</summary>
    [ObservableProperty] private IadeFisAramaSonucu? _seciliBulunan;
    [ObservableProperty] private IadeSatiriViewModel? _seciliSatir;
    public ObservableCollection<IadeSatiriViewModel> Satirlar { get; } = [];
    [ObservableProperty] private string _fisNo = string.Empty;
    [ObservableProperty] private string _kaynakBilgi = string.Empty;
    /// <summary>
    /// Null whenever no valid receipt is loaded, which makes IadeEtAsync stop with a warning.
    /// </summary>
    [ObservableProperty] private Guid? _kaynakSatisId;
    /// <summary>
    /// Stays the same while the same sale remains loaded, including across a failed submission, so
    /// a retry sends the same id; it changes when a different sale is loaded or a return succeeds.
    /// </summary>
    [ObservableProperty] private Guid _istekId;
    [ObservableProperty] private IadeSonucu? _sonIade;
    [ObservableProperty] private bool _fisBasilamadi;
    [ObservableProperty] private bool _mesgul;
    [ObservableProperty] private string _mesaj = "İade edilecek fişin numarasını yazıp Enter'a basın (ör. K1-000123).";
    [ObservableProperty] private MesajTuru _mesajTuru = MesajTuru.Bilgi;
    [ObservableProperty] private DateTime? _aramaTarihi;
    [ObservableProperty] private string _aramaMetni = string.Empty;
    public ObservableCollection<IadeFisAramaSonucu> Bulunanlar { get; } = [];

    public IadeViewModel(
        IDbContextFactory<PosDbContext> fabrika,
        KasaOturumu oturum,
        IFisYazici yazici,
        IDiyalogServisi diyalog,
        IYoneticiOnayiSaglayici onay,
        FisAyarlari fisAyarlari,
        TimeProvider? zaman = null)
    {
        _fabrika = fabrika ?? throw new ArgumentNullException(nameof(fabrika));
        _oturum = oturum ?? throw new ArgumentNullException(nameof(oturum));
        _yazici = yazici ?? throw new ArgumentNullException(nameof(yazici));
        _diyalog = diyalog ?? throw new ArgumentNullException(nameof(diyalog));
        _onay = onay ?? throw new ArgumentNullException(nameof(onay));
        _fisOlusturucu = new FisVerisiOlusturucu(fisAyarlari ?? throw new ArgumentNullException(nameof(fisAyarlari)));
        // Tests can pass a fixed clock; otherwise the system clock and local zone are used.
        _zaman = zaman ?? TimeProvider.System;
    }

    [RelayCommand]
    public async Task FisAraAsync()
    {
        try
        {
            // Tarih verilmişse o günün (yerel) [00:00, ertesi 00:00) aralığında; verilmemişse son 30 gün.
            DateTime? bit = null;
            // Day bounds are computed in the clock's local zone and converted to UTC: with a UTC+3
            // zone, a chosen day runs from 21:00 UTC the previous day to 21:00 UTC on that day.
            var yerel = _zaman.LocalTimeZone;
            DateTime? bas;
            if (AramaTarihi is { } secilen)
            {
                bas = TimeZoneInfo.ConvertTimeToUtc(
                    DateTime.SpecifyKind(secilen.Date, DateTimeKind.Unspecified), yerel);
                bit = TimeZoneInfo.ConvertTimeToUtc(
                    DateTime.SpecifyKind(secilen.Date.AddDays(1), DateTimeKind.Unspecified), yerel);
            }
            else
            {
                // Without a date only a lower bound is set; bit stays null, so the query has no
                // upper limit.
                bas = _zaman.GetUtcNow().UtcDateTime.AddDays(-30);
            }
            await using var db = await _fabrika.CreateDbContextAsync();
            // The search returns at most 50 receipts.
            var sonuclar = await IadeFisArama.AraAsync(db, bas, bit, AramaMetni, 50);
            // Results replace the previous list rather than adding to it.
            Bulunanlar.Clear();
            foreach (var sonuc in sonuclar)
            {
                Bulunanlar.Add(sonuc);
            }
            if (sonuclar.Count == 0)
            {
                Bildir("Aramaya uyan satış fişi bulunamadı.", MesajTuru.Uyari);
            }
            else if (sonuclar.Count == 1)
            {
                // Tek sonuç doğrudan açılır; listeden seçim de fişi açar.
                FisNo = sonuclar[0].FisNo;
                // A single hit skips the list and loads straight away, the same way a list
                // selection does.
                await FisBulAsync();
            }
            else
            {
                Bildir($"{sonuclar.Count} fiş bulundu; listeden seçin.", MesajTuru.Bilgi);
            }
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            Bildir("Fiş aranamadı: " + ex.Message, MesajTuru.Hata);
        }
    }

    /// <summary>
    /// Selecting from the list loads that receipt without awaiting; FisBulAsync reports its own
    /// errors, so nothing is lost. A null selection does nothing.
    /// </summary>
    partial void OnSeciliBulunanChanged(IadeFisAramaSonucu? value)
    {
        if (value is null)
        {
            return;
        }
        FisNo = value.FisNo;
        _ = FisBulAsync();
    }

    [RelayCommand]
    public async Task FisBulAsync()
    {
        // Input is trimmed and upper-cased, so " k1-000123 " is looked up as "K1-000123".
        var fisNo = (FisNo ?? string.Empty).Trim().ToUpperInvariant();
        if (fisNo.Length == 0)
        {
            Bildir("Fiş numarası girin.", MesajTuru.Uyari);
            return;
        }
        try
        {
            // On false the loader has already shown its own error, so only the success text is set
            // here.
            if (await SatirlariYukleAsync(fisNo))
            {
                Bildir($"{Satirlar.Count} satır listelendi. İade miktarlarını girin (F2: tümünü iade et), F1: İade Et.", MesajTuru.Bilgi);
            }
        }
        catch (Exception ex)
        {
            Bildir("Fiş okunamadı: " + ex.Message, MesajTuru.Hata);
        }
    }

    /// <summary>Verilen fiş numarasının satırlarını liste doldurup kalan iade miktarlarını gösterir.</summary>
    /// <returns>Doldurulduysa true; fiş bulunamadı/geçersiz ise false (mesaj zaten gösterilir).</returns>
    private async Task<bool> SatirlariYukleAsync(string fisNo)
    {
        await using var db = await _fabrika.CreateDbContextAsync();
        // Query filters are bypassed, so soft deletion is checked by hand: deleted sales are not
        // matched and deleted lines are left out of the include.
        var satis = await db.Satislar
            .IgnoreQueryFilters()
            .AsNoTracking()
            .Include(s => s.Satirlar.Where(x => !x.Silindi))
                .ThenInclude(x => x.Urun)
                .ThenInclude(u => u.Birim)
            .FirstOrDefaultAsync(s => s.FisNo == fisNo && !s.Silindi);
        if (satis is null)
        {
            return Gecersiz($"'{fisNo}' numaralı fiş bulunamadı.");
        }
        // Return receipts and sales that are not completed are refused before any line is shown.
        if (satis.Tur == SatisTuru.Iade)
        {
            return Gecersiz($"'{fisNo}' bir iade fişidir; iade fişi tekrar iade edilemez.");
        }
        if (satis.Durum != SatisDurumu.Tamamlandi)
        {
            return Gecersiz($"'{fisNo}' tamamlanmış bir satış değil; yalnızca tamamlanmış satışlar iade edilir.");
        }
        // Satışın kendi satırlarına yapılmış iadeler + bu satışa bağlı diğer iade fişlerindeki satırlar.
        var satirIdleri = satis.Satirlar.Select(s => s.Id).ToList();
        // Sums, per original line, the quantities on return-type sales that point back to it; for
        // example two earlier returns of 2 and 1 against a line give 3 as its already-returned
        // amount.
        var mevcutIadeler = await db.SatisSatirlari
            .AsNoTracking()
            .Where(x => x.IadeKaynakSatirId != null
                        && satirIdleri.Contains(x.IadeKaynakSatirId.Value)
                        && x.Satis.Tur == SatisTuru.Iade)
            .Select(x => new { Kaynak = x.IadeKaynakSatirId!.Value, x.Miktar })
            .ToListAsync();
        var iadeHaritasi = mevcutIadeler
            .GroupBy(x => x.Kaynak)
            .ToDictionary(g => g.Key, g => g.Sum(x => x.Miktar));

        // Compared before KaynakSatisId is overwritten, so reloading the same sale (as after a
        // return) keeps the current request id.
        if (KaynakSatisId != satis.Id)
        {
            IstekId = UuidV7.Yeni(); // yeni fiş → yeni istek kimliği
        }
        KaynakSatisId = satis.Id;
        FisNo = satis.FisNo;
        // The stored sale time is treated as UTC and shown in local time.
        KaynakBilgi = $"{satis.FisNo} · {DateTime.SpecifyKind(satis.Tarih, DateTimeKind.Utc).ToLocalTime():dd.MM.yyyy HH:mm} · {Bicim.Para(satis.GenelToplam)}";
        Satirlar.Clear();
        // Lines are listed in their original order on the receipt.
        foreach (var satir in satis.Satirlar.OrderBy(s => s.SiraNo))
        {
            Satirlar.Add(new IadeSatiriViewModel(
                satir.Id,
                satir.SiraNo,
                satir.UrunAdi,
                satir.Miktar,
                iadeHaritasi.TryGetValue(satir.Id, out var iadesi) ? iadesi : 0,
                satir.Urun.Birim.KisaAd,
                satir.Urun.Birim.OndalikliMi,
                satir.BirimFiyat,
                satir.SatirToplami));
        }
        // Focuses the first line that can still be returned, falling back to the first line; null
        // if the sale has no lines.
        SeciliSatir = Satirlar.FirstOrDefault(s => s.KalanMiktar > 0) ?? Satirlar.FirstOrDefault();
        return true;

        // Bulunamama/geçersizlik durumunda listeyi temizleyip hata mesajını gösterir; hep false döner.
        bool Gecersiz(string mesaj)
        {
            Satirlar.Clear();
            // Dropping the source id stops a later IadeEtAsync from submitting against the
            // previous receipt.
            KaynakSatisId = null;
            KaynakBilgi = string.Empty;
            Bildir(mesaj, MesajTuru.Hata);
            return false;
        }
    }

    [RelayCommand]
    public void TumunuSec()
    {
        foreach (var satir in Satirlar)
        {
            // Lines with nothing left are blanked, so submission skips them instead of failing the
            // over-limit check.
            satir.IadeMiktariMetni = satir.KalanMiktar > 0
                ? Bicim.Miktar(satir.KalanMiktar, satir.OndalikliMi)
                : string.Empty;
        }
    }

    [RelayCommand]
    private Task IadeEt() => IadeEtAsync();

    public async Task<bool> IadeEtAsync()
    {
        // An overlapping call returns false without changing the message or the flags.
        if (_islemSuruyor)
        {
            return false;
        }
        _islemSuruyor = true;
        Mesgul = true;
        try
        {
            if (KaynakSatisId is not { } kaynakId)
            {
                Bildir("Önce iade edilecek fişi bulun.", MesajTuru.Uyari);
                return false;
            }
            var secilenler = new List<IadeSatirGirdisi>();
            foreach (var satir in Satirlar)
            {
                // Blank entries are skipped; any one bad or too-large entry stops the whole
                // submission before anything is sent.
                if (string.IsNullOrWhiteSpace(satir.IadeMiktariMetni))
                {
                    continue;
                }
                var miktar = Bicim.MiktarCoz(satir.IadeMiktariMetni, satir.OndalikliMi);
                if (miktar is null)
                {
                    Bildir(satir.OndalikliMi
                        ? $"'{satir.UrunAdi}' için geçerli bir iade miktarı girin (ör. 0,750)."
                        : $"'{satir.UrunAdi}' yalnızca tam sayı miktarla iade edilebilir.", MesajTuru.Hata);
                    return false;
                }
                // A line with 2 left that is given 3 stops here with the allowed maximum in the
                // message.
                if (miktar > satir.KalanMiktar)
                {
                    Bildir($"'{satir.UrunAdi}' için en fazla {satir.KalanMetni} iade edilebilir.", MesajTuru.Hata);
                    return false;
                }
                secilenler.Add(new IadeSatirGirdisi { KaynakSatirId = satir.KaynakSatirId, Miktar = miktar.Value });
            }
            if (secilenler.Count == 0)
            {
                Bildir("İade edilecek miktar girin (F2: tümünü iade et).", MesajTuru.Uyari);
                return false;
            }

            IadeSonucu sonuc;
            try
            {
                // The first attempt carries no approver; only the approval-needed error code leads
                // to the prompt below.
                sonuc = await KaydetAsync(Istek(kaynakId, secilenler, null));
            }
            catch (IadeIslemException ex) when (ex.Kod == IadeHataKodu.YoneticiOnayiGerekli)
            {
                // İsteyenin iade yetkisi yok, istekte onaylayan da yok:
                // yönetici şifresi/parmağı aynen burada istenir, sonra iade tekrar denenir.
                var onayci = await _onay.OnayIsteAsync(ex.Message, Yetki.Iade);
                // Null means approval was not given, so the service's message is shown and nothing
                // is saved.
                if (onayci is null)
                {
                    Bildir(ex.Message, MesajTuru.Hata);
                    return false;
                }
                // Retries with the same request id and lines; if it throws, the outer handlers
                // report it.
                sonuc = await KaydetAsync(Istek(kaynakId, secilenler, onayci));
            }

            SonIade = sonuc;
            // The cached receipt belongs to the previous return, so it is cleared to force a
            // rebuild from the new return id.
            _sonFis = null;
            // Yeni bir iade fişi artık mümkün; öncekinin istek kimliği tekrar kullanılırsa
            // IadeKaynakSatirId benzersiz ek indeksi 23505 ile reddeder.
            IstekId = UuidV7.Yeni();

            // Builds a summary such as payment-type name and amount for each refund payment, comma
            // separated.
            var odemeOzeti = string.Join(", ", sonuc.Odemeler.Select(
                o => $"{FisVerisiOlusturucu.OdemeTuruAdi(o.Tur)} {Bicim.Para(o.Tutar)}"));
            var onceki = $"İade tamamlandı: {sonuc.FisNo} · {Bicim.Para(sonuc.IadeToplami)} geri ödenecek ({odemeOzeti}).";
            Bildir(onceki, MesajTuru.Basari);
            // A print failure does not undo the return; FisBasAsync shows its error with this
            // success text as a prefix.
            await FisBasAsync(onceki);

            // The drawer is opened only when at least one refund payment is cash.
            if (sonuc.Odemeler.Any(o => o.Tur == OdemeTuru.Nakit))
            {
                await CekmeceAcAsync();
            }
            // İade edilen miktarlar azaldığı için satır listesini tazele (kalanlar yeniden hesaplanır).
            try
            {
                // Reloads the same sale so remaining quantities reflect this return; the request
                // id is kept because the sale id has not changed.
                await SatirlariYukleAsync(FisNo.Trim().ToUpperInvariant());
            }
            catch
            {
                // tazeleme başarısız olursa ekran eski değerleriyle kalır; iade sonucu zaten gösterildi
            }
            // True once the return is saved, even if printing, the drawer or the reload failed.
            return true;
        }
        catch (IadeIslemException ex)
        {
            Bildir(ex.Message, MesajTuru.Hata);
            return false;
        }
        catch (Exception ex)
        {
            Bildir("İade tamamlanamadı: " + ex.Message + " Tekrar deneyebilirsiniz; aynı iade ikinci kez kaydedilmez.", MesajTuru.Hata);
            return false;
        }
        finally
        {
            // Runs on every exit, including the early validation returns, so the screen is never
            // left busy.
            _islemSuruyor = false;
            Mesgul = false;
        }
    }

    [RelayCommand]
    public async Task FisiYenidenYazdirAsync()
    {
        if (SonIade is null)
        {
            Bildir("Yeniden basılacak iade fişi yok.", MesajTuru.Uyari);
            return;
        }
        // Reuses the cached receipt when there is one; on failure FisBasAsync has already shown
        // the error.
        if (await FisBasAsync(null))
        {
            Bildir(SonIade.FisNo + " iade fişi yeniden basıldı.", MesajTuru.Basari);
        }
    }

    /// <summary>
    /// IstekId is read when the request is built, and every request here is a partial return
    /// listing explicit lines.
    /// </summary>
    private IadeIstegi Istek(Guid kaynakId, IReadOnlyList<IadeSatirGirdisi> satirlar, Guid? onaylayan) => new()
    {
        IstekId = IstekId,
        KaynakSatisId = kaynakId,
        KasaId = _oturum.KasaId,
        PersonelId = _oturum.PersonelId,
        OnaylayanPersonelId = onaylayan,
        TamIade = false,
        Satirlar = satirlar,
    };

    private async Task<IadeSonucu> KaydetAsync(IadeIstegi istek)
    {
        await using var db = await _fabrika.CreateDbContextAsync();
        // A new service is built per save on its own context, sharing the view model's clock.
        return await new IadeServisi(db, _zaman).IadeEtAsync(istek);
    }

    private async Task<bool> FisBasAsync(string? oncekiMesaj)
    {
        if (SonIade is null)
        {
            return false;
        }
        try
        {
            // Receipt data is built only once per return; later prints and reprints reuse it.
            if (_sonFis is null)
            {
                await using var db = await _fabrika.CreateDbContextAsync();
                _sonFis = await _fisOlusturucu.OlusturAsync(db, SonIade.IadeId);
            }
            await _yazici.YazdirAsync(_sonFis);
            FisBasilamadi = false;
            return true;
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Marks the failed print for the view and points the cashier to reprinting.
            FisBasilamadi = true;
            var onek = oncekiMesaj is null ? string.Empty : oncekiMesaj + " ";
            Bildir(onek + "İade kaydedildi, fiş basılamadı: " + ex.Message + " Fişi yeniden basabilirsiniz (F8).", MesajTuru.Hata);
            return false;
        }
    }

    private async Task CekmeceAcAsync()
    {
        try
        {
            // A drawer failure keeps the current message and appends to it, shown as a warning
            // unless it was already an error.
            await _yazici.CekmeceAcAsync();
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        {
            // Çekmece açılamadıysa önceki mesajın yanına uyarı eklenir; hata türündeki mesaj hata olarak kalır.
            Bildir(Mesaj + " Çekmece açılamadı: " + ex.Message, MesajTuru == MesajTuru.Hata ? MesajTuru.Hata : MesajTuru.Uyari);
        }
    }

    /// <summary>
    /// Message text and its kind are always set together so the view never shows one with the
    /// other's style.
    /// </summary>
    private void Bildir(string mesaj, MesajTuru tur)
    {
        Mesaj = mesaj;
        MesajTuru = tur;
    }
}
