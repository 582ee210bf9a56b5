using Microsoft.EntityFrameworkCore;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using Xunit;

namespace VelnoZo.Tests.Data;

public sealed class VeriKatmaniTests
{
    [Fact]
    public async Task Yeni_veritabani_hazirlanir_ve_ilk_veriler_bir_kez_yuklenir()
    {
        await using var tv = await TestVeritabani.SqliteAsync();
        await using (var db = tv.Ac())
        {
            Assert.Empty(await db.Database.GetPendingMigrationsAsync());
            Assert.True(await BaslangicVerileri.YukleAsync(db, " k2 "));
        }

        await using (var db = tv.Ac())
        {
            Assert.False(await BaslangicVerileri.YukleAsync(db));
            Assert.Equal("K2", (await db.Kasalar.SingleAsync()).KasaKodu);
            Assert.Equal(4, await db.KdvOranlari.CountAsync());
            Assert.Equal(6, await db.Urunler.CountAsync());
            var sut = await db.Urunler.Include(u => u.Barkodlar).SingleAsync(u => u.Ad == "Süt 1 L");
            Assert.Equal([Olcekler.Miktar, 12000], sut.Barkodlar.Select(b => b.Carpan).Order());
            Assert.Equal(120000, (await db.StokHareketleri.SingleAsync(h => h.UrunId == sut.Id)).Miktar);
            var yonetici = await db.Roller.Include(r => r.Yetkiler).SingleAsync(r => r.Ad == "Yönetici");
            Assert.Equal(Enum.GetValues<Yetki>().Length, yonetici.Yetkiler.Count);
            Assert.All(await db.Personeller.ToListAsync(), p => Assert.True(p.PinDegistirilmeli));
        }
    }

    [Fact]
    public async Task Varsayilan_pinler_atanir_isaretlenir_masalar_ve_yetki_gocu_bir_kez_uygulanir()
    {
        await using var tv = await TestVeritabani.SqliteAsync();
        await using (var db = tv.Ac())
        {
            await BaslangicVerileri.YukleAsync(db, ornekUrunler: false);
            foreach (var p in await db.Personeller.ToListAsync())
            {
                p.PinHash = BaslangicVerileri.PinYerTutucu;
                p.PinDegistirilmeli = false;
            }
            var rol = new Rol { Ad = "Muhasebe" };
            rol.Yetkiler.Add(new RolYetkisi { Yetki = Yetki.AyarYonetimi });
            db.Roller.Add(rol);
            await db.SaveChangesAsync();
        }

        await using (var db = tv.Ac())
        {
            Assert.Equal(2, await BaslangicVerileri.VarsayilanPinleriAtaAsync(db));
            Assert.Equal(0, await BaslangicVerileri.VarsayilanPinleriAtaAsync(db));
            var yonetici = await db.Personeller.SingleAsync(p => p.KullaniciKodu == BaslangicVerileri.YoneticiKodu);
            Assert.True(PinOzetleyici.Dogrula(BaslangicVerileri.YoneticiVarsayilanPin, yonetici.PinHash));

            // The flag is cleared on one staff member still on the default PIN; marking sets it once.
            yonetici.PinDegistirilmeli = false;
            await db.SaveChangesAsync();
            Assert.Equal(1, await BaslangicVerileri.VarsayilanPinleriIsaretleAsync(db));
            yonetici.PinDegistirilmeli = false;
            await db.SaveChangesAsync();
            Assert.Equal(0, await BaslangicVerileri.VarsayilanPinleriIsaretleAsync(db));

            Assert.Equal(BaslangicVerileri.VarsayilanMasaSayisi, await BaslangicVerileri.VarsayilanMasalariEkleAsync(db));
            Assert.Equal(0, await BaslangicVerileri.VarsayilanMasalariEkleAsync(db));

            // Only the new role lacks FinansYonetimi: the manager role was seeded with every permission.
            Assert.Equal(1, await BaslangicVerileri.YetkiGocleriniUygulaAsync(db));
            Assert.Equal(0, await BaslangicVerileri.YetkiGocleriniUygulaAsync(db));
        }

        await using (var db = tv.Ac())
        {
            Assert.Equal(BaslangicVerileri.VarsayilanMasaSayisi, await db.Masalar.CountAsync());
            Assert.True(await db.RolYetkileri.AnyAsync(y => y.Rol.Ad == "Muhasebe" && y.Yetki == Yetki.FinansYonetimi));
        }
    }

    [Fact]
    public async Task Favori_gocu_eski_favorileri_ve_kategori_menulerini_sekmelere_tasir()
    {
        await using var tv = await TestVeritabani.SqliteAsync();
        await using (var db = tv.Ac())
        {
            await BaslangicVerileri.YukleAsync(db);
            var manav = await db.Kategoriler.SingleAsync(k => k.Ad == "Manav");
            manav.MenuModu = KategoriMenuModu.SecilenUrunler;
            manav.Renk = "#00aa00";
            var muz = await db.Urunler.SingleAsync(u => u.Ad == "Muz");
            db.KategoriMenuUrunleri.Add(new KategoriMenuUrunu { KategoriId = manav.Id, UrunId = muz.Id });
            await db.SaveChangesAsync();
        }

        await using (var db = tv.Ac())
        {
            // Favoriler: 3 products with a quick-key order; Genel: its 4 products; Manav: only Muz.
            Assert.Equal(8, await FavoriEkraniGocu.UygulaAsync(db));
            Assert.Equal(0, await FavoriEkraniGocu.UygulaAsync(db));
        }

        await using (var db = tv.Ac())
        {
            var sekmeler = await db.FavoriSekmeleri.Include(s => s.Dosemeler).ThenInclude(d => d.Urun)
                .OrderBy(s => s.SiraNo).ToListAsync();
            Assert.Equal(["Favoriler", "Genel", "Manav"], sekmeler.Select(s => s.Ad));
            Assert.Equal(["Süt 1 L", "Ekmek 250 g", "Su 0,5 L"],
                sekmeler[0].Dosemeler.OrderBy(d => d.SiraNo).Select(d => d.Urun.Ad));
            Assert.Equal(["Muz"], sekmeler[2].Dosemeler.Select(d => d.Urun.Ad));
            Assert.Equal("#00AA00", sekmeler[2].Renk);
        }
    }

    [Fact]
    public async Task Favori_gocu_uzun_adli_dolu_kategoriyi_numarali_sekmeye_tasir()
    {
        await using var tv = await TestVeritabani.SqliteAsync();
        var uzunAd = new string('K', 40);
        await using (var db = tv.Ac())
        {
            await BaslangicVerileri.YukleAsync(db);
            var genel = await db.Kategoriler.SingleAsync(k => k.Ad == "Genel");
            genel.Ad = uzunAd;
            var ornek = await db.Urunler.FirstAsync(u => u.KategoriId == genel.Id);
            for (var i = 0; i < FavoriEkraniGocu.AzamiDoseme; i++)
                db.Urunler.Add(new Urun { Ad = $"Ürün {i}", KategoriId = genel.Id, BirimId = ornek.BirimId, KdvOraniId = ornek.KdvOraniId, SatisFiyati = 100 });
            await db.SaveChangesAsync();
        }

        await using (var db = tv.Ac())
            // A full first tab moves the rest to a second tab that keeps its number.
            await Task.Run(() => FavoriEkraniGocu.UygulaAsync(db)).WaitAsync(TimeSpan.FromMinutes(1));

        await using (var db = tv.Ac())
        {
            var sekmeler = await db.FavoriSekmeleri.Include(s => s.Dosemeler)
                .Where(s => s.Ad.StartsWith("KKK")).OrderBy(s => s.SiraNo).ToListAsync();
            Assert.Equal([uzunAd, uzunAd[..36] + " (2)"], sekmeler.Select(s => s.Ad));
            Assert.Equal([FavoriEkraniGocu.AzamiDoseme, 4], sekmeler.Select(s => s.Dosemeler.Count));
        }
    }

    [Fact]
    public async Task Degismez_kayit_ve_kapanmis_satis_degistirilemez_silme_isaretlenir()
    {
        await using var tv = await TestVeritabani.SqliteAsync();
        Guid hareketId, satisId, kategoriId;
        await using (var db = tv.Ac())
        {
            await BaslangicVerileri.YukleAsync(db);
            hareketId = (await db.StokHareketleri.FirstAsync()).Id;
            var personel = await db.Personeller.FirstAsync();
            var kasa = await db.Kasalar.FirstAsync();
            var vardiya = new Vardiya { Kasa = kasa, AcanPersonelId = personel.Id, AcilisZamani = DateTime.UtcNow };
            var satis = new Satis
            {
                FisNo = "F1", Tarih = DateTime.UtcNow, Durum = SatisDurumu.Tamamlandi,
                Kasa = kasa, Vardiya = vardiya, PersonelId = personel.Id, GenelToplam = 1000
            };
            satis.Odemeler.Add(new Odeme { Tur = OdemeTuru.Nakit, Tutar = 1000 });
            db.Satislar.Add(satis);
            await db.SaveChangesAsync();
            satisId = satis.Id;
            kategoriId = (await db.Kategoriler.FirstAsync()).Id;
        }

        await using (var db = tv.Ac())
        {
            var hareket = await db.StokHareketleri.SingleAsync(h => h.Id == hareketId);
            hareket.Miktar = 1;
            await Assert.ThrowsAsync<DegismezKayitIhlaliException>(() => db.SaveChangesAsync());
            db.ChangeTracker.Clear();
            db.StokHareketleri.Remove(await db.StokHareketleri.SingleAsync(h => h.Id == hareketId));
            await Assert.ThrowsAsync<DegismezKayitIhlaliException>(() => db.SaveChangesAsync());
            db.ChangeTracker.Clear();

            var satis = await db.Satislar.SingleAsync(s => s.Id == satisId);
            satis.GenelToplam = 1;
            await Assert.ThrowsAsync<DegismezKayitIhlaliException>(() => db.SaveChangesAsync());
            db.ChangeTracker.Clear();
            satis = await db.Satislar.SingleAsync(s => s.Id == satisId);
            satis.GibDurumu = GibDurumu.Gonderildi;
            await db.SaveChangesAsync();
            Assert.Equal(2, satis.Surum);

            db.Kategoriler.Remove(await db.Kategoriler.SingleAsync(k => k.Id == kategoriId));
            await db.SaveChangesAsync();
        }

        await using (var db = tv.Ac())
        {
            Assert.False(await db.Kategoriler.AnyAsync(k => k.Id == kategoriId));
            Assert.True((await db.Kategoriler.IgnoreQueryFilters().SingleAsync(k => k.Id == kategoriId)).Silindi);
            Assert.Equal(GibDurumu.Gonderildi, (await db.Satislar.SingleAsync()).GibDurumu);
        }
    }

    [Fact]
    public async Task Eski_surumle_kaydetme_eszamanlilik_hatasi_verir()
    {
        await using var tv = await TestVeritabani.SqliteAsync();
        var marka = new Marka { Ad = "A" };
        await using (var db = tv.Ac())
        {
            db.Markalar.Add(marka);
            await db.SaveChangesAsync();
        }

        await using var birinci = tv.Ac();
        await using var ikinci = tv.Ac();
        (await birinci.Markalar.SingleAsync()).Ad = "B";
        (await ikinci.Markalar.SingleAsync()).Ad = "C";
        await birinci.SaveChangesAsync();
        await Assert.ThrowsAsync<DbUpdateConcurrencyException>(() => ikinci.SaveChangesAsync());
    }

    [Fact]
    public async Task Ayni_baglam_PostgreSql_uzerinde_calisir()
    {
        await using var tv = await TestVeritabani.PostgreSqlAsync();
        await using (var db = tv.Ac())
        {
            Assert.True(await BaslangicVerileri.YukleAsync(db));
            Assert.Equal(9, await FavoriEkraniGocu.UygulaAsync(db));
        }

        await using (var db = tv.Ac())
        {
            Assert.Equal(6, await db.Urunler.CountAsync());
            // The filtered unique index on Ayar.Anahtar holds on PostgreSQL too.
            db.Ayarlar.Add(new Ayar { Anahtar = BaslangicVerileri.KurulumIsareti, Deger = "x" });
            await Assert.ThrowsAsync<DbUpdateException>(() => db.SaveChangesAsync());
        }
    }
}
