namespace VelnoZo.Donanim;

/// <summary>
/// Seri porta (COMn) bağlı yazıcıya baskı, <see cref="SerialPortAdaptoru"/> üzerinden: her
/// gönderimde port açılır, baytlar yazılır ve port kapatılır.
/// </summary>
public sealed class SeriPortYaziciBaglantisi : IYaziciBaglantisi
{
    private readonly string _portAdi;
    private readonly Func<ISeriPort> _portFabrikasi;

    public SeriPortYaziciBaglantisi(string portAdi)
        : this(portAdi, () => new SerialPortAdaptoru(new SeriPortAyari(
            portAdi, 9600, System.IO.Ports.Parity.None, 8, System.IO.Ports.StopBits.One))) { }

    internal SeriPortYaziciBaglantisi(string portAdi, Func<ISeriPort> portFabrikasi)
    {
        if (string.IsNullOrWhiteSpace(portAdi))
            throw new ArgumentException("Seri port adı boş olamaz.", nameof(portAdi));
        _portAdi = portAdi;
        _portFabrikasi = portFabrikasi;
    }

    /// <summary>
    /// The blocking port calls run on a pool thread; a stuck write ends through the port's write
    /// timeout (SeriPortAyari.YazmaZamanAsimiMs).
    /// </summary>
    public Task GonderAsync(byte[] veri, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(veri);
        ct.ThrowIfCancellationRequested();
        return Task.Run(() =>
        {
            try
            {
                using var port = _portFabrikasi();
                port.Ac();
                port.Yaz(veri);
                port.Kapat();
            }
            catch (Exception ex) when (ex is not FisYazdirmaException)
            {
                throw new FisYazdirmaException(
                    $"Seri port yazıcısına ({_portAdi}) yazılamadı. Port adını, kabloyu ve portu başka bir programın kullanmadığını kontrol edin. Ayrıntı: {ex.Message}", ex);
            }
        }, ct);
    }
}
