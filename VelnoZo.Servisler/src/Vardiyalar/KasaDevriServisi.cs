/*
 * Runs a cash-register handover and reads back a shift's records. KasaDevriYapAsync validates the
 * request and hands two delegates to AtomikIslem.CalistirAsync: MevcutAsync, the replay lookup,
 * and DevirYapAsync, the handover itself. DevirYapAsync closes the open shift with the counted
 * cash, then opens a new shift on the same register whose opening cash is the handed-over amount.
 * The request id is used as the new shift's id, so MevcutAsync can recognise a repeated request by
 * finding a shift with that id. VardiyaKayitlariGetirAsync is separate: it gathers a shift's
 * sales, cash movements and audit entries, with an audit time window that stretches five seconds
 * past closing.
 */
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ortak;
using Microsoft.EntityFrameworkCore;
using static VelnoZo.Ortak.ParaBicimi;

namespace VelnoZo.Servisler.Vardiyalar;

/// <summary>
/// Sorumluluk değişimi (kasa devri): açık vardiyayı sayılan nakitle kapatır ve
/// aynı kasada devredilen nakit kadar açılış nakdiyle yeni vardiyayı açar.
/// Devredilmeyen kısım kasadan alınmış sayılır.
/// </summary>
public sealed class KasaDevriServisi
{
    private readonly PosDbContext _db;
    /// <summary>
    /// Supplies the closing instant for a still-open shift in VardiyaKayitlariGetirAsync, and is
    /// passed to every VardiyaServisi created here.
    /// </summary>
    private readonly TimeProvider _zaman;

    public KasaDevriServisi(PosDbContext db, TimeProvider? zaman = null)
    {
        _db = db ?? throw new ArgumentNullException(nameof(db));
        // Falls back to the system clock when no TimeProvider is given.
        _zaman = zaman ?? TimeProvider.System;
    }

    /// <summary>
    /// Kasa devrini tek bir atomik işlemde yapar; aynı istek kimliğiyle tekrar
    /// gelen istek daha önce oluşan sonucu döndürür.
    /// </summary>
    /// <exception cref="VardiyaIslemException">
    /// <list type="bullet">
    /// <item><description><see cref="VardiyaHataKodu.GecersizIstek"/> — kimlik eksik/çakışık.</description></item>
    /// <item><description><see cref="VardiyaHataKodu.VardiyaBulunamadi"/> — kapanan vardiya yok.</description></item>
    /// <item><description><see cref="VardiyaHataKodu.VardiyaKapali"/> — kapanan vardiya zaten kapatılmış.</description></item>
    /// <item><description><see cref="VardiyaHataKodu.TutarGecersiz"/> — devredilen tutar negatif/aşırı.</description></item>
    /// </list>
    /// </exception>
    public Task<KasaDevriSonucu> KasaDevriYapAsync(KasaDevriIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);
        // IstekId becomes the new shift's id, and MevcutAsync looks shifts up by it, so an empty
        // id could not identify the handover.
        if (istek.IstekId == Guid.Empty || istek.VardiyaId == Guid.Empty)
            throw Hata(VardiyaHataKodu.GecersizIstek, "İstek kimliği ve vardiya belirtilmelidir.");
        // With equal ids, MevcutAsync would find the closing shift itself and take it for the
        // shift opened by an earlier attempt.
        if (istek.IstekId == istek.VardiyaId)
            throw Hata(VardiyaHataKodu.GecersizIstek,
                "Yeni vardiyanın kimliği kapanan vardiyanınkiyle aynı olamaz.");
        if (istek.SayilanNakit < 0)
            throw Hata(VardiyaHataKodu.TutarGecersiz, "Sayılan nakit negatif olamaz.");
        // Amounts are in kuruş, and zero is allowed for both. With counted 150000 and handed over
        // 100000, the request passes and 50000 counts as taken from the register. A handover of
        // 160000 is rejected.
        if (istek.DevredilenNakit < 0 || istek.DevredilenNakit > istek.SayilanNakit)
            throw Hata(VardiyaHataKodu.TutarGecersiz,
                "Devredilen nakit sıfır ile sayılan nakit arasında olmalıdır.");

        // MevcutAsync returns null when no shift carries the request id, meaning nothing from an
        // earlier attempt exists.
        return AtomikIslem.CalistirAsync(_db, c => MevcutAsync(istek, c), c => DevirYapAsync(istek, c), ct);
    }

    private async Task<KasaDevriSonucu> DevirYapAsync(KasaDevriIstegi istek, CancellationToken ct)
    {
        // Reads only the register and status without tracking. The register is needed so the new
        // shift opens on the same one.
        var kapanan = await _db.Vardiyalar.AsNoTracking().Where(v => v.Id == istek.VardiyaId)
            .Select(v => new { v.KasaId, v.Durum }).FirstOrDefaultAsync(ct)
            ?? throw Hata(VardiyaHataKodu.VardiyaBulunamadi, "Vardiya bulunamadı.");
        // Only an open shift can be handed over. A closed one yields VardiyaKapali rather than a
        // second closing.
        if (kapanan.Durum != VardiyaDurumu.Acik)
            throw Hata(VardiyaHataKodu.VardiyaKapali,
                "Bu vardiya zaten kapatılmış; devredilecek açık vardiya yok.");

        var kasadanAlinan = istek.SayilanNakit - istek.DevredilenNakit;
        // The same text goes into the close request and as KapatAsync's extra argument. Any user
        // note is trimmed and appended after a " · ".
        var aciklama = $"Kasa devri · devredilen {Para(istek.DevredilenNakit)}, kasadan alınan {Para(kasadanAlinan)}"
            + (string.IsNullOrWhiteSpace(istek.Aciklama) ? "" : $" · {istek.Aciklama.Trim()}");

        // Aynı tx: kapanış → açılış.
        var vardiyaServisi = new VardiyaServisi(_db, _zaman);
        // Closing runs first, on the same VardiyaServisi and context as the opening. Its report
        // supplies the cash difference quoted in the new shift's description.
        var kapatma = await vardiyaServisi.KapatAsync(new VardiyaKapatIstegi
        {
            VardiyaId = istek.VardiyaId,
            PersonelId = istek.PersonelId,
            OnaylayanPersonelId = istek.OnaylayanPersonelId,
            SayilanNakit = istek.SayilanNakit,
            Aciklama = aciklama,
        }, ct, aciklama);

        // Staff fall back to the outgoing person when no receiving staff is named. A null cash
        // difference is printed as zero.
        var acma = await vardiyaServisi.AcAsync(new VardiyaAcIstegi
        {
            IstekId = istek.IstekId,
            KasaId = kapanan.KasaId,
            PersonelId = istek.DevralanPersonelId ?? istek.PersonelId,
            AcilisNakdi = istek.DevredilenNakit,
            Aciklama = $"Kasa devriyle açıldı (önceki vardiya kapanış farkı: "
                + $"{Para(kapatma.Rapor.Nakit.Fark.GetValueOrDefault())})",
        }, ct);

        // False marks a freshly performed handover, while MevcutAsync returns true for a replay.
        return new KasaDevriSonucu(kapatma.Rapor, acma.VardiyaId,
            istek.DevredilenNakit, kasadanAlinan, false);
    }

    /// <summary>
    /// Aynı istek kimliğiyle tekrar: açılmış yeni vardiya ve kapanan vardiyanın
    /// Z raporu döner; başka vardiyanın istek kimliğiyle deneme reddedilir.
    /// </summary>
    private async Task<KasaDevriSonucu?> MevcutAsync(KasaDevriIstegi istek, CancellationToken ct)
    {
        // IgnoreQueryFilters keeps any global filter on Vardiyalar from hiding the shift opened by
        // an earlier attempt.
        var acilan = await _db.Vardiyalar.AsNoTracking().IgnoreQueryFilters()
            .Where(v => v.Id == istek.IstekId)
            .Select(v => new { v.Id, v.KasaId, v.AcilisNakdi }).FirstOrDefaultAsync(ct);
        if (acilan is null) return null;

        var kapanan = await _db.Vardiyalar.AsNoTracking().Where(v => v.Id == istek.VardiyaId)
            .Select(v => new { v.KasaId, v.Durum, v.SayilanNakit }).FirstOrDefaultAsync(ct);
        // The earlier shift only counts as this handover's result when the closing shift exists,
        // sits on the same register and is already closed. Anything else means the id belongs to
        // an unrelated shift.
        if (kapanan is null || kapanan.KasaId != acilan.KasaId || kapanan.Durum != VardiyaDurumu.Kapali)
            throw Hata(VardiyaHataKodu.GecersizIstek,
                "Bu istek kimliği başka bir vardiyada kullanılmış.");

        var z = await new VardiyaServisi(_db, _zaman).ZRaporuGetirAsync(istek.VardiyaId, ct);
        // The taken amount is rebuilt from stored figures. For example, counted 150000 minus
        // opening 100000 gives 50000, matching the original result.
        var devredilen = kapanan.SayilanNakit ?? 0;
        return new KasaDevriSonucu(z, acilan.Id, acilan.AcilisNakdi, devredilen - acilan.AcilisNakdi, true);
    }

    /// <summary>
    /// Bir vardiyanın kayıtları: satışlar (iptaller dahil), kasa hareketleri ve
    /// denetim kayıtları. Denetim kayıtları vardiyaya bağlı olanlarla, aynı
    /// kasada açılıştan kapanışa (5 sn payla) kadar oluşanlardır.
    /// </summary>
    public async Task<VardiyaKayitlari> VardiyaKayitlariGetirAsync(
        Guid vardiyaId, CancellationToken ct = default)
    {
        // Discards every entity this context is tracking before the read-only queries.
        _db.ChangeTracker.Clear();

        var v = await _db.Vardiyalar.AsNoTracking().Where(x => x.Id == vardiyaId)
            .Select(x => new { x.Id, x.KasaId, x.AcilisZamani, x.KapanisZamani })
            .FirstOrDefaultAsync(ct)
            ?? throw Hata(VardiyaHataKodu.VardiyaBulunamadi, "Vardiya bulunamadı.");

        // Sales come newest first, cancelled ones included. Payments are loaded as plain type and
        // amount pairs and summed per type in memory further down.
        var satislar = await _db.Satislar.AsNoTracking()
            .Where(s => s.VardiyaId == vardiyaId)
            .OrderByDescending(s => s.Tarih)
            .Select(s => new
            {
                s.Id, s.FisNo, s.Tur, s.Durum, s.Tarih,
                Personel = s.Personel.AdSoyad,
                Musteri = s.Musteri != null ? s.Musteri.Ad : null,
                s.GenelToplam,
                // Ödeme türüne göre toplam istemcide hesaplanır.
                Odemeler = s.Odemeler.Select(o => new { o.Tur, o.Tutar }).ToList(),
            })
            .ToListAsync(ct);

        var hareketler = await _db.KasaHareketleri.AsNoTracking()
            .Where(h => h.VardiyaId == vardiyaId)
            .OrderByDescending(h => h.OlusturmaZamani)
            .Select(h => new VardiyaKasaHareketKaydi(
                h.OlusturmaZamani, h.Tur, h.Tutar, h.Personel.AdSoyad, h.Aciklama))
            .ToListAsync(ct);

        // An open shift uses the current time as its end. With a 12:00:00 closing, audit entries
        // up to 12:00:05 are included.
        var kapanmaAn = v.KapanisZamani ?? _zaman.GetUtcNow().UtcDateTime;
        var bitisPayli = kapanmaAn.AddSeconds(5);

        // Entries tied to the shift by VarlikId are always included. Others must be on the same
        // register and inside the opening-to-end window.
        var loglar = await _db.DenetimKayitlari.AsNoTracking()
            .Where(d => d.VarlikId == vardiyaId
                || (d.KasaId == v.KasaId
                    && d.OlusturmaZamani >= v.AcilisZamani
                    && d.OlusturmaZamani <= bitisPayli))
            .OrderByDescending(d => d.OlusturmaZamani)
            .Select(d => new VardiyaLogKaydi(
                d.OlusturmaZamani, d.Islem,
                d.Personel != null ? d.Personel.AdSoyad : null,
                d.OnaylayanPersonel != null ? d.OnaylayanPersonel.AdSoyad : null,
                d.VarlikTuru, d.EskiDeger, d.YeniDeger, d.Aciklama))
            .ToListAsync(ct);

        // Each sale's payments are grouped by type and ordered by the enum value. Each group is
        // rendered as its name and summed amount, and the groups are joined with " · ", so two
        // cash payments of 3000 and 2000 appear as one cash group of Para(5000).
        return new VardiyaKayitlari(
            v.Id,
            satislar.Select(s => new VardiyaFisKaydi(
                s.Id, s.FisNo, s.Tur, s.Durum, s.Tarih, s.Personel, s.Musteri,
                s.GenelToplam,
                string.Join(" · ", s.Odemeler.GroupBy(o => o.Tur).OrderBy(g => g.Key)
                    .Select(g => $"{KasaDevriServisi.OdemeAdi(g.Key)} {KasaDevriServisi.Para(g.Sum(o => o.Tutar))}"))))
                .ToList(),
            hareketler,
            loglar);
    }

    /// <summary>
    /// Formats a kuruş amount through ParaBicimi.Tl.
    /// </summary>
    private static string Para(long kurus)
        => Tl(kurus);

    /// <summary>
    /// Payment types without a label here fall back to the enum member's name.
    /// </summary>
    private static string OdemeAdi(OdemeTuru tur) => tur switch
    {
        OdemeTuru.Nakit => "Nakit",
        OdemeTuru.Kart => "Kart",
        OdemeTuru.Veresiye => "Veresiye",
        OdemeTuru.YemekKarti => "Yemek kartı",
        OdemeTuru.Havale => "Havale",
        _ => tur.ToString(),
    };

    /// <summary>
    /// Only builds the exception, so callers write throw Hata(...), which also works inside a ??
    /// expression.
    /// </summary>
    private static VardiyaIslemException Hata(VardiyaHataKodu kod, string mesaj) => new(kod, mesaj);
}
