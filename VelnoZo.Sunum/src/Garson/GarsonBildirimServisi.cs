/*
 * Turns waiter notifications from the sync engine into section print slips, notification-center
 * entries, sounds and popups. Baslat hooks the engine event and sends each notification through
 * the UI dispatcher into IsleAsync. IsleAsync drops repeated source IDs, prints new orders,
 * applies the optional source filter and then decides display from settings and the active screen.
 * Payment notifications skip the on/off and screen checks. Other types are added to the center
 * before the screen check, so a hidden popup still leaves an unread entry.
 */
using VelnoZo.BulutIstemci;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Sunum.MasaSatis;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.Garson;

/// <summary>
/// Garsondan gelen bildirimleri işler. <c>Garson.BildirimAcik</c> ayarı kapalıysa göstermez;
/// ekran filtresi (<c>Garson.BildirimHizliSatistaGizle</c> vb.) ve 600 sn süre üst sınırı uygulanır.
/// Yeni masa siparişi bölüm yazıcılarına da yazdırılır.
/// </summary>
public sealed class GarsonBildirimServisi(
    Func<AyarDegerleri> ayarlar, IAktifEkranBilgisi? ekran, IGarsonBildirimGosterici gosterici,
    IArayuzDagitici dagitici, BolumYazdirici? yazdirici = null, ISesCalici? ses = null, BildirimMerkezi? merkez = null)
{
    /// <summary>
    /// Caps the memory used for duplicate detection.
    /// </summary>
    public const int GorulenAzami = 500;

    private readonly Func<AyarDegerleri> _ayarlar = ayarlar ?? throw new ArgumentNullException(nameof(ayarlar));
    private readonly IGarsonBildirimGosterici _gosterici = gosterici ?? throw new ArgumentNullException(nameof(gosterici));
    private readonly IArayuzDagitici _dagitici = dagitici ?? throw new ArgumentNullException(nameof(dagitici));

    /// <summary>Son bölüm yazdırmasının hataları.</summary>
    public IReadOnlyList<string> SonYazdirmaHatalari { get; private set; } = [];
    /// <summary>
    /// The set answers lookups quickly, while the queue keeps arrival order so the oldest ID is
    /// evicted first.
    /// </summary>
    private readonly HashSet<Guid> _gorulen = [];
    private readonly Queue<Guid> _gorulenSira = new();

    /// <summary>Aynı kaynak kimliği birden çok kez gelebilir; her kimlik yalnız bir kez işlenir.
    /// En fazla <see cref="GorulenAzami"/> kimlik hatırlanır.</summary>
    private bool IlkKezMi(Guid id)
    {
        // Add returns false for an ID already held, which marks a repeat delivery.
        if (!_gorulen.Add(id))
        {
            return false;
        }
        _gorulenSira.Enqueue(id);
        while (_gorulenSira.Count > GorulenAzami)
        {
            // Once the 501st distinct ID arrives, the oldest is forgotten, so that ID would be
            // processed again if it came back.
            _gorulen.Remove(_gorulenSira.Dequeue());
        }
        return true;
    }

    /// <summary>Kaynağı belli bildirimin gösterilip gösterilmeyeceğine karar veren isteğe bağlı süzgeç.</summary>
    public Func<string, Task<bool>>? KaynakGosterilsinMi { get; set; }

    /// <summary>Senkron motorunun garson bildirimlerini arayüz iş parçacığında işlemeye başlar.</summary>
    public void Baslat(SenkronMotoru motor)
    {
        ArgumentNullException.ThrowIfNull(motor);
        // Each event goes through the dispatcher so IsleAsync runs on the UI thread; a second
        // Baslat call adds a second handler.
        motor.GarsonBildirimi += (_, b) => _dagitici.Calistir(() => IsleAsync(b));
    }

    /// <summary>Bildirimin, ayarlara ve etkin ekrana göre gösterilip gösterilmeyeceği.</summary>
    public static bool GosterilmeliMi(AyarDegerleri d, Ekran? ekran)
        => d.Mantik("Garson.BildirimAcik") && (ekran switch
        {
            Ekran.HizliSatis or Ekran.KafeModu => !d.Mantik("Garson.BildirimHizliSatistaGizle"),
            Ekran.MasaSatis => d.Mantik("Garson.BildirimMasaSatis"),
            Ekran.YonetimPaneli => d.Mantik("Garson.BildirimYonetimPaneli"),
            _ => d.Mantik("Garson.BildirimDigerEkranlar"),
        });

    public async Task IsleAsync(GarsonBildirimi b)
    {
        ArgumentNullException.ThrowIfNull(b);
        // Notifications without a source ID are never deduplicated.
        if (b.KaynakId is { } id && !IlkKezMi(id))
        {
            return;
        }
        AyarDegerleri d = _ayarlar();
        IReadOnlyList<string> hatalar = [];
        if (b.Tur == GarsonBildirimTuru.Siparis && yazdirici is not null && b.Kalemler.Count > 0)
        {
            try
            {
                // Printing comes before every display filter, so slips print even when the popup
                // is later suppressed or notifications are turned off.
                hatalar = await yazdirici.YazdirAsync(
                    [.. b.Kalemler.Select(k => new YonlendirilecekKalem(k.UrunId, k.UrunAdi, k.Miktar,
                        k.OndalikliMi, k.Ozellikler, k.Not) { Bolum = k.Bolum })],
                    baslikNo: b.MasaAdi + " · Garson " + b.GarsonAdi,
                    zamanUtc: b.ZamanUtc,
                    siparisNotu: b.Not,
                    personelAdi: b.GarsonAdi,
                    ekranBasligi: b.MasaAdi);
            }
            catch (Exception ex) when (ex is not OperationCanceledException)
            { hatalar = ["Bölüm fişleri basılamadı: " + ex.Message]; }
        }
        // Assigned even when empty, which clears errors left by an earlier print.
        SonYazdirmaHatalari = hatalar;
        // A rejected source stops both the center entry and the popup, but any printing has
        // already happened.
        if (b.Kaynak is not null && KaynakGosterilsinMi is not null && !await KaynakGosterilsinMi(b.Kaynak))
        {
            return;
        }
        if (b.Tur == GarsonBildirimTuru.Odeme)
        {
            // Payments use table 0, so they get no navigation, and they use the order-arrived
            // sound with a popup duration of 0.
            GarsonBildirimViewModel sessiz = GarsonBildirimViewModel.Olustur(b, false);
            merkez?.Ekle(sessiz, 0);
            ses?.Cal(SesTuru.SiparisGeldi);
            _gosterici.Goster(sessiz, 0);
            return;
        }
        // With notifications off, nothing reaches the center or the screen.
        if (!d.Mantik("Garson.BildirimAcik"))
        {
            return;
        }
        GarsonBildirimViewModel vm = GarsonBildirimViewModel.Olustur(b,
            d.Mantik("Siparis.BolumYonlendirme"), hatalar);
        BildirimKaydi? kayit = merkez?.Ekle(vm, b.MasaNo);
        if (kayit is not null && merkez is not null && kayit.MasayaGidilebilir)
        {
            // Navigation is wired only when a center exists and the table number is positive.
            vm.MasayaGit = () => merkez.KaydiAcAsync(kayit);
        }
        // Runs after the center entry is added, so a screen-filtered notification still counts as
        // unread.
        if (!GosterilmeliMi(d, ekran?.AktifEkran))
        {
            return;
        }
        if (d.Mantik("Garson.BildirimSesi"))
        {
            ses?.Cal(SesTuru.GarsonBildirimi);
        }
        // Limits the duration to 0 through 600; for example, a setting of 900 gives 600 and -5
        // gives 0.
        _gosterici.Goster(vm, (int)Math.Clamp(d.Sayi("Garson.BildirimSuresi"), 0, 600));
    }
}
