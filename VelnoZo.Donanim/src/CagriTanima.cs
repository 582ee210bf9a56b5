/*
 * Defines a caller-ID source that raises CagriGeldi with the caller's number, and provides two
 * implementations. The simulated one discards its handlers and never reports anything. The serial
 * one builds its port through a factory in Baslat, then collects incoming text chunks into a line
 * buffer under a lock. At each CR or LF it pulls a number out of the finished line and raises the
 * events after releasing the lock. Durdur detaches the port under the same lock, so chunks that
 * arrive late from it are ignored.
 */
using System.Text;

namespace VelnoZo.Donanim;

/// <summary>Gelen çağrının arayan numarası.</summary>
public sealed class GelenCagriEventArgs(string numara) : EventArgs
{
    public string Numara { get; } = numara;
}

/// <summary>Arayan numarayı bildiren cihaz (Caller ID).</summary>
public interface ICagriTanima
{
    event EventHandler<GelenCagriEventArgs>? CagriGeldi;
    void Baslat();
    void Durdur();
}

/// <summary>Cihazsız çalışma: hiçbir çağrı bildirmez.</summary>
public sealed class SimulasyonCagriTanima : ICagriTanima
{
    /// <summary>
    /// The empty accessors store no handlers, so subscribing keeps no references alive.
    /// </summary>
    public event EventHandler<GelenCagriEventArgs>? CagriGeldi { add { } remove { } }
    public void Baslat() { }
    public void Durdur() { }
}

/// <summary>
/// Seri port Caller ID cihazı: her satır (CR/LF) bir kayıttır; satırdaki en az 7 haneli ilk rakam
/// dizisi arayan numaradır.
/// </summary>
public sealed class SeriPortCagriTanima : ICagriTanima
{
    /// <summary>
    /// Characters past this length in a single line are dropped, but the line itself still ends
    /// normally at CR or LF.
    /// </summary>
    private const int AzamiSatirUzunlugu = 128;
    private readonly Func<ISeriPort> _portFabrikasi;
    private readonly object _kilit = new();
    private readonly StringBuilder _satir = new();
    private ISeriPort? _port;

    public SeriPortCagriTanima(string port, int baud)
        : this(() => new SerialPortAdaptoru(new SeriPortAyari(port, baud, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.One))) { }

    /// <summary>
    /// Lets any ISeriPort be supplied in place of a real serial port.
    /// </summary>
    internal SeriPortCagriTanima(Func<ISeriPort> portFabrikasi) => _portFabrikasi = portFabrikasi;

    public event EventHandler<GelenCagriEventArgs>? CagriGeldi;

    public void Baslat()
    {
        lock (_kilit)
        {
            // Calling Baslat while a port is already running does nothing.
            if (_port is not null) return;
            var port = _portFabrikasi();
            // The lambda captures this port, so VeriAlindi can tell which port a chunk came from.
            port.VeriAlindi += p => VeriAlindi(port, p);
            port.Ac();
            // Clears any partial line left over from an earlier session so it does not prefix the
            // first new line.
            _satir.Clear();
            _port = port;
        }
    }

    public void Durdur()
    {
        ISeriPort? port;
        // The port is swapped out under the lock but closed outside it. From then on, check 589
        // rejects any chunks from it.
        lock (_kilit) { port = _port; _port = null; }
        if (port is null) return;
        try { port.Kapat(); } catch { /* kapanmayan port yine de serbest kalsın */ }
        port.Dispose();
    }

    private void VeriAlindi(ISeriPort kaynakPort, string parca)
    {
        var numaralar = new List<string>();
        lock (_kilit)
        {
            if (kaynakPort != _port) return;
            foreach (var c in parca)
            {
                // With a CRLF pair, the empty line between the two characters yields no number, so
                // the pair ends only one record.
                if (c is '\r' or '\n')
                {
                    if (Numara(_satir.ToString()) is { } n) numaralar.Add(n);
                    _satir.Clear();
                }
                else if (_satir.Length < AzamiSatirUzunlugu) _satir.Append(c);
            }
        }
        // Handlers run after the lock is released, so a handler that calls Baslat or Durdur does
        // not run while the lock is held.
        foreach (var n in numaralar) CagriGeldi?.Invoke(this, new GelenCagriEventArgs(n));
    }

    private static string? Numara(string satir)
    {
        int i = 0;
        while (i < satir.Length)
        {
            if (!char.IsAsciiDigit(satir[i])) { i++; continue; }
            int bas = i;
            while (i < satir.Length && char.IsAsciiDigit(satir[i])) i++;
            // For example, "12 34567890" skips the two-digit run "12" and returns "34567890",
            // while "TEL 555123" returns null because its only run has six digits.
            if (i - bas >= 7) return satir[bas..i];
        }
        return null;
    }
}
