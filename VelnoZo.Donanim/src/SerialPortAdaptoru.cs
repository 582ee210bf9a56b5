/*
 * Wraps a SerialPort opened with the given settings, Latin-1 text, no handshake and DTR/RTS
 * raised. Every DataReceived reads all available text and forwards it through VeriAlindi when it
 * is non-empty.
 */
using System.IO.Ports;
using System.Text;

namespace VelnoZo.Donanim;

/// <summary>
/// <see cref="SerialPort"/> üzerine ince <see cref="ISeriPort"/> sarmalayıcısı (Latin-1 kodlama).
/// </summary>
internal sealed class SerialPortAdaptoru : ISeriPort, IDisposable
{
    private readonly SerialPort _port;

    public SerialPortAdaptoru(SeriPortAyari ayar)
    {
        _port = new SerialPort(ayar.PortAdi, ayar.BaudRate, ayar.Parity, ayar.VeriBitleri, ayar.StopBitleri)
        {
            Encoding = Encoding.Latin1,
            WriteTimeout = ayar.YazmaZamanAsimiMs,
            ReadTimeout = 500,
            Handshake = Handshake.None,
            DtrEnable = true,
            RtsEnable = true
        };
        // Subscribed here and removed first in Dispose, so no data is forwarded once disposal
        // begins.
        _port.DataReceived += PortVeriAldi;
    }

    public event Action<string>? VeriAlindi;

    public bool AcikMi => _port.IsOpen;

    public void Ac() => _port.Open();

    public void Kapat()
    {
        // Closing only an open port makes Kapat repeatable and lets Dispose call it again.
        if (_port.IsOpen) _port.Close();
    }

    public void Yaz(byte[] veri) => _port.Write(veri, 0, veri.Length);

    public void Dispose()
    {
        _port.DataReceived -= PortVeriAldi;
        // Close errors are ignored so the underlying SerialPort is still disposed.
        try { Kapat(); } catch { /* kapanmayan port yine de serbest kalsın */ }
        _port.Dispose();
    }

    private void PortVeriAldi(object sender, SerialDataReceivedEventArgs e)
    {
        string veri;
        try
        {
            // DataReceived runs on a worker thread and can race with closing, so read failures end
            // silently and no event is raised.
            if (!_port.IsOpen) return;
            veri = _port.ReadExisting();
        }
        catch
        {
            return;
        }
        if (veri.Length > 0) VeriAlindi?.Invoke(veri);
    }
}
