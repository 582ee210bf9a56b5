/*
 * Drives HizliSatisViewModel end to end with real services on SQLite and fake dialogs, printer and
 * approval. It covers scanning, quantity, discounts, coupons and split payment, held baskets,
 * stamp cards, quick product creation, cafe mode, partial returns with approval, and manual
 * weighing. KurAsync logs in with a code and PIN, wires the view model, binds settings and starts
 * it. The login decides whether a shift is already open, and tests that log in as "101" open one
 * themselves. Amounts are in minor units and quantities in thousandths.
 */
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data.Varliklar;
using VelnoZo.Donanim;
using VelnoZo.Servisler.Kampanyalar;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.HizliSatis;
using VelnoZo.Sunum.OnKasa;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Terazi;
using Xunit;

namespace VelnoZo.Tests.Sunum;

/// <summary>Hızlı satış ekranı, 007'nin kurduğu gibi (gerçek servisler, SQLite, kayıt tutan sahte pencereler).</summary>
public class HizliSatisTests
{
    /// <summary>
    /// These are the pieces a test needs after setup. The caller must dispose Tv, which the tests
    /// do with await using.
    /// </summary>
    internal sealed record Kurulum(TestVeritabani Tv, HizliSatisViewModel Vm, SahteYazici Yazici, SahteDiyalog Diyalog, SahteOnay Onay);

    /// <summary>
    /// Tests use the optional hooks to swap in their own parts. yaziciSar wraps the fake printer,
    /// for example in a print queue. tartim replaces the weighing service. onKasa provides the
    /// dialogs.
    /// </summary>
    internal static async Task<Kurulum> KurAsync(string kod, string pin, IOnKasaDiyaloglari? onKasa = null,
        Dictionary<string, string>? ayarlar = null, Func<TestVeritabani, SahteYazici, IFisYazici>? yaziciSar = null,
        ITartimServisi? tartim = null)
    {
        var tv = await SunumOrtami.KurAsync();
        var oturum = await SunumOrtami.GirisAsync(tv, kod, pin);
        var fis = new FisAyarlari { IsletmeAdi = "Test Market" };
        var yazici = new SahteYazici();
        var diyalog = new SahteDiyalog();
        // The approval fake answers with the id of person "900", so actions that need approval are
        // approved by that manager unless a test changes Onaylayan.
        var onay = new SahteOnay(await SunumOrtami.PersonelIdAsync(tv, "900"));
        // When yaziciSar is given, the view model prints through the wrapper, but the Kurulum
        // still exposes the inner fake so tests can see what actually printed.
        var vm = new HizliSatisViewModel(tv.Fabrika, oturum.KasaOturumu(), yaziciSar?.Invoke(tv, yazici) ?? yazici, diyalog, onay, fis,
            dagitici: new HemenDagitici(), oturumServisi: oturum, gezinme: new SahteGezinme(), onKasaDiyaloglari: onKasa, tartim: tartim);
        // Settings and the receipt settings are bound before BaslatAsync, so cafe flags and the
        // business name are in place when the screen starts.
        vm.AyarlariBagla(new AyarYayini(ayarlar, fis), null!);
        await vm.BaslatAsync();
        return new Kurulum(tv, vm, yazici, diyalog, onay);
    }

    internal static async Task<string> BarkodAsync(TestVeritabani tv, string urunAdi)
    {
        await using var db = tv.Ac();
        // Picks the product's barcode whose Carpan is 1000, so other multiplier barcodes of the
        // same product are ignored.
        return await db.UrunBarkodlari.Where(b => b.Urun.Ad == urunAdi && b.Carpan == 1000).Select(b => b.Barkod).FirstAsync();
    }

    [Fact]
    public async Task Iki_barkod_miktar_indirim_ve_parcali_odeme_ile_satis_yazilir_fis_basilir()
    {
        var k = await KurAsync("900", "9000");
        await using var _ = k.Tv;
        var vm = k.Vm;
        Assert.True(vm.VardiyaAcik); // yöneticide vardiya açılışta kendiliğinden açılır

        await vm.BarkodIsleAsync(await BarkodAsync(k.Tv, "Süt 1 L"));
        await vm.BarkodIsleAsync(await BarkodAsync(k.Tv, "Ekmek 250 g"));
        await vm.BarkodIsleAsync(await BarkodAsync(k.Tv, "Süt 1 L"));
        // Milk is scanned twice but merges into one line, giving 2 lines and a total of 2 × 3250 +
        // 1000 = 7500.
        Assert.Equal(2, vm.Satirlar.Count);
        Assert.Equal(2 * 3250 + 1000, vm.GenelToplam);

        vm.SeciliSatir = vm.Satirlar.Single(s => s.UrunAdi == "Ekmek 250 g");
        Assert.True(vm.SeciliSatirMiktariniAyarla("3"));
        Assert.True(vm.FisIndirimiUygula(500));
        Assert.Equal(6500 + 3000 - 500, vm.GenelToplam);

        // A fixed-amount coupon of 1000 is stored directly through KuponServisi, and the
        // approver's id is passed as the one saving it.
        await using (var kdb = k.Tv.Ac())
            await new KuponServisi(kdb).KaydetAsync(new KuponTanimi(Guid.Empty, "hos10", null, KuponTuru.Tutar, 1000,
                0, 0, null, null, 0, false, true), k.Onay.Onaylayan!.Value);
        // An unknown code is refused and the total stays the same. The lowercase code that was
        // just stored is accepted, and the total drops to 8000.
        Assert.False(await vm.KuponUygulaAsync("YOK1"));
        Assert.True(await vm.KuponUygulaAsync("hos10"));
        Assert.Equal(9000 - 1000, vm.GenelToplam);

        // 5000 is paid in cash and the remaining 3000 goes to card. The basket is emptied and one
        // receipt is printed.
        Assert.True(await vm.ParcaliTamamlaAsync(5000, null));
        Assert.Empty(vm.Satirlar);
        Assert.Single(k.Yazici.Fisler);

        await using var db = k.Tv.Ac();
        var satis = await db.Satislar.Include(s => s.Odemeler).Include(s => s.Satirlar).SingleAsync();
        Assert.Equal(8000, satis.GenelToplam);
        Assert.Equal(2, satis.Satirlar.Count);
        Assert.Equal(5000, satis.Odemeler.Single(o => o.Tur == OdemeTuru.Nakit).Tutar);
        Assert.Equal(3000, satis.Odemeler.Single(o => o.Tur == OdemeTuru.Kart).Tutar);
        // The coupon usage is linked to the stored sale.
        Assert.Equal(satis.Id, (await db.KuponKullanimlari.SingleAsync()).SatisId);
        Assert.Equal(satis.FisNo, k.Yazici.Fisler[0].FisNo);
    }

    [Fact]
    public async Task Vardiya_yokken_barkod_sepete_girmez_bekletilen_sepet_geri_cagrilir()
    {
        // A cashier login opens no shift, so scans are refused until VardiyayiAcAsync runs.
        var k = await KurAsync("101", "1234");
        await using var _ = k.Tv;
        var vm = k.Vm;
        var sut = await BarkodAsync(k.Tv, "Süt 1 L");
        await vm.BarkodIsleAsync(sut);
        Assert.Empty(vm.Satirlar);
        Assert.Equal(HizliSatisViewModel.VardiyaYokMesaji, vm.Mesaj);

        // Opens the shift with zero opening cash. A "2*" prefix before a barcode sets the quantity
        // to two pieces (2000).
        await vm.VardiyayiAcAsync(0);
        await vm.BarkodIsleAsync("2*" + sut);
        Assert.Equal(2000, vm.Satirlar.Single().Miktar);
        // The queued text answers the name prompt for the held basket. Holding the basket empties
        // the screen and stores one held receipt.
        k.Diyalog.Metinler.Enqueue("Mavi montlu");
        await vm.SepetiBekletAsync();
        Assert.Empty(vm.Satirlar);

        Guid id;
        await using (var db = k.Tv.Ac()) id = await db.BekleyenFisler.Select(f => f.Id).SingleAsync();
        // Recalling the held receipt restores the milk line of two pieces, 2 × 3250 = 6500.
        Assert.True(await vm.BekleyenFisGeriAlAsync(id));
        Assert.Equal(2000, vm.Satirlar.Single().Miktar);
        Assert.Equal(6500, vm.GenelToplam);

        // Dolu sepete bekleyenlerden alınan fiş, onayla sepetin yerini alır.
        k.Diyalog.Metinler.Enqueue("Mavi montlu");
        await vm.SepetiBekletAsync();
        await vm.BarkodIsleAsync(await BarkodAsync(k.Tv, "Ekmek 250 g"));
        await using (var db = k.Tv.Ac()) id = await db.BekleyenFisler.Select(f => f.Id).SingleAsync();
        // The basket now holds bread. Taking the held receipt replaces it, so only the milk line
        // and 6500 remain.
        Assert.True(await vm.BekleyenFisiAlAsync(id));
        Assert.Equal(2000, vm.Satirlar.Single().Miktar);
        Assert.Equal(6500, vm.GenelToplam);
    }

    [Fact]
    public async Task Musteri_kaldirilinca_damga_karti_bedava_hakki_sepetten_duser()
    {
        var k = await KurAsync("900", "9000");
        await using var _ = k.Tv;
        var vm = k.Vm;
        Guid musteriId;
        await using (var db = k.Tv.Ac())
        {
            musteriId = await db.Musteriler.Select(m => m.Id).SingleAsync();
            // The milk stamp card needs 2 stamps, and the seeded customer is given exactly 2,
            // enough for one free item.
            var kart = new DamgaKarti { Ad = "Süt kartı", UrunId = await db.Urunler.Where(u => u.Ad == "Süt 1 L").Select(u => u.Id).SingleAsync(), GerekenDamga = 2 };
            db.DamgaKartlari.Add(kart);
            db.DamgaHareketleri.Add(new DamgaHareketi { DamgaKartiId = kart.Id, MusteriId = musteriId, Adet = 2, Zaman = DateTime.UtcNow });
            await db.SaveChangesAsync();
        }
        await vm.BarkodIsleAsync(await BarkodAsync(k.Tv, "Süt 1 L"));
        await vm.BarkodIsleAsync(await BarkodAsync(k.Tv, "Ekmek 250 g"));
        await vm.MusteriAtaAsync(musteriId);
        // Using the stamps makes the milk free. Of the 4250 total, only the 1000 bread is left to
        // pay.
        await vm.DamgaKullanAsync();
        Assert.Equal(1000, vm.GenelToplam);

        vm.MusteriKaldir();
        // Removing the customer takes away the free item, and the total goes back to 3250 + 1000 =
        // 4250.
        Assert.Equal(4250, vm.GenelToplam);
        Assert.True(await vm.NakitTamamlaAsync(null));
    }

    /// <summary>Kasada tanımsız barkod okununca açılan hızlı ürün ekleme penceresi (007'de HizliUrunEklePenceresi).</summary>
    private sealed class SahteOnKasa(Action<HizliUrunEkleViewModel> doldur) : IOnKasaDiyaloglari
    {
        /// <summary>
        /// Only the quick product dialog does any work here. It fills the form through the callback
        /// and saves, while the other dialogs return at once.
        /// </summary>
        public Task MusteriSecAsync(MusteriSecimViewModel vm) => Task.CompletedTask;
        public async Task HizliUrunEkleAsync(HizliUrunEkleViewModel vm) { doldur(vm); await vm.KaydetAsync(); }
        public Task FavorileriDuzenleAsync(VelnoZo.Sunum.FavoriEkrani.FavoriEkraniDuzenleyiciViewModel vm) => Task.CompletedTask;
    }

    [Fact]
    public async Task Bilinmeyen_barkod_yonetici_onayiyla_urun_olarak_tanimlanip_sepete_girer()
    {
        var k = await KurAsync("101", "1234", new SahteOnKasa(vm => { vm.Ad = "Limonata"; vm.SatisFiyatiMetni = "15,00"; }));
        await using var _ = k.Tv;
        await k.Vm.VardiyayiAcAsync(0);
        // The test expects this barcode to be unknown. Scanning it opens the quick-add dialog, and
        // the product saved there goes straight into the basket at 15,00 ₺.
        await k.Vm.BarkodIsleAsync("8690000999990");
        var satir = k.Vm.Satirlar.Single();
        Assert.Equal("Limonata", satir.UrunAdi);
        Assert.Equal(1500, k.Vm.GenelToplam);
        // The cashier has to get product-management approval before the new product is saved. The
        // barcode is stored linked to it.
        Assert.Contains(Yetki.UrunYonetimi, k.Onay.Istenen);
        await using var db = k.Tv.Ac();
        Assert.True(await db.UrunBarkodlari.AnyAsync(b => b.Barkod == "8690000999990" && b.Urun.Ad == "Limonata"));
    }

    [Fact]
    public async Task Kafe_modunda_menuden_secilen_urun_odenir_cagri_no_ve_hazirlik_fisi_cikar()
    {
        // These settings turn on call numbers and preparation tickets for cafe sales.
        var k = await KurAsync("900", "9000", ayarlar: new() { ["Kafe.CagriNo"] = "true", ["Kafe.HazirlikFisi"] = "true" });
        await using var _ = k.Tv;
        await using (var db = k.Tv.Ac())
        {
            // All categories and two products are marked visible in cafe mode. The menus shown are
            // "Genel" and "Manav", in that order, with only bananas under "Manav".
            await db.Kategoriler.ExecuteUpdateAsync(x => x.SetProperty(c => c.KafeModundaGoster, true));
            await db.Urunler.Where(u => u.Ad == "Su 0,5 L" || u.Ad == "Muz").ExecuteUpdateAsync(x => x.SetProperty(u => u.KafeModundaGoster, true));
        }
        var vm = k.Vm;
        await vm.KafeModunuBaslatAsync();
        Assert.Equal(["Genel", "Manav"], vm.KafeMenuleri.Select(m => m.Menu.Ad));
        vm.KafeMenuSec(vm.KafeMenuleri[1]);
        Assert.Equal("Muz", vm.KafeKartlari.Single().Etiket);
        vm.KafeMenuSec(vm.KafeMenuleri[0]);
        // The water card is added twice and merges into one line of 2 × 500 = 1000.
        await vm.KafeUrunEkleAsync(vm.KafeKartlari.Single());
        await vm.KafeUrunEkleAsync(vm.KafeKartlari.Single());
        Assert.Equal(1000, vm.GenelToplam);

        // The sale is paid in cash, with 2000 given as the amount received. It gets call number 1,
        // and one preparation ticket carries the same number.
        Assert.True(await vm.NakitTamamlaAsync(2000));
        Assert.Equal(1, vm.SonCagriNo);
        var hazirlik = Assert.Single(k.Yazici.Hazirliklar);
        Assert.Equal(1, hazirlik.CagriNo);
        Assert.Equal("Su 0,5 L", hazirlik.Satirlar.Single().UrunAdi);
        // The preparation ticket shows the merged quantity as the text "2".
        Assert.Equal("2", hazirlik.Satirlar.Single().MiktarMetni);
    }

    [Fact]
    public async Task Satisin_bir_kismi_iade_edilir_iade_fisi_basilir_kalan_miktar_duser()
    {
        var k = await KurAsync("900", "9000");
        await using var _ = k.Tv;
        var vm = k.Vm;
        // This sale has two milks and one bread, all in cash. Its receipt is the first one
        // printed.
        await vm.BarkodIsleAsync("2*" + await BarkodAsync(k.Tv, "Süt 1 L"));
        await vm.BarkodIsleAsync(await BarkodAsync(k.Tv, "Ekmek 250 g"));
        Assert.True(await vm.NakitTamamlaAsync(null));
        var fisNo = k.Yazici.Fisler.Single().FisNo;

        k.Diyalog.Iade = async iade =>
        {
            // The receipt number is entered with a leading space and in lowercase, so the lookup
            // must tolerate both.
            iade.FisNo = " " + fisNo.ToLowerInvariant();
            await iade.FisBulAsync();
            var sut = iade.Satirlar.Single(s => s.UrunAdi == "Süt 1 L");
            sut.IadeMiktariMetni = "3";
            // Returning 3 of the 2 milks sold is refused. Returning 1 succeeds and leaves 1000
            // returnable.
            Assert.False(await iade.IadeEtAsync());
            sut.IadeMiktariMetni = "1";
            Assert.True(await iade.IadeEtAsync());
            Assert.Equal(1000, iade.Satirlar.Single(s => s.UrunAdi == "Süt 1 L").KalanMiktar);
        };
        await vm.IptalVeyaIadeCommand.ExecuteAsync(null);
        Assert.StartsWith("İade tamamlandı", vm.Mesaj);

        await using var db = k.Tv.Ac();
        var iadeSatisi = await db.Satislar.Include(s => s.Satirlar).SingleAsync(s => s.Tur == SatisTuru.Iade);
        // The return sale holds only the returned milk line, 3250, stored as a positive total. Its
        // receipt is the second one printed.
        Assert.Equal(3250, iadeSatisi.Satirlar.Single().SatirToplami);
        Assert.Equal(iadeSatisi.FisNo, k.Yazici.Fisler[1].FisNo);
    }

    [Fact]
    public async Task Kasiyerin_kismi_iadesi_yonetici_onayiyla_kaydedilir_onaysiz_kaydedilmez()
    {
        // The cashier opens the shift and sells two milks. The approver id from setup, the
        // manager, is kept to restore later.
        var k = await KurAsync("101", "1234");
        await using var _ = k.Tv;
        await k.Vm.VardiyayiAcAsync(0);
        await k.Vm.BarkodIsleAsync("2*" + await BarkodAsync(k.Tv, "Süt 1 L"));
        Assert.True(await k.Vm.NakitTamamlaAsync(null));
        var yonetici = k.Onay.Onaylayan;

        k.Diyalog.Iade = async iade =>
        {
            iade.FisNo = k.Yazici.Fisler.Single().FisNo;
            await iade.FisBulAsync();
            iade.Satirlar.Single().IadeMiktariMetni = "1";
            k.Onay.Onaylayan = null; // onay verilmedi
            Assert.False(await iade.IadeEtAsync());
            // Person "101" is the cashier, who lacks return authority, so approval from them is
            // refused with the message below.
            k.Onay.Onaylayan = await SunumOrtami.PersonelIdAsync(k.Tv, "101"); // onaylayanın da yetkisi yok
            Assert.False(await iade.IadeEtAsync());
            Assert.Equal("İade yetkiniz yok. Yönetici onayı gerekli.", iade.Mesaj);
            // After both refused attempts, no return sale has been written.
            await using (var kdb = k.Tv.Ac()) Assert.False(await kdb.Satislar.AnyAsync(s => s.Tur == SatisTuru.Iade));
            k.Onay.Onaylayan = yonetici;
            Assert.True(await iade.IadeEtAsync());
        };
        await k.Vm.IptalVeyaIadeCommand.ExecuteAsync(null);

        // Each of the three attempts asks for return approval once.
        Assert.Equal([Yetki.Iade, Yetki.Iade, Yetki.Iade], k.Onay.Istenen);
        await using var db = k.Tv.Ac();
        var iadeSatisi = await db.Satislar.SingleAsync(s => s.Tur == SatisTuru.Iade);
        // The audit entry for the return records the manager as approver.
        Assert.Equal(yonetici, (await db.DenetimKayitlari.SingleAsync(d => d.Islem == DenetimIslemi.Iade)).OnaylayanPersonelId);
        Assert.Equal(iadeSatisi.FisNo, k.Yazici.Fisler[1].FisNo);
    }

    /// <summary>007'nin WpfTartimServisi'si gibi: terazi bağlı değilken tartım penceresi elle girişle açılır.</summary>
    private sealed class ElleTartim : ITartimServisi
    {
        public TartimViewModel? Pencere { get; private set; }
        public string? HataMesaji { get; private set; }
        public Task<long?> TartAsync(TartimIstegi istek)
        {
            // The weighing window is built with no scale source, so it opens in manual-entry mode,
            // which the test checks through ElleGiris.
            var vm = Pencere = new TartimViewModel(istek, null);
            // "yarım" is not accepted, so Sonuc stays null and the message is kept as HataMesaji.
            // "750 g" is then accepted as 750.
            vm.ElleMiktarMetni = "yarım";
            vm.Onayla();
            HataMesaji = vm.Sonuc is null ? vm.Mesaj : null;
            vm.ElleMiktarMetni = "750 g";
            vm.Onayla();
            return Task.FromResult(vm.Sonuc);
        }
    }

    [Fact]
    public async Task Tartili_urun_elle_girilen_agirlikla_fiyatlanip_sepete_girer()
    {
        var tartim = new ElleTartim();
        var k = await KurAsync("900", "9000", tartim: tartim);
        await using var _ = k.Tv;
        await using (var db = k.Tv.Ac())
            await db.Urunler.Where(u => u.Ad == "Domates").ExecuteUpdateAsync(x => x.SetProperty(u => u.HizliTusSirasi, 4));
        await k.Vm.FavorileriYukleAsync();

        // Adding the tomato favorite asks the weighing service for a weight before the line is
        // created.
        await k.Vm.FavoriEkleAsync(k.Vm.Favoriler.Single(f => f.Etiket == "Domates"));
        Assert.True(tartim.Pencere!.ElleGiris);
        Assert.False(string.IsNullOrEmpty(tartim.HataMesaji));
        // 750 g priced to 3000 means tomatoes cost 4000 per 1000. Both the window's amount text
        // and the basket total show 3000.
        Assert.Equal(Bicim.Para(3000), tartim.Pencere.TutarMetni);
        var satir = k.Vm.Satirlar.Single();
        Assert.Equal(750, satir.Miktar);
        Assert.Equal(3000, k.Vm.GenelToplam);
    }
}
