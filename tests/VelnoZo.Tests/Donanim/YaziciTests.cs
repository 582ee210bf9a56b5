using System.Net;
using System.Net.Sockets;
using System.Text;
using VelnoZo.Donanim;
using Xunit;

namespace VelnoZo.Tests.Donanim;

public class YaziciTests
{
    /// <summary>
    /// Amounts are in hundredths and quantities in thousandths. Ayran is 2 × 15.00 = 30.00. Tost is
    /// 60.00 less 10.00 discount, which is 50.00. That gives a subtotal of 90.00, a total of 80.00,
    /// 100.00 paid in cash and 20.00 change.
    /// </summary>
    private static FisVerisi Fis() => new(
        "VELNOZO KAFE", ["Merkez Mah. 1"], "K1", "F-000123", new DateTime(2026, 12, 13, 10, 0, 0, DateTimeKind.Utc),
        "Ayse", false, null, null,
        [new FisSatiri("Ayran", 2000, "adet", false, 1500, 0, 3000, 20),
         new FisSatiri("Tost", 1000, "adet", false, 6000, 1000, 5000, 10)],
        AraToplam: 9000, IndirimToplam: 1000, GenelToplam: 8000,
        Kdvler: [new FisKdvSatiri(2000, 2500, 500), new FisKdvSatiri(1000, 4545, 455)],
        Odemeler: [new FisOdemesi("Nakit", 10000)], ParaUstu: 2000, AltBilgiSatirlari: ["Tesekkurler"]);

    /// <summary>Points the printer at an in-test listener on 127.0.0.1 through the target setting and returns what arrived.</summary>
    private static async Task<string> AgYazicisinaBas(YaziciDili dil, Func<IFisYazici, Task> bas)
    {
        // Port 0 lets the OS choose a free port, so parallel tests do not collide.
        var dinleyici = new TcpListener(IPAddress.Loopback, 0);
        dinleyici.Start();
        try
        {
            var port = ((IPEndPoint)dinleyici.LocalEndpoint).Port;
            var ayar = YaziciHedefi.Coz($"127.0.0.1:{port}", new YaziciSecenekleri { Dil = dil });
            // Accepting starts before printing. The stream is copied to its end only after the
            // printer closes its socket, so a printer that keeps the connection open fails at the
            // 10 s timeout.
            var kabul = dinleyici.AcceptTcpClientAsync();
            await bas(DonanimFabrikasi.FisYaziciOlustur(ayar));
            using var istemci = await kabul.WaitAsync(TimeSpan.FromSeconds(10));
            using var bellek = new MemoryStream();
            await istemci.GetStream().CopyToAsync(bellek).WaitAsync(TimeSpan.FromSeconds(10));
            // Latin1 maps each byte to one char, so control bytes can be compared as they were
            // sent.
            return Encoding.Latin1.GetString(bellek.ToArray());
        }
        finally { dinleyici.Stop(); }
    }

    [Fact]
    public async Task EscPos_fis_ag_yazicisina_satirlar_toplamlar_ve_kesimle_gider()
    {
        var b = await AgYazicisinaBas(YaziciDili.EscPos, y => y.YazdirAsync(Fis()));

        Assert.StartsWith("\x1b@", b, StringComparison.Ordinal);
        Assert.Contains("Ayran", b);
        Assert.Contains("Tost", b);
        // Totals are printed with a comma decimal: 8000 prints as "80,00".
        Assert.Matches(@"TOPLAM +80,00", b);
        Assert.Matches(@"Nakit +100,00", b);
        Assert.Contains("%20", b);
        Assert.EndsWith("\x1b" + "d\x04\x1dV\x01", b, StringComparison.Ordinal);
    }

    [Fact]
    public async Task Star_yazici_kendi_komutlarini_alir()
    {
        var b = await AgYazicisinaBas(YaziciDili.Star, y => y.YazdirAsync(Fis()));

        Assert.Contains("Ayran", b);
        Assert.EndsWith("\x1b" + "a\x04\x1b" + "d\x03", b, StringComparison.Ordinal); // Star feed + cut
        Assert.DoesNotContain("\x1dV", b, StringComparison.Ordinal); // no ESC/POS cut
    }

    [Fact]
    public async Task Etiket_yazici_fisi_TSPL_olarak_basar_ve_cekmece_acmaz()
    {
        var b = await AgYazicisinaBas(YaziciDili.Tspl, y => y.YazdirAsync(Fis()));

        Assert.StartsWith("SIZE 80 mm,", b);
        Assert.Contains("TEXT 16,", b);
        Assert.Contains("Ayran", b);
        Assert.EndsWith("PRINT 1,1\r\n", b);
        var etiket = DonanimFabrikasi.FisYaziciOlustur(new YaziciSecenekleri { Tur = YaziciBaglantiTuru.Ag, Adres = "127.0.0.1", Dil = YaziciDili.Zpl });
        // The label language has no drawer command, so opening a drawer throws instead of doing
        // nothing.
        await Assert.ThrowsAsync<FisYazdirmaException>(() => etiket.CekmeceAcAsync());
    }

    [Theory]
    [InlineData("com3", YaziciBaglantiTuru.SeriPort, "COM3", 9100)]
    [InlineData("127.0.0.1:9101", YaziciBaglantiTuru.Ag, "127.0.0.1", 9101)]
    [InlineData("127.0.0.1", YaziciBaglantiTuru.Ag, "127.0.0.1", 9100)]
    [InlineData("EPSON TM-T20III", YaziciBaglantiTuru.Windows, "EPSON TM-T20III", 9100)]
    [InlineData("10.1", YaziciBaglantiTuru.Windows, "10.1", 9100)]
    public void YaziciHedefi_dizgiyi_baglanti_turune_cozer(string hedef, YaziciBaglantiTuru tur, string ad, int port)
    {
        var s = YaziciHedefi.Coz(hedef, new YaziciSecenekleri());

        Assert.Equal(tur, s.Tur);
        Assert.Equal(ad, tur switch { YaziciBaglantiTuru.SeriPort => s.SeriPortAdi, YaziciBaglantiTuru.Ag => s.Adres, _ => s.YaziciAdi });
        Assert.Equal(port, s.Port);
    }

    [Fact]
    public async Task Ulasilamayan_ya_da_tanimsiz_yazici_FisYazdirmaException_verir()
    {
        var dinleyici = new TcpListener(IPAddress.Loopback, 0);
        dinleyici.Start();
        // A free port is taken and the listener stopped at once, so the connection is refused. The
        // 15 s bound keeps a hanging connect from stalling the run.
        var kapaliPort = ((IPEndPoint)dinleyici.LocalEndpoint).Port;
        dinleyici.Stop();

        var ag = DonanimFabrikasi.FisYaziciOlustur(new YaziciSecenekleri { Tur = YaziciBaglantiTuru.Ag, Adres = "127.0.0.1", Port = kapaliPort });
        var hata = await Assert.ThrowsAsync<FisYazdirmaException>(() => ag.YazdirAsync(Fis()).WaitAsync(TimeSpan.FromSeconds(15)));
        Assert.Contains($"127.0.0.1:{kapaliPort}", hata.Message);

        // No target configured, or a target without its address: the "not defined" printer.
        foreach (var s in new[] { new YaziciSecenekleri(), new YaziciSecenekleri { Tur = YaziciBaglantiTuru.Ag } })
            await Assert.ThrowsAsync<FisYazdirmaException>(() => DonanimFabrikasi.FisYaziciOlustur(s).CekmeceAcAsync());
    }

    [Fact]
    public async Task Seri_port_yazici_cekmece_komutunu_porta_yazar_acilmayan_port_hata_verir()
    {
        var port = new SahteSeriPort();
        // The serial connection opens per job. After the drawer command the port is closed and
        // disposed again.
        await new EscPosFisYazici(new SeriPortYaziciBaglantisi("COM7", () => port)).CekmeceAcAsync();

        Assert.Equal(new byte[] { 0x1B, 0x70, 0, 25, 250 }, port.Yazilan.Single());
        Assert.False(port.AcikMi);
        Assert.True(port.Atildi);

        // The open error is wrapped in FisYazdirmaException, and the port name is kept in the
        // message.
        var kapali = new SahteSeriPort { AcmaHatasi = new UnauthorizedAccessException("COM7 in use") };
        var hata = await Assert.ThrowsAsync<FisYazdirmaException>(
            () => new EscPosFisYazici(new SeriPortYaziciBaglantisi("COM7", () => kapali)).YazdirAsync(Fis()));
        Assert.Contains("COM7", hata.Message);
    }
}

/// <summary>
/// Serial port double. Gelen raises VeriAlindi on the calling thread, and Dispose also closes the
/// port.
/// </summary>
internal sealed class SahteSeriPort : ISeriPort
{
    public Exception? AcmaHatasi { get; init; }
    public List<byte[]> Yazilan { get; } = [];
    public bool Atildi { get; private set; }
    public event Action<string>? VeriAlindi;
    public bool AcikMi { get; private set; }
    public void Ac() { if (AcmaHatasi is not null) throw AcmaHatasi; AcikMi = true; }
    public void Kapat() => AcikMi = false;
    public void Yaz(byte[] veri) => Yazilan.Add(veri);
    public void Dispose() { Kapat(); Atildi = true; }
    public void Gelen(string parca) => VeriAlindi?.Invoke(parca);
}
