/*
 * Lists today's take-away orders that are open or closed but not yet handed over, for a status
 * view. The database query filters and projects the columns, then sorting and building each
 * GelAlDurumu happen in memory.
 */
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.MasaSatis;

public sealed partial class MasaSatisServisi
{
    /// <summary>
    /// Gün başından bu yana açılmış, henüz kabul edilmemiş gel-al siparişlerini açılış sırasına göre döndürür.
    /// </summary>
    public async Task<IReadOnlyList<GelAlDurumu>> GelAlDurumlariAsync(CancellationToken ct = default)
    {
        // Cutoff derived from the current time; orders opened before it are left out.
        var gunBasi = GunBasiUtc(Simdi);

        // The non-null SiparisNo filter is what allows the later .Value to run without failing.
        var siparisler = await _db.Adisyonlar.AsNoTracking()
            .Where(a => a.Kanal == SatisKanali.GelAl
                     && a.SiparisNo != null
                     && a.AcilisZamani >= gunBasi
                     && (a.Durum == AdisyonDurumu.Acik || a.Durum == AdisyonDurumu.Kapandi)
                     && a.HazirlikDurumu != SiparisHazirlikDurumu.TeslimEdildi)
            .Select(a => new
            {
                a.Id,
                a.SiparisNo,
                a.MusteriAdi,
                a.HazirlikDurumu,
                a.Durum,
                a.AcilisZamani
            })
            .ToListAsync(ct);

        // Sorted oldest first after loading. Odendi is true only for Kapandi, so a paid order
        // still being prepared appears with Odendi true.
        return siparisler
            .OrderBy(a => a.AcilisZamani)
            .Select(a => new GelAlDurumu(
                a.Id,
                SiparisNo: a.SiparisNo!.Value,
                MusteriAdi: a.MusteriAdi,
                Durum: a.HazirlikDurumu,
                Odendi: a.Durum == AdisyonDurumu.Kapandi,
                AcilisZamani: a.AcilisZamani
            ))
            .ToList();
    }
}
