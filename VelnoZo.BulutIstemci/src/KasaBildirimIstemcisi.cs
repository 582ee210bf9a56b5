/*
 * Keeps a push-notification connection open in the background and turns each new job notice into a
 * local pull run. ExecuteAsync connects, runs one pull, then waits until the connection's close
 * event completes the current completion source; it then closes, pauses 5 seconds and reconnects
 * until stopped. Incoming notices are filtered by record id and then passed to CekAsync. CekAsync
 * merges overlapping requests so only one pull loop runs at a time, and a shared counter holds
 * requests that arrive while it runs.
 */
namespace VelnoZo.BulutIstemci;

using VelnoZo.Ortak.AnlikBildirim;
using Microsoft.Extensions.Hosting;
using Microsoft.Extensions.Logging;

/// <summary>
/// Sunucudan gelen anlık iş bildirimlerini dinleyen ve her yeni işte
/// yerel çekmeyi tetikleyen arka plan istemcisi.
/// </summary>
public sealed class KasaBildirimIstemcisi : BackgroundService
{
    /// <summary>Tekrar denetimi için bellekte tutulan en fazla kayıt kimliği sayısı.</summary>
    public const int GorulenAzami = 500;

    // ---------------- iç durum
    private readonly SemaphoreSlim _cekmeKilidi = new(1, 1);
    private readonly object _kilit = new();
    /// <summary>
    /// Holds ids in arrival order so the oldest one can be removed from the set when the cap is
    /// exceeded.
    /// </summary>
    private readonly LinkedList<Guid> _gorulenSira = new();
    private readonly HashSet<Guid> _gorulen = [];
    /// <summary>
    /// Completed by the close handler and replaced under _kilit on each successful connection, so
    /// every connection waits on its own signal.
    /// </summary>
    private TaskCompletionSource _kapandi = new(TaskCreationOptions.RunContinuationsAsynchronously);
    private readonly List<TimeSpan> _beklemeler = [];

    private readonly IKasaBildirimBaglantisi _baglanti;
    private readonly Func<CancellationToken, Task<SenkronTuruSonucu>> _cek;
    private readonly ILogger<KasaBildirimIstemcisi>? _log;
    private readonly Func<TimeSpan, CancellationToken, Task> _bekle;
    /// <summary>
    /// Counts pull requests not yet served; a caller that cannot take the lock leaves its request
    /// here for the loop that is already running.
    /// </summary>
    private int _bekleyenCekme;
    /// <summary>
    /// Set when ExecuteAsync starts; notices handled before that use the default token, which never
    /// cancels.
    /// </summary>
    private CancellationToken _durdur;

    /// <summary>Bildirim kanalının güncel durumu.</summary>
    public KasaBildirimDurumu Durum { get; private set; }

    /// <summary>Bağlantı denemelerinin sayısı.</summary>
    public int BaglantiSayisi { get; private set; }

    /// <summary>Başarıyla tamamlanan çekmelerin sayısı.</summary>
    public int CekmeSayisi { get; private set; }

    /// <summary>Son beklemeler.</summary>
    public IReadOnlyList<TimeSpan> SonBeklemeler => _beklemeler;

    /// <summary>Bağlantı yaşam döngüsü (arayüz / senkron göstergesi).</summary>
    public event EventHandler<KasaBildirimDurumu>? DurumDegisti;

    /// <param name="cek">Yerel çekme turunu çalıştıran işlev.</param>
    /// <param name="log">İsteğe bağlı günlük — yoksa yok sayılır.</param>
    /// <param name="bekle">İsteğe bağlı bekleme işlevi; yoksa <see cref="Task.Delay(TimeSpan, CancellationToken)"/> kullanılır.</param>
    public KasaBildirimIstemcisi(
        IKasaBildirimBaglantisi baglanti,
        Func<CancellationToken, Task<SenkronTuruSonucu>> cek,
        ILogger<KasaBildirimIstemcisi>? log = null,
        Func<TimeSpan, CancellationToken, Task>? bekle = null)
    {
        _baglanti = baglanti ?? throw new ArgumentNullException(nameof(baglanti));
        _cek = cek ?? throw new ArgumentNullException(nameof(cek));
        _log = log;
        _bekle = bekle ?? ((s, ct) => Task.Delay(s, ct));

        _baglanti.YeniIs += YeniIsGeldiAsync;
        _baglanti.Kapandi += bilgi =>
        {
            _log?.LogInformation("Anlık bildirim kanalı koptu: {Hata}", bilgi?.Message ?? "sunucu kapattı");
            lock (_kilit) _kapandi.TrySetResult();
            return Task.CompletedTask;
        };
    }

    /// <summary>
    /// Raises DurumDegisti synchronously on the calling thread, and only when the state actually
    /// changes.
    /// </summary>
    private void DurumYap(KasaBildirimDurumu d)
    {
        if (Durum == d) return;
        Durum = d;
        DurumDegisti?.Invoke(this, d);
    }

    protected override async Task ExecuteAsync(CancellationToken durdur)
    {
        _durdur = durdur;

        while (!durdur.IsCancellationRequested)
        {
            try
            {
                DurumYap(KasaBildirimDurumu.Baglaniyor);
                BaglantiSayisi++;
                await _baglanti.BaglanAsync(durdur).ConfigureAwait(false);

                DurumYap(KasaBildirimDurumu.Bagli);
                _log?.LogInformation("Anlık bildirim kanalı açık ({Adres})", _baglanti.Adres);

                TaskCompletionSource kapandi;
                // Created after connecting, so a signal already completed for the previous
                // connection cannot end this wait.
                lock (_kilit) kapandi = _kapandi = new TaskCompletionSource(
                    TaskCreationOptions.RunContinuationsAsynchronously);
                // Pulls once right after every connect, whether or not a notice has arrived.
                await CekAsync(durdur).ConfigureAwait(false);
                await kapandi.Task.WaitAsync(durdur).ConfigureAwait(false);
            }
            catch (OperationCanceledException) when (durdur.IsCancellationRequested)
            {
                break;
            }
            catch
            {
            }

            // A normal close or any failure other than stopping reaches this point, and the
            // connection is closed before the 5-second pause.
            DurumYap(KasaBildirimDurumu.YenidenDeniyor);
            try { await _baglanti.KapatAsync().ConfigureAwait(false); } catch { }

            try { await _bekle(TimeSpan.FromSeconds(5), durdur).ConfigureAwait(false); }
            catch (OperationCanceledException) { break; }
        }

        try { await _baglanti.KapatAsync().ConfigureAwait(false); } catch { }
    }

    internal bool IlkKezMi(Guid kayitId)
    {
        lock (_kilit)
        {
            if (!_gorulen.Add(kayitId)) return false;

            _gorulenSira.AddLast(kayitId);
            // With the cap at 500, the 501st new id evicts the first one, which would then count
            // as new again if it reappeared.
            while (_gorulenSira.Count > GorulenAzami)
            {
                _gorulen.Remove(_gorulenSira.First!.Value);
                _gorulenSira.RemoveFirst();
            }
            return true;
        }
    }

    private async Task YeniIsGeldiAsync(KasaBildirimi b)
    {
        if (!IlkKezMi(b.KayitId)) return;

        // Uses the token saved by ExecuteAsync, because the event handler receives no token of its
        // own.
        await CekAsync(_durdur).ConfigureAwait(false);
    }

    internal async Task CekAsync(CancellationToken ct)
    {
        Interlocked.Increment(ref _bekleyenCekme);
        // Rechecked after the lock is released, because a request counted after the last Exchange
        // but refused by WaitAsync(0) would otherwise stay unserved.
        while (Volatile.Read(in _bekleyenCekme) > 0 && !ct.IsCancellationRequested)
        {
            // WaitAsync(0) does not block, so a busy lock returns false at once.
            if (!await _cekmeKilidi.WaitAsync(0).ConfigureAwait(false))
                return; // az önceki çekme zaten bu yükü de yapıyor.
            try
            {
                // Exchange takes every pending request at once, so several notices during one run
                // cause a single further run, not one run each.
                while (Interlocked.Exchange(ref _bekleyenCekme, 0) > 0)
                {
                    // Makes up to 40 tries with 250 ms pauses, about 10 seconds in all, until a
                    // pull reports Calisti; a thrown error other than cancellation ends the tries
                    // for this batch.
                    for (int i = 0; i < 40 && !ct.IsCancellationRequested; i++)
                    {
                        try { var s = await _cek(ct).ConfigureAwait(false); if (s.Calisti) { CekmeSayisi++; break; } }
                        catch (Exception x) when (x is not OperationCanceledException)
                        {
                            _log?.LogDebug("Anlık bildirim sonrası çekme başarısız: {Hata}", x.Message);
                            break;
                        }
                        await _bekle(TimeSpan.FromMilliseconds(250), ct).ConfigureAwait(false);
                    }
                }
            }
            catch (OperationCanceledException) when (ct.IsCancellationRequested) { }
            finally { _cekmeKilidi.Release(); }
        }
    }
}
