/*
 * Reads text from a serial port built by a factory, cuts it into barcodes at the configured
 * terminator and raises BarkodOkundu once per barcode with source SeriPort and the current UTC
 * time. Baslat creates and opens the port. Port data then reaches VeriAlindi, which fills a shared
 * buffer under _kilit. Completed barcodes are collected and published outside the lock. Durdur and
 * Dispose detach the port so late events are ignored. Subscriber and port-closing exceptions go to
 * HataOlustu instead of propagating.
 */
using System.IO.Ports;
using System.Text;

namespace VelnoZo.Donanim;

/// <summary>
/// Seri port barkod kaynağı (COM). Konfigürasyonu <see cref="BarkodOkuyucuSecenekleri.PortAdi"/>
/// ve diğer port ayarları üzerinden alır; gelen veri sonlandırıcıya göre barkodlara ayrılır.
/// Port Latin-1 kodlamasıyla okunur.
/// Bilerek WinForms'tan bağımsız.
/// </summary>
public sealed class SeriPortBarkodKaynagi : IBarkodKaynagi
{
    /// <summary>
    /// Once the buffer passes this length with no terminator (the 257th character), it is cleared
    /// and the input counts as noise until the next terminator.
    /// </summary>
    internal const int AzamiTamponUzunlugu = 256;

    private readonly BarkodOkuyucuSecenekleri _secenekler;
    private readonly object _kilit = new();
    private readonly StringBuilder _tampon = new();
    private readonly Func<BarkodOkuyucuSecenekleri, ISeriPort> _portFabrikasi;
    private readonly TimeProvider _saat;
    private ISeriPort? _port;
    /// <summary>
    /// _atildi is set only by Dispose and makes Baslat throw. _gurultu marks the noise state
    /// described at AzamiTamponUzunlugu.
    /// </summary>
    private bool _atildi, _gurultu;

    /// <summary>
    /// The default factory adapts the options into a SeriPortAyari, leaving the write timeout at
    /// its 5000 ms default.
    /// </summary>
    public SeriPortBarkodKaynagi(BarkodOkuyucuSecenekleri secenekler)
        : this(secenekler, s => new SerialPortAdaptoru(new SeriPortAyari(
            s.PortAdi, s.BaudRate, s.Parity, s.VeriBitleri, s.StopBitleri))) { }

    internal SeriPortBarkodKaynagi(
        BarkodOkuyucuSecenekleri secenekler,
        Func<BarkodOkuyucuSecenekleri, ISeriPort> portFabrikasi,
        TimeProvider? saat = null)
    {
        ArgumentNullException.ThrowIfNull(secenekler);
        if (string.IsNullOrWhiteSpace(secenekler.PortAdi))
            throw new ArgumentException("Seri port adı boş olamaz.", nameof(secenekler));
        _secenekler = secenekler;
        _portFabrikasi = portFabrikasi;
        _saat = saat ?? TimeProvider.System;
    }

    public event EventHandler<BarkodOkunduEventArgs>? BarkodOkundu;

    // Abone hataları sessizce yutulmasın diye bu kanaldan bildirilir.
    public event Action<Exception>? HataOlustu;

    /// <summary>İzleme etkin + seri port açık mı.</summary>
    public bool CalisiyorMu
    {
        get { lock (_kilit) return _port is { AcikMi: true }; }
    }

    public void Baslat()
    {
        ISeriPort port;
        lock (_kilit)
        {
            ObjectDisposedException.ThrowIf(_atildi, this);
            // Baslat while a port is held is a no-op, so repeated calls never open a second port.
            if (_port is not null) return;
            port = _portFabrikasi(_secenekler);
            try
            {
                // The handler captures this port instance so VeriAlindi can tell its events apart
                // from those of a port that has since been replaced or cleared.
                port.VeriAlindi += p => VeriAlindi(port, p);
                port.Ac();
            }
            catch (Exception ex)
            {
                // The half-opened port is released and _port stays null, so Baslat can be retried
                // after the cause is fixed.
                try { port.Dispose(); } catch { /* ölü port serbest kalsın */ }
                throw new BarkodOkuyucuException(
                    $"Barkod okuyucu portu ({_secenekler.PortAdi}) açılamadı. Port adını, kabloyu ve portu " +
                    $"başka bir programın kullanmadığını kontrol edin. Ayrıntı: {ex.Message}", ex);
            }
            // The buffer and noise flag are reset before _port is published, so the new port's
            // first data starts from a clean state.
            _tampon.Clear();
            _gurultu = false;
            _port = port;
        }
    }

    public void Durdur()
    {
        ISeriPort? port;
        lock (_kilit)
        {
            // The port is detached under the lock but closed outside it; any VeriAlindi waiting on
            // the lock then sees _port is null and returns.
            port = _port;
            _port = null;
            _tampon.Clear();
        }
        if (port is null) return;
        try { port.Kapat(); } catch (Exception ex) { HataBildir(ex); }
        try { port.Dispose(); } catch (Exception ex) { HataBildir(ex); }
    }

    public void Dispose()
    {
        Durdur();
        // Durdur runs first, so after Dispose no port remains and a later Baslat throws
        // ObjectDisposedException.
        lock (_kilit) _atildi = true;
    }


    /// <summary>Veri parça parça gelebilir; tampon parçalar arasında korunur, her sonlandırıcıda bir barkod çıkarılır.</summary>
    private void VeriAlindi(ISeriPort kaynakPort, string parca)
    {
        try
        {
            // Barcodes are gathered under the lock and raised after it is released, so subscriber
            // code never runs while _kilit is held.
            List<string>? tamamlananlar = null;
            lock (_kilit)
            {
                // Eski port kapatıldı (Durdur ya da Baslat ile değiştirildi) ama bu olay
                // lock'ta bekliyorsa ölü olay tamponu bozmasın.
                if (kaynakPort != _port) return;
                // Example with CR as terminator: chunk "123" is only buffered, then "45\r67" emits
                // "12345" (after Temizle) and leaves "67" waiting for the next chunk.
                foreach (char c in parca)
                {
                    if (SonlandiriciMi(c))
                    {
                        // A terminator in noise state discards everything and clears the flag, so
                        // the next barcode starts normally.
                        string? barkod = _gurultu ? null : BarkodMetni.Temizle(_tampon.ToString().AsSpan());
                        _tampon.Clear();
                        _gurultu = false;
                        if (barkod is not null) (tamamlananlar ??= []).Add(barkod);
                    }
                    else if (!_gurultu)
                    {
                        _tampon.Append(c);
                        if (_tampon.Length > AzamiTamponUzunlugu) { _tampon.Clear(); _gurultu = true; }
                    }
                }
            }
            if (tamamlananlar is null) return;
            foreach (string b in tamamlananlar) Tetikle(b);
        }
        catch (Exception ex)
        {
            // Exceptions are reported through HataOlustu rather than thrown onto the port's event
            // thread.
            HataBildir(ex);
        }
    }

    /// <summary>
    /// CR or LF select that single character; any other setting treats both as terminators.
    /// </summary>
    private bool SonlandiriciMi(char c) => _secenekler.SeriSonlandirici switch
    {
        SeriSonlandirici.CR => c == '\r',
        SeriSonlandirici.LF => c == '\n',
        _ => c is '\n' or '\r'
    };

    private void Tetikle(string barkod)
    {
        // The delegate is copied once, and each subscriber gets its own try so one failing handler
        // does not stop the rest.
        EventHandler<BarkodOkunduEventArgs>? subs = BarkodOkundu;
        if (subs is null) return;
        BarkodOkunduEventArgs olay = new(barkod, BarkodKaynakTuru.SeriPort, _saat.GetUtcNow());
        foreach (Delegate sub in subs.GetInvocationList())
        {
            try
            {
                ((EventHandler<BarkodOkunduEventArgs>)sub)(this, olay);
            }
            catch (Exception ex)
            {
                HataBildir(ex);
            }
        }
    }

    private void HataBildir(Exception ex)
    {
        // An exception thrown by a HataOlustu subscriber is swallowed here, because there is no
        // further channel to report it.
        try { HataOlustu?.Invoke(ex); }
        catch { /* hata kanalının abonesi patladı */ }
    }
}
