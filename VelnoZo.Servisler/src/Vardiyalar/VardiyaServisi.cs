/*
 * Manages a cash register's shift: opening it, recording cash movements, closing it against a
 * counted amount, and building its Z report. Opening, movements and closing each validate the
 * request, then pass AtomikIslem a lookup delegate and a worker delegate. The lookup returns the
 * earlier result for a repeated request id or shift, or null. The worker writes the rows, adds an
 * audit record and saves. The shift's BeklenenNakit is the shared state: opening sets it,
 * movements adjust it, closing compares the count with it, and the Z report recomputes it to show
 * whether the two agree.
 */
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ortak;
using VelnoZo.Servisler.Raporlar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Vardiyalar;

/// <summary>
/// Vardiya açma, kapatma ve Z raporu. "Kasayı bilen" hesaplar burada yaşar:
/// beklenen nakit, fark ve Z raporu.
/// </summary>
public sealed class VardiyaServisi
{
    /// <summary>
    /// The shared context used by every method. ZRaporuGetirAsync clears its change tracker before
    /// reading.
    /// </summary>
    private readonly Data.PosDbContext _db;
    /// <summary>
    /// Every opening and closing timestamp is read from this as UTC.
    /// </summary>
    private readonly TimeProvider _zaman;

    /// <summary>
    /// A null db throws at once. A null time source falls back to the system clock.
    /// </summary>
    public VardiyaServisi(Data.PosDbContext db, TimeProvider? zaman = null)
    {
        _db = db ?? throw new ArgumentNullException(nameof(db));
        _zaman = zaman ?? TimeProvider.System;
    }

    /// <summary>
    /// Kasada açık vardiya varsa açmaz; isteğe göre açar. İstek kimliği tekrarlıysa
    /// zaten açılmış vardiyayı döndürür.
    /// </summary>
    public Task<VardiyaAcmaSonucu> VardiyaAcAsync(VardiyaAcIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);

        // These checks run before any database access. An empty request id or register is rejected
        // here.
        if (istek.IstekId == Guid.Empty || istek.KasaId == Guid.Empty)
            throw Hata(VardiyaHataKodu.GecersizIstek, "İstek kimliği ve kasa belirtilmelidir.");
        // Zero opening cash is allowed; only negative amounts are rejected.
        if (istek.AcilisNakdi < 0)
            throw Hata(VardiyaHataKodu.TutarGecersiz, "Açılış nakdi negatif olamaz.");

        // MevcutAcmaAsync returns the earlier result when this request id already opened a shift;
        // otherwise AcAsync does the work.
        return AtomikIslem.CalistirAsync(_db,
            ct => MevcutAcmaAsync(istek, ct),
            ct => AcAsync(istek, ct),
            ct);
    }

    /// <summary>
    /// The request id becomes the new shift's primary key. That is how MevcutAcmaAsync recognises a
    /// repeated request.
    /// </summary>
    internal async Task<VardiyaAcmaSonucu> AcAsync(VardiyaAcIstegi istek, CancellationToken ct)
    {
        var simdi = _zaman.GetUtcNow().UtcDateTime;
        // Throws KasaBulunamadi or KasaPasif when the register is missing or inactive.
        var kasa = await KasaGetirAsync(istek.KasaId, ct);

        // Called with no approver and no permission. The approver id it returns is ignored here.
        var (personel, _) = await PersonelDogrulaAsync(istek.PersonelId, null, null, ct);

        // Aynı kasada ikinci açık vardiya olamaz.
        var acik = await _db.Vardiyalar.AsNoTracking()
            .AnyAsync(v => v.KasaId == kasa.Id && v.Durum == VardiyaDurumu.Acik, ct);
        // Rejects the open when any shift on this register is still in the Acik state.
        if (acik)
            throw Hata(VardiyaHataKodu.AcikVardiyaVar,
                $"'{kasa.Ad}' kasasında zaten açık bir vardiya var. Önce o vardiyayı kapatın.");

        // Expected cash starts equal to the opening cash. For example, 50000 opening gives
        // BeklenenNakit 50000 until a movement changes it.
        var vardiya = new Vardiya
        {
            Id = istek.IstekId,
            KasaId = kasa.Id,
            Durum = VardiyaDurumu.Acik,
            AcanPersonelId = personel.Id,
            AcilisZamani = simdi,
            AcilisNakdi = istek.AcilisNakdi,
            BeklenenNakit = istek.AcilisNakdi,
            Aciklama = istek.Aciklama
        };
        _db.Vardiyalar.Add(vardiya);
        // The audit record keeps the opening cash as its new value. It is saved in the same
        // SaveChangesAsync call as the shift.
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.VardiyaAcilis,
            PersonelId = personel.Id,
            KasaId = kasa.Id,
            VarlikTuru = nameof(Vardiya),
            VarlikId = vardiya.Id,
            YeniDeger = istek.AcilisNakdi.ToString(),
            Aciklama = $"{kasa.KasaKodu} vardiyası açıldı"
        });

        await _db.SaveChangesAsync(ct);
        return new VardiyaAcmaSonucu(vardiya.Id, kasa.Id, vardiya.AcilisNakdi, simdi, ZatenKayitliydi: false);
    }

    /// <summary>
    /// IgnoreQueryFilters makes a shift hidden by a global filter still count as a used request id.
    /// Only the register is compared. A repeat with a different opening amount still returns the
    /// stored shift's values.
    /// </summary>
    private async Task<VardiyaAcmaSonucu?> MevcutAcmaAsync(VardiyaAcIstegi istek, CancellationToken ct)
    {
        var mevcut = await _db.Vardiyalar.AsNoTracking().IgnoreQueryFilters()
            .FirstOrDefaultAsync(x => x.Id == istek.IstekId, ct);
        if (mevcut is null)
            return null;

        // A request id reused for another register is an error, not a replay.
        if (mevcut.KasaId != istek.KasaId)
            throw Hata(VardiyaHataKodu.GecersizIstek, "Bu istek kimliği başka bir kasanın vardiyasında kullanılmış.");

        return new VardiyaAcmaSonucu(mevcut.Id, mevcut.KasaId, mevcut.AcilisNakdi, mevcut.AcilisZamani, ZatenKayitliydi: true);
    }

    /// <summary>
    /// Kasaya giren/çıkan nakdi (sermaye girişi, masraf, ödenek…) "beklenen"e işler.
    /// Aksi halde gün sonu kontrolü bu para için her gün farkı yazardı.
    /// </summary>
    public Task<KasaHareketiSonucu> KasaHareketiEkleAsync(KasaHareketiIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);

        if (istek.IstekId == Guid.Empty || istek.KasaId == Guid.Empty)
            throw Hata(VardiyaHataKodu.GecersizIstek, "İstek kimliği ve kasa belirtilmelidir.");
        // Rejects numeric values that are not named members of KasaHareketTuru.
        if (!Enum.IsDefined(istek.Tur))
            throw Hata(VardiyaHataKodu.GecersizIstek, "Geçersiz kasa hareketi türü.");
        // The amount must be positive. Whether it is an inflow or outflow comes from Tur, not from
        // the sign.
        if (istek.Tutar <= 0)
            throw Hata(VardiyaHataKodu.TutarGecersiz, "Tutar sıfırdan büyük olmalıdır.");
        // Masraf and DigerCikis must carry a non-blank description; the other types need not.
        if (istek.Tur is KasaHareketTuru.DigerCikis or KasaHareketTuru.Masraf
            && string.IsNullOrWhiteSpace(istek.Aciklama))
            throw Hata(VardiyaHataKodu.GecersizIstek, "Masraf ve diğer çıkışlarda açıklama zorunludur.");

        return AtomikIslem.CalistirAsync(_db,
            ct => MevcutHareketAsync(istek, ct),
            ct => HareketYazAsync(istek, ct),
            ct);
    }

    /// <summary>
    /// The open shift is loaded as a tracked entity, so the BeklenenNakit change below is written
    /// by the same SaveChangesAsync as the movement row.
    /// </summary>
    private async Task<KasaHareketiSonucu> HareketYazAsync(KasaHareketiIstegi istek, CancellationToken ct)
    {
        var kasa = await KasaGetirAsync(istek.KasaId, ct);
        // Throws VardiyaAcikDegil when the register has no open shift.
        var vardiya = await AcikVardiyaGetirAsync(kasa, ct);

        var (personel, onaylayanId) = await PersonelDogrulaAsync(
            istek.PersonelId, istek.OnaylayanPersonelId, Yetki.KasaHareketi, ct);

        // Only ParaGirisi counts as an inflow. Every other movement type lowers expected cash.
        var giris = GirisMi(istek.Tur);
        // An outflow cannot exceed expected cash. With 30000 expected, an outflow of 35000 throws,
        // while 30000 is allowed and leaves 0. Amounts are hundredths, so the message shows 30000
        // as 300.00.
        if (!giris && vardiya.BeklenenNakit < istek.Tutar)
            throw Hata(VardiyaHataKodu.KasadaYeterliNakitYok,
                $"Kasada yeterli nakit yok (beklenen: {vardiya.BeklenenNakit / 100m:N2} ₺, çıkış: {istek.Tutar / 100m:N2} ₺).");

        var hareket = new KasaHareketi
        {
            Id = istek.IstekId,
            VardiyaId = vardiya.Id,
            Tur = istek.Tur,
            Tutar = istek.Tutar,
            PersonelId = personel.Id,
            Aciklama = istek.Aciklama
        };
        _db.KasaHareketleri.Add(hareket);

        // checked makes an overflow throw OverflowException instead of wrapping the running total.
        vardiya.BeklenenNakit = giris
            ? checked(vardiya.BeklenenNakit + istek.Tutar)
            : checked(vardiya.BeklenenNakit - istek.Tutar);

        // An approval audit is written only when PersonelDogrulaAsync returned an approver id.
        if (onaylayanId is not null) // etkin politika gerektiriyorsa denetim izi
            _db.DenetimKayitlari.Add(new DenetimKaydi
            {
                Islem = DenetimIslemi.YoneticiOnayi,
                PersonelId = personel.Id,
                OnaylayanPersonelId = onaylayanId,
                KasaId = kasa.Id,
                VarlikTuru = nameof(KasaHareketi),
                VarlikId = hareket.Id,
                YeniDeger = istek.Tutar.ToString(),
                Aciklama = $"Kasa hareketi onayı: {istek.Tur}" + (istek.Aciklama is null ? "" : " · " + istek.Aciklama)
            });

        // One save stores the movement, the updated shift total and any approval audit together.
        await _db.SaveChangesAsync(ct);
        return new KasaHareketiSonucu(
            hareket.Id, vardiya.Id, hareket.Tur, hareket.Tutar, vardiya.BeklenenNakit, ZatenKayitliydi: false);
    }

    /// <summary>
    /// The register is read through the shift. The returned BeklenenNakit is the shift's current
    /// value, not its value when the movement was written.
    /// </summary>
    private async Task<KasaHareketiSonucu?> MevcutHareketAsync(KasaHareketiIstegi istek, CancellationToken ct)
    {
        var hareket = await _db.KasaHareketleri.IgnoreQueryFilters().AsNoTracking()
            .Where(x => x.Id == istek.IstekId)
            .Select(x => new
            {
                x.Id,
                x.VardiyaId,
                x.Tur,
                x.Tutar,
                KasaId = x.Vardiya.KasaId,
                x.Vardiya.BeklenenNakit
            })
            .FirstOrDefaultAsync(ct);

        if (hareket is null)
            return null;

        // A replay must match register, type and amount. Any difference means the id belongs to
        // another movement and throws.
        if (hareket.KasaId != istek.KasaId || hareket.Tur != istek.Tur || hareket.Tutar != istek.Tutar)
            throw Hata(VardiyaHataKodu.GecersizIstek, "Bu istek kimliği farklı bir kasa hareketinde kullanılmış.");

        return new KasaHareketiSonucu(
            hareket.Id, hareket.VardiyaId, hareket.Tur, hareket.Tutar, hareket.BeklenenNakit, ZatenKayitliydi: true);
    }

    /// <summary>
    /// Vardiyayı kapatır ve Z raporunu üretir. Açık fişi olan vardiya kapanmaz —
    /// kim hangi fişi unuttuysa o cevaplar: önce tamamlayın ya da iptal edin.
    /// </summary>
    public Task<VardiyaKapatmaSonucu> VardiyaKapatAsync(VardiyaKapatIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);

        if (istek.VardiyaId == Guid.Empty)
            throw Hata(VardiyaHataKodu.GecersizIstek, "Vardiya belirtilmelidir.");
        // A counted amount of zero is accepted; only negative counts are rejected.
        if (istek.SayilanNakit < 0)
            throw Hata(VardiyaHataKodu.TutarGecersiz, "Sayılan nakit negatif olamaz.");

        // MevcutKapamaAsync answers repeats for an already closed shift; otherwise KapatAsync
        // closes it.
        return AtomikIslem.CalistirAsync(_db,
            ct => MevcutKapamaAsync(istek, ct),
            ct => KapatAsync(istek, ct),
            ct);
    }

    /// <summary>
    /// The shift is tracked and loaded with its Kasa so the audit text can use KasaKodu. A non-null
    /// denetimNotu is appended to that audit description.
    /// </summary>
    internal async Task<VardiyaKapatmaSonucu> KapatAsync(VardiyaKapatIstegi istek, CancellationToken ct, string? denetimNotu = null)
    {
        var simdi = _zaman.GetUtcNow().UtcDateTime;

        var vardiya = await _db.Vardiyalar.Include(v => v.Kasa).FirstOrDefaultAsync(v => v.Id == istek.VardiyaId, ct)
            ?? throw Hata(VardiyaHataKodu.VardiyaBulunamadi, "Vardiya bulunamadı.");

        // Checks the VardiyaKapatma permission. The messages tell staff without it that manager
        // approval is needed.
        var (personel, onaylayanId) = await PersonelDogrulaAsync(
            istek.PersonelId, istek.OnaylayanPersonelId, Yetki.VardiyaKapatma, ct);

        // Any sale on this shift still in the Acik state blocks the close, and the count is shown
        // in the message.
        var acikFis = await _db.Satislar.AsNoTracking()
            .CountAsync(s => s.VardiyaId == vardiya.Id && s.Durum == SatisDurumu.Acik, ct);
        if (acikFis > 0)
            throw Hata(VardiyaHataKodu.AcikFisVar,
                $"Vardiyada tamamlanmamış {acikFis} fiş var. Önce tamamlayın ya da iptal edin.");

        // Küpür dökümü varsa toplamı sayılan nakte eşit olmalı — sayım ile rapor uyuşsun.
        var kupurler = istek.Kupurler;
        // The denomination breakdown is optional. A null or empty list skips validation and leaves
        // SayimDokumu unchanged.
        if (kupurler is { Count: > 0 })
        {
            // Every entry needs a non-negative count and a denomination listed in
            // Kupurler.Degerler.
            if (kupurler.Any(k => k.Adet < 0 || !Kupurler.Degerler.Contains(k.Deger)))
                throw Hata(VardiyaHataKodu.GecersizIstek, "Küpür sayımı geçersiz.");
            // The breakdown total must equal the counted cash exactly. For example, 2 × 20000 plus
            // 3 × 5000 must be submitted with SayilanNakit 55000.
            if (kupurler.Sum(k => k.Toplam) != istek.SayilanNakit)
                throw Hata(VardiyaHataKodu.GecersizIstek, "Küpür dökümü toplamı sayılan nakde eşit değil.");
            vardiya.SayimDokumu = Kupurler.Yaz(kupurler);
        }

        // The difference is counted minus expected. Counting 98000 against 100000 gives -2000,
        // reported below as a shortage of 20.00.
        var fark = istek.SayilanNakit - vardiya.BeklenenNakit;

        vardiya.Durum = VardiyaDurumu.Kapali;
        vardiya.KapatanPersonelId = personel.Id;
        vardiya.KapanisZamani = simdi;
        vardiya.SayilanNakit = istek.SayilanNakit;
        vardiya.Fark = fark;
        // A new note is appended after any existing one, joined with " · ". A blank note leaves
        // the old one unchanged.
        if (!string.IsNullOrWhiteSpace(istek.Aciklama))
            vardiya.Aciklama = string.IsNullOrWhiteSpace(vardiya.Aciklama)
                ? istek.Aciklama
                : vardiya.Aciklama + " · " + istek.Aciklama;

        // Negative means short, positive means over, and zero means the register balances. The
        // shortage text flips the sign so it shows a positive amount.
        var farkMetni = fark switch
        {
            < 0 => $"Kasa açığı: {-fark / 100m:N2} ₺",
            > 0 => $"Kasa fazlası: {fark / 100m:N2} ₺",
            _ => "Kasa tam"
        };

        // The audit keeps expected cash as the old value and counted cash as the new value.
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.VardiyaKapanis,
            PersonelId = personel.Id,
            OnaylayanPersonelId = onaylayanId,
            KasaId = vardiya.KasaId,
            VarlikTuru = nameof(Vardiya),
            VarlikId = vardiya.Id,
            EskiDeger = vardiya.BeklenenNakit.ToString(),
            YeniDeger = istek.SayilanNakit.ToString(),
            Aciklama = vardiya.Kasa.KasaKodu + " vardiyası kapatıldı · " + farkMetni + (denetimNotu is null ? "" : " · " + denetimNotu)
        });

        // The save must happen before the report, because ZRaporuOlusturAsync reads fresh
        // untracked data from the database.
        await _db.SaveChangesAsync(ct);

        var rapor = await ZRaporuOlusturAsync(vardiya.Id, ct);
        return new VardiyaKapatmaSonucu(rapor, ZatenKapaliydi: false);
    }

    private async Task<VardiyaKapatmaSonucu?> MevcutKapamaAsync(VardiyaKapatIstegi istek, CancellationToken ct)
    {
        var vardiya = await _db.Vardiyalar.AsNoTracking()
            .Where(x => x.Id == istek.VardiyaId)
            .Select(x => new { x.Durum, x.SayilanNakit })
            .FirstOrDefaultAsync(ct);

        // Returning null for a missing or still open shift lets KapatAsync run. KapatAsync throws
        // VardiyaBulunamadi for a missing one.
        if (vardiya is null || vardiya.Durum == VardiyaDurumu.Acik)
            return null;

        // Only the counted amount is compared. A repeat with the same count gets the regenerated
        // report, and any other count throws VardiyaKapali.
        if (vardiya.SayilanNakit != istek.SayilanNakit)
            throw Hata(VardiyaHataKodu.VardiyaKapali, "Bu vardiya zaten farklı bir sayımla kapatılmış.");

        var rapor = await ZRaporuOlusturAsync(istek.VardiyaId, ct);
        return new VardiyaKapatmaSonucu(rapor, ZatenKapaliydi: true);
    }

    /// <summary>
    /// Vardiya kapalıyken istediğin kadar okunur. Kapalı vardiyanın verisi asla değişmez.
    /// </summary>
    public async Task<ZRaporu> ZRaporuGetirAsync(Guid vardiyaId, CancellationToken ct = default)
    {
        // Discards every entity the shared context is tracking, including unsaved changes, before
        // the report is read.
        _db.ChangeTracker.Clear();
        return await ZRaporuOlusturAsync(vardiyaId, ct);
    }

    /// <summary>
    /// Builds the report from stored data. It also works for an open shift, where Kapatan is null
    /// and the closed flag is false.
    /// </summary>
    private async Task<ZRaporu> ZRaporuOlusturAsync(Guid vardiyaId, CancellationToken ct)
    {
        var vardiya = await _db.Vardiyalar.AsNoTracking()
            .Where(x => x.Id == vardiyaId)
            .Select(x => new
            {
                x.Id,
                KasaKodu = x.Kasa.KasaKodu,
                KasaAdi = x.Kasa.Ad,
                Acan = x.AcanPersonel.AdSoyad,
                Kapatan = x.KapatanPersonel != null ? x.KapatanPersonel.AdSoyad : null,
                x.AcilisZamani,
                x.KapanisZamani,
                x.Durum,
                x.AcilisNakdi,
                x.BeklenenNakit,
                x.SayilanNakit,
                x.Fark,
                x.SayimDokumu
            })
            .FirstOrDefaultAsync(ct)
            ?? throw Hata(VardiyaHataKodu.VardiyaBulunamadi, "Vardiya bulunamadı.");

        // Loads every sale of the shift with its lines and payments into memory. The totals below
        // are computed with LINQ to Objects.
        var satislar = await _db.Satislar.AsNoTracking()
            .Include(s => s.Satirlar)
            .Include(s => s.Odemeler)
            .Where(s => s.VardiyaId == vardiya.Id)
            .ToListAsync(ct);

        // Only completed sales and refunds enter the totals. Cancelled records are only counted,
        // and open ones are ignored.
        var tamamlanan = satislar.Where(s => s.Tur == SatisTuru.Satis && s.Durum == SatisDurumu.Tamamlandi).ToList();
        var iadeler = satislar.Where(s => s.Tur == SatisTuru.Iade && s.Durum == SatisDurumu.Tamamlandi).ToList();

        var satisOzeti = new ZSatisOzeti(
            tamamlanan.Count,
            tamamlanan.Sum(s => s.AraToplam),
            tamamlanan.Sum(s => s.IndirimToplam),
            tamamlanan.Sum(s => s.GenelToplam),
            satislar.Count(s => s.Durum == SatisDurumu.Iptal));

        var iadeOzeti = new ZIadeOzeti(iadeler.Count, iadeler.Sum(s => s.GenelToplam));
        // Net is sales minus refunds. For example, 120000 in sales and 15000 in refunds gives
        // 105000.
        var net = satisOzeti.Toplam - iadeOzeti.Toplam;

        // Sale payments fill the received column and refund payments fill the refunded column.
        // Rows are grouped by payment type, ordered by enum value, and their net is received minus
        // refunded.
        var odemeler = tamamlanan.SelectMany(s => s.Odemeler).Select(o => (o.Tur, Alinan: o.Tutar, Iade: 0L))
            .Concat(iadeler.SelectMany(s => s.Odemeler).Select(o => (o.Tur, Alinan: 0L, Iade: o.Tutar)))
            .GroupBy(x => x.Tur)
            .OrderBy(g => g.Key)
            .Select(g => new ZOdemeSatiri(g.Key, g.Sum(x => x.Alinan), g.Sum(x => x.Iade), g.Sum(x => x.Alinan - x.Iade)))
            .ToList();

        // Refund lines are negated so they reduce their VAT rate's bucket. A line total of 11800
        // with 1800 VAT yields 10000, 1800 and 11800 as the row's figures.
        var kdvSatirlari = tamamlanan.SelectMany(s => s.Satirlar).Select(r => (r.KdvOrani, r.SatirToplami, r.KdvTutari))
            .Concat(iadeler.SelectMany(s => s.Satirlar).Select(r => (r.KdvOrani, SatirToplami: -r.SatirToplami, KdvTutari: -r.KdvTutari)))
            .GroupBy(x => x.KdvOrani)
            .OrderBy(g => g.Key)
            .Select(g =>
            {
                var matrah = g.Sum(x => x.SatirToplami);
                var kdv = g.Sum(x => x.KdvTutari);
                return new ZKdvSatiri(g.Key, matrah - kdv, kdv, matrah);
            })
            .ToList();

        // Z raporunda nakdi etkileyen tüm kasa satırları görünür olmalı.
        var kasaHareketleri = await _db.KasaHareketleri.AsNoTracking()
            .Where(h => h.VardiyaId == vardiyaId)
            .Select(h => new { h.Tur, h.Tutar })
            .ToListAsync(ct);

        // One row per movement type, with its count and total amount.
        var kasaHareketiSatirlari = kasaHareketleri
            .GroupBy(h => h.Tur)
            .OrderBy(g => g.Key)
            .Select(g => new ZKasaHareketSatiri(g.Key, g.Count(), g.Sum(h => h.Tutar)))
            .ToList();

        // Açık hesaba yazılan tahsilatlar (ödeme türü dolu) kasaya da girmiş olabilir;
        // ayrı "ödeme türüne göre" satırı olarak gösterilir.
        var cariHareketleriOdemeTuruyla = await _db.CariHareketler.AsNoTracking()
            .Where(c => c.VardiyaId == vardiyaId && c.Tur == CariHareketTuru.Tahsilat && c.TahsilatTuru != null)
            .Select(c => new { Tur = c.TahsilatTuru!.Value, c.Tutar })
            .ToListAsync(ct);

        // Only collections with a payment type are included, grouped by that type.
        var tahsilatlar = cariHareketleriOdemeTuruyla
            .GroupBy(t => t.Tur)
            .OrderBy(g => g.Key)
            .Select(g => new ZTahsilatSatiri(g.Key, g.Count(), g.Sum(t => t.Tutar)))
            .ToList();

        // Cash received and refunded come from the Nakit payment row built above.
        var nakitSatis = odemeler.Where(o => o.Tur == OdemeTuru.Nakit).Sum(o => o.Satis);
        var nakitIade = odemeler.Where(o => o.Tur == OdemeTuru.Nakit).Sum(o => o.Iade);
        // Uses the same GirisMi split as HareketYazAsync, so report and running total classify
        // movements alike.
        var girisNakit = kasaHareketleri.Where(h => GirisMi(h.Tur)).Sum(h => h.Tutar);
        var cikisNakit = kasaHareketleri.Where(h => !GirisMi(h.Tur)).Sum(h => h.Tutar);
        var tahsilatNakit = cariHareketleriOdemeTuruyla.Where(t => t.Tur == OdemeTuru.Nakit).Sum(t => t.Tutar);

        // Recomputes expected cash from its parts. For example, 50000 + 80000 − 5000 + 10000 −
        // 3000 + 2000 = 134000, which is then compared with the stored BeklenenNakit.
        var beklenen = vardiya.AcilisNakdi + nakitSatis - nakitIade + girisNakit - cikisNakit + tahsilatNakit;
        var nakitOzeti = new ZNakitOzeti(
            vardiya.AcilisNakdi,
            nakitSatis,
            nakitIade,
            girisNakit,
            cikisNakit,
            tahsilatNakit,
            beklenen,
            vardiya.BeklenenNakit,
            beklenen == vardiya.BeklenenNakit,
            vardiya.SayilanNakit,
            vardiya.Fark);

        // The closed flag comes from the shift's state, not from whether KapanisZamani is set.
        return new ZRaporu(
            vardiya.Id,
            vardiya.KasaKodu,
            vardiya.KasaAdi,
            vardiya.Acan,
            vardiya.Kapatan,
            vardiya.AcilisZamani,
            vardiya.KapanisZamani,
            vardiya.Durum == VardiyaDurumu.Kapali,
            satisOzeti,
            iadeOzeti,
            net,
            odemeler,
            kdvSatirlari,
            kasaHareketiSatirlari,
            tahsilatlar,
            nakitOzeti)
        {
            KanalDagilimi = RaporServisi.KanalDagilimi(tamamlanan.Select(s => (s.Kanal, s.GenelToplam)),
                            iadeler.Select(s => (s.Kanal, s.GenelToplam))),
            SayimDokumu = Kupurler.Oku(vardiya.SayimDokumu)
        };
    }

    /// <summary>
    /// The single place that decides a movement's direction.
    /// </summary>
    private static bool GirisMi(KasaHareketTuru tur) => tur == KasaHareketTuru.ParaGirisi;

    private async Task<Kasa> KasaGetirAsync(Guid kasaId, CancellationToken ct)
    {
        // Read without tracking, because the register is never modified here.
        var kasa = await _db.Kasalar.AsNoTracking().FirstOrDefaultAsync(k => k.Id == kasaId, ct)
            ?? throw Hata(VardiyaHataKodu.KasaBulunamadi, "Kasa bulunamadı.");
        if (!kasa.Aktif)
            throw Hata(VardiyaHataKodu.KasaPasif, $"'{kasa.Ad}' kasası pasif durumda.");
        return kasa;
    }

    private async Task<Vardiya> AcikVardiyaGetirAsync(Kasa kasa, CancellationToken ct)
    {
        // Tracked on purpose, because HareketYazAsync changes this shift's BeklenenNakit.
        return await _db.Vardiyalar.FirstOrDefaultAsync(v => v.KasaId == kasa.Id && v.Durum == VardiyaDurumu.Acik, ct)
            ?? throw Hata(VardiyaHataKodu.VardiyaAcikDegil, $"'{kasa.Ad}' kasasında açık vardiya yok.");
    }

    /// <summary>
    /// Picks the no-permission message from the requested permission. The callback turns a true
    /// flag into YetkiYok and false into PersonelUygun.
    /// </summary>
    private Task<(Personel Personel, Guid? OnaylayanId)> PersonelDogrulaAsync(
        Guid personelId, Guid? onaylayanId, Yetki? yetki, CancellationToken ct) =>
        PersonelYetkileri.DogrulaAsync(_db, personelId, onaylayanId, yetki,
            yetkiYokMesaji: yetki switch
            {
                Yetki.VardiyaKapatma => "Vardiya kapatma yetkiniz yok. Yönetici onayı gerekli.",
                Yetki.KasaHareketi => "Kasa hareketi yetkiniz yok. Yönetici onayı gerekli.",
                _ => "Bu işlem için yetkiniz yok. Yönetici onayı gerekli."
            },
            hata: (yetkiHatasi, mesaj) => Hata(yetkiHatasi ? VardiyaHataKodu.YetkiYok : VardiyaHataKodu.PersonelUygun, mesaj),
            ct);

    /// <summary>
    /// Only builds the exception; every caller throws it.
    /// </summary>
    private static VardiyaIslemException Hata(VardiyaHataKodu kod, string mesaj) => new(kod, mesaj);
}
