/*
 * Tests login, first-time PIN change, screen-lock handover and screen selection against the seeded
 * database, using the real authentication service and a session with a register already assigned.
 * PIN digits are typed one by one through Rakam, as a keypad would. The change-PIN prompt is
 * answered from SahtePinDiyalogu's queue, and navigation is checked through the screens recorded
 * by SahteGezinme.
 */
using VelnoZo.Servisler.Oturum;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Oturum;
using Xunit;

namespace VelnoZo.Tests.Sunum;

/// <summary>Giriş, ilk PIN değişimi, ekran kilidi devri ve ekran seçimi — 007'nin kurduğu gibi.</summary>
public class OturumTests
{
    /// <summary>
    /// Types each character of the PIN through Rakam, as separate key presses.
    /// </summary>
    private static void PinYaz(GirisViewModel vm, string pin) { foreach (var c in pin) vm.Rakam(c.ToString()); }

    [Fact]
    public async Task Yanlis_pin_reddedilir_varsayilan_pin_degistirilip_giris_yapilir()
    {
        await using var tv = await SunumOrtami.KurAsync();
        var oturum = await SunumOrtami.OturumAsync(tv);
        var kimlik = new KimlikDogrulama(tv.Fabrika, new GirisKilitTakibi(TimeProvider.System), oturum);
        var gezinme = new SahteGezinme();
        var pin = new SahtePinDiyalogu();
        var vm = new GirisViewModel(kimlik, oturum, gezinme, null, pin);
        await vm.YukleAsync();
        Assert.Contains(vm.Personeller, p => p.KullaniciKodu == "900");

        vm.KullaniciKodu = "900";
        // "1111" is not the manager's PIN. The login sets Hata, starts no session and navigates
        // nowhere.
        PinYaz(vm, "1111");
        await vm.GirisAsync();
        Assert.NotNull(vm.Hata);
        Assert.Null(oturum.Aktif);
        Assert.Empty(gezinme.Gidilen);

        // Kurulumun varsayılan PIN'i: giriş ancak yeni PIN belirlenince tamamlanır.
        pin.Girisler.Enqueue(new PinGirisi("900", "4826"));
        // Two matching entries are queued for the change-PIN prompt that appears after a login
        // with the default PIN. Login completes only once the new PIN 4826 is accepted.
        pin.Girisler.Enqueue(new PinGirisi("900", "4826"));
        PinYaz(vm, "9000");
        await vm.GirisAsync();
        // A successful login goes only to screen selection, and the manager session may see the
        // management panel.
        Assert.Equal([Ekran.EkranSecimi], gezinme.Gidilen);
        Assert.Equal("900", oturum.Aktif!.KullaniciKodu);
        Assert.True(oturum.Aktif.YonetimPaneliGorebilir);

        // Eski PIN artık geçmez, yenisi geçer.
        Assert.False((await kimlik.GirisAsync("900", "9000")).Basarili);
        // The default PIN 9000 is rejected from now on, and 4826 is accepted.
        Assert.True((await kimlik.GirisAsync("900", "4826")).Basarili);
    }

    [Fact]
    public async Task Kilitli_ekrani_baska_personel_acinca_oturum_ona_gecer_ve_ekran_secimi_gider()
    {
        await using var tv = await SunumOrtami.KurAsync();
        var oturum = await SunumOrtami.OturumAsync(tv);
        var kimlik = new KimlikDogrulama(tv.Fabrika, new GirisKilitTakibi(TimeProvider.System), oturum);
        // Both accounts move off their default PINs: cashier 101 to 5555 and manager 900 to 7777.
        // Then the cashier becomes the active user.
        var kasiyer = (await kimlik.GirisAsync("101", "1234")).Kullanici!;
        await kimlik.PinDegistirAsync(kasiyer.PersonelId, "1234", "5555");
        var yonetici = (await kimlik.GirisAsync("900", "9000")).Kullanici!;
        await kimlik.PinDegistirAsync(yonetici.PersonelId, "9000", "7777");
        oturum.GirisYap(GirisBilgisiDonusumu.AktifKullaniciya((await kimlik.GirisAsync("101", "5555")).Kullanici!));

        var kilit = new EkranKilidiViewModel(kimlik, oturum, "Test İşletme");
        await kilit.KilitleAsync();
        kilit.KullaniciKodu = "900";
        // 1234 is no longer the manager's PIN, nor the cashier's, so the unlock fails and the
        // session stays with 101.
        foreach (var c in "1234") kilit.Rakam(c.ToString());
        await kilit.AcAsync();
        Assert.False(kilit.Acildi);
        Assert.Equal("101", oturum.Aktif!.KullaniciKodu);

        // The unlock with the manager's current PIN 7777 succeeds. KullaniciDegisti reports that
        // the active user switched to 900.
        foreach (var c in "7777") kilit.Rakam(c.ToString());
        await kilit.AcAsync();
        Assert.True(kilit.Acildi);
        Assert.True(kilit.KullaniciDegisti);
        Assert.Equal("900", oturum.Aktif!.KullaniciKodu);

        var gezinme = new SahteGezinme();
        // With Satis.AcilisModu set to Kafe, the sales button opens KafeModu instead of the
        // quick-sale screen.
        var secim = new EkranSecimiViewModel(oturum, gezinme,
            new AyarYayini(new Dictionary<string, string> { ["Satis.AcilisModu"] = "Kafe" }, null));
        await secim.MasaSatisAsync();
        await secim.YonetimPaneliAsync();
        await secim.HizliSatisAsync(); // açılış modu Kafe: satış düğmesi kafe ekranını açar
        // Navigations are recorded in call order: table sales, management panel, then the cafe
        // screen.
        Assert.Equal([Ekran.MasaSatis, Ekran.YonetimPaneli, Ekran.KafeModu], gezinme.Gidilen);
    }
}
