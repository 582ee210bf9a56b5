/*
 * Runs the same migration check against SQLite and PostgreSQL. All 38 migrations must be applied,
 * with none pending and no model drift. Every table and column of the EF model must exist
 * according to a provider-specific catalog query. A linked set of records written after loading
 * the seed data must read back intact from a fresh context. Each catalog query must return the
 * table name first and the column name second, so both providers feed the same comparison.
 */
using System.Data.Common;
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using Xunit;

namespace VelnoZo.Tests.Migrations;

public sealed class GocTests
{
    [Fact]
    public async Task Sqlite_gocleri_modeli_kurar_ve_kayitlar_okunur()
    {
        await using var tv = await TestVeritabani.SqliteAsync();
        await GoclerVeKayitlarAsync(tv, "select m.name, p.name from sqlite_master m, pragma_table_info(m.name) p where m.type = 'table'");
    }

    [Fact]
    public async Task PostgreSql_gocleri_modeli_kurar_ve_kayitlar_okunur()
    {
        await using var tv = await TestVeritabani.PostgreSqlAsync();
        await GoclerVeKayitlarAsync(tv, "select table_name, column_name from information_schema.columns where table_schema = 'public'");
    }

    private static async Task GoclerVeKayitlarAsync(TestVeritabani tv, string kolonSorgusu)
    {
        Guid urunId, satisId, siparisId, sekmeId;
        await using (var db = tv.Ac())
        {
            // The expected count must equal the number of migrations in the project; adding a
            // migration means raising it here.
            Assert.Equal(38, (await db.Database.GetAppliedMigrationsAsync()).Count());
            Assert.Empty(await db.Database.GetPendingMigrationsAsync());
            // HasPendingModelChanges is true when the model has been changed without a migration
            // that matches it.
            Assert.False(db.Database.HasPendingModelChanges());

            // Every table and column of the model stands in the migrated database.
            var kolonlar = new HashSet<(string, string)>();
            var baglanti = db.Database.GetDbConnection();
            // The connection is opened explicitly so that the raw catalog command can run on the
            // context's own connection.
            await baglanti.OpenAsync();
            await using (var komut = baglanti.CreateCommand())
            {
                komut.CommandText = kolonSorgusu;
                await using DbDataReader okuyucu = await komut.ExecuteReaderAsync();
                while (await okuyucu.ReadAsync()) kolonlar.Add((okuyucu.GetString(0), okuyucu.GetString(1)));
            }
            var eksik = db.Model.GetRelationalModel().Tables
                .SelectMany(t => t.Columns.Select(c => (t.Name, c.Name)))
                .Where(k => !kolonlar.Contains(k)).ToList();
            Assert.Empty(eksik);

            // The seed load must report true. The lines after it rely on it leaving exactly one
            // till (SingleAsync) and at least one staff member and one product.
            Assert.True(await BaslangicVerileri.YukleAsync(db));
            var kasa = await db.Kasalar.SingleAsync();
            var personel = await db.Personeller.FirstAsync();
            var ornek = await db.Urunler.FirstAsync();
            // The new product borrows its unit and VAT rate from a seeded product, so its foreign
            // keys point at existing rows.
            var urun = new Urun { Ad = "Gazoz", BirimId = ornek.BirimId, KdvOraniId = ornek.KdvOraniId, SatisFiyati = 2500 };
            var vardiya = new Vardiya { KasaId = kasa.Id, AcanPersonelId = personel.Id, AcilisZamani = DateTime.UtcNow };
            var satis = new Satis
            {
                FisNo = "K1-000001", Tarih = DateTime.UtcNow, KasaId = kasa.Id, Vardiya = vardiya, PersonelId = personel.Id,
                GenelToplam = 5000,
            };
            // Miktar 2000 at BirimFiyat 2500 gives SatirToplami 5000 (2000 × 2500 / 1000), which
            // matches GenelToplam.
            satis.Satirlar.Add(new SatisSatiri { SiraNo = 1, Urun = urun, UrunAdi = "Gazoz", Miktar = 2000, BirimFiyat = 2500, SatirToplami = 5000 });
            satis.Odemeler.Add(new Odeme { Tur = OdemeTuru.Nakit, Tutar = 5000, AlinanNakit = 10000, ParaUstu = 5000 });
            var siparis = new PlatformSiparisi
            {
                Platform = "Yemeksepeti", DisSiparisNo = "YS-1", GelisZamani = DateTime.UtcNow, KalemlerJson = "[]",
                Toplam = 12000, Telefon = "05550000000", BulutId = Guid.NewGuid(),
            };
            var sekme = new FavoriSekmesi { Ad = "İçecekler", SiraNo = 1 };
            sekme.Dosemeler.Add(new FavoriDosemesi { Urun = urun, SiraNo = 1, Etiket = "Gazoz" });
            // Adding the roots is enough: the sale brings its shift, lines and payment, and the
            // tab's tile links to the same product object. One SaveChanges inserts the whole
            // graph.
            db.AddRange(urun, satis, siparis, sekme);
            await db.SaveChangesAsync();
            (urunId, satisId, siparisId, sekmeId) = (urun.Id, satis.Id, siparis.Id, sekme.Id);
        }

        // A second context starts with an empty change tracker, so the reads below come from the
        // database rather than from the objects just saved.
        await using (var db = tv.Ac())
        {
            Assert.Equal(2500, (await db.Urunler.SingleAsync(u => u.Id == urunId)).SatisFiyati);
            var satis = await db.Satislar.Include(s => s.Satirlar).Include(s => s.Odemeler).SingleAsync(s => s.Id == satisId);
            Assert.Equal(urunId, Assert.Single(satis.Satirlar).UrunId);
            Assert.Equal(5000, Assert.Single(satis.Odemeler).ParaUstu);
            var siparis = await db.PlatformSiparisleri.SingleAsync(p => p.Id == siparisId);
            Assert.Equal(("YS-1", "05550000000"), (siparis.DisSiparisNo, siparis.Telefon));
            var sekme = await db.FavoriSekmeleri.Include(s => s.Dosemeler).SingleAsync(s => s.Id == sekmeId);
            Assert.Equal("Gazoz", Assert.Single(sekme.Dosemeler).Etiket);
        }
    }
}
