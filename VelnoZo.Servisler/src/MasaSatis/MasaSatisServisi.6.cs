using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.MasaSatis;

/// <summary>
/// Masa / sipariş ekranı arka-end servisi.
/// </summary>
public sealed partial class MasaSatisServisi
{
    #region Masa Haritası / Masa Sınıfı

    /// <summary>
    /// Sanal olmayan masaları açık adisyon, alan adı ve bekleyen rezervasyon bilgisiyle döndürür.
    /// <paramref name="pasiflerDahil"/> true ise pasif masalar da listelenir.
    /// </summary>
    public async Task<IReadOnlyList<MasaOzeti>> MasaHaritasiAsync(bool pasiflerDahil = false, CancellationToken ct = default)
    {
        // Virtual tables are always excluded; inactive ones appear only when pasiflerDahil is
        // true.
        var masalar = await _db.Masalar.AsNoTracking()
            .Where(m => !m.Sanal && (pasiflerDahil || m.Aktif))
            .OrderBy(m => m.No)
            .ToListAsync(ct);

        var acikAdisyonlar = await _db.Adisyonlar.AsNoTracking()
            .Where(a => a.Durum == AdisyonDurumu.Acik)
            .Select(a => new { a.Id, a.MasaId, a.Toplam, a.OdenenToplam, a.AcilisZamani, a.HesapIstendiZamani, a.MusteriTakmaAdi })
            .ToListAsync(ct);

        // This throws if two open bills share a table id, so at most one open bill per table is
        // assumed.
        var sozluk = acikAdisyonlar.ToDictionary(a => a.MasaId);

        var alanlar = await AlanAdlariAsync(ct);
        // Reservations are keyed by table id, so each table shows its own reservation.
        var rezervasyonlar = await MasaRezervasyonlariAsync(ct);

        // Tables without an open bill get a null bill id and zero totals. The amount owed is total
        // minus paid, e.g. 12500 - 5000 = 7500.
        return masalar.Select(m => new MasaOzeti(
            m.Id,
            m.No,
            m.Ad,
            m.MasaSekli,
            sozluk.TryGetValue(m.Id, out var acik) ? acik.Id : null,
            acik?.Toplam ?? 0,
            acik is not null ? acik.Toplam - acik.OdenenToplam : 0L,
            acik?.AcilisZamani,
            acik?.HesapIstendiZamani,
            acik?.MusteriTakmaAdi,
            alanlar.GetValueOrDefault(m.Id),
            rezervasyonlar.GetValueOrDefault(m.Id))).ToList();
    }

    #endregion

    #region Kaydet / Durum / Kapat / Aktar / Birleştir

    /// <summary>
    /// Açık durumdaki, masa kanalı dışındaki (paket/sipariş) adisyonların özeti;
    /// açılış zamanına göre sıralı, kalan borç ile birlikte.
    /// </summary>
    public async Task<IReadOnlyList<PaketSiparisOzeti>> AcikPaketSiparisleriniGetirAsync(CancellationToken ct = default)
    {
        var adisyonlar = await _db.Adisyonlar.AsNoTracking()
            .Where(a => a.Durum == AdisyonDurumu.Acik && a.Kanal != SatisKanali.Masa)
            .Select(a => new { a.Id, a.MasaId, a.Kanal, a.SiparisNo, a.MusteriAdi, a.MusteriTelefon, a.Toplam, a.OdenenToplam, a.AcilisZamani })
            .ToListAsync(ct);

        // Sorting happens in memory after loading, oldest opening time first.
        return adisyonlar
            .OrderBy(a => a.AcilisZamani)
            .Select(a => new PaketSiparisOzeti(
                a.Id,
                a.MasaId,
                a.Kanal,
                a.SiparisNo ?? 0,
                a.MusteriAdi,
                a.MusteriTelefon,
                a.Toplam,
                a.Toplam - a.OdenenToplam,
                a.AcilisZamani))
            .ToList();
    }

    #endregion
}
