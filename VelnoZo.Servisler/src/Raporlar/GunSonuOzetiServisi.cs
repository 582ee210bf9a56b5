using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Denetim;
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.Denetim;
using VelnoZo.Servisler.Satislar;
using Microsoft.EntityFrameworkCore;
using System.Globalization;

namespace VelnoZo.Servisler.Raporlar;

/// <summary>
/// Gün sonu özeti: süpervizörün gün sonu sayımı için özet + şüpheli kayıt sinyalleri.
/// Yalnızca okur — durum değişikliği hiçbir koşulda yok. Satış/ödeme/iade DEĞİŞMEZ.
///
///   - satışlar  : o gün içindeki Tamamlandı satış/iade kayıtları + satışların kanal dökümü
///   - ikram     : Tamamlandı satışlardaki ikram satırları (SatirToplami 0, SatirIndirimi > 0): adet ve SatirIndirimi toplamı
///   - denetim   : denetim kütüğü — satış iptali vs düzeltme iadesi
///   - vardiya   : o gün kapanan vardiyaların Vardiya.Fark toplamı
///   - stok      : kritik altı aktif ürün sayısı
///   - SupheliKayit: AyarServisi eşikleriyle → TumYapilanlarServisi.GetirAsync
///
/// Gün sınırları saatDilimi ile UTC'ye çevrilir.
/// </summary>
public sealed class GunSonuOzetiServisi
{
    private readonly PosDbContext _db;
    private readonly TimeZoneInfo _tz;
    public GunSonuOzetiServisi(PosDbContext db, TimeZoneInfo? saatDilimi = null)
    {
        _db = db ?? throw new ArgumentNullException(nameof(db));
        // A null zone falls back to the server's local zone, so the same day can cover different
        // UTC hours on different machines.
        _tz = saatDilimi ?? TimeZoneInfo.Local;
    }

    public async Task<GunSonuOzetiDto> HesaplaAsync(
        DateOnly gun,
        string kasaKodu,
        DateTime simdiUtc,
        CancellationToken ct = default)
    {
        // Day bounds are local midnights converted to UTC and used as a half-open range [bas,
        // bit). On a daylight-saving change the day spans 23 or 25 hours, not 24. If local
        // midnight falls in a skipped hour, ConvertTimeToUtc throws.
        var bas = TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(gun.ToDateTime(TimeOnly.MinValue), DateTimeKind.Unspecified), _tz);
        var bit = TimeZoneInfo.ConvertTimeToUtc(DateTime.SpecifyKind(gun.AddDays(1).ToDateTime(TimeOnly.MinValue), DateTimeKind.Unspecified), _tz);

        // ---- Satış/iade özeti, satışların Kanal dağılımıyla: Tamamlandı + bugün ----
        var gunlukSatislar = await _db.Satislar.AsNoTracking()
            .Where(s => s.Durum == SatisDurumu.Tamamlandi && s.Tarih >= bas && s.Tarih < bit)
            .Select(s => new { s.Tur, s.Kanal, s.GenelToplam })
            .ToListAsync(ct);
        // Both lists come from the single query above and are split in memory. Records of any
        // other Tur are counted in neither.
        var satislar = gunlukSatislar.Where(f => f.Tur == SatisTuru.Satis).ToList();
        var iadeler = gunlukSatislar.Where(f => f.Tur == SatisTuru.Iade).ToList();
        // Ordering by the Kanal key keeps the breakdown order stable between runs. Only sales are
        // grouped; returns have no channel breakdown.
        var kanalDokumu = satislar
            .GroupBy(f => f.Kanal).OrderBy(g => g.Key)
            .Select(g => new GunSonuKanalDto(KanalAdlari.Ad(g.Key), g.Count(), g.Sum(f => f.GenelToplam)))
            .ToList();

        // ---- İkram satırları ---- (Tamamlandı satış, satır toplamı 0, indirimi ikram edilen tutar)
        var ikramlar = await _db.SatisSatirlari.AsNoTracking()
            .Where(x => x.Satis.Durum == SatisDurumu.Tamamlandi
                     && x.Satis.Tur == SatisTuru.Satis
                     && x.Satis.Tarih >= bas && x.Satis.Tarih < bit
                     && x.SatirToplami == 0 && x.SatirIndirimi > 0)
            .Select(x => x.SatirIndirimi)
            .ToListAsync(ct);

        // ---- Denetim kütüğü ---- (satış iptali / düzeltme iadesi)
        var denetimler = await _db.DenetimKayitlari.AsNoTracking()
            .Where(d => d.OlusturmaZamani >= bas && d.OlusturmaZamani < bit
                     && (d.Islem == DenetimIslemi.FisIptali || d.Islem == DenetimIslemi.SatirSilme))
            .Select(d => d.Islem)
            .ToListAsync(ct);
        // These count audit log records, not distinct sales. An action logged twice is counted
        // twice.
        var iptaller = denetimler.Count(i => i == DenetimIslemi.FisIptali);
        var duzeltmeIadeleri = denetimler.Count(i => i == DenetimIslemi.SatirSilme);

        // ---- Vardiya kapanış farkı toplamı ----
        var vardiyaFarklari = await _db.Vardiyalar.AsNoTracking()
            .Where(v => v.Durum == VardiyaDurumu.Kapali
                     && v.KapanisZamani >= bas && v.KapanisZamani < bit)
            .Select(v => v.Fark)
            .ToListAsync(ct);

        // ---- Stok uyarısı ---- (kritik altı aktif ürün)
        var kritikAltiUrun = await _db.Urunler.AsNoTracking()
            .CountAsync(u => u.Aktif && u.KritikStok > 0 && u.MevcutStok <= u.KritikStok, ct);

        // ---- Şüpheli kayıt durumu — ayarlı eşikler üzerinden yapılanlar sorgusuyla ----
        var ayarlar = await new AyarServisi(_db).GetirAsync(ct);
        // The same UTC range and time zone are passed in, so the suspicious-record count covers
        // exactly the same window as the totals. The filter has all criteria empty and the flag
        // false. Thresholds come from the current settings, not from the settings in force on that
        // day.
        var supheliSonuc = await new TumYapilanlarServisi(_db).GetirAsync(
            new TumYapilanlarSorgusu(bas, bit, new YapilanSuzgeci(null, null, null, false)),
            TumYapilanlarServisi.Esikler(ayarlar),
            _tz, ct);
        var supheliKayit = supheliSonuc.SupheliKayit;

        // Gun uses the invariant culture so its text does not depend on the server's language
        // settings. In VardiyaFarkiToplam a shift with a null Fark adds 0 but still counts in
        // VardiyaFarkiKayitSayisi.
        return new GunSonuOzetiDto(
            gun.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture),
            kasaKodu,
            simdiUtc,
            satislar.Count,
            satislar.Sum(f => f.GenelToplam),
            iadeler.Count,
            iadeler.Sum(f => f.GenelToplam),
            kanalDokumu,
            iptaller,
            duzeltmeIadeleri,
            ikramlar.Count,
            ikramlar.Sum(),
            vardiyaFarklari.Count,
            vardiyaFarklari.Sum(f => f ?? 0),
            kritikAltiUrun,
            supheliKayit);
    }
}
