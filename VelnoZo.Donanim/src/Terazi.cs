/*
 * Reads weights from a serial-port scale. Baslat opens the port and, when a poll command is set,
 * starts a timer that writes it. The port's data events feed VeriAlindi, which gathers characters
 * into a line buffer, parses each finished line with Coz, updates SonDeger and then raises
 * AgirlikOkundu. _kilit guards the port, timer and buffer so that starts, stops and incoming data
 * do not interleave. Durdur undoes Baslat and also serves as Dispose.
 */
using System.Globalization;
using System.IO.Ports;
using System.Text;
using System.Text.RegularExpressions;

namespace VelnoZo.Donanim;

/// <summary>Teraziden okunan ağırlık: Miktar binde bir kg (gram), Kararli tartım sabitlendiyse true.</summary>
public sealed record TartimDegeri(long Miktar, bool Kararli);

/// <summary>Terazi bağlantı türü.</summary>
public enum TeraziTuru { Yok, Seri }

/// <summary>Terazi ayarları.</summary>
public sealed class TeraziSecenekleri
{
    public TeraziTuru Tur { get; set; } = TeraziTuru.Seri;
    public string PortAdi { get; set; } = string.Empty;
    public int BaudRate { get; set; } = 9600;
    public Parity Parity { get; set; } = Parity.None;
    public int VeriBitleri { get; set; } = 8;
    public StopBits StopBitleri { get; set; } = StopBits.One;

    /// <summary>Sorgulu terazide ağırlık isteyen komut; null ise terazi sürekli yayın yapar.</summary>
    public string? Komut { get; set; }
}

/// <summary>Terazi başlatılamadığında fırlatılır.</summary>
public sealed class TeraziException(string mesaj, Exception? ic = null) : Exception(mesaj, ic);

/// <summary>Ağırlık okuyan terazi.</summary>
public interface ITerazi : IDisposable
{
    event EventHandler<TartimDegeri>? AgirlikOkundu;
    TartimDegeri? SonDeger { get; }
    void Baslat();
    void Durdur();
}

/// <summary>
/// Seri port terazisi: her satır (CR/LF) bir okuma. Satırdaki ilk sayı ağırlıktır ("g" birimi
/// gram, aksi kg); "US" ile başlayan satır sabitlenmemiş tartımdır (ST/US biçimi). Komut verilmişse
/// yarım saniyede bir gönderilir.
/// </summary>
public sealed partial class SeriPortTerazi : ITerazi
{
    /// <summary>
    /// A line longer than this keeps only its first 128 characters. The rest is dropped until the
    /// next CR or LF, so a stream with no terminators cannot grow the buffer without end.
    /// </summary>
    internal const int AzamiSatirUzunlugu = 128;
    private static readonly TimeSpan SorguAraligi = TimeSpan.FromMilliseconds(500);

    private readonly TeraziSecenekleri _secenekler;
    private readonly Func<TeraziSecenekleri, ISeriPort> _portFabrikasi;
    private readonly object _kilit = new();
    private readonly StringBuilder _satir = new();
    private ISeriPort? _port;
    private Timer? _sorgu;

    public SeriPortTerazi(TeraziSecenekleri secenekler)
        : this(secenekler, s => new SerialPortAdaptoru(new SeriPortAyari(
            s.PortAdi, s.BaudRate, s.Parity, s.VeriBitleri, s.StopBitleri))) { }

    internal SeriPortTerazi(TeraziSecenekleri secenekler, Func<TeraziSecenekleri, ISeriPort> portFabrikasi)
    {
        _secenekler = secenekler ?? throw new ArgumentNullException(nameof(secenekler));
        _portFabrikasi = portFabrikasi;
    }

    public event EventHandler<TartimDegeri>? AgirlikOkundu;

    public TartimDegeri? SonDeger { get; private set; }

    public void Baslat()
    {
        lock (_kilit)
        {
            if (_port is not null) return;
            ISeriPort? port = null;
            try
            {
                if (string.IsNullOrWhiteSpace(_secenekler.PortAdi)) throw new ArgumentException("Port adı boş.");
                port = _portFabrikasi(_secenekler);
                // The handler passes along the port it was attached to, so data from a port that
                // Durdur has already swapped out is ignored in VeriAlindi.
                port.VeriAlindi += p => VeriAlindi(port, p);
                port.Ac();
            }
            catch (Exception ex)
            {
                try { port?.Dispose(); } catch { /* açılamayan port serbest kalsın */ }
                throw new TeraziException(
                    $"Terazi portu ({_secenekler.PortAdi}) açılamadı. Port adını ve kabloyu kontrol edin. Ayrıntı: {ex.Message}", ex);
            }
            _satir.Clear();
            _port = port;
            if (!string.IsNullOrEmpty(_secenekler.Komut))
            {
                var komut = Encoding.Latin1.GetBytes(_secenekler.Komut);
                // The first poll goes out at once, then every 500 ms on a pool thread.
                _sorgu = new Timer(_ => Sor(port, komut), null, TimeSpan.Zero, SorguAraligi);
            }
        }
    }

    public void Durdur()
    {
        ISeriPort? port;
        lock (_kilit)
        {
            _sorgu?.Dispose();
            _sorgu = null;
            port = _port;
            _port = null;
        }
        if (port is null) return;
        // Closing happens after the lock is released. A data event that was waiting on _kilit then
        // finds _port null and returns. If Kapat throws, Dispose still runs.
        try { port.Kapat(); } catch { /* kapanmayan port yine de serbest kalsın */ }
        port.Dispose();
    }

    public void Dispose() => Durdur();

    private void Sor(ISeriPort port, byte[] komut)
    {
        // A write error on one poll is dropped; the next poll tries again.
        try { if (port.AcikMi) port.Yaz(komut); } catch { }
    }

    private void VeriAlindi(ISeriPort kaynakPort, string parca)
    {
        var okunan = new List<TartimDegeri>();
        lock (_kilit)
        {
            if (kaynakPort != _port) return;
            foreach (var c in parca)
            {
                if (c is '\r' or '\n')
                {
                    // CR LF gives two terminators. The second finds an empty buffer, which Coz
                    // rejects, so it adds nothing.
                    if (Coz(_satir.ToString()) is { } d) okunan.Add(d);
                    _satir.Clear();
                }
                else if (_satir.Length < AzamiSatirUzunlugu) _satir.Append(c);
            }
            // Several readings in one chunk leave only the last as SonDeger, but each one is
            // raised as an event.
            if (okunan.Count > 0) SonDeger = okunan[^1];
        }
        // Handlers run outside the lock, so a handler that calls Durdur or reads SonDeger cannot
        // deadlock.
        foreach (var d in okunan)
        {
            try { AgirlikOkundu?.Invoke(this, d); } catch { /* abone hatası okumayı durdurmasın */ }
        }
    }

    [GeneratedRegex(@"([+-]?)\s*(\d+(?:[.,]\d+)?)\s*(kg|g)?", RegexOptions.IgnoreCase)]
    private static partial Regex AgirlikDeseni();

    /// <summary>"ST,GS,+0001.234kg" → (1234, true); "US,GS,-0000.050kg" → (-50, false); "250 g" → (250, true).</summary>
    internal static TartimDegeri? Coz(string satir)
    {
        var m = AgirlikDeseni().Match(satir);
        if (!m.Success) return null;
        // The pattern has no anchors, so the first number in the line is used. In
        // "ST,GS,+0001.234kg" the prefix has no digits, which gives sign "+", number 0001.234 and
        // unit kg.
        var sayi = decimal.Parse(m.Groups[2].Value.Replace(',', '.'), CultureInfo.InvariantCulture);
        // No unit counts as kg, so 1.234 becomes 1234 grams, while "250 g" stays 250.
        var gram = m.Groups[3].Value.Equals("g", StringComparison.OrdinalIgnoreCase) ? sayi : sayi * 1000m;
        // Fractions of a gram round away from zero: 1.2345 kg gives 1234.5, then 1235.
        var miktar = (long)Math.Round(gram, MidpointRounding.AwayFromZero);
        if (m.Groups[1].Value == "-") miktar = -miktar;
        var kararli = !satir.TrimStart().StartsWith("US", StringComparison.OrdinalIgnoreCase);
        return new TartimDegeri(miktar, kararli);
    }
}
