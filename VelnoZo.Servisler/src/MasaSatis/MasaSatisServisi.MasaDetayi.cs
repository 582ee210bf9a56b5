/*
 * Builds a summary of one active, non-virtual table from its number, combining the table, its open
 * bill's totals, its area and its next pending reservation. MasaRezervasyonlariAsync maps each
 * table id to one waiting reservation, and MasaDetayAsync looks up its table there. Non-positive
 * or unmatched numbers yield null.
 */
using Microsoft.EntityFrameworkCore;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.MasaSatis;

public sealed partial class MasaSatisServisi
{
    public async Task<MasaOzeti?> MasaDetayAsync(int no, CancellationToken ct = default)
    {
        if (no <= 0) return null;
        var m = await _db.Masalar.AsNoTracking().FirstOrDefaultAsync(x => x.No == no && x.Aktif && !x.Sanal, ct);
        if (m == null) return null;
        // Only the first open bill found is used; with none, total and remaining are both 0.
        var ozet = await _db.Adisyonlar.AsNoTracking()
            .Where(x => x.MasaId == m.Id && x.Durum == AdisyonDurumu.Acik)
            .Select(x => new { x.Id, x.Toplam, x.OdenenToplam, x.AcilisZamani, x.HesapIstendiZamani, x.MusteriTakmaAdi })
            .FirstOrDefaultAsync(ct);
        var alan = await AlanAdlariAsync(ct);
        var (alanId, alanAdi) = AlanBilgisi(m, alan);
        var rezDict = await MasaRezervasyonlariAsync(ct);
        return new MasaOzeti(m.Id, m.No, MasaAdi(m), m.Bolum, m.Aktif, ozet?.Id, ozet?.Toplam ?? 0,
                            ozet == null ? 0 : ozet.Toplam - ozet.OdenenToplam, ozet?.AcilisZamani, alanId, alanAdi)
            { HesapIstendiZamani = ozet?.HesapIstendiZamani, MusteriTakmaAdi = ozet?.MusteriTakmaAdi, Rezervasyon = rezDict.GetValueOrDefault(m.Id) };    }

    public async Task<Dictionary<Guid, RezervasyonOzeti>> MasaRezervasyonlariAsync(CancellationToken ct)
    {
        // Reservations whose time passed by less than GecikmeToleransi still count as pending.
        var sinir = Simdi - MasaPlani.GecikmeToleransi;
        var liste = await _db.Rezervasyonlar.AsNoTracking()
            .Where(r => r.MasaId != null && r.Durum == RezervasyonDurumu.Bekliyor && r.Zaman >= sinir)
            .OrderBy(r => r.Zaman)
            .Select(r => new RezervasyonOzeti(r.Id, r.MasaId, r.Masa.No, r.Masa.Ad, r.MusteriAdi, r.Telefon, r.Zaman, r.KisiSayisi, r.Not, r.Durum))
            .ToListAsync(ct);
        var dict = new Dictionary<Guid, RezervasyonOzeti>();
        foreach (var rz in liste)
            dict.TryAdd(rz.MasaId!.Value, rz);
        return dict;
    }
}
