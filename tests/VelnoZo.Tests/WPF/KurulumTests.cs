/*
 * Tests parts of application startup. It checks that the shutdown coordinator stops within its
 * time limit and sorts services into completed, timed-out and failed. It also checks database
 * folder preparation and read-only error detection, binding appsettings from the executable's
 * directory, and hardware settings making a round trip through flat key/value settings.
 */
using Microsoft.Data.Sqlite;
using Microsoft.Extensions.Configuration;
using Microsoft.Extensions.Hosting;
using VelnoZo.Donanim;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.WPF.Altyapi;
using VelnoZo.WPF.Kurulum;
using Xunit;

namespace VelnoZo.Tests.WPF;

public sealed class KurulumTests
{
    [Fact]
    public void Kapanis_sure_sinirinda_biter_ve_asan_hizmeti_raporlar()
    {
        var kapanis = new KapanisKoordinatoru();
        kapanis.Kaydet("Hizli", _ => Task.CompletedTask);
        // The delay ignores the passed token, so only Kapat's time limit can end the wait; it must
        // appear in SuresiAsan.
        kapanis.Kaydet("Takilan", ct => Task.Delay(Timeout.Infinite, CancellationToken.None));
        // The delegate throws synchronously instead of returning a faulted task, and Kapat must
        // still report it as Hatali.
        kapanis.Kaydet("Hatali", _ => throw new InvalidOperationException());
        var saat = System.Diagnostics.Stopwatch.StartNew();

        var rapor = kapanis.Kapat(TimeSpan.FromSeconds(5));

        // The 20-second bound leaves room over the 5-second limit while proving Kapat does not
        // wait for the stuck service.
        Assert.True(saat.Elapsed < TimeSpan.FromSeconds(20));
        Assert.Equal(["Hizli"], rapor.Tamamlanan);
        Assert.Equal(["Takilan"], rapor.SuresiAsan);
        Assert.Equal(["Hatali"], rapor.Hatali);
    }

    [Fact]
    public void Veritabani_klasoru_olusturulur_yazilamayan_klasor_salt_okunur_hatasi_verir()
    {
        // The extra "alt" level means the GUID parent does not exist yet, so Hazirla must create
        // nested directories. Deleting the parent afterwards removes both.
        var klasor = Path.Combine(Path.GetTempPath(), "velnozo-vk-" + Guid.NewGuid().ToString("N"), "alt");
        VeritabaniKlasoru.Hazirla(klasor);
        Assert.True(Directory.Exists(klasor));
        Directory.Delete(Path.GetDirectoryName(klasor)!, recursive: true);

        // /proc/self exists but takes no new files, even for root.
        var ex = Assert.Throws<SqliteException>(() => VeritabaniKlasoru.Hazirla("/proc/self"));
        // Hazirla reports the failure as a SqliteException, and SaltOkunurHatasiMi must recognize
        // it as a read-only error.
        Assert.True(VeritabaniKlasoru.SaltOkunurHatasiMi(ex));
    }

    [Fact]
    public void Appsettings_exe_yanindan_uygulama_ayarlarina_baglanir()
    {
        // As App.OnStartup reads it: the host's configuration, content root beside the exe.
        var builder = Host.CreateApplicationBuilder(new HostApplicationBuilderSettings
        {
            ContentRootPath = AppContext.BaseDirectory
        });

        // Get binds the whole configuration root onto UygulamaAyarlari. The assertions below pin
        // the values from the appsettings file in the output folder.
        var ayarlar = builder.Configuration.Get<UygulamaAyarlari>()!;

        Assert.Equal("Sqlite", ayarlar.Veritabani.Saglayici);
        Assert.Equal("K1", ayarlar.Oturum.KasaKodu);
        Assert.True(ayarlar.Fis.KdvDokumuGoster);
        Assert.Equal(YaziciBaglantiTuru.Windows, ayarlar.Donanim.Yazici.Tur);
        Assert.Equal(BarkodKaynakTuru.KlavyeEmulasyonu, ayarlar.Donanim.BarkodOkuyucu.Tur);
        // Only the host is checked, so the scheme and port may differ.
        Assert.Equal("127.0.0.1", new Uri(ayarlar.Bulut.Adres).Host);
    }

    [Fact]
    public void Donanim_ayarlari_ayar_degerlerine_ve_geri_esler()
    {
        var donanim = new DonanimAyarlari
        {
            Yazici = new YaziciSecenekleri { Tur = YaziciBaglantiTuru.SeriPort, SeriPortAdi = "COM5", KagitGenisligi = KagitGenisligi.Mm58 },
            BarkodOkuyucu = new BarkodOkuyucuSecenekleri { Tur = BarkodKaynakTuru.SeriPort, PortAdi = "COM7", BaudRate = 19200 }
        };
        // Taban flattens the hardware options into key/value pairs. Yazici builds options from a
        // default instance, while OkuyucuyuUygula fills an existing one in place.
        var degerler = new AyarDegerleri(DonanimAyarEslemesi.Taban(donanim));

        var yazici = DonanimAyarEslemesi.Yazici(new YaziciSecenekleri(), degerler);
        var okuyucu = new BarkodOkuyucuSecenekleri();
        DonanimAyarEslemesi.OkuyucuyuUygula(okuyucu, degerler);

        // KesimYap is never set above, so the expected true comes from defaults passing through
        // the mapping.
        Assert.Equal((YaziciBaglantiTuru.SeriPort, "COM5", KagitGenisligi.Mm58, true), (yazici.Tur, yazici.SeriPortAdi, yazici.KagitGenisligi, yazici.KesimYap));
        Assert.Equal((BarkodKaynakTuru.SeriPort, "COM7", 19200), (okuyucu.Tur, okuyucu.PortAdi, okuyucu.BaudRate));

        // Any other reader type is keyboard input.
        DonanimAyarEslemesi.OkuyucuyuUygula(okuyucu, new AyarDegerleri(new Dictionary<string, string> { ["Barkod.OkuyucuTuru"] = "Klavye" }));
        Assert.Equal(BarkodKaynakTuru.KlavyeEmulasyonu, okuyucu.Tur);
    }
}
