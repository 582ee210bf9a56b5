/*
 * Turns a waiter's web order into saved table-order lines and returns a notification describing
 * what was accepted. It finds the table, the first till by code and a staff id, then keeps only
 * the order lines that are new, unused by any stored row and tied to an active product. Those
 * lines are appended to the table's open order and saved through the sales service, and an audit
 * row is written separately. Any failed step returns null and nothing is saved.
 */
using System.Text.Json;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Servisler.MasaSatis;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.BulutIstemci;

public sealed partial class SenkronMotoru
{
    /// <summary>Garson siparişini bulut motoruyla işler; kabul edilen kalemlerin bildirimini döndürür.</summary>
    public async Task<GarsonBildirimi?> GarsonIsleAsync(GarsonSiparisiDto s, PosDbContext db, TimeProvider zaman,
        CancellationToken ct)
    {
        var servis = new MasaSatisServisi(db);
        var masa = await servis.MasaBulAsync(s.MasaNo, ct);
        if (masa is null)
            return null;

        // FirstOrDefaultAsync yields Guid.Empty when no till exists, which the next check catches.
        var kasaId = await db.Kasalar.AsNoTracking().OrderBy(k => k.KasaKodu).Select(k => k.Id).FirstOrDefaultAsync(ct);
        var personelId = await GarsonIslemPersoneliAsync(db, ct);
        if (kasaId == Guid.Empty || personelId == Guid.Empty)
            return null;

        var adisyon = await servis.AcikAdisyonGetirAsync(masa.MasaId, ct);
        // Lines already on the open order are skipped, so a resent order adds only its new lines:
        // with A and B sent and A stored, only B remains.
        var mevcutIdler = adisyon?.Kalemler.Select(k => k.KalemId).ToHashSet() ?? [];
        var yeni = s.Kalemler.Where(k => !mevcutIdler.Contains(k.KalemId)).ToList();
        if (yeni.Count == 0)
            return null;

        // Silinmiş/iptal edilmiş çöp kalemlerini filtreleme atmadan görerek benzersizlik çakışmasını engelle.
        var yeniIdler = yeni.Select(k => k.KalemId).ToList();
        // IgnoreQueryFilters also sees rows the filters hide, so any id clash drops the whole
        // order.
        if (await db.AdisyonKalemleri.IgnoreQueryFilters().AnyAsync(k => yeniIdler.Contains(k.Id), ct))
            return null;

        var urunIdleri = yeni.Select(k => k.UrunId).ToList();
        var bilinen = await db.Urunler.AsNoTracking().Include(u => u.Birim).Include(u => u.Ozellikler)
            .Where(u => urunIdleri.Contains(u.Id) && u.Aktif)
            .ToDictionaryAsync(u => u.Id, ct);
        // Lines whose product is unknown or inactive are silently dropped.
        var gecerli = yeni.Where(k => bilinen.ContainsKey(k.UrunId)).ToList();
        if (gecerli.Count == 0)
            return null;

        // Existing lines keep their discount and complimentary flags, and new lines carry none.
        // The full combined list is sent, not just the new lines.
        var girdiler = (adisyon?.Kalemler ?? []).Select(k => new KalemGirdisi
        {
            KalemId = k.KalemId, UrunId = k.UrunId, Miktar = k.Miktar, Indirim = k.Indirim, Ikram = k.Ikram, Not = k.Not
        }).Concat(gecerli.Select(k => new KalemGirdisi { KalemId = k.KalemId, UrunId = k.UrunId, Miktar = k.Miktar, Not = k.Not }))
            .ToList();
        await servis.SiparisKaydetAsync(new SiparisKaydetIstegi
        {
            MasaId = masa.MasaId, AdisyonId = adisyon?.AdisyonId ?? s.Id,
            BeklenenSurum = adisyon?.Surum, KasaId = kasaId, PersonelId = personelId, Kalemler = girdiler
        }, ct);

        // Detaching everything makes the following save write only the audit row.
        db.ChangeTracker.Clear();
        db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.GarsonSiparisi, PersonelId = personelId, KasaId = kasaId,
            VarlikTuru = "GarsonSiparisi", VarlikId = s.Id, YeniDeger = gecerli.Count.ToString(System.Globalization.CultureInfo.InvariantCulture),
            Aciklama = Kirp($"Garson siparişi (web): {s.GarsonAdi} · {masa.Ad} · {gecerli.Count} kalem", DenetimSayfasi)
        });
        await db.SaveChangesAsync(ct);

        // GroupBy avoids a duplicate-key failure in ToDictionary when the same option id comes
        // through more than one product.
        var bilinenSecenekler = bilinen.Values.SelectMany(u => u.Ozellikler)
            .GroupBy(o => o.Id).ToDictionary(g => g.Key, g => g.First().Ad);

        // Option ids with no known name are left out of the notification.
        return new GarsonBildirimi(GarsonBildirimTuru.Siparis, s.GarsonAdi, masa.No, masa.Ad, masa.Bolum,
            s.Not, gecerli.Select(k => new GarsonBildirimKalemi(
                k.UrunId, k.UrunAdi, k.Miktar, bilinen[k.UrunId].Birim.OndalikliMi,
                k.OzellikIdleri.Select(o => bilinenSecenekler.TryGetValue(o, out var ad) ? ad : null)
                    .Where(a => a is not null).Cast<string>().ToList(), k.Not, bilinen[k.UrunId].HazirlanmaBolumu)).ToList(), Utc(s.ZamanUtc));
    }
}
