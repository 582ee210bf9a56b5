/*
 * Covers the management-panel sections end to end. KurAsync seeds a database and signs in the
 * manager. It then builds YonetimBaglami with recording dialogs, a folder-backed file dialog, and
 * optional system services, cloud channel, import preview and denomination-count callbacks. Each
 * test selects a section with BolumSecAsync, sets form texts as a user would, runs the command,
 * then checks the section's message and the rows in SQLite. Money texts become hundredths and
 * quantity texts thousandths, so "15,00" is 1500 and "-3" is -3000. IkiSatisAsync writes two sales
 * for the report sections.
 */
using System.Reflection;
using System.Text;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Sifirlama;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Servisler.Oturum;
using VelnoZo.Servisler.Satislar;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.YonetimPaneli;
using VelnoZo.Tests.Sunum;
using Microsoft.EntityFrameworkCore;
using Xunit;

namespace VelnoZo.Tests.SunumYonetim;

/// <summary>Dosya penceresi yerine: kaydedileni klasöre yazar, açılacak dosyayı sıradan verir.</summary>
internal sealed class SahteDosya(string klasor) : IDosyaDiyalogu
{
    public Queue<string> Acilacak { get; } = new();
    public List<string> Kaydedilen { get; } = [];
    public async Task<string?> KaydetAsync(string varsayilanAd, string filtre, byte[] icerik)
    {
        // Writes into the test database's folder under the suggested name, so a second save with
        // the same name overwrites the first file. The full path is returned as if the user had
        // chosen it.
        var yol = Path.Combine(klasor, varsayilanAd);
        await File.WriteAllBytesAsync(yol, icerik);
        Kaydedilen.Add(yol);
        return yol;
    }
    /// <summary>
    /// Returns the next queued path. With the queue empty it returns null, as if the dialog had
    /// been cancelled.
    /// </summary>
    public Task<string?> AcAsync(string filtre) => Task.FromResult(Acilacak.Count > 0 ? Acilacak.Dequeue() : null);
}

/// <summary>Sistem hizmetleri yerine: yalnız otomatik yedeği "alır" ve etiketini tutar.</summary>
public class SahteSistem : DispatchProxy
{
    public List<string> Yedekler { get; } = [];
    /// <summary>
    /// DispatchProxy.Create needs a public, non-sealed proxy type with a parameterless constructor.
    /// Every ISistemHizmetleri call lands here, and anything other than OtomatikYedekAlAsync throws
    /// NotSupportedException.
    /// </summary>
    protected override object? Invoke(MethodInfo? yontem, object?[]? argumanlar)
    {
        if (yontem!.Name != nameof(ISistemHizmetleri.OtomatikYedekAlAsync)) throw new NotSupportedException(yontem.Name);
        // The first argument must be a string label, which is recorded in call order. The returned
        // task always carries the same file name.
        Yedekler.Add((string)argumanlar![0]!);
        return Task.FromResult("yedek.db");
    }
}

/// <summary>Bulut kanalı yerine: tek terminal verir, kaydedilen yönlendirmeyi tutup geri verir.</summary>
internal sealed class SahteKanal : VelnoZo.BulutIstemci.IPlatformBulutKanali
{
    /// <summary>
    /// A single static id serves as both the register's own device and its only terminal, so tests
    /// can assign to it without a lookup.
    /// </summary>
    public static readonly Guid Cihaz = Guid.NewGuid();
    public VelnoZo.Ortak.Platform.BildirimYonlendirmeDto? Kaydedilen { get; private set; }
    /// <summary>
    /// Returns the last saved routing when there is one, otherwise the empty routing. A reload
    /// after saving therefore shows what was saved.
    /// </summary>
    public Task<VelnoZo.Ortak.Platform.PlatformKasaAyarlariDto?> AyarlarAsync(CancellationToken ct = default)
        => Task.FromResult(new VelnoZo.Ortak.Platform.PlatformKasaAyarlariDto(Cihaz, [],
            Kaydedilen ?? VelnoZo.Ortak.Platform.BildirimYonlendirmeDto.Bos, [new(Cihaz, "Kasa", "K1", DateTime.UtcNow)]));
    public Task<VelnoZo.Ortak.Platform.BildirimYonlendirmeDto> YonlendirmeKaydetAsync(VelnoZo.Ortak.Platform.BildirimYonlendirmeDto m, CancellationToken ct = default)
        => Task.FromResult(Kaydedilen = m);
    /// <summary>
    /// The remaining channel calls throw, so a test using this channel must not reach them.
    /// </summary>
    public Task<Guid?> KendiCihazIdAsync(CancellationToken ct = default) => throw new NotSupportedException();
    public Task<VelnoZo.Ortak.Platform.BildirimYonlendirmeDto> YonlendirmeAsync(CancellationToken ct = default) => throw new NotSupportedException();
    public Task<VelnoZo.Ortak.Platform.PlatformKabulYaniti> KabulAsync(Guid bulutId, CancellationToken ct = default) => throw new NotSupportedException();
    public Task<VelnoZo.Ortak.Platform.PlatformKabulYaniti> DurumAsync(Guid bulutId, VelnoZo.Ortak.Platform.PlatformSiparisAsamasi asama, string? sebep, CancellationToken ct = default) => throw new NotSupportedException();
    public Task<Guid?> SiparisKaydetAsync(VelnoZo.Ortak.Platform.PlatformSiparisDto s, CancellationToken ct = default) => throw new NotSupportedException();
}

/// <summary>Yönetim Paneli, 007'nin kurduğu gibi: yönetici oturumu, gerçek servisler, gerçek SQLite.</summary>
public class YonetimPaneliTests
{
    /// <summary>
    /// Disposing the environment disposes the test database, which is why tests hold it with await
    /// using.
    /// </summary>
    private sealed record Ortam(TestVeritabani Tv, YonetimPaneliViewModel Panel, SahteDiyalog Diyalog, SahteDosya Dosya) : IAsyncDisposable
    {
        public ValueTask DisposeAsync() => Tv.DisposeAsync();
    }

    /// <summary>
    /// Every argument is optional. With none, the panel runs with no system services, no cloud
    /// channel and no callbacks.
    /// </summary>
    private static async Task<Ortam> KurAsync(ISistemHizmetleri? sistem = null,
        Func<UrunAktarimOnizlemeViewModel, Task>? onizleme = null, VelnoZo.BulutIstemci.IPlatformBulutKanali? kanal = null,
        Func<KupurSayimViewModel, Task>? kupurSayimi = null, VelnoZo.BulutIstemci.BulutIstemciAyarlari? bulut = null)
    {
        var tv = await SunumOrtami.KurAsync();
        var oturum = await SunumOrtami.GirisAsync(tv, "900", "9000");
        // Bulut verilirse kanal ve platform otomasyonu 007'deki gibi: BulutIstemciEkle'nin kanalı, PlatformKayitlari'nın otomasyonu.
        kanal ??= bulut is null ? null : new Bulut.Kasa(tv, bulut).Kanal;
        // An explicit kanal wins. With only bulut set, the channel comes from the Bulut.Kasa
        // setup. Platform automation is built only when bulut is given, using that channel.
        var platformlar = bulut is null ? null : new VelnoZo.Sunum.Platform.PlatformOtomasyonu(tv.Fabrika, new VelnoZo.Servisler.Platform.DpapiGizliVeriKoruyucu(), kanal: kanal);
        var diyalog = new SahteDiyalog();
        var dosya = new SahteDosya(tv.Klasor);
        // SahteOnay(null) refuses every manager-approval request.
        var baglam = new YonetimBaglami(tv.Fabrika, oturum, diyalog, new SahteOnay(null), new SahteYazici(), new FisAyarlari { IsletmeAdi = "Test" })
        { Dosya = dosya, Sistem = sistem, AktarimOnizlemeGoster = onizleme, PlatformKanali = kanal, Platformlar = platformlar, KupurSayimiGoster = kupurSayimi };
        return new Ortam(tv, new YonetimPaneliViewModel(baglam, new SahteGezinme()), diyalog, dosya);
    }

    [Fact]
    public async Task Urun_karti_barkodla_kaydedilir_fiyati_degisir_bos_ad_reddedilir()
    {
        await using var o = await KurAsync();
        var u = o.Panel.Urunler;
        await o.Panel.BolumSecAsync(u);

        u.YeniUrun();
        u.FormAd = "Ayran";
        // The product is saved with a barcode and the price text "12,50".
        u.FormBarkodMetni = "8690000000017";
        u.FormSatisFiyatiMetni = "12,50";
        await u.KaydetAsync();
        Assert.Equal(MesajTuru.Basari, u.MesajTuru);
        await using (var db = o.Tv.Ac())
        {
            var urun = await db.Urunler.Include(x => x.Barkodlar).SingleAsync(x => x.Ad == "Ayran");
            Assert.Contains(urun.Barkodlar, b => b.Barkod == "8690000000017");
        }

        // The new price applies to the product that stays selected after the save, so Ayran
        // becomes 1500.
        u.YeniFiyatMetni = "15,00";
        await u.FiyatGuncelleAsync();
        Assert.Equal(MesajTuru.Basari, u.MesajTuru);
        await using (var db = o.Tv.Ac())
            Assert.Equal(1500, (await db.Urunler.SingleAsync(x => x.Ad == "Ayran")).SatisFiyati);

        // A new form with a price but no name fails. The same text appears both as the section
        // message and as the field error.
        u.YeniUrun();
        u.FormSatisFiyatiMetni = "5";
        await u.KaydetAsync();
        Assert.Equal("Ürün adı boş olamaz.", u.Mesaj);
        Assert.Equal("Ürün adı boş olamaz.", u.AdHatasi);
    }

    [Fact]
    public async Task Secili_urunlere_toplu_fiyat_uygulanir()
    {
        await using var o = await KurAsync();
        var u = o.Panel.Urunler;
        await o.Panel.BolumSecAsync(u);
        u.YeniUrun();
        u.FormAd = "Gazoz";
        u.FormSatisFiyatiMetni = "10";
        await u.KaydetAsync();

        // "=24,90" is the answer to the bulk-price text prompt. Starting from a price of 10, Gazoz
        // ends at 2490, so the text sets the price outright.
        o.Diyalog.Metinler.Enqueue("=24,90");
        // The selection is passed as a list of object, the way a multi-select grid hands over its
        // items.
        await u.TopluFiyatAsync(u.Urunler.Where(x => x.Ad == "Gazoz").ToList<object>());
        Assert.True(u.MesajTuru == MesajTuru.Basari, u.Mesaj);
        await using var db = o.Tv.Ac();
        Assert.Equal(2490, (await db.Urunler.SingleAsync(x => x.Ad == "Gazoz")).SatisFiyati);
    }

    [Fact]
    public async Task Urunler_excele_aktarilip_geri_yuklenir()
    {
        await using var o = await KurAsync();
        var u = o.Panel.Urunler;
        await o.Panel.BolumSecAsync(u);
        u.YeniUrun();
        u.FormAd = "Su";
        u.FormSatisFiyatiMetni = "5";
        await u.KaydetAsync();

        // A null selection exports the full list, and exactly one file is written.
        await u.ExcelAktarAsync(null);
        Assert.Single(o.Dosya.Kaydedilen);

        // Başka bir kasanın veritabanına geri yüklenir (kurulumda olan ürünler atlanır).
        await using var o2 = await KurAsync();
        await o2.Panel.BolumSecAsync(o2.Panel.Urunler);
        // The exported file path is queued for the second environment's open dialog, so the load
        // reads the file the first environment wrote.
        o2.Dosya.Acilacak.Enqueue(o.Dosya.Kaydedilen[0]);
        await o2.Panel.Urunler.ExcelYukleAsync();
        await using var db = o2.Tv.Ac();
        Assert.True(await db.Urunler.AnyAsync(x => x.Ad == "Su"));
    }

    [Fact]
    public async Task Tek_secili_urun_aktarilinca_yalniz_o_urun_yazilir()
    {
        await using var o = await KurAsync();
        var u = o.Panel.Urunler;
        await o.Panel.BolumSecAsync(u);

        // A selection of one product is passed, and reading the file back yields a single row with
        // that product's name.
        await u.ExcelAktarAsync(u.Urunler.Take(1).ToList<object>());
        await using var akis = File.OpenRead(Assert.Single(o.Dosya.Kaydedilen));
        var satir = Assert.Single(VelnoZo.Servisler.KatalogVeCari.UrunAktarimServisi.ExcelOku(akis).StSatirlar);
        Assert.Equal(u.Urunler[0].Ad, satir.Ad);
    }

    [Fact]
    public async Task Mal_kabul_ve_elle_duzeltme_stoga_yazilir()
    {
        await using var o = await KurAsync();
        var u = o.Panel.Urunler;
        await o.Panel.BolumSecAsync(u);
        u.YeniUrun();
        u.FormAd = "Çay";
        u.FormSatisFiyatiMetni = "10";
        await u.KaydetAsync();

        var s = o.Panel.Stok;
        await o.Panel.BolumSecAsync(s);
        // A newly saved supplier becomes the selected supplier.
        s.YeniTedarikciAc();
        s.YeniTedarikciAdi = "Toptancı";
        await s.YeniTedarikciKaydetAsync();
        Assert.Equal("Toptancı", s.SeciliTedarikci?.Ad);

        var cay = s.TumUrunSecenekleri.Single(x => x.Ad == "Çay");
        s.DuzeltmeUrunu = cay;
        s.DuzeltmeTuru = s.DuzeltmeTurleri.Single(t => t.Deger == VelnoZo.Data.Varliklar.StokHareketTuru.Duzeltme);
        // "7" with type Duzeltme adds 7000, that is 7 units.
        s.DuzeltmeMiktarMetni = "7";
        s.DuzeltmeAciklama = "Sayım";
        await s.DuzeltAsync();
        Assert.Equal(MesajTuru.Basari, s.MesajTuru);
        // A correction takes stock out with a minus sign.
        s.DuzeltmeMiktarMetni = "-3";
        // The description changes for the second movement.
        s.DuzeltmeAciklama = "Kırık";
        await s.DuzeltAsync();
        Assert.Equal(MesajTuru.Basari, s.MesajTuru);
        await using var db = o.Tv.Ac();
        var urun = await db.Urunler.SingleAsync(x => x.Ad == "Çay");
        // The new product starts at 0, so 7 − 3 = 4 units, stored as 4000. The second movement is
        // kept as -3000.
        Assert.Equal(4000, urun.MevcutStok);
        Assert.Contains(await db.StokHareketleri.Where(h => h.UrunId == urun.Id).ToListAsync(),
            h => h.Tur == VelnoZo.Data.Varliklar.StokHareketTuru.Duzeltme && h.Miktar == -3000);
    }

    [Fact]
    public async Task Alan_ve_masa_eklenir()
    {
        await using var o = await KurAsync();
        var m = o.Panel.Masalar;
        await o.Panel.BolumSecAsync(m);
        // A new area is saved and then shows up in the area list.
        m.YeniAlan();
        m.AlanFormAd = "Bahçe";
        await m.AlanKaydetAsync();
        Assert.Contains(m.Alanlar, a => a.Ad == "Bahçe");

        m.YeniMasa();
        m.FormNoMetni = "42";
        // The table's area is picked from AlanSecenekleri, the choices the form offers.
        m.FormAlan = m.AlanSecenekleri.First(a => a.Ad == "Bahçe");
        await m.KaydetAsync();
        Assert.Equal(MesajTuru.Basari, m.MesajTuru);
        await using var db = o.Tv.Ac();
        Assert.True(await db.Masalar.AnyAsync(x => x.No == 42));
    }

    [Fact]
    public async Task Pasif_alandaki_masa_duzenlenip_kaydedilince_alaninda_kalir()
    {
        await using var o = await KurAsync();
        var m = o.Panel.Masalar;
        await o.Panel.BolumSecAsync(m);
        m.YeniAlan();
        m.AlanFormAd = "Bahçe";
        await m.AlanKaydetAsync();
        m.YeniMasa();
        m.FormNoMetni = "42";
        m.FormAlan = m.AlanSecenekleri.First(a => a.Ad == "Bahçe");
        // Table 42 is created in Bahçe, and then the area is deactivated directly in the database.
        await m.KaydetAsync();
        await using (var db = o.Tv.Ac())
        {
            (await db.MasaAlanlari.SingleAsync(a => a.Ad == "Bahçe")).Aktif = false;
            await db.SaveChangesAsync();
        }

        // The forms are reset and reloaded, so the edit starts from data where Bahçe is inactive.
        m.YeniAlan();
        m.YeniMasa();
        await m.YukleAsync();
        m.SeciliMasa = m.Masalar.Single(x => x.No == 42);
        // Only the name changes. The save succeeds and the table keeps Bahçe's AlanId even though
        // the area is inactive.
        m.FormAd = "Köşe";
        await m.KaydetAsync();
        Assert.True(m.MesajTuru == MesajTuru.Basari, m.Mesaj);
        await using var db2 = o.Tv.Ac();
        var masa = await db2.Masalar.SingleAsync(x => x.No == 42);
        Assert.Equal("Köşe", masa.Ad);
        Assert.Equal((await db2.MasaAlanlari.SingleAsync(a => a.Ad == "Bahçe")).Id, masa.AlanId);
    }

    [Fact]
    public async Task Ayar_degistirilip_kaydedilir()
    {
        await using var o = await KurAsync();
        var a = o.Panel.Ayarlar;
        await o.Panel.BolumSecAsync(a);
        // The edit goes through the Taslak dictionary. KaydetAsync returns true and writes the
        // value to the Ayarlar row with that key.
        a.Taslak["Gorunum.Tema"] = "Acik";
        Assert.True(await a.KaydetAsync());
        await using var db = o.Tv.Ac();
        Assert.Equal("Acik", (await db.Ayarlar.SingleAsync(x => x.Anahtar == "Gorunum.Tema")).Deger);
    }

    [Fact]
    public async Task Bildirim_yonlendirmesi_ekrandaki_matrisle_kaydedilir()
    {
        var kanal = new SahteKanal();
        await using var o = await KurAsync(kanal: kanal);
        await o.Panel.BolumSecAsync(o.Panel.Ayarlar);
        var y = o.Panel.Ayarlar.Yonlendirme;
        // Deselects the first source of the only terminal and assigns the first order owner to the
        // channel's device.
        y.Terminaller[0].Kaynaklar[0].Secili = false;
        y.Sahipler[0].SeciliCihazId = SahteKanal.Cihaz;
        await y.KaydetCommand.ExecuteAsync(null);
        // The saved routing has one terminal, without the deselected source, and with the first
        // owner's platform.
        var t = Assert.Single(kanal.Kaydedilen!.Terminaller);
        Assert.DoesNotContain(y.Terminaller[0].Kaynaklar[0].Kaynak, t.Kaynaklar);
        Assert.Equal([y.Sahipler[0].Platform], t.SiparisSahibiPlatformlar);
        // After saving, the screen still shows the source as deselected, because the channel
        // returns what was saved.
        Assert.False(y.Terminaller[0].Kaynaklar[0].Secili);
    }

    [Fact]
    public async Task Lisanssiz_kasada_ayarlar_yuklenir_yonlendirme_bulut_uyarisi_gosterir()
    {
        await using var sunucu = await Bulut.BulutSunucusu.BaslatAsync();
        // A freshly started cloud server gives no license, so the panel has no cloud connection.
        await using var o = await KurAsync(bulut: sunucu.Ayarlar);
        var a = o.Panel.Ayarlar;
        await o.Panel.BolumSecAsync(a);
        // Routing reports a warning instead of failing. Settings choices and platform cards still
        // load.
        Assert.False(a.Yonlendirme.BulutVar);
        Assert.Equal(MesajTuru.Uyari, a.Yonlendirme.MesajTuru);
        Assert.Contains("VelnoZo'a bağlı değil", a.Yonlendirme.Mesaj);
        Assert.NotEmpty(a.Secenekler!["Urun.VarsayilanKdv"]);
        Assert.NotEmpty(a.Platformlar.Kartlar);
    }

    [Fact]
    public async Task Lisanssiz_kasada_test_modundaki_platformun_test_siparisi_kaydedilir_paket_olarak_kabul_edilir()
    {
        await using var sunucu = await Bulut.BulutSunucusu.BaslatAsync();
        await using var o = await KurAsync(bulut: sunucu.Ayarlar);
        await o.Panel.BolumSecAsync(o.Panel.Ayarlar);
        var kart = o.Panel.Ayarlar.Platformlar.Kartlar[0];
        // The first platform card is set to active and test mode, and then saved.
        kart.Aktif = kart.TestModu = true;
        await o.Panel.Ayarlar.Platformlar.KaydetAsync(kart);
        Assert.Equal(MesajTuru.Basari, o.Panel.Ayarlar.Platformlar.MesajTuru);

        var p = o.Panel.PlatformSiparisleri;
        await o.Panel.BolumSecAsync(p);
        // The platform-orders section chooses the saved test-mode platform as its test platform.
        Assert.Equal(kart.Platform, p.TestPlatformu);
        // A test order is created and accepted. With no license, the order is recorded locally.
        await p.TestSiparisiOlusturAsync();
        var yeni = Assert.Single(p.Siparisler);
        await p.KabulEtAsync(yeni);
        Assert.True(p.MesajTuru == MesajTuru.Basari, p.Mesaj);
        await using var db = o.Tv.Ac();
        Assert.Equal(PlatformSiparisDurumu.Kabul, (await db.PlatformSiparisleri.SingleAsync()).Durum);
        // Acceptance moves the order to Kabul and opens an adisyon on the Paket channel.
        Assert.Equal(SatisKanali.Paket, (await db.Adisyonlar.SingleAsync()).Kanal);
    }

    [Fact]
    public async Task Kampanya_ve_kupon_olusturulur()
    {
        await using var o = await KurAsync();
        var k = o.Panel.Kampanyalar;
        await o.Panel.BolumSecAsync(k);
        // A campaign is saved with name and value only, and it appears in the list.
        k.YeniKampanya();
        k.FormAd = "Çay saati";
        k.FormDeger = "10";
        await k.KaydetAsync();
        Assert.True(k.MesajTuru == MesajTuru.Basari, k.Mesaj);
        Assert.Contains(k.Kampanyalar, x => x.Ad == "Çay saati");

        var c = o.Panel.Kuponlar;
        await o.Panel.BolumSecAsync(c);
        // A coupon is saved with code and value.
        c.YeniKupon();
        c.KuponKodu = "HOSGELDIN";
        c.KuponDeger = "10";
        await c.KuponKaydetAsync();
        Assert.True(c.MesajTuru == MesajTuru.Basari, c.Mesaj);
    }

    [Fact]
    public async Task Pasif_urune_kurulu_kampanya_kaydedilince_kapsami_korunur()
    {
        await using var o = await KurAsync();
        var k = o.Panel.Kampanyalar;
        await o.Panel.BolumSecAsync(k);
        k.YeniKampanya();
        k.FormAd = "Çay saati";
        k.FormDeger = "10";
        // Takes the first scope tied to a product and keeps its id for the later checks.
        k.FormKapsam = k.Kapsamlar.First(x => x.UrunId is not null);
        var urunId = k.FormKapsam.UrunId;
        await k.KaydetAsync();
        await using (var db = o.Tv.Ac())
        {
            (await db.Urunler.SingleAsync(u => u.Id == urunId)).Aktif = false;
            // The product is made inactive after the campaign is saved.
            await db.SaveChangesAsync();
        }

        // Reloads, then selects and renames the only campaign. The save keeps UrunId although the
        // product is now inactive.
        k.YeniKampanya();
        await k.YukleAsync();
        k.SeciliKampanya = k.Kampanyalar.Single();
        k.FormAd = "Çay saati 2";
        await k.KaydetAsync();
        Assert.True(k.MesajTuru == MesajTuru.Basari, k.Mesaj);
        await using (var db = o.Tv.Ac())
            Assert.Equal(urunId, (await db.Kampanyalar.SingleAsync()).UrunId);

        // Bölüm yeniden açılınca seçili kampanyanın kapsamı formda kalır.
        await o.Panel.BolumSecAsync(o.Panel.Kuponlar);
        // Switches to coupons and back, then saves again. The product scope stays in the form and
        // in the database.
        await o.Panel.BolumSecAsync(k);
        await k.KaydetAsync();
        Assert.True(k.MesajTuru == MesajTuru.Basari, k.Mesaj);
        await using (var db = o.Tv.Ac())
            Assert.Equal(urunId, (await db.Kampanyalar.SingleAsync()).UrunId);
    }

    [Fact]
    public async Task Personel_eklenir_rol_yetkisi_degisir_ve_yapilanlarda_gorunur()
    {
        await using var o = await KurAsync();
        var p = o.Panel.PersonelYetki;
        await o.Panel.BolumSecAsync(p);
        p.YeniPersonel();
        p.PersonelAd = "Ayşe Kasa";
        p.PersonelKod = "205";
        // The same PIN is set in both fields, as the confirmation requires. PersonelKaydetAsync
        // returns true on success and otherwise leaves the reason in Mesaj.
        p.YeniPin = p.YeniPinTekrar = "4826";
        Assert.True(await p.PersonelKaydetAsync(), p.Mesaj);

        // Flips the Iade permission on the first non-manager role, whatever its current state, and
        // then saves the role.
        p.SeciliRol = p.Roller.First(r => !r.YoneticiMi);
        var iade = p.YetkiGruplari.SelectMany(g => g.Ogeler).Single(y => y.Yetki == VelnoZo.Data.Varliklar.Yetki.Iade);
        iade.Secili = !iade.Secili;
        Assert.True(await p.RolKaydetAsync(), p.Mesaj);
        await using (var db = o.Tv.Ac())
            Assert.True(await db.Personeller.AnyAsync(x => x.KullaniciKodu == "205"));

        var t = o.Panel.TumYapilanlar;
        await o.Panel.BolumSecAsync(t);
        // The all-actions log lists at least one record after the saves above.
        await t.ListeleAsync();
        Assert.NotEmpty(t.Kayitlar);
    }

    [Fact]
    public async Task Finans_gideri_ve_odeme_turu_eklenir()
    {
        await using var o = await KurAsync();
        var f = o.Panel.Finans;
        await o.Panel.BolumSecAsync(f);
        f.YeniOdemeAdi = "Ticket";
        // A new payment type is added by name and then appears in the type list.
        await f.OdemeTuruEkleAsync();
        Assert.Contains(f.OdemeTurleri, t => t.Ad == "Ticket");
        f.GiderTutarMetni = "150";
        await f.GiderEkleAsync();
        Assert.True(f.MesajTuru == MesajTuru.Basari, f.Mesaj);
        // The expense text "150" is stored as 15000.
        Assert.Contains(f.Giderler, g => g.Gider.Tutar == 15000);
    }

    [Fact]
    public async Task Musteri_kaydedilir_borcu_yokken_tahsilat_reddedilir()
    {
        await using var o = await KurAsync();
        var c = o.Panel.Cariler;
        await o.Panel.BolumSecAsync(c);
        c.YeniMusteri();
        c.MusteriAd = "Ali Veli";
        // A customer is saved with only a name.
        await c.MusteriKaydetAsync();
        Assert.True(c.MesajTuru == MesajTuru.Basari, c.Mesaj);
        c.TahsilatTutariMetni = "40";
        await c.TahsilatAlAsync();
        // A new customer has no debt, so a collection of "40" is rejected with a message naming
        // the customer.
        Assert.Equal("'Ali Veli' müşterisinin borcu yok.", c.Mesaj);
    }

    [Fact]
    public async Task Recete_maliyeti_alis_fiyatindan_gelir()
    {
        await using var o = await KurAsync();
        var u = o.Panel.Urunler;
        await o.Panel.BolumSecAsync(u);
        u.YeniUrun();
        u.FormAd = "Kola";
        u.FormSatisFiyatiMetni = "20";
        // "9,90" is the purchase price, stored as 990.
        u.FormAlisFiyatiMetni = "9,90";
        await u.KaydetAsync();

        var r = o.Panel.ReceteMaliyet;
        await o.Panel.BolumSecAsync(r);
        // Including products without a recipe brings Kola into the list. Its cost of 990 comes
        // from the purchase price, not from "Maliyet yok".
        r.YalnizReceteliler = false;
        var kola = r.Satirlar.Single(x => x.Satir.UrunAdi == "Kola");
        Assert.Equal(990, kola.Satir.Maliyet);
        Assert.NotEqual("Maliyet yok", kola.KaynakMetni);
    }

    [Fact]
    public async Task Elle_kaynaktan_gelen_platform_siparisi_kabul_edilir()
    {
        await using var o = await KurAsync();
        var p = o.Panel.PlatformSiparisleri;
        await o.Panel.BolumSecAsync(p);
        // Without a cloud channel, the test order comes from the manual source and is listed as
        // new.
        await p.TestSiparisiOlusturAsync();
        var yeni = p.Siparisler.First(x => x.YeniMi);
        // Acceptance must not end in an error, and the order's status becomes Kabul.
        await p.KabulEtAsync(yeni);
        Assert.NotEqual(MesajTuru.Hata, p.MesajTuru);
        await using var db = o.Tv.Ac();
        Assert.Equal(VelnoZo.Data.Varliklar.PlatformSiparisDurumu.Kabul,
            (await db.PlatformSiparisleri.SingleAsync(x => x.Id == yeni.Siparis.Id)).Durum);
    }

    [Fact]
    public async Task Kasa_devri_yeni_vardiyayi_acar_vardiya_kupur_sayimiyla_kapatilir()
    {
        // The count callback enters 2 notes of 2000, so 4000, and confirms. It runs when a shift
        // is closed.
        await using var o = await KurAsync(kupurSayimi: s =>
        {
            s.Satirlar.Single(x => x.Deger == 2000).AdetMetni = "2";
            s.Onayla();
            return Task.CompletedTask;
        });
        var k = o.Panel.KasaDevri;
        await o.Panel.BolumSecAsync(k);
        // Opening cash 100, counted 100, handed over 40. The handover closes the first shift and
        // opens a second one with 4000.
        k.AcilisNakdiMetni = "100";
        Assert.True(await k.VardiyaAcAsync(), k.Mesaj);
        k.SayilanNakitMetni = "100";
        k.DevredilenNakitMetni = "40";
        Assert.True(await k.KasaDevriYapAsync(), k.Mesaj);

        var v = o.Panel.Vardiyalar;
        await o.Panel.BolumSecAsync(v);
        // Closes the only open shift, the second one, through the count callback.
        v.SeciliVardiya = v.Vardiyalar.Single(x => x.AcikMi);
        await v.VardiyaKapatAsync();
        await using var db = o.Tv.Ac();
        // Ordering by opening time puts the handover-opened shift at index 1.
        var vardiyalar = await db.Vardiyalar.OrderBy(x => x.AcilisZamani).ToListAsync();
        Assert.Equal(2, vardiyalar.Count);
        Assert.All(vardiyalar, x => Assert.Equal(VelnoZo.Data.Varliklar.VardiyaDurumu.Kapali, x.Durum));
        // The second shift opened with the 40,00 handed over, and the count of 2 × 2000 recorded
        // 4000 together with its breakdown.
        Assert.Equal(4000, vardiyalar[1].AcilisNakdi);
        Assert.Equal(4000, vardiyalar[1].SayilanNakit);
        Assert.NotNull(vardiyalar[1].SayimDokumu);
    }

    /// <summary>Vardiya panelden açılır; iki satış (nakit, kart) satış servisinden yazılır.</summary>
    private static async Task IkiSatisAsync(Ortam o)
    {
        // The shift is opened through the panel first. Then the sales are written through the
        // sales service.
        await o.Panel.BolumSecAsync(o.Panel.KasaDevri);
        Assert.True(await o.Panel.KasaDevri.VardiyaAcAsync());
        await using var db = o.Tv.Ac();
        var kasa = await db.Kasalar.Select(k => k.Id).FirstAsync();
        var yonetici = await SunumOrtami.PersonelIdAsync(o.Tv, "900");
        // Takes the first active product with a positive price and a whole-number unit, so a
        // quantity of 1000, one unit, is valid.
        var urun = await db.Urunler.Where(u => u.Aktif && u.SatisFiyati > 0 && !u.Birim.OndalikliMi).FirstAsync();
        // Writes one sale paid in cash and one paid by card, each paying exactly one unit's price
        // with a new request id.
        foreach (var tur in new[] { OdemeTuru.Nakit, OdemeTuru.Kart })
            await new SatisServisi(db).SatisiTamamlaAsync(new SatisTamamlaIstegi
            {
                IstekId = Guid.NewGuid(), KasaId = kasa, PersonelId = yonetici,
                Satirlar = [new SepetSatiri { UrunId = urun.Id, Miktar = 1000 }],
                Odemeler = [new OdemeGirdisi { Tur = tur, Tutar = urun.SatisFiyati }],
            });
    }

    [Fact]
    public async Task Satis_ozeti_fisleri_ve_fis_ayrintisini_gosterir()
    {
        await using var o = await KurAsync();
        await IkiSatisAsync(o);
        var s = o.Panel.SatisOzeti;
        await o.Panel.BolumSecAsync(s);
        // Both sales show up as receipts.
        Assert.Equal(2, s.Fisler.Count);
        s.SeciliFis = s.Fisler[0];
        // Waits up to 50 × 100 ms, that is 5 seconds, for the chosen receipt's lines to appear
        // after selection.
        for (var i = 0; i < 50 && s.FisKalemleri.Count == 0; i++) await Task.Delay(100);
        // Each receipt has one line and one payment.
        Assert.Single(s.FisKalemleri);
        Assert.Single(s.FisOdemeleri);
    }

    [Fact]
    public async Task Kar_zarar_gunun_satisini_hesaplar()
    {
        await using var o = await KurAsync();
        await IkiSatisAsync(o);
        var k = o.Panel.KarZarar;
        await o.Panel.BolumSecAsync(k);
        await k.HesaplaAsync();
        // Selecting the section already computes the day, so net sales are not zero.
        Assert.NotEqual(Bicim.Para(0), k.NetSatisMetni);
    }

    [Fact]
    public async Task Kar_zarar_tarih_degisince_excel_yeni_araligi_hesaplar()
    {
        await using var o = await KurAsync();
        await IkiSatisAsync(o);
        var k = o.Panel.KarZarar;
        await o.Panel.BolumSecAsync(k);
        Assert.NotEqual(Bicim.Para(0), k.NetSatisMetni);

        // Satışsız bir güne geçilip yeniden hesaplamadan aktarılır.
        k.BaslangicTarihi = k.BitisTarihi = new DateTime(2020, 1, 1);
        // The export runs without recalculating first. Its Toplam row shows 0 for the sale-free
        // day, so the export computed the new range.
        await k.ExcelAktarAsync();
        using var kitap = new ClosedXML.Excel.XLWorkbook(Assert.Single(o.Dosya.Kaydedilen));
        // Finds the row whose first-column text is "Toplam" and reads the value in the next cell.
        var toplam = kitap.Worksheet("Kâr-Zarar").Column(1).CellsUsed().Single(c => c.GetString() == "Toplam");
        Assert.Equal(0m, toplam.CellRight().GetValue<decimal>());
    }

    [Fact]
    public async Task Gosterge_iki_satistan_sonra_ciro_ve_fis_sayisini_gosterir()
    {
        await using var o = await KurAsync();
        await IkiSatisAsync(o);
        var g = o.Panel.Gosterge;
        await o.Panel.BolumSecAsync(g);
        // Two sales give two receipts and a positive net turnover.
        Assert.Equal(2, g.Ozet!.SatisFisSayisi);
        Assert.True(g.Ozet.NetCiro > 0);
    }

    [Fact]
    public async Task Yardim_bolumu_makaleleri_listeler()
    {
        await using var o = await KurAsync();
        await o.Panel.BolumSecAsync(o.Panel.Yardim);
        // The help section lists articles as soon as it opens.
        Assert.NotEmpty(o.Panel.Yardim.Sonuclar);
    }

    [Fact]
    public async Task Ozellik_grubu_kategoriye_uygulanir()
    {
        await using var o = await KurAsync();
        var oz = o.Panel.Ozellikler;
        await o.Panel.BolumSecAsync(oz);
        // Creates a template named Şeker with one Şekersiz option in group Şeker, then saves it.
        await oz.YeniSablonAsync();
        oz.SablonAdi = "Şeker";
        oz.Duzenleyici.YeniGrup = "Şeker";
        oz.Duzenleyici.YeniAd = "Şekersiz";
        oz.Duzenleyici.SatirEkle();
        await oz.KaydetAsync();
        Assert.True(oz.MesajTuru == MesajTuru.Basari, oz.Mesaj);

        // Applies the template to the Genel category and binds it to that category.
        oz.AtamaKategorisi = oz.AtamaKategorileri.Single(k => k.Ad == "Genel");
        oz.KategoriyeBagla = true;
        await oz.KategoriyeUygulaAsync();
        Assert.True(oz.MesajTuru == MesajTuru.Basari, oz.Mesaj);
        await using var db = o.Tv.Ac();
        var genel = await db.Urunler.Where(u => u.Kategori!.Ad == "Genel").Select(u => u.Id).ToListAsync();
        // Every Genel product gets a Şekersiz option, and the binding is stored as an assignment
        // with a category id.
        Assert.All(genel, id => Assert.True(db.UrunOzellikleri.Any(x => x.UrunId == id && x.Ad == "Şekersiz")));
        Assert.True(await db.OzellikSablonAtamalari.AnyAsync(x => x.KategoriId != null));
    }

    [Fact]
    public async Task Sablon_olarak_kaydetmek_urunun_kaydedilmemis_degisikliklerini_korur()
    {
        await using var o = await KurAsync();
        var oz = o.Panel.Ozellikler;
        await o.Panel.BolumSecAsync(oz);
        // The option is added to the water's editor but not saved to the product.
        await oz.UrunSecAsync(oz.Urunler.First(u => u.Ad == "Su 0,5 L"));
        oz.Duzenleyici.YeniGrup = "Şeker";
        oz.Duzenleyici.YeniAd = "Şekersiz";
        oz.Duzenleyici.SatirEkle();
        // The template name is given through the text prompt.
        o.Diyalog.Metinler.Enqueue("Şeker");
        await oz.SablonOlarakKaydetAsync();
        Assert.True(oz.MesajTuru == MesajTuru.Basari, oz.Mesaj);
        // No unsaved-changes confirmation appears. The editor still holds the new row and is still
        // marked as changed.
        Assert.DoesNotContain("Kaydedilmemiş değişiklik", o.Diyalog.Kayit);
        Assert.Contains(oz.Duzenleyici.Satirlar, x => x.Ad == "Şekersiz");
        Assert.True(oz.Duzenleyici.Degisti);
    }

    [Fact]
    public async Task Favori_ekrani_duzenlenip_kaydedilir()
    {
        await using var o = await KurAsync();
        await o.Panel.BolumSecAsync(o.Panel.FavoriEkrani);
        var d = o.Panel.FavoriEkrani.Duzenleyici;
        // A new tab is selected at once, then renamed and given the water product.
        d.SekmeEkle();
        d.SeciliSekme!.Ad = "İçecek";
        d.UrunEkle(d.Urunler.Single(u => u.Ad == "Su 0,5 L"));
        Assert.True(await d.KaydetAsync(), d.Mesaj);
        await using var db = o.Tv.Ac();
        var sekme = await db.FavoriSekmeleri.Include(x => x.Dosemeler).ThenInclude(x => x.Urun).SingleAsync(x => x.Ad == "İçecek");
        // The saved tab holds exactly one tile, and it is the water.
        Assert.Equal("Su 0,5 L", Assert.Single(sekme.Dosemeler).Urun.Ad);
    }

    [Fact]
    public async Task Akilli_aktarim_onizler_ve_onayla_uygular()
    {
        UrunAktarimOnizlemeViewModel? gosterilen = null;
        // The preview callback captures the preview and calls Uygula, which plays the part of the
        // user confirming it.
        await using var o = await KurAsync(onizleme: vm => { gosterilen = vm; vm.Uygula(); return Task.CompletedTask; });
        var u = o.Panel.Urunler;
        await o.Panel.BolumSecAsync(u);
        var yol = Path.Combine(o.Tv.Klasor, "urunler.csv");
        // Süt 1 L is already in the seed data and Gazoz is not, so the preview shows 1 new, 1 to
        // update and 0 faulty rows.
        await File.WriteAllTextAsync(yol, "Ürün Adı;Barkod;Satış Fiyatı\nSüt 1 L;8690000000012;34,50\nGazoz;8690000000999;12\n", Encoding.UTF8);
        await u.AkilliYukleAsync(yol);
        Assert.Equal((1, 1, 0), (gosterilen!.Onizleme.Yeni, gosterilen.Onizleme.Guncellenecek, gosterilen.Onizleme.Hatali));
        Assert.True(u.MesajTuru == MesajTuru.Basari, u.Mesaj);
        await using var db = o.Tv.Ac();
        // The update sets Süt 1 L to 3450, and Gazoz is created.
        Assert.Equal(3450, (await db.Urunler.SingleAsync(x => x.Ad == "Süt 1 L")).SatisFiyati);
        Assert.True(await db.Urunler.AnyAsync(x => x.Ad == "Gazoz"));
    }

    [Fact]
    public async Task Sifirlama_parasal_kapsamda_yedek_alip_yalniz_giderleri_siler()
    {
        // Creates an ISistemHizmetleri whose calls all go to SahteSistem.Invoke.
        var sistem = DispatchProxy.Create<ISistemHizmetleri, SahteSistem>();
        await using var o = await KurAsync(sistem);
        var f = o.Panel.Finans;
        await o.Panel.BolumSecAsync(f);
        f.GiderTutarMetni = "150";
        // Adds a 15000 expense, so the reset has something to delete.
        await f.GiderEkleAsync();
        // Varsayılan PIN'le onay verilmez: yönetici önce PIN'ini değiştirir.
        await using (var db0 = o.Tv.Ac())
            await new KimlikDogrulamaServisi(db0, new GirisKilitTakibi(TimeProvider.System)).PinDegistirAsync(
                await SunumOrtami.PersonelIdAsync(o.Tv, "900"), "9000", "4826");

        var s = o.Panel.Ayarlar.Sifirlama!;
        // Picks the monetary-transactions scope, enters the manager's new credentials and checks
        // the acknowledgement before resetting.
        s.SeciliSecenek = s.Secenekler.Single(x => x.Kapsam == SifirlamaKapsami.ParasalIslemler);
        s.KullaniciKodu = "900";
        s.Pin = "4826";
        s.Anladim = true;
        await s.SifirlaAsync();
        Assert.True(s.MesajTuru == MesajTuru.Basari, s.Mesaj);
        // Exactly one automatic backup was taken before the reset, with the label shown.
        Assert.Equal(["sifirlama-ParasalIslemler"], ((SahteSistem)(object)sistem).Yedekler);
        await using var db = o.Tv.Ac();
        // The reset removed the expenses and kept the products.
        Assert.False(await db.IsletmeGiderleri.AnyAsync());
        Assert.True(await db.Urunler.AnyAsync());
    }

    [Fact]
    public async Task Musteri_veresiye_borcunu_oder_ekstrede_gorunur()
    {
        await using var o = await KurAsync();
        await o.Panel.BolumSecAsync(o.Panel.KasaDevri);
        // The shift is opened before the on-account sale is written.
        Assert.True(await o.Panel.KasaDevri.VardiyaAcAsync());
        await using (var db = o.Tv.Ac())
        {
            // The seed data holds exactly one customer, and one unit of bread is sold to them on
            // account.
            var ekmek = await db.Urunler.SingleAsync(u => u.Ad == "Ekmek 250 g");
            await new SatisServisi(db).SatisiTamamlaAsync(new SatisTamamlaIstegi
            {
                IstekId = Guid.NewGuid(), KasaId = await db.Kasalar.Select(k => k.Id).FirstAsync(),
                PersonelId = await SunumOrtami.PersonelIdAsync(o.Tv, "900"),
                MusteriId = await db.Musteriler.Select(m => m.Id).SingleAsync(),
                Satirlar = [new SepetSatiri { UrunId = ekmek.Id, Miktar = 1000 }],
                Odemeler = [new OdemeGirdisi { Tur = OdemeTuru.Veresiye, Tutar = ekmek.SatisFiyati }],
            });
        }

        var c = o.Panel.Cariler;
        await o.Panel.BolumSecAsync(c);
        // Opens the customer and collects "4", that is 400.
        await c.MusteriAcAsync(c.Musteriler.Single().MusteriId);
        c.TahsilatTutariMetni = "4";
        await c.TahsilatAlAsync();
        Assert.True(c.MesajTuru == MesajTuru.Basari, c.Mesaj);
        // The statement has two rows: the on-account sale and the collection. The bread debt of
        // 1000 minus 400 leaves a balance of 600.
        Assert.Equal(2, c.MusteriEkstresi.Count);
        Assert.Contains(c.MusteriEkstresi, x => x.Satir.Alacak == 400 && x.Satir.Bakiye == 600);
    }
}
