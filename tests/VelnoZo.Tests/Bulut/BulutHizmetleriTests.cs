using System.IO.Compression;
using System.Security.Cryptography;
using VelnoZo.BulutIstemci;
using Xunit;
using VelnoZo.Ortak;
using VelnoZo.Ortak.Fisler;
using VelnoZo.Ortak.Sozlesmeler;

namespace VelnoZo.Tests.Bulut;

/// <summary>Backup, support, receipt share, VAT assistant and update against the stand-in.</summary>
public sealed class BulutHizmetleriTests
{
    [Fact]
    public async Task Yedek_muhursuz_gonderilmez_cihaz_kimligiyle_yuklenir()
    {
        await using var sunucu = await BulutSunucusu.BaslatAsync();
        await using var tv = await TestVeritabani.SqliteAsync();
        var kasa = new Kasa(tv, sunucu.Ayarlar);
        var dosya = await File.ReadAllBytesAsync(tv.DosyaYolu);
        var yedekleyici = new BulutYedekleyici(kasa.Api, kasa.Kapi, kasa.Depo, TimeProvider.System,
            new SabitYedek(dosya), null, tv.Fabrika);

        Assert.Null(await yedekleyici.GerekirseGonderAsync());
        var dto = await kasa.Api.YedekGonderAsync(dosya, "Gunluk", Kasa.Kimlik.CihazAnahtari, Kasa.Kimlik.Hwid);

        Assert.Equal(dosya.Length, dto.BoyutBayt);
        var kayit = Assert.Single(await sunucu.OkuAsync("yedekler"));
        Assert.Equal(Convert.ToHexString(SHA256.HashData(dosya)), kayit!["sha256"]!.ToString());
    }

    private sealed class SabitYedek(byte[] veri) : IVeritabaniYedekUretici
    {
        public Task<byte[]> UretAsync(CancellationToken ct = default) => Task.FromResult(veri);
    }

    [Fact]
    public async Task Destek_talebi_gider_sunucu_yokken_kuyrukta_bekler_sonra_gider()
    {
        await using var sunucu = await BulutSunucusu.BaslatAsync();
        await using var tv = await TestVeritabani.SqliteAsync();
        var cevrimici = new Kasa(tv, sunucu.Ayarlar);
        var cevrimdisi = new Kasa(tv, new BulutIstemciAyarlari { Adres = BulutSunucusu.BosAdres() });
        DestekTalebiIstegi Talep(string konu) => new(Guid.NewGuid(), konu, DestekOnceligi.Normal, "Fiş yazıcısı kesmiyor.");

        var gitti = await new KasaDestekServisi(cevrimici.Api, Kasa.KimlikAsync, cevrimici.Depo, TimeProvider.System).TalepGonderAsync(Talep("Yazıcı"));
        var bekleyen = await new KasaDestekServisi(cevrimdisi.Api, Kasa.KimlikAsync, cevrimdisi.Depo, TimeProvider.System).TalepGonderAsync(Talep("Çekmece"));
        var servis = new KasaDestekServisi(cevrimici.Api, Kasa.KimlikAsync, cevrimici.Depo, TimeProvider.System);

        Assert.True(gitti.Gonderildi);
        Assert.True(bekleyen.Kuyrukta);
        Assert.Equal(1, await servis.BekleyenSayisiAsync());
        Assert.Equal(1, await servis.KuyruguGonderAsync());
        Assert.Equal(0, await servis.BekleyenSayisiAsync());
        var talepler = (await servis.TalepleriGetirAsync()).Veri!;
        Assert.Equal(["Yazıcı", "Çekmece"], talepler.Select(t => t.Konu));
    }

    [Fact]
    public async Task Fis_paylasim_baglantisi_ve_kdv_asistani_sunucudan_doner()
    {
        await using var sunucu = await BulutSunucusu.BaslatAsync();
        await using var tv = await TestVeritabani.SqliteAsync();
        var kasa = new Kasa(tv, sunucu.Ayarlar);
        var fis = new PaylasilanFisDto("Kafe", [], "K1-000001", DateTime.UtcNow, [], 1000, 0, 1000, [], []);

        var paylasim = await new BulutFisPaylasici(kasa.Api, Kasa.KimlikAsync, sunucu.Adres).PaylasAsync(Guid.NewGuid(), fis);
        var kdv = await new BulutKdvAsistani(kasa.Api, Kasa.KimlikAsync).SorAsync(new KdvSorusuIstegi("Türk kahvesi", "İçecek", null, new DateOnly(2026, 1, 1)));

        var kayit = Assert.Single(await sunucu.OkuAsync("paylasimlar"));
        Assert.Equal(FisPaylasimi.SayfaAdresi(sunucu.Adres, kayit!["belirtec"]!.ToString()), paylasim.Adres);
        Assert.Equal(20, kdv.Oneri?.OranYuzde);
    }

    [Fact]
    public async Task Guncelleme_paketi_bulunur_ozeti_denetlenir_klasorunden_tasamaz()
    {
        await using var sunucu = await BulutSunucusu.BaslatAsync();
        await using var tv = await TestVeritabani.SqliteAsync();
        var kasa = new Kasa(tv, sunucu.Ayarlar);
        var calisma = Path.Combine(tv.Klasor, "guncelleme");
        Paket(Path.Combine(sunucu.PaketKlasoru, "VelnoZo-2.0.0.zip"), "VelnoZo.dll");
        // As registered by the program; this build carries no release keys, so the SHA-256 is the check.
        var servis = new AutoUpdaterServisi(kasa.Api, "1.0.0", tv.Klasor, calisma, KimlikAsync, SurumGuveni.Halka);

        var yanit = await servis.KontrolAsync();
        Assert.True(yanit?.GuncellemeVar);
        var paket = yanit!.Paket!;
        await Assert.ThrowsAsync<GuncellemeHatasi>(() => servis.IndirVeHazirlaAsync(paket with { Sha256 = new string('0', 64) }));
        var hazirlik = await servis.IndirVeHazirlaAsync(paket);
        Assert.True(File.Exists(Path.Combine(hazirlik, "VelnoZo.dll")));

        Paket(Path.Combine(sunucu.PaketKlasoru, "VelnoZo-3.0.0.zip"), "../disari.dll");
        var kacak = (await servis.KontrolAsync())!.Paket!;
        var hata = await Assert.ThrowsAsync<GuncellemeHatasi>(() => servis.IndirVeHazirlaAsync(kacak));
        Assert.Contains("geçersiz dosya yolu", hata.Message);
        Assert.False(File.Exists(Path.Combine(calisma, "disari.dll")));

        // The updater is started from a copy with the documented command line.
        var argumanlar = Path.Combine(tv.Klasor, "argumanlar.txt");
        var sahte = Path.Combine(tv.Klasor, "VelnoZo.Guncelleyici.exe");
        await File.WriteAllTextAsync(sahte, $"#!/bin/sh\necho \"$@\" > '{argumanlar}'\nsleep 3\n");
        File.SetUnixFileMode(sahte, (UnixFileMode)0b111_101_101);
        servis.UygulayiciyiBaslat(hazirlik);
        Assert.Equal($"--pid {Environment.ProcessId} --kaynak {hazirlik} --hedef {tv.Klasor} --baslat VelnoZo.exe",
            (await File.ReadAllTextAsync(argumanlar)).Trim());
    }

    private static Task<(string?, string?)?> KimlikAsync(CancellationToken _) =>
        Task.FromResult<(string?, string?)?>((Kasa.Kimlik.CihazAnahtari, Kasa.Kimlik.Hwid));

    private static void Paket(string yol, string girdi)
    {
        using var zip = ZipFile.Open(yol, ZipArchiveMode.Create);
        using var s = zip.CreateEntry(girdi).Open();
        s.Write("içerik"u8);
    }
}
