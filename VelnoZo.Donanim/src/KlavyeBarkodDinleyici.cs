using System.Text;

namespace VelnoZo.Donanim;

/// <summary>
/// Klavye emülasyonu barkod okuyucu algoritması (lock korumalı).
/// Karakterleri tampona alır: ardışık iki karakter arası süre
/// <see cref="BarkodOkuyucuSecenekleri.MaksimumTusAraligiMs"/> değerini aşarsa
/// (insan yazısı) tampon atılır; aralık aşılmadan sonlandırıcı gelirse barkod yayımlanır.
/// Bu sınıf form ya da kontrol bilmez;
/// formun tuş hook'u yalnızca ham karakter ve zaman bilgisini bu sınıfa aktarır.
/// </summary>
public sealed class KlavyeBarkodDinleyici : IKlavyeBarkodDinleyici
{
    internal const int AzamiTamponUzunlugu = 256;

    private readonly int _maksAralikMs;
    private readonly int _minUzunluk;
    private readonly KlavyeSonlandirici _sonlandirici;
    private readonly System.TimeProvider _saat;
    private readonly object _kilit = new();
    private readonly StringBuilder _tampon = new();
    private long? _sonZamanMs;
    private bool _patlamaDogrulandi;
    private bool _etkin = true;

    public KlavyeBarkodDinleyici(BarkodOkuyucuSecenekleri? secenekler = null, System.TimeProvider? saat = null)
    {
        secenekler ??= new BarkodOkuyucuSecenekleri();
        // Minimum length below 2 would let a single keystroke count, since a confirmed burst
        // always holds at least two characters.
        if (secenekler.MaksimumTusAraligiMs <= 0)
            throw new ArgumentException("Tuş aralığı eşiği sıfırdan büyük olmalıdır.", nameof(secenekler));
        if (secenekler.MinimumBarkodUzunlugu < 2)
            throw new ArgumentException("Minimum barkod uzunluğu en az 2 olmalıdır.", nameof(secenekler));
        _maksAralikMs = secenekler.MaksimumTusAraligiMs;
        _minUzunluk = secenekler.MinimumBarkodUzunlugu;
        _sonlandirici = secenekler.KlavyeSonlandirici;
        _saat = saat ?? System.TimeProvider.System;
    }

    public event EventHandler<BarkodOkunduEventArgs>? BarkodOkundu;

    // Abone hataları sessizce yutulmasın diye bu kanaldan bildirilir.
    public event Action<Exception>? HataOlustu;

    /// <inheritdoc />
    public bool KarakterIsle(char karakter, long zamanMs)
    {
        // Tab is checked before the lock because Sonlandir takes the lock itself; a Tab terminator
        // never enters the buffer.
        if (karakter == '\t' && _sonlandirici.HasFlag(KlavyeSonlandirici.Tab))
            return Sonlandir(zamanMs);

        lock (_kilit)
        {
            if (!_etkin || char.IsControl(karakter)) return false;

            // A gap over the threshold, or a full buffer, starts a new burst with this character
            // as its first one; a burst is confirmed only once a second character arrives in time.
            if (!AyniPatlamaMi(zamanMs) || _tampon.Length >= AzamiTamponUzunlugu)
            {
                TamponuAt();
                _tampon.Append(karakter);
                _sonZamanMs = zamanMs;
                return false;
            }
            _tampon.Append(karakter);
            _sonZamanMs = zamanMs;
            _patlamaDogrulandi = true;
            return true;
        }
    }

    /// <inheritdoc />
    public bool EnterIsle(long zamanMs)
    {
        if (!_sonlandirici.HasFlag(KlavyeSonlandirici.Enter))
        {
            // Enter sonlandırıcı göndermeyen okuyucuda biriktirilen tampon
            // sonsuza dek birikmesin; her Enter tamponu atar,
            // Enter tuşu normal işlevini de sürdürür.
            lock (_kilit) TamponuAt();
            return false;
        }
        return Sonlandir(zamanMs);
    }

    /// <inheritdoc />
    public void Sifirla()
    {
        lock (_kilit) TamponuAt();
    }

    /// <summary>Dinlemeyi açar.</summary>
    public void Baslat()
    {
        lock (_kilit) _etkin = true;
    }

    /// <summary>Dinlemeyi kapatır, tamponu atar.</summary>
    public void Durdur()
    {
        lock (_kilit)
        {
            _etkin = false;
            TamponuAt();
        }
    }

    public void Dispose()
    {
        Durdur();
        BarkodOkundu = null;
        HataOlustu = null;
    }

    private bool Sonlandir(long zamanMs)
    {
        string? barkod;
        lock (_kilit)
        {
            if (!_etkin) return false;
            // A single lone keystroke never becomes a barcode because the burst is not confirmed;
            // the terminator must also arrive within the threshold.
            barkod = _patlamaDogrulandi && AyniPatlamaMi(zamanMs)
                ? BarkodMetni.Temizle(_tampon.ToString().AsSpan())
                : null;
            TamponuAt();
            // The lock is released before the event is raised so subscribers cannot block or
            // re-enter the buffer.
            if (barkod is null || barkod.Length < _minUzunluk) return false;
        }
        Tetikle(barkod);
        return true;
    }

    /// <summary>
    /// A negative gap (clock going backwards) counts as a new burst. Example: threshold 30,
    /// previous 1000, now 1025 gives 25, same burst; now 1040 gives 40, new burst.
    /// </summary>
    private bool AyniPatlamaMi(long zamanMs) =>
        _sonZamanMs is { } z && zamanMs - z is >= 0 and var d && d <= _maksAralikMs;

    private void TamponuAt()
    {
        _tampon.Clear();
        _sonZamanMs = null;
        _patlamaDogrulandi = false;
    }

    private void Tetikle(string barkod)
    {
        EventHandler<BarkodOkunduEventArgs>? subs = BarkodOkundu;
        if (subs is null) return;
        BarkodOkunduEventArgs olay = new(barkod, BarkodKaynakTuru.KlavyeEmulasyonu, _saat.GetUtcNow());
        // Each subscriber is called separately so one throwing handler does not stop the rest.
        foreach (Delegate sub in subs.GetInvocationList())
        {
            try
            {
                ((EventHandler<BarkodOkunduEventArgs>)sub)(this, olay);
            }
            catch (Exception ex)
            {
                // A throwing error-channel subscriber is swallowed so it cannot escape into the
                // key hook.
                try { HataOlustu?.Invoke(ex); } catch { /* hata kanalının abonesi patladı */ }
            }
        }
    }
}
