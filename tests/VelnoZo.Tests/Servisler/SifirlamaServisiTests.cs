/*
 * Covers FinansServisi expense authority and a monetary-scope data reset through SifirlamaServisi.
 * The reset needs a manager's own code and PIN, and it writes a backup through an
 * IYerelYedekleyici before deleting anything. The PIN is changed through KimlikDogrulamaServisi
 * first, and the same GirisKilitTakibi instance is shared with the reset service.
 */
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Finans;
using VelnoZo.Servisler.Oturum;
using VelnoZo.Servisler.Sifirlama;
using Xunit;

namespace VelnoZo.Tests.Servisler;

public sealed class SifirlamaServisiTests
{
    /// <summary>
    /// This backup fake writes a small file named after the label into the test database folder and
    /// returns its path, so the test can check that the file exists.
    /// </summary>
    private sealed class DosyaYedekleyici(string klasor) : IYerelYedekleyici
    {
        public async Task<string?> YedekAlAsync(string etiket, CancellationToken ct = default)
        {
            var yol = Path.Combine(klasor, etiket + ".yedek");
            await File.WriteAllTextAsync(yol, etiket, ct);
            return yol;
        }
    }

    [Fact]
    public async Task Gider_eklenir_parasal_sifirlama_yalniz_yoneticinin_kendi_piniyle_yapilir()
    {
        await using var tv = await TestVeritabani.SqliteAsync();
        await using var db = tv.Ac();
        var o = await ServislerOrtami.KurAsync(db, vardiyaAc: false);
        var finans = new FinansServisi(db);
        // The cashier's id is passed as the one recording the expense, and the call is rejected
        // for lack of authority.
        var yetkisiz = await Assert.ThrowsAsync<FinansIslemException>(() =>
            finans.GiderEkleAsync(DateTime.UtcNow, "Kira", null, 500000, null, o.KasiyerId));
        await finans.GiderEkleAsync(DateTime.UtcNow, "Kira", "Aralık", 500000, null, o.YoneticiId);
        // The window runs from one day before to one day after now, so it contains the expense
        // just recorded.
        var giderler = await finans.GiderlerAsync(DateTime.UtcNow.AddDays(-1), DateTime.UtcNow.AddDays(1));

        var kilit = new GirisKilitTakibi(TimeProvider.System);
        // The manager's PIN is changed away from the seeded default, and the successful reset
        // below uses only this new PIN.
        await new KimlikDogrulamaServisi(db, kilit).PinDegistirAsync(o.YoneticiId, BaslangicVerileri.YoneticiVarsayilanPin, "4826");
        var servis = new SifirlamaServisi(db, kilit, new DosyaYedekleyici(tv.Klasor));
        SifirlamaIstegi Istek(string kod, string pin) =>
            new(SifirlamaKapsami.ParasalIslemler, kod, pin, o.YoneticiId, o.KasaId);

        var kasiyer = await Assert.ThrowsAsync<SifirlamaIslemException>(() =>
            servis.SifirlaAsync(Istek(BaslangicVerileri.KasiyerKodu, BaslangicVerileri.KasiyerVarsayilanPin)));
        // The reset itself succeeds. The assertions below check that the backup file exists, that
        // expenses are gone and that the seeded product count of 6 is untouched, so only monetary
        // records are cleared.
        var sonuc = await servis.SifirlaAsync(Istek(BaslangicVerileri.YoneticiKodu, "4826"));

        Assert.Equal(FinansHataKodu.YetkiYok, yetkisiz.Kod);
        Assert.Equal(500000, Assert.Single(giderler).Tutar);
        Assert.Equal(SifirlamaHataKodu.YoneticiDegil, kasiyer.Kod);
        Assert.True(File.Exists(sonuc.YedekYolu));
        Assert.False(await db.IsletmeGiderleri.AnyAsync());
        Assert.Equal(6, await db.Urunler.CountAsync());
        // The reset's own audit entry is still present afterwards, so it is written after the
        // monetary tables are cleared.
        Assert.True(await db.DenetimKayitlari.AnyAsync(d => d.Islem == DenetimIslemi.VeriSifirlama));
    }
}
