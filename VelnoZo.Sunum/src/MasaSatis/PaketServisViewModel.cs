/*
 * Runs a delivery order screen. A phone number, typed in or delivered by a call-recognition event,
 * is looked up through PaketServisi to fill in the customer, their addresses and their recent
 * orders. Starting an order stores a PaketSiparisBaslangici in Sonuc and then raises KapatIstendi,
 * so the view can read the result and close. A board of open packages is loaded together with the
 * couriers, and each package moves forward one status per action, with a reload after every
 * change. The courier reconciliation for the current local day can be fetched and printed. Every
 * database operation opens its own short-lived context from the factory, and call recognition is
 * started in YukleAsync and stopped in Dispose.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Threading.Tasks;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Donanim;
using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.MasaSatis;

/// <summary>Paket servisi: çağrı geldiğinde arayan numaranın müşterisi aranır,
/// adı/adresi buradan seçilip sipariş başlatılır. Kurye panosu ve günlük kurye
/// mutabakatı da bu ekrandan yürür.</summary>
public sealed partial class PaketServisViewModel : ObservableObject, IDisposable
{
    private readonly IDbContextFactory<PosDbContext> _fabrika;
    private readonly TimeProvider _zaman;
    private readonly IFisYazici? _yazici;
    private readonly ICagriTanima? _cagri;
    private readonly IArayuzDagitici? _dagitici;

    /// <summary>
    /// Changing the phone re-evaluates AraCommand's CanExecute, so search becomes available once
    /// AranabilirMi passes.
    /// </summary>
    [ObservableProperty] [NotifyCanExecuteChangedFor(nameof(AraCommand))] private string _telefon = string.Empty;
    [ObservableProperty] private bool _kayitliMusteri;
    [ObservableProperty] private string _musteriAdi = string.Empty;
    [ObservableProperty] private string _musteriNotu = string.Empty;
    [ObservableProperty] private bool _arandi;
    [ObservableProperty] private MusteriAdresiOzeti? _seciliAdres;
    /// <summary>Aramada görülen yeni adres; siparişle kaydedilir.</summary>
    [ObservableProperty] private string _yeniAdres = string.Empty;
    [ObservableProperty] private string _yeniAdresBasligi = "Ev";
    public ObservableCollection<MusteriAdresiOzeti> Adresler { get; } = new();
    public ObservableCollection<GecmisPaketSiparisi> SonSiparisler { get; } = new();
    public ObservableCollection<PaketPanoDugmesi> Paketler { get; } = new();
    [ObservableProperty] private string _mesaj = string.Empty;
    [ObservableProperty] private MesajTuru _mesajTuru = MesajTuru.Bilgi;
    /// <summary>
    /// Holds the id of the found or newly saved customer and stays null for an unregistered caller.
    /// BaslatAsync uses this to decide whether a customer record must be created.
    /// </summary>
    private Guid? _musteriId;
    /// <summary>Normalleşmiş telefon.</summary>
    private string _normalTelefon = string.Empty;
    /// <summary>Verilecek kurye.</summary>
    [ObservableProperty] private KuryeOzeti? _seciliKurye;
    public ObservableCollection<KuryeOzeti> Kuryeler { get; } = new();
    [ObservableProperty] private string _yeniKuryeAdi = string.Empty;
    public ObservableCollection<KuryeMutabakatSatiri> Mutabakat { get; } = new();

    public PaketServisViewModel(IDbContextFactory<PosDbContext> fabrika, TimeProvider? zaman = null,
        IFisYazici? yazici = null, ICagriTanima? cagri = null, IArayuzDagitici? dagitici = null)
    {
        // The factory is required. When no TimeProvider is given, the system clock is used for
        // every time read in this class.
        _fabrika = fabrika ?? throw new ArgumentNullException(nameof(fabrika));
        _zaman = zaman ?? TimeProvider.System;
        _yazici = yazici;
        _cagri = cagri;
        _dagitici = dagitici;
        // The matching unsubscribe and the Durdur call are in Dispose.
        if (_cagri is not null)
            _cagri.CagriGeldi += CagriOlayi;
    }

    /// <summary>
    /// Any status other than the three listed, TeslimEdildi included, is shown as "Teslim edildi".
    /// </summary>
    public static string DurumAdi(PaketDurumu d) => d switch
    {
        PaketDurumu.Alindi => "Alındı",
        PaketDurumu.Hazirlaniyor => "Hazırlanıyor",
        PaketDurumu.Kuryede => "Kuryede",
        _ => "Teslim edildi"
    };

    /// <summary>Başlatılan siparişin bilgisi; ekran bu alanı okuyup kapanır.</summary>
    public PaketSiparisBaslangici? Sonuc { get; private set; }
    /// <summary>
    /// Raised after a successful start, when Sonuc is already set, and also by Kapat, which leaves
    /// Sonuc as it is.
    /// </summary>
    public event EventHandler? KapatIstendi;

    private void Bildir(string m, MesajTuru t = MesajTuru.Bilgi) { Mesaj = m; MesajTuru = t; }

    /// <summary>Gelen çağrının numarasıyla müşteri aranır.</summary>
    private void CagriOlayi(object? sender, GelenCagriEventArgs e)
    {
        // A call event without a number is ignored.
        if (string.IsNullOrEmpty(e.Numara))
            return;
        // With a dispatcher, the lookup is handed to it to run. Without one, the task is started
        // and discarded, so its exceptions are not observed here.
        if (_dagitici is not null)
            _dagitici.Calistir(() => CagriGeldiAsync(e.Numara));
        else
            _ = CagriGeldiAsync(e.Numara);
    }

    public async Task CagriGeldiAsync(string numara)
    {
        Telefon = numara;
        await AraAsync();
        // Replaces the summary message AraAsync just set with one naming the caller, or saying
        // they are not registered.
        Bildir($"Arayan: {numara}" + (KayitliMusteri ? $" · {MusteriAdi}" : " · kayıtlı değil"));
    }

    /// <summary>
    /// Search is allowed only when the normalized number has at least seven characters.
    /// </summary>
    private bool AranabilirMi() => PaketServisi.TelefonNormallestir(Telefon).Length >= 7;

    [RelayCommand(CanExecute = nameof(AranabilirMi))]
    public async Task AraAsync()
    {
        try
        {
            // Each search uses a fresh context, which is disposed when the method ends.
            await using var db = await _fabrika.CreateDbContextAsync();
            var sonuc = await new PaketServisi(db, _zaman).MusteriBulAsync(Telefon);

            // All customer state on the screen is replaced by the result, so a new search clears
            // the previous caller's data.
            _musteriId = sonuc.MusteriId;
            _normalTelefon = sonuc.Telefon;
            KayitliMusteri = sonuc.KayitliMi;
            MusteriAdi = sonuc.Ad ?? string.Empty;
            MusteriNotu = sonuc.Notlar ?? string.Empty;
            Adresler.Clear();
            foreach (var a in sonuc.Adresler)
                Adresler.Add(a);
            // The first address is preselected, and the selection is null when the customer has no
            // addresses.
            SeciliAdres = Adresler.FirstOrDefault();
            SonSiparisler.Clear();
            foreach (var s in sonuc.SonSiparisler)
                SonSiparisler.Add(s);
            // Kayıtlı adres yoksa en son siparişin adresi forma gelsin.
            YeniAdres = Adresler.Count == 0
                ? sonuc.SonSiparisler.FirstOrDefault()?.Adres ?? string.Empty
                : string.Empty;
            // Set only when the lookup succeeds; BaslatAsync relies on it. A MasaIslemException
            // leaves it unchanged.
            Arandi = true;
            Bildir(sonuc.KayitliMi
                ? $"{sonuc.Ad}: {Adresler.Count} adres, {SonSiparisler.Count} önceki sipariş."
                : "Kayıtlı müşteri yok; adı ve adresi yazıp siparişe başlayın.");
        }
        catch (MasaIslemException e) { Bildir(e.Message, MesajTuru.Uyari); }
    }

    /// <summary>
    /// A plain start carries an empty item list.
    /// </summary>
    [RelayCommand] public Task SiparisBaslatAsync() => BaslatAsync([]);

    /// <summary>Müşterinin son siparişinin aynısı — sık paketçi için.</summary>
    [RelayCommand]
    public async Task SonSiparisiTekrarlaAsync(GecmisPaketSiparisi? s)
    {
        // With no order passed in, the most recent order, the first in the list, is repeated.
        s ??= SonSiparisler.FirstOrDefault();
        if (s is null)
        {
            Bildir("Önceki sipariş yok.", MesajTuru.Uyari);
            return;
        }
        IReadOnlyList<TekrarKalemi> kalemler;
        await using (var db = await _fabrika.CreateDbContextAsync())
            kalemler = await new PaketServisi(db, _zaman).TekrarKalemleriAsync(s.AdisyonId);
        // An empty list means none of that order's items could be carried over, so no order is
        // started.
        if (kalemler.Count == 0)
        {
            Bildir("Siparişin ürünleri artık satışta değil.", MesajTuru.Uyari);
            return;
        }
        // The old order's address is copied into YeniAdres only when no address is selected and
        // none is typed. BaslatAsync then uses it and saves it with the customer.
        if (SeciliAdres is null && YeniAdres.Length == 0)
            if (s.Adres is { } a) YeniAdres = a;
        await BaslatAsync(kalemler);
    }

    /// <summary>Müşteri bilgisiyle siparişin başlangıcını kurar; son sipariş
    /// tekrarında kalemler de başlangıca eklenir.</summary>
    private async Task BaslatAsync(IReadOnlyList<TekrarKalemi> kalemler)
    {
        // Runs a lookup first if none has succeeded yet. If it still fails, the method stops
        // without setting Sonuc or closing.
        if (!Arandi)
            await AraAsync();
        if (!Arandi)
            return;
        try
        {
            // A typed address wins over the selected one. The value is null when neither exists.
            var adres = YeniAdres.Trim().Length > 0 ? YeniAdres.Trim() : SeciliAdres?.Metin;
            // Kayıtsız müşteri de yazdığı adıyla panoya çıksın; ama her "Siparişi
            // Başlat" tuşu yeni müşteri kaydı açmasın.
            if (_musteriId is null && MusteriAdi.Trim().Length > 0
                || YeniAdres.Trim().Length > 0 && _musteriId is not null)
            {
                // Saves in two cases: a new caller who has typed a name, or a known customer who
                // has typed a new address. For example, a known customer with no new address
                // causes no save, and an unknown caller with an empty name also causes no save, so
                // _musteriId stays null.
                await using var db = await _fabrika.CreateDbContextAsync();
                _musteriId = await new PaketServisi(db, _zaman)
                    .MusteriVeAdresKaydetAsync(_musteriId, MusteriAdi, Telefon, YeniAdresBasligi,
                        YeniAdres.Trim().Length > 0 ? YeniAdres : string.Empty, null);
            }
            // The name is trimmed, or null when blank. The phone is the trimmed typed text, not
            // the normalized form.
            Sonuc = new PaketSiparisBaslangici(_musteriId,
                string.IsNullOrWhiteSpace(MusteriAdi) ? null : MusteriAdi.Trim(),
                Telefon.Trim(), adres, kalemler);
            // The close request is raised only after Sonuc is set, so the listener always sees the
            // result.
            KapatIstendi?.Invoke(this, EventArgs.Empty);
        }
        catch (MasaIslemException e)
        {
            Bildir(e.Message, MesajTuru.Uyari);
        }
    }

    // ---------- paket takibi: pano ----------

    public async Task YukleAsync()
    {
        await using var db = await _fabrika.CreateDbContextAsync();
        var servis = new PaketServisi(db, _zaman);
        Kuryeler.Clear();
        foreach (var k in await servis.KuryeleriGetirAsync(false))
            Kuryeler.Add(k);
        // An existing courier selection is kept; the first courier is chosen only when nothing is
        // selected.
        SeciliKurye ??= Kuryeler.FirstOrDefault();
        Paketler.Clear();
        foreach (var s in await servis.PanoAsync())
            Paketler.Add(new PaketPanoDugmesi(s));
        // Çağrı numaraları yalnız bu ekran açıkken gelir.
        _cagri?.Baslat();
    }

    [RelayCommand]
    public async Task KuryeEkleAsync()
    {
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            // The new courier is saved as active with the typed name. On failure the name stays in
            // the box and the warning is shown.
            var k = await new PaketServisi(db, _zaman).KuryeKaydetAsync(null, YeniKuryeAdi, null, true);
            // The courier is appended and selected directly, without reloading the list.
            Kuryeler.Add(k);
            SeciliKurye = k;
            YeniKuryeAdi = string.Empty;
            Bildir($"Kurye eklendi: {k.Ad}", MesajTuru.Basari);
        }
        catch (MasaIslemException e)
        {
            Bildir(e.Message, MesajTuru.Uyari);
        }
    }

    /// <summary>Durum ilerletir. Kuryeye verilirken SEÇİLİ kurye işlenir.</summary>
    [RelayCommand]
    public async Task DurumIlerletAsync(PaketPanoDugmesi? p)
    {
        if (p is null)
            return;
        // Status moves one step along the chain Alindi → Hazirlaniyor → Kuryede → TeslimEdildi. A
        // delivered package, or any other status, gives null and nothing happens.
        PaketDurumu? sonraki = p.Satir.Durum switch
        {
            PaketDurumu.Alindi => PaketDurumu.Hazirlaniyor,
            PaketDurumu.Hazirlaniyor => PaketDurumu.Kuryede,
            PaketDurumu.Kuryede => PaketDurumu.TeslimEdildi,
            _ => null
        };
        if (sonraki is null)
            return;
        try
        {
            await using var db = await _fabrika.CreateDbContextAsync();
            // A courier id is sent only for the step into Kuryede. If no courier is selected at
            // that point, null is sent.
            var durum = await new PaketServisi(db, _zaman).DurumAyarlaAsync(p.Satir.AdisyonId, sonraki.Value,
                sonraki.Value == PaketDurumu.Kuryede ? SeciliKurye?.KuryeId : null);
            Bildir($"Paket #{durum.SiparisNo}: {DurumAdi(durum.Durum)}"
                + (durum.KuryeAdi is null ? string.Empty : $" ({durum.KuryeAdi})"), MesajTuru.Basari);
            // The board is reloaded so every button reflects the stored status.
            await YukleAsync();
        }
        catch (MasaIslemException e)
        {
            Bildir(e.Message, MesajTuru.Uyari);
        }
    }

    [RelayCommand]
    public async Task MutabakatGetirAsync()
    {
        // Limits the query to the current local day, expressed in UTC.
        var (bas, bit) = BugunUtc();
        await using var db = await _fabrika.CreateDbContextAsync();
        Mutabakat.Clear();
        foreach (var m in await new PaketServisi(db, _zaman).KuryeMutabakatiAsync(bas, bit))
            Mutabakat.Add(m);
        Bildir(Mutabakat.Count == 0 ? "Bugün kuryeye verilmiş paket yok."
            : $"{Mutabakat.Count} kurye · fark {Bicim.Para(Mutabakat.Sum(m => m.Fark))}");
    }

    /// <summary>Mutabakat fişi. Tablo boşsa önce getirilir.</summary>
    [RelayCommand]
    public async Task MutabakatYazdirAsync()
    {
        if (_yazici is null)
        {
            Bildir("Yazıcı tanımlı değil.", MesajTuru.Uyari);
            return;
        }
        // An empty table is fetched first. If it is still empty, an empty list is printed.
        if (Mutabakat.Count == 0)
            await MutabakatGetirAsync();
        try
        {
            // The slip is stamped with local wall-clock time from the injected clock.
            var now = TimeZoneInfo.ConvertTime(_zaman.GetUtcNow(), _zaman.LocalTimeZone).DateTime;
            await _yazici.RaporYazdirAsync("KURYE MUTABAKATI",
                PaketServisi.MutabakatSatirlari(Mutabakat.ToList(), now));
            Bildir("Kurye mutabakatı yazdırıldı.", MesajTuru.Basari);
        }
        catch (Exception e) when (e is not OperationCanceledException)
        {
            Bildir("Yazdırılamadı: " + e.Message, MesajTuru.Hata);
        }
    }

    /// <summary>
    /// Returns the UTC bounds of today's local day. For example, in a UTC+3 zone, local midnight
    /// maps to 21:00 UTC of the previous day, and the end is 24 hours later in UTC.
    /// </summary>
    private (DateTime, DateTime) BugunUtc()
    {
        var yerel = TimeZoneInfo.ConvertTime(_zaman.GetUtcNow(), _zaman.LocalTimeZone).Date;
        // The Unspecified kind makes ConvertTimeToUtc read the date as local to the given zone
        // instead of rejecting a Local or Utc kind that does not match it.
        var bas = TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(yerel, DateTimeKind.Unspecified), _zaman.LocalTimeZone);
        return (bas, bas.AddDays(1));
    }

    /// <summary>
    /// Closes the screen without setting Sonuc.
    /// </summary>
    [RelayCommand] public void Kapat() => KapatIstendi?.Invoke(this, EventArgs.Empty);

    public void Dispose()
    {
        // Without a call-recognition source there is nothing to release.
        if (_cagri is not null)
        {
            _cagri.CagriGeldi -= CagriOlayi;
            _cagri.Durdur();
        }
    }
}
