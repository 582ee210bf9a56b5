using System.IO.Ports;

namespace VelnoZo.Donanim;

/// <summary>
/// Seri port bağlantı ayarları.
/// </summary>
internal sealed record SeriPortAyari(
    string PortAdi,
    int BaudRate,
    Parity Parity,
    int VeriBitleri,
    StopBits StopBitleri,
    int YazmaZamanAsimiMs = 5000);
