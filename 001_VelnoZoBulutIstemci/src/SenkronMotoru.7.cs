namespace VelnoZo.BulutIstemci;

using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Tanimlamalar;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Servisler.MasaSatis;
using Microsoft.EntityFrameworkCore;

public sealed partial class SenkronMotoru
{
    /// <summary>Masa planinin anlik durumunu olusturur.</summary>
    private async Task<MasaDurumuDto> MasaPlaniDurumuOlusturAsync(PosDbContext db, CancellationToken ct, DateTime zamanUtc)
    {
        // Virtual and inactive tables are excluded from the plan.
        var masalar = await db.Masalar.AsNoTracking().Where(m => m.Aktif && !m.Sanal).OrderBy(m => m.No).ToListAsync(ct);
        // Inactive areas are still loaded into the lookup so tables assigned to them keep their
        // area name; only the listed area names are filtered to active ones.
        var alanlar = await db.MasaAlanlari.AsNoTracking().Select(a => new { a.Id, a.Ad, a.SiraNo, a.Aktif }).ToListAsync(ct);
        var alanSozluk = alanlar.ToDictionary(a => a.Id, a => a.Ad);
        var alanAdlari = alanlar.Where(a => a.Aktif).OrderBy(a => a.SiraNo).ThenBy(a => a.Ad, StringComparer.CurrentCultureIgnoreCase).Select(a => a.Ad).ToList();

        var adisyonlar = await db.Adisyonlar.AsNoTracking().AsSplitQuery()
            .Include(a => a.Kalemler).ThenInclude(k => k.Urun)
            .Include(a => a.Kalemler).ThenInclude(k => k.EkleyenPersonel)
            .Include(a => a.Odemeler).ThenInclude(o => o.Personel)
            .Include(a => a.AcanPersonel)
            .Where(a => a.Durum == AdisyonDurumu.Acik)
            .ToListAsync(ct);
        // A table with several open checks keeps only the first one returned; the query has no
        // ordering, so which one is kept is not fixed.
        var sozluk = adisyonlar.GroupBy(a => a.MasaId).ToDictionary(g => g.Key, g => g.First());

        // The lower bound reaches back by the lateness tolerance so a reservation slightly past
        // its time still marks the table as reserved.
        var rezAlt = zamanUtc - MasaPlani.GecikmeToleransi;
        var rezUst = zamanUtc.AddHours(24);
        var rezervasyonlar = await db.Rezervasyonlar.AsNoTracking()
            .Where(r => r.MasaId != null && r.Durum == RezervasyonDurumu.Bekliyor && r.Zaman >= rezAlt && r.Zaman <= rezUst)
            .OrderBy(r => r.Zaman).ToListAsync(ct);
        // Reservations are sorted by time, so each table keeps its earliest pending reservation in
        // the window.
        var rezSozluk = rezervasyonlar.GroupBy(r => r.MasaId!.Value).ToDictionary(g => g.Key, g => g.First());

        // An open check wins over a reservation: a table with both is shown as occupied, and only
        // tables without a check look up reservations.
        var liste = masalar.Select(m => sozluk.TryGetValue(m.Id, out var a)
            ? new MasaAnlikDto(m.Id, m.No, m.Ad, m.Aktif, m.Sanal, m.AlanKimligi, m.AlanKimligi!=null && alanSozluk.TryGetValue(m.AlanKimligi.Value, out var md)?md:null, m.SanalPlatformu, m.KanalRengi, MasaDurumu.Dolu, a.Id, a.Dahili, a.Acik, a.Kapanis, a.EftUcreti, a.EftUcreti + MasaPlani.TemaliUcretHesapla(zamanUtc, TemalariAl(a), a.MasaId, a.OzelDurumEnum), a.ToplamOdeme, a.KalanNakit, a.KalanKrediKarti, a.KalanDijital, a.AcanPersonel?.Ad, a.KalemAdet(), new(a.PersonelKayitlari())).Oldur()
            : new MasaAnlikDto(m.Id, m.No, m.Ad, m.Aktif, m.Sanal, m.AlanKimligi, m.AlanKimligi!=null && alanSozluk.TryGetValue(m.AlanKimligi.Value, out var mbr)?mbr:null, m.SanalPlatformu, m.KanalRengi, rezSozluk.TryGetValue(m.Id, out var r) ? MasaDurumu.Rezerve : MasaDurumu.Bos, null, true, null, null, 0m, rezSozluk.TryGetValue(m.Id, out var rr) ? ((MasaSaatiDoldu(rr.Zaman)?MasaPlani.TemaliUcretHesapla(zamanUtc, TemalariAl(rr), rr.MasaId, null):0m) + IV.formulceeft(rr.Zaman, zamanUtc)) : 0m, 0m, 0m, 0m, 0m, null, 0, new(rezSozluk.TryGetValue(m.Id, out var r2) ? r2.Zaman : default, rezSozluk.TryGetValue(m.Id, out var r1) ? r1.Durum.ctbg() : default, rezSozluk.TryGetValue(m.Id, out var r3) ? r3.Ad : default)).Oldur()).ToList();

        return new MasaDurumuDto(zamanUtc, liste) { Alanlar = alanAdlari };
    }
}
