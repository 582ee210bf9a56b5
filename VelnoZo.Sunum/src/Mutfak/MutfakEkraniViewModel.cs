/*
 * Keeps the kitchen screen's list of open tickets in step with the database and turns taps into
 * ready marks. Every load or write opens its own short-lived context from the factory and goes
 * through MutfakEkraniServisi. A set of ticket IDs from the previous load is compared with each
 * new load, so tickets that appear later raise a message and a sound. Marking an item or a whole
 * ticket refreshes the list afterwards, and a finished ticket becomes the single target for undo.
 * Failures other than cancellation are caught and shown through Mesaj instead of being thrown.
 */
using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Data;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;

namespace VelnoZo.Sunum.Mutfak;

/// <summary>
/// Mutfak ekranı: açık fişler, bölüm süzgeci ve hazır işaretleri.
/// </summary>
public sealed partial class MutfakEkraniViewModel : ObservableObject
{
    /// <summary>«Tüm bölümler» seçimi — seçiliyken bölüm süzgeci uygulanmaz.</summary>
    public const string TumBolumler = "Tüm bölümler";

    private readonly IDbContextFactory<PosDbContext> _fabrika;
    private readonly Func<AyarDegerleri> _ayarlar;
    private readonly TimeProvider _zaman;
    private readonly ISesCalici? _ses;
    private readonly IGezinmeServisi? _gezinme;

    /// <summary>Son hazırlanan fiş — «Geri al» anlık, yeniden başlatmada boşalır.</summary>
    private Guid? _sonHazirFis;

    public MutfakEkraniViewModel(
        IDbContextFactory<PosDbContext> fabrika,
        Func<AyarDegerleri> ayarlar,
        TimeProvider? zaman = null,
        ISesCalici? ses = null,
        IGezinmeServisi? gezinme = null)
    {
        _fabrika = fabrika ?? throw new ArgumentNullException(nameof(fabrika));
        _ayarlar = ayarlar ?? throw new ArgumentNullException(nameof(ayarlar));
        _zaman = zaman ?? TimeProvider.System;
        _ses = ses;
        _gezinme = gezinme;

        // Bölüm süzgeci: bölümü olmayan işletmede tek giriş «Tüm bölümler» durur.
        Bolumler.Add(TumBolumler);
        // Section names come from the "Siparis.Bolumler" setting, which is read only here, so
        // later setting changes do not reach an existing view model.
        foreach (var bolum in SiparisBolumleri.Listele(_ayarlar().Metin("Siparis.Bolumler")))
        {
            Bolumler.Add(bolum);
        }
        // Setting the backing field instead of SeciliBolum keeps OnSeciliBolumChanged from
        // starting a load inside the constructor.
        _seciliBolum = TumBolumler;
    }

    public ObservableCollection<string> Bolumler { get; } = new();

    public ObservableCollection<MutfakFisiKarti> Fisler { get; } = new();

    [ObservableProperty]
    private bool _bos = true;

    [ObservableProperty]
    private string _mesaj = string.Empty;

    [ObservableProperty]
    private bool _geriAlinabilir;

    /// <summary>Bir fiş tamamen hazırlandığında bildirilir.</summary>
    public event EventHandler<MutfakHazirSonucu>? Hazirlandi;

    /// <summary>Seçili bölüm; «Tüm bölümler» seçiliyken süzgeç yoktur.</summary>
    [ObservableProperty]
    private string? _seciliBolum;

    partial void OnSeciliBolumChanged(string? value)
    {
        // Resetting this makes the reload treat the new section's tickets as a baseline, so
        // switching sections does not sound the new-order alert for tickets that were only hidden
        // before.
        _ilkYukleme = true;
        _ = YenileAsync();
    }

    /// <summary>
    /// Null means no section filter is passed to AcikFislerAsync.
    /// </summary>
    private string? BolumSuzgeci => SeciliBolum == TumBolumler ? null : SeciliBolum;

    /// <summary>Henüz görülmemiş fiş varsa «yeni sipariş» sesi.</summary>
    private bool _ilkYukleme = true;
    /// <summary>
    /// Ticket IDs from the last successful load, checked against the next load to find new
    /// arrivals.
    /// </summary>
    private System.Collections.Generic.HashSet<Guid> _bilinenFisler = new();

    [RelayCommand]
    public async Task YenileAsync()
    {
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            var servis = new MutfakEkraniServisi(db, _zaman);
            var fisler = await servis.AcikFislerAsync(BolumSuzgeci);
            // For example, if the previous load was {A, B} and this one is {B, C}, then C is
            // unknown and yeni is true; on a first load it is false.
            var yeni = !_ilkYukleme && fisler.Any(f => !_bilinenFisler.Contains(f.FisId));
            // The set is replaced rather than merged, so a ticket that leaves the list and later
            // returns counts as new again.
            _bilinenFisler = fisler.Select(f => f.FisId).ToHashSet();
            _ilkYukleme = false;

            // Cards are rebuilt on every refresh, so state kept on the old card objects is
            // discarded.
            Fisler.Clear();
            foreach (var fis in fisler)
            {
                Fisler.Add(new MutfakFisiKarti(fis));
            }
            Bos = Fisler.Count == 0;
            // Fills in elapsed time and colour right away instead of leaving the new cards blank
            // until the next timer tick.
            SureleriGuncelle();
            if (yeni)
            {
                Mesaj = "Yeni sipariş geldi.";
                _ses?.Cal(SesTuru.SiparisGeldi);
            }
        }
        catch (Exception hata) when (hata is not OperationCanceledException)
        {
            Mesaj = $"Siparişler okunamadı: {hata.Message}";
        }
    }

    /// <summary>Geçen süreleri ve renk eşiklerini tazeler (saniyede bir).</summary>
    public void SureleriGuncelle()
    {
        // Settings are read on each update, so threshold changes take effect on the next tick.
        var ayar = _ayarlar();
        var simdi = _zaman.GetUtcNow().UtcDateTime;
        foreach (var fis in Fisler)
        {
            fis.SureyiGuncelle(simdi, _zaman.LocalTimeZone,
                (int)ayar.Sayi("Mutfak.UyariDakika"),
                (int)ayar.Sayi("Mutfak.GecikmeDakika"));
        }
    }

    /// <summary>Kalemi işaretle/geri al.</summary>
    [RelayCommand]
    public Task KalemHazirAsync(MutfakKalemSatiri? kalem)
    {
        if (kalem is null)
        {
            return Task.CompletedTask;
        }
        // Sends the opposite of the row's current Hazir value, so tapping a ready item marks it
        // not ready again.
        return IsleAsync(servis => servis.KalemHazirAsync(kalem.Ozet.KalemId, !kalem.Hazir));
    }

    /// <summary>Fişin tümünü işaretle.</summary>
    [RelayCommand]
    public Task FisHazirAsync(MutfakFisiKarti? kart)
    {
        if (kart is null)
        {
            return Task.CompletedTask;
        }
        return IsleAsync(servis => servis.FisHazirAsync(kart.FisId));
    }

    /// <summary>
    /// En son hazırlanan fişi ekrana geri alır. Anlık; uygulama yeniden başlayınca kapanır.
    /// </summary>
    [RelayCommand]
    public async Task GeriAlAsync()
    {
        if (_sonHazirFis is not { } id)
        {
            return;
        }
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            await new MutfakEkraniServisi(db, _zaman).FisGeriAlAsync(id);
            _sonHazirFis = null;
            GeriAlinabilir = false;
            // Marking the restored ticket as known before the refresh keeps it from triggering the
            // new-order sound.
            _bilinenFisler.Add(id);
            await YenileAsync();
            // This is set after YenileAsync so that it replaces any message the refresh produced.
            Mesaj = "Fiş ekrana geri alındı.";
        }
        catch (Exception hata) when (hata is not OperationCanceledException)
        {
            Mesaj = $"Geri alınamadı: {hata.Message}";
        }
    }

    private async Task IsleAsync(Func<MutfakEkraniServisi, Task<MutfakHazirSonucu>> islem)
    {
        try
        {
            MutfakHazirSonucu sonuc;
            // The context is disposed before the event is raised and before the refresh, which
            // opens its own context.
            await using (var db = await _fabrika.CreateDbContextAsync())
            {
                var servis = new MutfakEkraniServisi(db, _zaman);
                sonuc = await islem(servis);
            }

            // Only a completed ticket updates the undo target, and each completion overwrites the
            // previous one, so only the latest can be undone.
            if (sonuc.FisTamamlandi)
            {
                _sonHazirFis = sonuc.FisId;
                GeriAlinabilir = true;
                Mesaj = $"{sonuc.Baslik} hazırlandı."
                    + (sonuc.SiparisHazir ? " Sipariş ekranında 'Hazır'." : string.Empty);
                Hazirlandi?.Invoke(this, sonuc);
            }

            // The refresh also runs when the ticket is not complete, so single item toggles show
            // up on screen.
            await YenileAsync();
        }
        catch (Exception hata) when (hata is not OperationCanceledException)
        {
            Mesaj = $"İşaretlenemedi: {hata.Message}";
        }
    }

    /// <summary>«Kapat» — ekran seçimine döner.</summary>
    [RelayCommand]
    public async Task KapatAsync()
    {
        // Without a navigation service, closing does nothing.
        if (_gezinme is not null)
            await _gezinme.GitAsync(VelnoZo.Sunum.Ortak.Ekran.EkranSecimi);
    }
}
