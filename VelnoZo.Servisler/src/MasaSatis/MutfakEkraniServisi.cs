using VelnoZo.Data;
using VelnoZo.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ayarlar;
using Microsoft.EntityFrameworkCore;

#pragma warning disable CS1591

namespace VelnoZo.Servisler.MasaSatis;

/// <summary>
/// Mutfak / bar — KDS ekranı veri katmanı.
/// Sipariş bölüm (istasyon) başına fiş olarak düşer; “hazır” ya kalem ya tüm fiş
/// (sipariş) olarak işaretlenir; fişe kasa bilgisi işlenir.
/// </summary>
public sealed class MutfakEkraniServisi
{
    private readonly PosDbContext _db;
    /// <summary>Sistem saati bunun üzerinden okunur (test edilebilirlik; varsayılan
    /// <see cref="TimeProvider.System"/>).</summary>
    private readonly TimeProvider _zaman;

    public MutfakEkraniServisi(PosDbContext db, TimeProvider? zaman = null) { _db = db; _zaman = zaman ?? TimeProvider.System; }

    private DateTime Simdi => _zaman.GetUtcNow().UtcDateTime;

    /// <summary>
    /// Bölüm çıktı modunu eşlemeden okur (yoksa ya da tanınmıyorsa Yazıcı);
    /// DB'ye dokunmaz.
    /// </summary>
    public static BolumCiktiModu ModGetir(string? esleme, string? bolum)
    {
        // A null station, a station with no entry or an unrecognised value all resolve to Yazici,
        // so unknown input never turns on the screen.
        if (bolum is null) return BolumCiktiModu.Yazici;
        if (!SiparisBolumleri.YaziciEslemesi(esleme).TryGetValue(bolum, out var dgr))
            return BolumCiktiModu.Yazici;
        var m = dgr.Trim();
        if (SiparisBolumleri.Karsilastirici.Equals(m, "Ekran")) return BolumCiktiModu.Ekran;
        // Both spellings are accepted so that the value can be typed with or without the dotted
        // capital I.
        if (SiparisBolumleri.Karsilastirici.Equals(m, "İkisi") || SiparisBolumleri.Karsilastirici.Equals(m, "Ikisi"))
            return BolumCiktiModu.IkiSi;
        return BolumCiktiModu.Yazici;
    }

    /// <summary>
    /// En az bir bölümün modu <c>Yazıcı</c> değil mi?
    /// </summary>
    public static bool EslemedeEkranVar(string? esleme)
        => SiparisBolumleri.YaziciEslemesi(esleme).Keys.Any(b => ModGetir(esleme, b) != BolumCiktiModu.Yazici);

    /// <summary>Genel (bölüm eşlemesi olmayan) KDS modu — <c>Mutfak.EkranModu</c>.</summary>
    public static BolumCiktiModu GenelMod(string? deger) => deger switch
    {
        "Ekran" => BolumCiktiModu.Ekran,
        "Yazici" => BolumCiktiModu.Yazici,
        _ => BolumCiktiModu.IkiSi,
    };

    /// <summary>
    /// Efektif KDS modu: <c>Mutfak.EkranAcik</c> kapalıysa
    /// DAİMA <c>Yazıcı</c>; açıksa <c>Siparis.BolumCiktiModu</c> eşlemesindeki
    /// bölümün modu varsa onu, yoksa <c>Mutfak.EkranModu</c>'nu kullanır.
    /// </summary>
    public static BolumCiktiModu ModGetir(VelnoZo.Servisler.Ayarlar.AyarDegerleri ayar, string? bolum)
    {
        ArgumentNullException.ThrowIfNull(ayar);
        var esleme = ayar.Metin("Siparis.BolumCiktiModu");
        // When the key is missing, Mutfak.EkranModu is ignored and an unmapped station falls back
        // to Yazici through the mapping overload. When the key is present and on, an unmapped
        // station uses GenelMod instead.
        if (!ayar.Sozluk.ContainsKey("Mutfak.EkranAcik"))
            // Anahtar hiç yoksa yalnızca bölüm eşlemesine bakılır (geriye uyumlu varsayılan).
            return ModGetir(esleme, bolum);
        if (!ayar.Mantik("Mutfak.EkranAcik"))
            return BolumCiktiModu.Yazici; // KDS kapalıyken eşlemeye/EkranModu'na bakılmaz.
        // The station has an entry here, so the mapping overload decides. An unrecognised value in
        // that entry still yields Yazici, not the general mode.
        if (bolum is not null && SiparisBolumleri.YaziciEslemesi(esleme).ContainsKey(bolum))
            return ModGetir(esleme, bolum); // "bu bölümün istasyonu VARSA o geçerlidir".
        return GenelMod(ayar.Metin("Mutfak.EkranModu"));
    }

    /// <summary>
    /// <c>Siparis.BolumCiktiModu</c> biçim doğrulama: biçim bozuksa veya
    /// bilinmeyen mod varsa mesaj, geçerliyse <c>null</c>.
    /// </summary>
    public static string? ModEslemesiHatasi(string? esleme)
    {
        if (SiparisBolumleri.YaziciEslemesiHatasi(esleme) is not null)
            return "Bölüm çıktı modu: biçim Bölüm=Yazıcı|Ekran|İkisi (ör. Mutfak=Ekran; Bar=İkisi).";
        foreach (var (_, dgr) in SiparisBolumleri.YaziciEslemesi(esleme))
        {
            var m = dgr.Trim();
            // The accepted list must stay in step with the values ModGetir recognises. Yazıcı and
            // Yazici are valid here even though ModGetir reaches them only through its fallback.
            if (!new[] { "Yazıcı", "Yazici", "Ekran", "İkisi", "Ikisi" }.Any(x => SiparisBolumleri.Karsilastirici.Equals(x, m)))
                return $"Bölüm çıktı modu: '{m}' geçersiz (Yazıcı, Ekran ya da İkisi).";
        }
        return null;
    }

    /// <summary>
    /// KDS kart süre sınıfı (>= ilişkisi; Uyari = 0 / Gecikme = 0 → o eşik devre dışı).
    /// </summary>
    public static MutfakSureDurumu SureDurumu(TimeSpan gecen, int uyariDakika, int gecikmeDakika)
    {
        // Delay is checked first, so when both thresholds are passed the stronger class wins. With
        // warning 10 and delay 20, 25 minutes gives Gecikme and 12 minutes gives Uyari.
        if (gecikmeDakika > 0 && gecen.TotalMinutes >= gecikmeDakika) return MutfakSureDurumu.Gecikme;
        if (uyariDakika > 0 && gecen.TotalMinutes >= uyariDakika) return MutfakSureDurumu.Uyari;
        return MutfakSureDurumu.Normal;
    }

    /// <summary>
    /// Bölüm başına mutfak fişi: gruptaki miktarı (≤ 0) hariç kalemlerin Miktar'ı
    /// olduğu gibi kopya alınır. Kalem yoksa fiş atılmaz (null). Kasa bilgisi fişe işlenir.
    /// </summary>
    public async Task<Guid?> FisOlusturAsync(
        BolumSiparisi grup, string baslik, string? personelAdi,
        Guid? adisyonId = null, SatisKanali kanal = SatisKanali.Masa,
        string? siparisNotu = null, Guid? kasaId = null,
        CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(grup);
        // Items with zero or negative quantity are dropped. If nothing is left, no ticket is saved
        // and null is returned.
        var kalemler = grup.Kalemler.Where(k => k.Miktar > 0).ToList();
        if (kalemler.Count == 0) return null;

        var fis = new MutfakFisi
        {
            Bolum = SiparisBolumleri.Normallestir(grup.Bolum),
            Baslik = Kisa(baslik, 120) ?? "Sipariş",
            PersonelAdi = Kisa(personelAdi, 100),
            AdisyonId = adisyonId,
            Kanal = kanal,
            SiparisNotu = Kisa(siparisNotu, 300),
            GelisZamani = Simdi,
            KasaId = kasaId,
        };
        // SiraNo starts at 1 and follows the order of the filtered items. Ozet sorts by it when
        // listing.
        var sira = 0;
        foreach (var k in kalemler)
        {
            fis.Kalemler.Add(new MutfakFisiKalemi
            {
                UrunAdi = Kisa(k.UrunAdi, 200) ?? "?",
                Miktar = k.Miktar,
                OndalikliMi = k.OndalikliMi,
                Ozellikler = Kisa(k.Ozellikler.Count == 0 ? null : string.Join(", ", k.Ozellikler), 1000),
                Not = Kisa(k.Not, 200),
                Kurs = Kisa(k.Kurs, 40),
                SiraNo = ++sira,
            });
        }
        _db.MutfakFisleri.Add(fis);
        await _db.SaveChangesAsync(ct);
        return fis.Id;
    }

    /// <summary>Açık (Hazırlanıyor) fişler; <paramref name="bolum"/> verilirse o istasyona göre.</summary>
    public async Task<IReadOnlyList<MutfakFisiOzeti>> AcikFislerAsync(string? bolum = null, CancellationToken ct = default)
    {
        // All open tickets are loaded and filtered by station in memory, so the comparison uses
        // SiparisBolumleri.Karsilastirici rather than a database collation.
        var fisler = await _db.MutfakFisleri.AsNoTracking()
            .Include(f => f.Kalemler)
            .Where(f => f.Durum == MutfakFisiDurumu.Bekliyor)
            .ToListAsync(ct);
        return fisler
            .Where(f => bolum is null || SiparisBolumleri.Karsilastirici.Equals(f.Bolum ?? string.Empty, bolum))
            .OrderBy(f => f.GelisZamani).ThenBy(f => f.Id)
            .Select(Ozet)
            .ToList();
    }

    /// <summary>“Son siparişler”: son N hazırlanmış fiş.</summary>
    public async Task<IReadOnlyList<MutfakFisiOzeti>> SonHazirlarAsync(string? bolum = null, int adet = 10, CancellationToken ct = default)
    {
        var fisler = await _db.MutfakFisleri.AsNoTracking()
            .Include(f => f.Kalemler)
            .Where(f => f.Durum == MutfakFisiDurumu.Hazir)
            .OrderByDescending(f => f.HazirZamani)
            .Take(adet * 5) // bölüm filtresi sonradan; güvenli pay
            .ToListAsync(ct);
        return fisler
            .Where(f => bolum is null || SiparisBolumleri.Karsilastirici.Equals(f.Bolum ?? string.Empty, bolum))
            .Take(adet)
            .Select(Ozet)
            .ToList();
    }

    private static MutfakFisiOzeti Ozet(MutfakFisi f) => new(
        f.Id,
        f.Bolum,
        f.Baslik,
        f.PersonelAdi,
        f.Kanal,
        f.SiparisNotu,
        f.GelisZamani,
        f.Durum,
        f.Kalemler.Where(k => !k.Silindi).OrderBy(k => k.SiraNo)
            .Select(k => new MutfakKalemiOzeti(k.Id, k.UrunAdi, k.Miktar, k.OndalikliMi, k.Ozellikler, k.Not, k.Kurs, k.Hazir))
            .ToList(),
        f.AdisyonId);

    /// <summary>
    /// Tek kalemi hazır işaretle / geri al. Tüm kalemler hazırsa fiş
    /// Hazır olur; tüm-fiş akışı <see cref="FisHazirAsync"/>.
    /// </summary>
    public async Task<MutfakHazirSonucu> KalemHazirAsync(Guid kalemId, bool hazir = true, CancellationToken ct = default)
    {
        var kalem = await _db.MutfakFisiKalemleri.FirstOrDefaultAsync(k => k.Id == kalemId, ct)
            ?? throw new MasaIslemException(MasaHataKodu.GecersizIstek, "Mutfak kalemi bulunamadı.");
        kalem.Hazir = hazir;
        kalem.HazirZamani = hazir ? Simdi : null;
        await _db.SaveChangesAsync(ct);
        return await TamamlanmaDenetleAsync(kalem.MutfakFisiId, ct);
    }

    /// <summary>Tüm fişi hazır işaretle (sipariş bazında, kart "HAZIR" bildirimi).</summary>
    public async Task<MutfakHazirSonucu> FisHazirAsync(Guid fisId, CancellationToken ct = default)
    {
        // Only items that are not yet ready are touched, so ready times already set on items are
        // kept. If the ticket has no items, or the id does not exist, the state check below throws
        // for the missing ticket.
        var kalemler = await _db.MutfakFisiKalemleri
            .Where(k => k.MutfakFisiId == fisId && !k.Hazir)
            .ToListAsync(ct);
        foreach (var k in kalemler)
        {
            k.Hazir = true;
            k.HazirZamani = Simdi;
        }
        await _db.SaveChangesAsync(ct);
        return await TamamlanmaDenetleAsync(fisId, ct);
    }

    /// <summary>Yanlış “hazır” işaretini geri al: fiş ve tüm kalemleri yeniden Hazırlanıyor.</summary>
    public async Task FisGeriAlAsync(Guid fisId, CancellationToken ct = default)
    {
        var fis = await _db.MutfakFisleri.Include(f => f.Kalemler).FirstOrDefaultAsync(f => f.Id == fisId, ct)
            ?? throw new MasaIslemException(MasaHataKodu.GecersizIstek, "Mutfak fişi bulunamadı.");
        // The adisyon's ready state is not reset here. If an order was already flagged Hazir, it
        // stays Hazir after this undo.
        fis.Durum = MutfakFisiDurumu.Bekliyor;
        fis.HazirZamani = null;
        foreach (var k in fis.Kalemler)
        {
            k.Hazir = false;
            k.HazirZamani = null;
        }
        await _db.SaveChangesAsync(ct);
    }

    /// <summary>
    /// Recomputes the ticket state from its non-deleted items, so both marking and unmarking an
    /// item land here. ilkKez is true only on the transition into Hazir, so the order-level check
    /// below runs at most once per ticket reaching Hazir. If there are no visible items, All
    /// returns true and the ticket counts as ready.
    /// </summary>
    private async Task<MutfakHazirSonucu> TamamlanmaDenetleAsync(Guid fisId, CancellationToken ct)
    {
        var fis = await _db.MutfakFisleri.Include(f => f.Kalemler).FirstOrDefaultAsync(f => f.Id == fisId, ct)
            ?? throw new MasaIslemException(MasaHataKodu.GecersizIstek, "Mutfak fişi bulunamadı.");
        var gorunur = fis.Kalemler.Where(k => !k.Silindi).ToList();
        var hepsi = gorunur.All(k => k.Hazir);
        var ilkKez = hepsi && fis.Durum != MutfakFisiDurumu.Hazir;
        fis.Durum = hepsi ? MutfakFisiDurumu.Hazir : MutfakFisiDurumu.Bekliyor;
        // Keeps the first ready time when the ticket is already Hazir, so a repeated call does not
        // move it forward.
        fis.HazirZamani = hepsi ? (fis.HazirZamani ?? Simdi) : null;
        await _db.SaveChangesAsync(ct);

        var siparisHazir = false;
        // Only POS-channel tickets linked to an adisyon can mark the order ready. Table and other
        // channels return siparisHazir = false even when every ticket is done.
        if (ilkKez && fis.AdisyonId is { } aid && fis.Kanal == SatisKanali.Tezgah)
        {
            // Siparişe ait bölüm fişlerinin TAMAMI Hazır olduğunda (hiçbiri artık
            // Hazırlanıyor değilse) adisyon HazirlikDurumu'na "hazır" izi düşer
            // (her fiş tek seferlik — ilkKez).
            var acik = await _db.MutfakFisleri.AnyAsync(
                f => f.AdisyonId == aid && f.Durum == MutfakFisiDurumu.Bekliyor, ct);
            if (!acik)
            {
                var adisyon = await _db.Adisyonlar.FirstOrDefaultAsync(x => x.Id == aid, ct);
                // Sets the adisyon ready only when it is still Hazirlaniyor and Acik or Bekliyor.
                // A closed order, or one already marked ready, is left as it is.
                if (adisyon is not null && adisyon.HazirlikDurumu == SiparisHazirlikDurumu.Hazirlaniyor
                    && adisyon.Durum == AdisyonDurumu.Acik)
                {
                    adisyon.HazirlikDurumu = SiparisHazirlikDurumu.Hazir;
                    adisyon.HazirZamani = Simdi;
                    await _db.SaveChangesAsync(ct);
                    siparisHazir = true;
                }
            }
        }
        return new MutfakHazirSonucu(fis.Id, fis.Baslik, fis.Bolum, ilkKez, siparisHazir, fis.AdisyonId);
    }

    /// <summary>
    /// Blank or whitespace-only text becomes null. Other text is trimmed and then cut to at most
    /// azami characters, so "  abc  " with azami 2 gives "ab".
    /// </summary>
    private static string? Kisa(string? s, int azami)
        => string.IsNullOrWhiteSpace(s) ? null : (s.Trim().Length <= azami ? s.Trim() : s.Trim()[..azami]);
}

public sealed record KuryeOzeti(Guid KuryeId, string Ad, string? Telefon, bool Aktif);

public enum MutfakSureDurumu
{
    Normal,
    Uyari,
    Gecikme,
}
