/*
 * Tests login lockout and the protection of the last administrator. A controllable clock drives
 * the lock tracker, so the lock period can be skipped without waiting. The role test tries to
 * strip staff management from the administrator role.
 */
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Oturum;
using Xunit;

namespace VelnoZo.Tests.Servisler;

public sealed class OturumTests
{
    /// <summary>
    /// A TimeProvider whose current time is a settable property, so the test can move time forward.
    /// </summary>
    private sealed class Saat : TimeProvider
    {
        public DateTimeOffset Simdi { get; set; } = new(2026, 12, 14, 9, 0, 0, TimeSpan.Zero);
        public override DateTimeOffset GetUtcNow() => Simdi;
    }

    [Fact]
    public async Task Hatali_pinler_hesabi_kilitler_sure_dolunca_giris_acilir()
    {
        await using var tv = await TestVeritabani.SqliteAsync();
        await using var db = tv.Ac();
        await ServislerOrtami.KurAsync(db, vardiyaAc: false);
        var saat = new Saat();
        var servis = new KimlikDogrulamaServisi(db, new GirisKilitTakibi(saat));
        var kod = BaslangicVerileri.KasiyerKodu;

        var hatalar = new List<GirisSonucu>();
        // Makes exactly the allowed number of failed attempts with a wrong PIN.
        for (var i = 0; i < GirisKilitTakibi.AzamiHataliDeneme; i++)
            hatalar.Add(await servis.GirisAsync(kod, "0000"));
        // The correct PIN is still refused while the lock is in force.
        var kilitliyken = await servis.GirisAsync(kod, BaslangicVerileri.KasiyerVarsayilanPin);
        // Moving the clock forward by the full lock period lets the next login through.
        saat.Simdi += GirisKilitTakibi.KilitSuresi;
        var sonra = await servis.GirisAsync(kod, BaslangicVerileri.KasiyerVarsayilanPin);

        // The first wrong PIN is reported as KullaniciBulunamadi, and the last allowed failure
        // already returns Kilitli.
        Assert.Equal(GirisDurumu.KullaniciBulunamadi, hatalar[0].Durum);
        Assert.Equal(GirisDurumu.Kilitli, hatalar[^1].Durum);
        Assert.Equal(GirisDurumu.Kilitli, kilitliyken.Durum);
        Assert.True(sonra.Basarili);
        // The account still has its default PIN, so the user is asked to change it.
        Assert.True(sonra.Kullanici!.PinDegistirilmeli);
    }

    [Fact]
    public async Task Son_yoneticinin_yetkisi_alinamaz_kasiyer_personel_yonetemez()
    {
        await using var tv = await TestVeritabani.SqliteAsync();
        await using var db = tv.Ac();
        var o = await ServislerOrtami.KurAsync(db, vardiyaAc: false);
        var rol = await db.Roller.AsNoTracking().SingleAsync(r => r.Ad == "Yönetici");
        var servis = new PersonelYonetimServisi(db);
        // Builds a save of the administrator role with every permission except PersonelYonetimi,
        // made by the given person.
        RolKaydetIstegi Istek(Guid yapan) => new()
        {
            IstekId = Guid.NewGuid(), RolId = rol.Id, Ad = rol.Ad, MaksIndirimOrani = 10000, YapanPersonelId = yapan,
            Yetkiler = Enum.GetValues<Yetki>().Where(y => y != Yetki.PersonelYonetimi).ToList(),
        };

        // The cashier is not allowed to manage roles, so the save fails with YetkiYok.
        var kasiyer = await Assert.ThrowsAsync<PersonelIslemException>(() => servis.RolKaydetAsync(Istek(o.KasiyerId)));
        var sonYonetici = await Assert.ThrowsAsync<PersonelIslemException>(() => servis.RolKaydetAsync(Istek(o.YoneticiId)));

        Assert.Equal(PersonelHataKodu.YetkiYok, kasiyer.Kod);
        Assert.Equal(PersonelHataKodu.SonYoneticiKorumasi, sonYonetici.Kod);
        // Both refusals left the role's PersonelYonetimi permission in place.
        Assert.Contains(Yetki.PersonelYonetimi,
            (await db.Roller.AsNoTracking().Include(r => r.Yetkiler).SingleAsync(r => r.Id == rol.Id)).Yetkiler.Select(y => y.Yetki));
    }
}
