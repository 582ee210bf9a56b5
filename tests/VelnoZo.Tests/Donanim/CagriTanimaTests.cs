using VelnoZo.Donanim;
using Xunit;

namespace VelnoZo.Tests.Donanim;

public sealed class CagriTanimaTests
{
    [Fact]
    public void Seri_port_satirindaki_numara_cagri_olarak_bildirilir()
    {
        // Caller ID reads numbers from modem lines such as "NMBR=..." sent over a serial port.
        var port = new SahteSeriPort();
        var cihaz = new SeriPortCagriTanima(() => port);
        var gelen = new List<string>();
        cihaz.CagriGeldi += (_, e) => gelen.Add(e.Numara);
        cihaz.Baslat();

        // The number is split across chunks, so the "NMBR=" field can only be read once the line
        // is complete.
        port.Gelen("RING\r\nNMBR=0532");
        port.Gelen("1234567 DATE=1213\r\n");
        cihaz.Durdur();
        // This line arrives after stopping and must not be reported.
        port.Gelen("NMBR=05550000000\r\n");

        Assert.Equal(["05321234567"], gelen);
        Assert.True(port.Atildi);
    }
}
