/*
 * Reads and changes tables, tickets and payments through one PosDbContext. Read paths use
 * untracked queries projected into summary records; the table ledger combines each table's open
 * ticket with area names and reservations loaded separately. Write paths first validate the
 * request, then clear the change tracker and run inside the context's execution strategy and a
 * database transaction, turning DbUpdate failures into MasaIslemException. Take-away and delivery
 * tickets sit on virtual tables numbered above SanalMasaTabanNo and shown with that base
 * subtracted. Clock and local time zone come from an injectable TimeProvider.
 */
using System.Globalization;
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Satislar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.MasaSatis;

/// <summary>
/// Masa, adisyon ve ödeme akışının veritabanı üzerindeki tek kuralı.
/// </summary>
public sealed partial class MasaSatisServisi
{
    /// <summary>
    /// Shared by every method; the write paths clear its change tracker before and during each
    /// attempt, so entities tracked by earlier calls on the same context are dropped.
    /// </summary>
    private readonly PosDbContext _db;
    /// <summary>
    /// Source of both the UTC clock (Simdi) and the local time zone (GunBasiUtc), so a test can
    /// pass a fixed provider.
    /// </summary>
    private readonly TimeProvider _zaman;
    /// <summary>
    /// OdemeAlAsync rejects any OdemeTuru not in this array with OdemeTuruGecersiz.
    /// </summary>
    private static readonly OdemeTuru[] MasaOdemeTurleri =
        [OdemeTuru.Nakit, OdemeTuru.Kart, OdemeTuru.YemekKarti, OdemeTuru.Havale];

    /// <summary>
    /// Gel-Al ve paket siparişleri masa defterine sanal masa olarak düşer.
    /// Sanal masalar <see cref="Masa.Sanal"/> ile ayrılır.
    ///
    /// Sanal masa no'ları bu tabanın ÜZERİNDE atanır; böylece fiziksel
    /// masalarla çakışmazlar.
    /// </summary>
    public const int SanalMasaTabanNo = 10_000;

    /// <summary>
    /// A null provider falls back to the system clock and system time zone.
    /// </summary>
    public MasaSatisServisi(PosDbContext db, TimeProvider? zaman = null)
    {
        _db = db ?? throw new ArgumentNullException(nameof(db));
        _zaman = zaman ?? TimeProvider.System;
    }

    /// <summary>
    /// Şu anın UTC değeri.
    /// </summary>
    private DateTime Simdi => _zaman.GetUtcNow().UtcDateTime;

    private static MasaIslemException Hata(MasaHataKodu kod, string mesaj) =>
        new(kod, mesaj);

    // ---------------------------------------------------------------- okuma

    /// <summary>
    /// Masa defteri — her masada açık mı değil mi, hangi adisyonla, ne zamandan.
    /// Pasif masalar yalnızca <paramref name="pasiflerDahil"/> ile gelir
    /// (yönetim ekranı).
    /// </summary>
    public async Task<IReadOnlyList<MasaOzeti>> MasalariGetirAsync(
        bool pasiflerDahil = false, CancellationToken ct = default)
    {
        // Results are not tracked by the context; the summary is built purely from the projection
        // below.
        var sorgu = _db.Masalar.AsNoTracking();
        if (!pasiflerDahil)
            sorgu = sorgu.Where(m => m.Aktif);

        // False sorts before true, so physical tables come first, then virtual ones, each by
        // number. The correlated subquery takes the first open ticket it finds for each table, or
        // null when the table is free.
        var masalar = await sorgu
            .OrderBy(m => m.Sanal).ThenBy(m => m.No)
            .Select(m => new
            {
                Masa = m,
                Acik = _db.Adisyonlar
                    .Where(a => a.MasaId == m.Id && a.Durum == AdisyonDurumu.Acik)
                    .Select(a => new
                    {
                        a.Id, a.Toplam, a.OdenenToplam, a.AcilisZamani, a.HesapIstendiZamani,
                        a.MusteriTakmaAdi, a.Kanal, a.SiparisNo, a.MusteriAdi,
                    })
                    .FirstOrDefault(),
            })
            .ToListAsync(ct);

        // Area names and reservations are fetched in two separate queries and joined to the rows
        // in memory by id.
        var alanAdlari = await AlanAdlariAsync(ct);
        var rezervasyonlar = await MasaRezervasyonlariAsync(ct);
        // A virtual table stored as 10003 is shown as 3. When a ticket is open, a throwaway
        // Adisyon carries only the three fields Etiket reads. Remaining balance is Toplam minus
        // OdenenToplam, and 0 for a free table.
        return masalar.Select(m => new MasaOzeti(
            m.Masa.Id,
            m.Masa.Sanal ? m.Masa.No - SanalMasaTabanNo : m.Masa.No,
            m.Acik is null ? MasaAdi(m.Masa) : Etiket(m.Masa, new Adisyon { Kanal = m.Acik.Kanal, SiparisNo = m.Acik.SiparisNo, MusteriAdi = m.Acik.MusteriAdi }),
            m.Masa.Bolum ?? string.Empty,
            m.Masa.Aktif,
            m.Acik?.Id,
            m.Acik?.Toplam ?? 0,
            m.Acik is null ? 0 : m.Acik.Toplam - m.Acik.OdenenToplam,
            m.Acik?.AcilisZamani,
            AlanBilgisi(m.Masa, alanAdlari).Id,
            AlanBilgisi(m.Masa, alanAdlari).Ad)
            {
                // Reservation stays null for tables missing from the reservation dictionary.
                HesapIstendiZamani = m.Acik?.HesapIstendiZamani,
                MusteriTakmaAdi = m.Acik?.MusteriTakmaAdi,
                Rezervasyon = rezervasyonlar.GetValueOrDefault(m.Masa.Id),
            })
            .ToList();
    }

    /// <summary>
    /// Matches on the displayed number after the virtual base is subtracted. Physical table 3 and
    /// virtual table 10003 both show 3, and the physical one wins because it sorts first.
    /// </summary>
    public async Task<MasaOzeti?> MasaBulAsync(int no, CancellationToken ct = default) =>
        (await MasalariGetirAsync(pasiflerDahil: true, ct)).FirstOrDefault(m => m.No == no);

    /// <summary>
    /// A blank or whitespace name falls back to a generated one, e.g. "Masa 7".
    /// </summary>
    private static string MasaAdi(Masa m) =>
        string.IsNullOrWhiteSpace(m.Ad) ? $"Masa {m.No}" : m.Ad;

    /// <summary>«Gel-Al #2 · Müşteri adı» — üç akışın da aynı biçimde anılması için tek yer.</summary>
    public static string SiparisBasligi(SatisKanali kanal, int? siparisNo, string? musteriAdi) =>
        KanalAdlari.Ad(kanal) + " #" + (siparisNo ?? 0)
        + (string.IsNullOrWhiteSpace(musteriAdi) ? "" : " · " + musteriAdi!.Trim());

    /// <summary>
    /// Only a virtual table with a ticket gets the order heading, e.g. channel name + " #2 ·
    /// customer name"; a missing order number prints as #0. Physical tables and a null ticket use
    /// the table name.
    /// </summary>
    private static string Etiket(Masa m, Adisyon a) =>
        m.Sanal && a is not null ? SiparisBasligi(a.Kanal, a.SiparisNo, a.MusteriAdi) : MasaAdi(m);

    // ---------------------------------------------------------------- paket sipariş

    /// <summary>
    /// POS'a gelip bekleyen paket siparişleri.
    /// Bugünün başından itibaren (yerel tarih) — gün değişince liste sıfırlanır.
    /// </summary>
    public async Task<IReadOnlyList<PaketSiparisOzeti>> PaketSiparisleriniGetirAsync(
        CancellationToken ct = default)
    {
        // Filters only by open state and a channel other than Masa; the projection keeps just the
        // summary columns.
        var adisyonlar = await _db.Adisyonlar.AsNoTracking()
            .Where(a => a.Durum == AdisyonDurumu.Acik && a.Kanal != SatisKanali.Masa)
            .Select(a => new { a.Id, a.MasaId, a.Kanal, a.SiparisNo, a.MusteriAdi, a.MusteriTelefon, a.Toplam, a.OdenenToplam, a.AcilisZamani })
            .ToListAsync(ct);

        // Sorted in memory oldest first; a missing order number becomes 0, and the remaining
        // amount is total minus paid.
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

    /// <summary>Gel-Al / paket siparişi için boş bir sanal masa —
    /// boş olan yoksa yenisi açılır.</summary>
    private async Task<Masa> SanalMasaAyirAsync(CancellationToken ct)
    {
        // Not executed here; the query is composed into the next one as a subquery of table ids
        // that have an open ticket.
        var doluIdler = _db.Adisyonlar.Where(a => a.Durum == AdisyonDurumu.Acik).Select(a => a.MasaId);
        // Reuses the lowest-numbered active virtual table with no open ticket.
        var bos = await _db.Masalar.Where(m => m.Sanal && m.Aktif && !doluIdler.Contains(m.Id))
            .OrderBy(m => m.No).FirstOrDefaultAsync(ct);
        if (bos is not null)
            return bos;

        // Query filters are ignored so the new number exceeds every stored virtual number. With
        // none stored, maxNo is 10000, giving No 10001 and display "Gel-Al / Paket 1". The new
        // table is only added to the context; the caller's save persists it.
        var maxNo = await _db.Masalar.IgnoreQueryFilters().Where(m => m.Sanal).MaxAsync(m => (int?)m.No, ct)
            ?? SanalMasaTabanNo;
        var yeni = new Masa { No = maxNo + 1, Ad = $"Gel-Al / Paket {maxNo + 1 - SanalMasaTabanNo}", Sanal = true };
        _db.Masalar.Add(yeni);
        return yeni;
    }

    /// <summary>
    /// Bugünün başı (POS'un yerel takvimine göre gece yarısı), UTC olarak.
    /// </summary>
    private DateTime GunBasiUtc(DateTime simdiUtc)
    {
        // Example: the zone is UTC+3 and it is 22:30 UTC. Local time is 01:30, local midnight that
        // day is 00:00, and back in UTC that is 21:00 of the previous UTC day.
        TimeZoneInfo tz = _zaman.LocalTimeZone;
        // The input is marked Utc because ConvertTimeFromUtc throws for a Local-kind value.
        var yerelSimdi = TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(simdiUtc, DateTimeKind.Utc), tz);
        // The date is marked Unspecified so ConvertTimeToUtc treats it as a time in tz rather than
        // rejecting a Local-kind value.
        return TimeZoneInfo.ConvertTimeToUtc(
            DateTime.SpecifyKind(yerelSimdi.Date, DateTimeKind.Unspecified), tz);
    }

    // ---------------------------------------------------------------- detay

    private async Task<Dictionary<Guid, string>> AlanAdlariAsync(CancellationToken ct) =>
        (await _db.MasaAlanlari.AsNoTracking()
            .ToDictionaryAsync(a => a.Id, a => a.Ad, ct));

    /// <summary>
    /// Returns (null, null) when the table has no area or its area id is not in the dictionary.
    /// </summary>
    private static (Guid? Id, string? Ad) AlanBilgisi(Masa m, IReadOnlyDictionary<Guid, string> alanlar) =>
        m.AlanId is { } id && alanlar.TryGetValue(id, out var ad) ? (id, ad) : (null, null);

    /// <summary>Masanın açık adisyonu.</summary>
    public async Task<AdisyonDetayi?> AcikAdisyonGetirAsync(Guid masaId, CancellationToken ct = default)
    {
        // Only the id is fetched here; the full graph is loaded by AdisyonGetirAsync, and null is
        // returned when no ticket is open.
        var adisyonId = await _db.Adisyonlar
            .AsNoTracking()
            .Where(a => a.MasaId == masaId && a.Durum == AdisyonDurumu.Acik)
            .Select(a => (Guid?)a.Id)
            .FirstOrDefaultAsync(ct);

        return adisyonId is null ? null : await AdisyonGetirAsync(adisyonId.Value, ct);
    }

    public async Task<AdisyonDetayi?> AdisyonGetirAsync(Guid adisyonId, CancellationToken ct = default)
    {
        // AsSplitQuery loads the item and payment collections in separate SQL statements, so
        // joining both collections does not multiply rows.
        var adisyon = await _db.Adisyonlar
            .AsNoTracking()
            .Include(a => a.Masa)
            .Include(a => a.AcanPersonel)
            .Include(a => a.Kalemler).ThenInclude(k => k.Urun).ThenInclude(u => u!.Birim)
            .Include(a => a.Kalemler).ThenInclude(k => k.EkleyenPersonel)
            .Include(a => a.Odemeler).ThenInclude(o => o.Personel)
            .AsSplitQuery()
            .FirstOrDefaultAsync(a => a.Id == adisyonId, ct);
        return adisyon is null ? null : Detay(adisyon);
    }

    /// <summary>
    /// Deleted items are left out. Items sort by add time with id as tie-breaker, so equal
    /// timestamps keep a stable order. Missing unit or staff default to "AD" and "—", and
    /// complimentary items show zero campaign discount.
    /// </summary>
    private static AdisyonDetayi Detay(Adisyon a) =>
        new(
            a.Id, a.Surum, a.MasaId, a.Masa.No, Etiket(a.Masa, a),
            a.Durum, a.AcilisZamani,
            a.AcanPersonel?.AdSoyad ?? "—",
            a.Toplam, a.OdenenToplam, a.SatisId,
            a.Kalemler
                .Where(k => !k.Silindi)
                .OrderBy(k => k.EklenmeZamani).ThenBy(k => k.Id)
                .Select(k => new AdisyonKalemiDetayi(
                    k.Id, k.UrunId, k.UrunAdi,
                    k.Urun?.Birim?.KisaAd ?? "AD",
                    k.Urun?.Birim?.OndalikliMi ?? false,
                    k.Miktar, k.BirimFiyat, k.KdvOrani, k.Indirim, k.Ikram, k.Tutar,
                    k.OdenenMiktar, k.EklenmeZamani,
                    k.EkleyenPersonel?.AdSoyad ?? "—", k.Not)
                {
                    Ozellikler = SatirOzellikleri.Oku(k.OzelliklerJson),
                    IkramSebebi = k.IkramSebebi,
                    KampanyaIndirimi = k.Ikram ? 0 : k.KampanyaIndirimi,
                    KampanyaAdi = k.KampanyaAdi,
                    Kurs = k.Kurs,
                    MarsBekliyor = k.MarsBekliyor,
                }).ToList(),
            a.Odemeler
                .OrderBy(o => o.Zaman)
                .Select(o => new AdisyonOdemeDetayi(
                    o.Id, o.Tur, o.Tutar, o.AlinanNakit, o.UrunBazli, o.Zaman,
                    o.Personel?.AdSoyad ?? "—", o.Aciklama))
                .ToList())
        {
            Kanal = a.Kanal,
            SiparisNo = a.SiparisNo,
            MusteriAdi = a.MusteriAdi,
            MusteriTelefon = a.MusteriTelefon,
            HesapIstendiZamani = a.HesapIstendiZamani,
            MusteriTakmaAdi = a.MusteriTakmaAdi,
            MusteriId = a.MusteriId,
            TeslimatAdresi = a.TeslimatAdresi,
            PaketDurumu = a.PaketDurumu,
            KuryeId = a.KuryeId,
        };

    // ---------------------------------------------------------------- adisyon

    /// <summary>
    /// Siparişi adisyona kaydeder; tüm iş tek bir işlem içinde yürür.
    /// </summary>
    public async Task<SiparisKaydetSonucu> SiparisKaydetAsync(
        SiparisKaydetIstegi istek, CancellationToken ct = default)
    {
        // A null request throws ArgumentNullException; every other validation failure below
        // becomes GecersizIstek before the database is touched.
        ArgumentNullException.ThrowIfNull(istek);

        // An empty MasaId is accepted only for GelAl and Paket; adisyon and personnel ids are
        // always required.
        var masasizAcilabilirMi = istek.Kanal is
            SatisKanali.GelAl or SatisKanali.Paket;
        if ((istek.MasaId == Guid.Empty && !masasizAcilabilirMi)
            || istek.AdisyonId == Guid.Empty
            || istek.PersonelId == Guid.Empty)
            throw Hata(MasaHataKodu.GecersizIstek, "Masa, adisyon ve personel belirtilmelidir.");

        if (istek.Kanal is not (SatisKanali.Masa or SatisKanali.GelAl or SatisKanali.Paket))
            throw Hata(MasaHataKodu.GecersizIstek, "Adisyon kanalı masa, gel-al ya da paket olmalıdır.");

        if (istek.Kalemler.Any(k => k.KalemId == Guid.Empty || k.UrunId == Guid.Empty))
            throw Hata(MasaHataKodu.GecersizIstek, "Kalem ve ürün kimlikleri boş olamaz.");

        // Duplicate item ids shrink the distinct count, e.g. three items where two share an id
        // give 2 against 3.
        if (istek.Kalemler.Select(k => k.KalemId).Distinct().Count() != istek.Kalemler.Count)
            throw Hata(MasaHataKodu.GecersizIstek, "Aynı kalem iki kez gönderildi.");

        // Clears the tracker before starting.
        _db.ChangeTracker.Clear();

        var yurutucu = _db.Database.CreateExecutionStrategy();
        try
        {
            // The strategy may rerun this delegate, so the tracker is cleared again and a fresh
            // transaction opened each attempt. If SiparisIsleAsync throws, the transaction is
            // disposed without commit and rolls back.
            return await yurutucu.ExecuteAsync(async () =>
            {
                _db.ChangeTracker.Clear();
                await using var tx = await _db.Database.BeginTransactionAsync(ct);

                var sonuc = await SiparisIsleAsync(istek, ct);

                await tx.CommitAsync(ct);
                return sonuc;
            });
        }
        catch (DbUpdateConcurrencyException)
        {
            _db.ChangeTracker.Clear();
            throw Hata(MasaHataKodu.BaskaKasadaDegisti, BaskaKasaMesaji);
        }
        catch (DbUpdateException)
        {
            // Any other save failure is reported as the table having been opened at another
            // register.
            _db.ChangeTracker.Clear();
            throw Hata(MasaHataKodu.BaskaKasadaDegisti,
                "Bu masa aynı anda başka bir kasada açıldı. Masayı yeniden açıp tekrar deneyin.");
        }
    }

    private const string BaskaKasaMesaji =
        "Bu masa başka bir kasada güncellendi. Masayı yeniden açıp tekrar deneyin.";

    /// <summary>
    /// The reason is trimmed and cut to 200 characters; whitespace counts as missing and throws
    /// SebepGerekli only when a reason is required.
    /// </summary>
    private static string? IkramSebebiDogrula(KalemGirdisi g, string urunAdi, bool zorunlu)
    {
        var sebep = Kirp(g.IkramSebebi, 200);
        if (sebep is null && zorunlu)
            throw Hata(MasaHataKodu.SebepGerekli, "'" + urunAdi + "' için ikram sebebi seçin.");
        return sebep;
    }

    /// <summary>
    /// Returns null when no check is needed or the acting staff holds the permission, and the
    /// approver's id when only the approver holds it. Otherwise it throws YetkiYok carrying the
    /// permission.
    /// </summary>
    private static Guid? YetkiDenetle(
        Personel personel, Personel? onaylayan, bool gerekli, Yetki yetki, string mesaj)
    {
        if (!gerekli || Ortak.PersonelYetkileri.YetkisiVar(personel, yetki))
            return null;

        if (onaylayan is not null && Ortak.PersonelYetkileri.YetkisiVar(onaylayan, yetki))
            return onaylayan.Id;

        throw new MasaIslemException(MasaHataKodu.YetkiYok, mesaj, yetki);
    }

    /// <summary>
    /// Only builds the record; it is not added to the context here.
    /// </summary>
    private static DenetimKaydi Denetim(
        DenetimIslemi islem, string varlik, Guid id, string? eski, string? yeni, string? aciklama) =>
        new()
        {
            Islem = islem,
            VarlikTuru = varlik,
            VarlikId = id,
            EskiDeger = eski,
            YeniDeger = yeni,
            Aciklama = aciklama,
        };

    private static string? Bos(string? s) =>
        string.IsNullOrWhiteSpace(s) ? null : s.Trim();

    private static string? Kirp(string? s, int azami)
    {
        var temiz = Bos(s);
        if (temiz is null)
            return null;
        // A 250-character input keeps its first 200 characters.
        return temiz.Length <= azami ? temiz : temiz.Substring(0, azami);
    }

    /// <summary>
    /// Quantities are stored in thousandths: 1500 prints "1,5" and 2000 prints "2" under tr-TR
    /// formatting.
    /// </summary>
    private static string MiktarMetni(long miktar) =>
        (miktar / 1000m).ToString("0.###", CultureInfo.GetCultureInfo("tr-TR"));

    /// <summary>Adisyona ödeme girer.</summary>
    public async Task<AdisyonOdemeSonucu> OdemeAlAsync(
        AdisyonOdemeIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);

        if (istek.IstekId == Guid.Empty
            || istek.AdisyonId == Guid.Empty
            || istek.PersonelId == Guid.Empty
            || istek.KasaId == Guid.Empty)
            throw Hata(MasaHataKodu.GecersizIstek, "Ödeme, adisyon, kasa ve personel belirtilmelidir.");

        if (!Array.Exists(MasaOdemeTurleri, t => t == istek.Tur))
            throw Hata(MasaHataKodu.OdemeTuruGecersiz,
                "Masada nakit, kart, yemek kartı ya da havale ile ödeme alınır.");

        // A received-cash amount is accepted only with Nakit, so change is never computed for card
        // or voucher payments.
        if (istek.AlinanNakit is not null && istek.Tur != OdemeTuru.Nakit)
            throw Hata(MasaHataKodu.OdemeGecersiz, "Alınan para yalnızca nakit ödemede girilir.");

        _db.ChangeTracker.Clear();

        // A non-null result for this request is returned as is, before any transaction starts.
        var mevcut = await MevcutOdemeAsync(istek, ct);
        if (mevcut is not null)
            return mevcut;

        var yurutucu = _db.Database.CreateExecutionStrategy();
        try
        {
            return await yurutucu.ExecuteAsync(async () =>
            {
                // Strateji yeniden denenebilir — önceki denemenin izlediği
                // nesneler bırakılır.
                _db.ChangeTracker.Clear();
                await using var tx = await _db.Database.BeginTransactionAsync(ct);

                var sonuc = await OdemeIsleAsync(istek, ct);

                await tx.CommitAsync(ct);
                return sonuc;
            });
        }
        catch (DbUpdateException)
        {
            // Aynı istek iki kez eşzamanlı geldiyse kaydedilmiş olan ödeme dönülür.
            _db.ChangeTracker.Clear();
            // This clause also catches concurrency failures. After a failed save the lookup runs
            // again; if it now finds a result, that result is returned, and otherwise the
            // other-register error is raised.
            var kazanan = await MevcutOdemeAsync(istek, ct);
            if (kazanan is not null)
                return kazanan;

            throw Hata(MasaHataKodu.BaskaKasadaDegisti, BaskaKasaMesaji);
        }
    }
}
