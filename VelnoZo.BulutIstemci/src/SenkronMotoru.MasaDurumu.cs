/*
 * Builds a point-in-time snapshot of the table plan from the database. It loads tables, areas,
 * open checks with their items, payments and staff, and pending reservations in a time window.
 * Each table that has an open check becomes one entry carrying that check and, where one exists,
 * its next reservation.
 */
namespace VelnoZo.BulutIstemci;

using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Servisler.MasaSatis;
using Microsoft.EntityFrameworkCore;

public sealed partial class SenkronMotoru
{
    /// <summary>Masa planinin anlik durumunu olusturur.</summary>
    private async Task<MasaDurumuDto> MasaPlaniDurumuOlusturAsync(PosDbContext db, CancellationToken ct, DateTime zamanUtc)
    {
        // Only active, non-virtual tables are included; ordering by number fixes the order of the
        // returned list.
        var masalar = await db.Masalar.AsNoTracking().Where(m => m.Aktif && !m.Sanal).OrderBy(m => m.No).ToListAsync(ct);
        // Inactive areas are loaded too, so a table assigned to an inactive area still gets its
        // area name.
        var alanlar = await db.MasaAlanlari.AsNoTracking().Select(a => new { a.Id, a.Ad, a.SiraNo, a.Aktif }).ToListAsync(ct);
        var alanSozluk = alanlar.ToDictionary(a => a.Id, a => a.Ad);
        // Only the area names list drops inactive areas; it is sorted by SiraNo, with ties broken
        // by a case-insensitive, current-culture name comparison.
        var alanAdlari = alanlar.Where(a => a.Aktif).OrderBy(a => a.SiraNo).ThenBy(a => a.Ad, StringComparer.CurrentCultureIgnoreCase).Select(a => a.Ad).ToList();

        // Split query loads the several collection includes as separate queries instead of one
        // wide join.
        var adisyonlar = await db.Adisyonlar.AsNoTracking().AsSplitQuery()
            .Include(a => a.Kalemler).ThenInclude(k => k.Urun)
            .Include(a => a.Kalemler).ThenInclude(k => k.EkleyenPersonel)
            .Include(a => a.Odemeler).ThenInclude(o => o.Personel)
            .Include(a => a.AcanPersonel)
            .Where(a => a.Durum == AdisyonDurumu.Acik)
            .ToListAsync(ct);
        // If a table has several open checks, only the first of its group is kept.
        var sozluk = adisyonlar.GroupBy(a => a.MasaId).ToDictionary(g => g.Key, g => g.First());

        // The window reaches back by the late tolerance, so an overdue reservation still shows,
        // and forward 24 hours.
        var rezAlt = zamanUtc - MasaPlani.GecikmeToleransi;
        var rezUst = zamanUtc.AddHours(24);
        var rezervasyonlar = await db.Rezervasyonlar.AsNoTracking()
            .Where(r => r.MasaId != null && r.Durum == RezervasyonDurumu.Bekliyor && r.Zaman >= rezAlt && r.Zaman <= rezUst)
            .OrderBy(r => r.Zaman).ToListAsync(ct);
        // Results are ordered by time, so each table keeps its earliest reservation; the filter
        // guarantees MasaId is non-null.
        var rezSozluk = rezervasyonlar.GroupBy(r => r.MasaId!.Value).ToDictionary(g => g.Key, g => g.First());

        // Only tables with an open check are listed, since a table entry carries its check; a
        // pending reservation in the window is attached to that table.
        var liste = masalar.Where(m => sozluk.ContainsKey(m.Id)).Select(m =>
        {
            var a = sozluk[m.Id];
            // Null when the table has no reservation, leaving the three reservation fields null.
            var r = rezSozluk.GetValueOrDefault(m.Id);
            return new MasaAnlikDto(m.No, m.Ad, m.Bolum ?? string.Empty,
                new AcikAdisyonDto(a.Id, Utc(a.AcilisZamani), a.AcanPersonel?.AdSoyad ?? string.Empty, a.Toplam, a.OdenenToplam,
                    a.Kalemler.Select(k => new AdisyonKalemiAnlikDto(k.UrunAdi, k.Miktar, k.BirimFiyat, k.Tutar, k.Ikram,
                        SatirOzellikleri.Oku(k.OzelliklerJson).Select(o => o.Ad).ToList(), k.Not, k.Urun?.HazirlanmaBolumu,
                        k.EkleyenPersonel?.AdSoyad ?? string.Empty, Utc(k.EklenmeZamani), k.OdenenMiktar)
                    { KalemId = k.Id, Kurs = k.Kurs, MarsBekliyor = k.MarsBekliyor, IkramSebebi = k.IkramSebebi }).ToList(),
                    a.Odemeler.Select(o => new AdisyonOdemesiAnlikDto(o.Tur.ToString(), o.Tutar, Utc(o.Zaman), o.Personel?.AdSoyad, o.Aciklama)).ToList()),
                m.AlanId is { } alanId ? alanSozluk.GetValueOrDefault(alanId) : null)
            {
                HesapIstendiUtc = a.HesapIstendiZamani, TakmaAd = a.MusteriTakmaAdi,
                RezervasyonUtc = r?.Zaman, RezervasyonAdi = r?.MusteriAdi, RezervasyonKisi = r?.KisiSayisi
            };
        }).ToList();

        return new MasaDurumuDto(zamanUtc, liste) { Alanlar = alanAdlari };
    }
}
