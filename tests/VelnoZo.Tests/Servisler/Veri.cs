/*
 * Shared helpers that create a migrated, seeded database and write finished sales straight into
 * it, without the sales service. No stock movements are made and no shift cash is updated. There
 * are also lookups for the seeded manager and an EAN-13 builder.
 */
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Satislar;

namespace VelnoZo.Tests.Servisler;

/// <summary>Testlerin ortak hazırlığı: programın ilk kurulum verileri ve doğrudan yazılmış tamamlanmış satışlar.</summary>
internal static class Veri
{
    /// <summary>Göç edilmiş SQLite veritabanı, program ilk açılışta olduğu gibi kurulum verileriyle.</summary>
    public static async Task<TestVeritabani> KuruluAsync()
    {
        // The context opened here is disposed before returning, so the caller gets only the
        // database and owns its disposal.
        var tv = await TestVeritabani.SqliteAsync();
        await using var db = tv.Ac();
        await BaslangicVerileri.YukleAsync(db);
        return tv;
    }

    /// <summary>Kurulumdaki kasa ve personelle tamamlanmış satış / iade; tek ödeme tüm tutarı karşılar.</summary>
    public static async Task<Satis> SatisAsync(PosDbContext db, DateTime tarih, SatisTuru tur, OdemeTuru odeme,
        params (string Urun, long Miktar)[] kalemler)
    {
        var kasa = await db.Kasalar.FirstAsync();
        // The person is the one with the lowest KullaniciKodu in string order, so it is the same
        // person on every call.
        var personel = await db.Personeller.OrderBy(p => p.KullaniciKodu).FirstAsync();
        // The first existing shift is reused. If there is none, a new one is added with no status
        // set and is saved along with the sale.
        var vardiya = await db.Vardiyalar.FirstOrDefaultAsync()
            ?? db.Vardiyalar.Add(new Vardiya { KasaId = kasa.Id, AcanPersonelId = personel.Id, AcilisZamani = tarih }).Entity;
        // The receipt number is "T" plus the first 12 hex characters of a new Guid, so direct
        // sales do not collide with each other.
        var satis = new Satis
        {
            FisNo = "T" + Guid.NewGuid().ToString("N")[..12], Tarih = tarih, Tur = tur, Durum = SatisDurumu.Tamamlandi,
            KasaId = kasa.Id, VardiyaId = vardiya.Id, PersonelId = personel.Id
        };
        foreach (var (ad, miktar) in kalemler)
        {
            // The VAT rate is loaded with the product because its percentage is copied onto the
            // line. The name must match a product, or FirstAsync throws.
            var u = await db.Urunler.Include(x => x.KdvOrani).FirstAsync(x => x.Ad == ad);
            // Line numbers start at 1 in item order. Price, cost and VAT are copied from the
            // product, and the line total comes from Hesaplama.SatirBrutu.
            satis.Satirlar.Add(new SatisSatiri
            {
                SiraNo = satis.Satirlar.Count + 1, UrunId = u.Id, UrunAdi = u.Ad, Miktar = miktar,
                BirimFiyat = u.SatisFiyati, BirimMaliyet = u.AlisFiyati, KdvOrani = u.KdvOrani.Oran,
                SatirToplami = Hesaplama.SatirBrutu(miktar, u.SatisFiyati)
            });
        }
        // No discounts are applied, so the subtotal and the grand total are the same sum of line
        // totals.
        satis.AraToplam = satis.GenelToplam = satis.Satirlar.Sum(s => s.SatirToplami);
        // One payment of the chosen type covers the whole total, whatever the sale type.
        satis.Odemeler.Add(new Odeme { Tur = odeme, Tutar = satis.GenelToplam });
        db.Satislar.Add(satis);
        await db.SaveChangesAsync();
        return satis;
    }

    /// <summary>Kurulumdaki yönetici (bütün yetkiler).</summary>
    public static Task<Guid> YoneticiAsync(PosDbContext db) =>
        db.Personeller.Where(p => p.KullaniciKodu == BaslangicVerileri.YoneticiKodu).Select(p => p.Id).FirstAsync();

    /// <summary>Gövdeye EAN-13 kontrol hanesini ekler.</summary>
    public static string Ean13(string govde) => govde + VelnoZo.Servisler.KatalogVeCari.TeraziBarkodu.KontrolHanesi(govde);
}
