/*
 * Drives the table-sales view model end to end against a seeded SQLite database. KurAsync builds
 * the session, the open shift, the section-routing settings and two recording printers.
 * SiparisVerAsync places the same order on table 3 every time. The first test follows that order
 * through a table move and a split payment, and the second follows it through the kitchen screen.
 * Window answers are queued before the view-model call that opens the window, so each Enqueue must
 * come before the matching call. Amounts are in hundredths, so 700 is 7,00.
 */
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.MasaSatis;
using VelnoZo.Servisler.Vardiyalar;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.MasaSatis;
using VelnoZo.Sunum.Mutfak;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Ozellikler;
using Xunit;

namespace VelnoZo.Tests.Sunum;

/// <summary>Masa satış ve mutfak ekranı, 007'nin MasaSatisKayitlari'nda kurduğu gibi.</summary>
public class MasaSatisTests
{
    /// <summary>Özellik penceresi: ilk seçeneği işaretleyip sepete ekler.</summary>
    private sealed class IlkOzellik : IOzellikSecimDiyalogu
    {
        public Task GosterAsync(OzellikSecimViewModel vm)
        {
            // Picks the first option of the first group, then adds to the cart, so the water's
            // single Sıcaklık group always resolves to Soğuk without any UI.
            vm.SecCommand.Execute(vm.Gruplar[0].Secenekler[0]);
            vm.SepeteEkleCommand.Execute(null);
            return Task.CompletedTask;
        }
    }

    /// <summary>Ödeme penceresi: sıradaki adımı uygular.</summary>
    private sealed class SahteOdeme : IMasaSatisDiyaloglari
    {
        public Queue<Func<MasaOdemeViewModel, Task>> Adimlar { get; } = new();
        /// <summary>
        /// Each payment window consumes exactly one queued step. If OdemeAlAsync runs with nothing
        /// queued, Queue.Dequeue throws InvalidOperationException, so each test enqueues one step
        /// per payment call.
        /// </summary>
        public Task OdemePenceresiGosterAsync(MasaOdemeViewModel vm) => Adimlar.Dequeue()(vm);
    }

    private sealed record Kurulum(TestVeritabani Tv, MasaSatisViewModel Vm, SahteYazici Yazici, SahteYazici Bolum,
        SahteDiyalog Diyalog, SahteOdeme Odeme, AyarYayini Ayar);

    /// <summary>
    /// The order matters. Tables, kitchen routing and the water option are written before login.
    /// The shift is opened only after login, because it needs the session's KasaId. The view model
    /// is built last, from the finished state.
    /// </summary>
    private static async Task<Kurulum> KurAsync()
    {
        var tv = await SunumOrtami.KurAsync();
        var yonetici = await SunumOrtami.PersonelIdAsync(tv, "900");
        await using (var db = tv.Ac())
        {
            await BaslangicVerileri.VarsayilanMasalariEkleAsync(db);
            // Routes both test products to the Mutfak section, so they are the ones that reach the
            // kitchen slip and the kitchen screen.
            await db.Urunler.Where(u => u.Ad == "Su 0,5 L" || u.Ad == "Çikolata 80 g")
                .ExecuteUpdateAsync(x => x.SetProperty(u => u.HazirlanmaBolumu, "Mutfak"));
            var su = await db.Urunler.Where(u => u.Ad == "Su 0,5 L").Select(u => u.Id).SingleAsync();
            // Adds a Sıcaklık group with the single option Soğuk at 200, that is +2,00, recorded
            // with the manager's id. This option price is part of the water line's 700 in
            // SiparisVerAsync.
            await new OzellikServisi(db).OzellikEkleAsync(su, "Sıcaklık", "Soğuk", 200, yonetici);
        }
        var oturum = await SunumOrtami.GirisAsync(tv, "900", "9000");
        await using (var db = tv.Ac()) // vardiya hızlı satış ekranında açılır
            await new VardiyaServisi(db).VardiyaAcAsync(new VardiyaAcIstegi { IstekId = Guid.NewGuid(), KasaId = oturum.KasaId, PersonelId = yonetici });
        // Enables section routing with Mutfak as the only section. Under this output mode for
        // Mutfak, the tests expect both a printed preparation slip on the bolum printer and an
        // entry on the kitchen screen for the same order.
        var ayar = new AyarYayini(new Dictionary<string, string>
        {
            ["Siparis.BolumYonlendirme"] = "true", ["Siparis.Bolumler"] = "Mutfak", ["Siparis.BolumCiktiModu"] = "Mutfak=İkisi",
        }, null);
        var fis = new FisAyarlari { IsletmeAdi = "Test Kafe" };
        // Two separate printers: yazici gets customer receipts and bolum gets section preparation
        // slips, so the assertions can tell the two kinds of output apart.
        SahteYazici yazici = new(), bolum = new();
        var diyalog = new SahteDiyalog();
        var odeme = new SahteOdeme();
        // Kitchen records are written through the factory with the session's register id. This is
        // the data the kitchen-screen test reads back through its own factory view model.
        var bolumYazdirici = new BolumYazdirici(new TekYaziciBolumSaglayici(bolum), () => ayar.Guncel, null,
            new VeritabaniMutfakKaydedici(tv.Fabrika, () => oturum.KasaId));
        // SahteOnay(yonetici) answers every manager-approval request with the manager's id, so
        // steps that need approval go through without a prompt.
        var vm = new MasaSatisViewModel(tv.Fabrika, oturum, diyalog, new SahteOnay(yonetici), new SahteGezinme(), odeme,
            yazici, fis, ayar, null, null, new IlkOzellik(), bolumYazdirici);
        // BaslatAsync completes before the view model is returned, so SiparisVerAsync can query
        // Urunler right away.
        await vm.BaslatAsync();
        return new Kurulum(tv, vm, yazici, bolum, diyalog, odeme, ayar);
    }

    /// <summary>Masa 3 açılır, özellikli su ve iki çikolata eklenip mutfağa gönderilir.</summary>
    private static async Task SiparisVerAsync(MasaSatisViewModel vm)
    {
        vm.MasaNoMetni = "3";
        await vm.MasaAcAsync();
        // SipariteMi switches to true once table 3 opens, which puts the view model into ordering
        // mode.
        Assert.True(vm.SipariteMi);
        await vm.UrunEkleAsync(vm.Urunler.Single(u => u.Etiket.StartsWith("Su")));
        await vm.UrunEkleAsync(vm.Urunler.Single(u => u.Etiket.StartsWith("Çikolata")));
        await vm.UrunEkleAsync(vm.Urunler.Single(u => u.Etiket.StartsWith("Çikolata")));
        // The water with Soğuk comes to 700 and each chocolate to 2500, so the lines sum to 700 +
        // 5000 = 5700. The two chocolate adds become one kitchen-slip row with quantity 2.
        Assert.Equal(700 + 2 * 2500, vm.Kalemler.Sum(k => k.Tutar));
        await vm.KaydetAsync();
        // After saving, the view model goes back to table entry, and the order is sent to the
        // Mutfak section.
        Assert.True(vm.MasaGirisindeMi);
    }

    [Fact]
    public async Task Masa_acilir_ozellikli_siparis_mutfaga_gider_tasinir_urun_bazli_odenip_kapanir()
    {
        var k = await KurAsync();
        await using var _ = k.Tv;
        var vm = k.Vm;
        // Table 99 is not among the default tables, so opening it sets GirisHatasi to
        // HataliMasaMesaji and leaves table entry in place.
        vm.MasaNoMetni = "99";
        await vm.MasaAcAsync();
        Assert.Equal(MasaSatisViewModel.HataliMasaMesaji, vm.GirisHatasi);

        await SiparisVerAsync(vm);
        // Exactly one preparation slip went to the section printer for the saved order.
        var mutfakFisi = Assert.Single(k.Bolum.Hazirliklar);
        Assert.Equal("MUTFAK", mutfakFisi.Baslik);
        // The option text carries the price difference, so 200 is shown as +2,00 ₺.
        Assert.Equal(["Soğuk (+2,00 ₺)"], mutfakFisi.Satirlar.Single(s => s.UrunAdi == "Su 0,5 L").Ozellikler);
        Assert.Equal("2", mutfakFisi.Satirlar.Single(s => s.UrunAdi == "Çikolata 80 g").MiktarMetni);

        vm.MasaNoMetni = "3";
        await vm.MasaAcAsync();
        // MasaTasiAsync asks for the target table through MetinIsteAsync, so "4" is queued before
        // the call.
        k.Diyalog.Metinler.Enqueue("4");
        await vm.MasaTasiAsync();
        vm.MasaNoMetni = "4";
        await vm.MasaAcAsync();
        // Table 4 now holds the two lines moved from table 3: the water and the merged chocolate
        // line.
        Assert.Equal(2, vm.Kalemler.Count);

        k.Odeme.Adimlar.Enqueue(async o =>
        {
            // Item-based payment with only the water selected makes the amount due 700. Paying it
            // in cash leaves KapanisSonucu null, because the table is still open.
            o.UrunBazli = true;
            o.Kalemler.Single(x => x.UrunAdi == "Su 0,5 L").Secili = true;
            Assert.Equal(700, o.OdenecekTutar);
            Assert.True(await o.OdeAsync(OdemeTuru.Nakit));
            Assert.Null(o.KapanisSonucu);
        });
        await vm.OdemeAlAsync();
        // No receipt is printed after the partial payment.
        Assert.Empty(k.Yazici.Fisler);
        // The second step selects nothing and pays the remaining 5700 − 700 = 5000 by card, which
        // closes the table and returns to table entry.
        k.Odeme.Adimlar.Enqueue(async o => Assert.True(await o.OdeAsync(OdemeTuru.Kart)));
        await vm.OdemeAlAsync();
        Assert.True(vm.MasaGirisindeMi);

        await using var db = k.Tv.Ac();
        // Both payments belong to one sale, with total 5700, cash 700 and card 5000.
        var satis = await db.Satislar.Include(s => s.Odemeler).SingleAsync();
        Assert.Equal(5700, satis.GenelToplam);
        Assert.Equal([(OdemeTuru.Nakit, 700L), (OdemeTuru.Kart, 5000L)],
            satis.Odemeler.OrderBy(o => o.Tur).Select(o => (o.Tur, o.Tutar)));
        // Exactly one receipt was printed, at closing, and it carries the sale's FisNo.
        Assert.Equal(satis.FisNo, Assert.Single(k.Yazici.Fisler).FisNo);
        // Closing the table leaves no adisyon in the Acik state.
        Assert.False(await db.Adisyonlar.AnyAsync(a => a.Durum == AdisyonDurumu.Acik));
    }

    [Fact]
    public async Task Gonderilen_siparis_mutfak_ekraninda_gorunur_hazirlanir_son_fis_geri_alinir()
    {
        var k = await KurAsync();
        await using var _ = k.Tv;
        // The kitchen screen reads its settings through a delegate, so it always uses the current
        // AyarYayini value.
        var mutfak = new MutfakEkraniViewModel(k.Tv.Fabrika, () => k.Ayar.Guncel);
        await mutfak.YenileAsync();
        Assert.True(mutfak.Bos);

        await SiparisVerAsync(k.Vm);
        await mutfak.YenileAsync();
        var kart = Assert.Single(mutfak.Fisler);
        Assert.Equal(2, kart.Kalemler.Count);

        // Marking the first of the two lines ready keeps the card on screen. GeriAlinabilir stays
        // false, because no card has been completed yet.
        await mutfak.KalemHazirAsync(kart.Kalemler[0]);
        Assert.True(Assert.Single(mutfak.Fisler).Kalemler[0].Hazir);
        Assert.False(mutfak.GeriAlinabilir);

        MutfakHazirSonucu? hazir = null;
        // The handler is attached before the last line is marked, so the completion result is
        // captured when the card finishes.
        mutfak.Hazirlandi += (_, s) => hazir = s;
        // With both lines ready the card leaves the list and Hazirlandi fires.
        await mutfak.KalemHazirAsync(mutfak.Fisler[0].Kalemler[1]);
        Assert.Empty(mutfak.Fisler);
        Assert.NotNull(hazir);

        // Undo brings the same card back by FisId. After that, nothing is left to undo.
        await mutfak.GeriAlAsync();
        Assert.Equal(kart.FisId, Assert.Single(mutfak.Fisler).FisId);
        Assert.False(mutfak.GeriAlinabilir);
    }
}
