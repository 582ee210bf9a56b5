using VelnoZo.Donanim;
using Xunit;

namespace VelnoZo.Tests.Donanim;

public class TeraziTests
{
    [Fact]
    public void Seri_terazi_satirlari_agirliga_cevirir_sorgu_komutunu_yollar()
    {
        // Weights come out in grams. "+0000.500kg" gives 500, and "US" marks the reading as
        // unstable.
        var port = new SahteSeriPort();
        using var terazi = new SeriPortTerazi(new TeraziSecenekleri { PortAdi = "COM4", Komut = "W" }, _ => port);
        var okunan = new List<TartimDegeri>();
        terazi.AgirlikOkundu += (_, d) => okunan.Add(d);
        terazi.Baslat();

        // This reading is split mid-number across two chunks.
        port.Gelen("US,GS,+0000.5");
        port.Gelen("00kg\r\nST,GS,+0001.234kg\r\n");
        // A sign, padding and a "g" unit are all accepted: "-  50 g" gives -50.
        port.Gelen("ST,-  50 g\r\n");

        Assert.Equal([new(500, false), new(1234, true), new(-50, true)], okunan);
        Assert.Equal(new TartimDegeri(-50, true), terazi.SonDeger);
        // The query command is sent from another thread, so the test waits up to 2 s for it.
        Assert.True(SpinWait.SpinUntil(() => port.Yazilan.Count > 0, 2000));
        Assert.Equal("W"u8.ToArray(), port.Yazilan[0]);
        terazi.Durdur();
        Assert.True(port.Atildi);
    }

    [Fact]
    public void Acilamayan_terazi_portu_TeraziException_verir()
    {
        var port = new SahteSeriPort { AcmaHatasi = new IOException("yok") };
        using var terazi = new SeriPortTerazi(new TeraziSecenekleri { PortAdi = "COM5" }, _ => port);

        Assert.Contains("COM5", Assert.Throws<TeraziException>(terazi.Baslat).Message);
        Assert.True(port.Atildi);
    }
}
