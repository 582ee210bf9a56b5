using VelnoZo.Donanim;
using Xunit;

namespace VelnoZo.Tests.Donanim;

/// <summary>
/// Tests for barcode sources and the simulated card terminal. Every event is raised synchronously
/// from the fake port, so the assertions need no waiting.
/// </summary>
public class BarkodVePosTests
{
    [Fact]
    public void Seri_okuyucu_parcali_gelen_barkodu_sonlandiricisiz_yayimlar_gurultuyu_atar()
    {
        // The port factory ignores its argument and hands back this fake, so the test can push
        // data in and inspect disposal.
        var port = new SahteSeriPort();
        using var kaynak = new SeriPortBarkodKaynagi(new BarkodOkuyucuSecenekleri { Tur = BarkodKaynakTuru.SeriPort, PortAdi = "COM4" }, _ => port);
        var okunan = new List<BarkodOkunduEventArgs>();
        kaynak.BarkodOkundu += (_, e) => okunan.Add(e);
        kaynak.Baslat();

        // One barcode arrives in two chunks. The pieces must be joined until a line terminator,
        // and the terminator itself must not reach the barcode.
        port.Gelen("8690");
        port.Gelen("504012345\r\n");
        port.Gelen(new string('X', 300) + "\r");   // over 256 chars: noise, dropped whole
        // A lone "\n" also ends a barcode, as do "\r\n" and "\r" above.
        port.Gelen("ABC-1\n");

        Assert.Equal(["8690504012345", "ABC-1"], okunan.Select(e => e.Barkod));
        Assert.All(okunan, e => Assert.Equal(BarkodKaynakTuru.SeriPort, e.Kaynak));
        // Stopping must dispose the port, not only close it.
        kaynak.Durdur();
        Assert.True(port.Atildi);
    }

    [Fact]
    public void Seri_okuyucu_acilamayan_portta_BarkodOkuyucuException_verir()
    {
        var port = new SahteSeriPort { AcmaHatasi = new IOException("yok") };
        using var kaynak = new SeriPortBarkodKaynagi(new BarkodOkuyucuSecenekleri { PortAdi = "COM9" }, _ => port);

        // A failing open is wrapped with the port name in the message, and the port is still
        // disposed.
        var hata = Assert.Throws<BarkodOkuyucuException>(kaynak.Baslat);
        Assert.Contains("COM9", hata.Message);
        Assert.True(port.Atildi);
    }

    [Fact]
    public void Klavye_dinleyici_hizli_okutmayi_yazidan_ayirir()
    {
        // Keys count as scanner input only while the gap between them stays at or below 30 ms.
        using var d = DonanimFabrikasi.KlavyeBarkodDinleyiciOlustur(new BarkodOkuyucuSecenekleri { MaksimumTusAraligiMs = 30 });
        var okunan = new List<string>();
        d.BarkodOkundu += (_, e) => okunan.Add(e.Barkod);

        // A scanner: 5 ms between keys, then Enter. Every key after the first is swallowed.
        long t = 1000;
        // The first key is returned as not swallowed because there is no earlier key to time
        // against. Only from the second key on is the input known to be fast.
        var yutulan = "4006381333931".Select(c => d.KarakterIsle(c, t += 5)).ToList();
        Assert.True(d.EnterIsle(t + 5));
        Assert.False(yutulan[0]);
        Assert.All(yutulan.Skip(1), Assert.True);

        // A person: 150 ms between keys; nothing is taken as a barcode.
        Assert.All("12345".Select(c => d.KarakterIsle(c, t += 150)), Assert.False);
        // Enter after slow typing is not consumed, so it reaches the focused control.
        Assert.False(d.EnterIsle(t + 150));

        Assert.Equal(["4006381333931"], okunan);
    }

    [Fact]
    public async Task Simulasyon_POS_sifir_tutari_reddeder_pozitif_tutari_onaylar()
    {
        // A zero delay keeps the simulated terminal from waiting.
        IPosCihazi pos = new SimulasyonPosCihazi(TimeSpan.Zero);

        var red = await pos.OdemeAlAsync(0);
        // Amounts are in hundredths, so 12_50 is 12.50.
        var onay = await pos.OdemeAlAsync(12_50);

        Assert.False(red.Onaylandi);
        Assert.Null(red.Referans);
        Assert.True(onay.Onaylandi);
        // The rejected payment takes no sequence number, so the first approval gets 0001.
        Assert.Matches(@"^SIM-\d{6}-0001$", onay.Referans);
    }
}
