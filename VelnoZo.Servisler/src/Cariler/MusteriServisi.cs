/*
 * Manages customer accounts: it creates and updates customer cards with their credit (veresiye)
 * limit, lists customers, and builds an account statement. Create and update check their input
 * before any database work, then pass AtomikIslem.CalistirAsync two delegates. The first looks for
 * an earlier run of the same request id and returns null when there is none. The second checks
 * permission through YetkiDogrulaAsync, writes the change with an audit record, and saves. On
 * create the request id becomes the customer id, and on update it becomes the audit record id, so
 * either one can be found on a repeat. Listing and the statement only read data.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Cariler;

public sealed class MusteriServisi
{
    /// <summary>
    /// All methods share this one context, and MusterileriListeleAsync clears its change tracker.
    /// </summary>
    private readonly PosDbContext _db;
    public MusteriServisi(PosDbContext db) => _db = db ?? throw new ArgumentNullException(nameof(db));

    public Task<CariKayitSonucu> MusteriOlusturAsync(MusteriOlusturIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);
        // An empty id is rejected because it becomes the new customer's primary key and is what
        // the repeat lookup searches for.
        if (istek.IstekId == Guid.Empty) throw CariOrtak.Hata(CariHataKodu.GecersizIstek, "İstek kimliği boş olamaz.");

        var ad = CariOrtak.Ad(istek.Ad, 150);
        var telefon = CariOrtak.Metin(istek.Telefon, 20, nameof(istek.Telefon));
        var vkn = CariOrtak.VknTckn(istek.VknTckn);
        var adres = CariOrtak.Metin(istek.Adres, 500, nameof(istek.Adres));
        // The limit is an integer amount that is divided by 100 for display, so 150000 appears as
        // 1500 with two decimals.
        if (istek.VeresiyeLimiti < 0) throw CariOrtak.Hata(CariHataKodu.BilgiGecersiz, "Veresiye limiti negatif olamaz.");

        return AtomikIslem.CalistirAsync(_db, async c =>
        {
            // Query filters are ignored so that a customer hidden by a filter still counts as an
            // earlier run. The true flag in the result marks it as a repeat.
            var mevcut = await _db.Musteriler.AsNoTracking().IgnoreQueryFilters()
                .Where(x => x.Id == istek.IstekId).Select(x => new { x.Id, x.Surum }).FirstOrDefaultAsync(c);
            return mevcut is null ? null : new CariKayitSonucu(mevcut.Id, mevcut.Surum, true);
        }, async c =>
        {
            // Permission is checked inside the atomic step, before anything is added to the
            // context.
            var (personel, onaylayanId) = await YetkiDogrulaAsync(istek.PersonelId, istek.OnaylayanPersonelId, c);
            var musteri = new Musteri
            {
                Id = istek.IstekId, Ad = ad, Telefon = telefon, VknTckn = vkn, Adres = adres, VeresiyeLimiti = istek.VeresiyeLimiti
            };
            _db.Musteriler.Add(musteri);
            // An audit record is written only when the limit is above zero or an approver is
            // given. A zero-limit customer created without approval leaves no audit record.
            if (istek.VeresiyeLimiti > 0 || onaylayanId is not null)
            {
                _db.DenetimKayitlari.Add(new DenetimKaydi
                {
                    Islem = DenetimIslemi.VeresiyeLimitiDegisikligi,
                    PersonelId = personel.Id, OnaylayanPersonelId = onaylayanId,
                    VarlikTuru = "Musteri", VarlikId = musteri.Id,
                    EskiDeger = "0", YeniDeger = istek.VeresiyeLimiti.ToString(),
                    Aciklama = $"Yeni müşteri: {ad} · limit {istek.VeresiyeLimiti / 100m:N2} ₺"
                });
            }
            await _db.SaveChangesAsync(c);
            // Surum is read after SaveChangesAsync, and false marks a fresh write rather than a
            // repeat.
            return new CariKayitSonucu(musteri.Id, musteri.Surum, false);
        }, ct);
    }

    /// <summary>GÜVENLİK: Müşteri kartı + veresiye limiti yetki korumasında; limit değişikliği denetlenir.</summary>
    public Task<CariKayitSonucu> MusteriGuncelleAsync(MusteriGuncelleIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);
        if (istek.IstekId == Guid.Empty || istek.MusteriId == Guid.Empty)
            throw CariOrtak.Hata(CariHataKodu.GecersizIstek, "İstek kimliği ve müşteri belirtilmelidir.");

        var ad = CariOrtak.Ad(istek.Ad, 150);
        var telefon = CariOrtak.Metin(istek.Telefon, 20, nameof(istek.Telefon));
        var vkn = CariOrtak.VknTckn(istek.VknTckn);
        var adres = CariOrtak.Metin(istek.Adres, 500, nameof(istek.Adres));
        if (istek.VeresiyeLimiti < 0) throw CariOrtak.Hata(CariHataKodu.BilgiGecersiz, "Veresiye limiti negatif olamaz.");

        return AtomikIslem.CalistirAsync(_db, async c =>
        {
            // Every update saves an audit record whose Id is the request id, so finding that
            // record means this request already ran.
            var tekrar = await _db.DenetimKayitlari.AsNoTracking().IgnoreQueryFilters()
                .FirstOrDefaultAsync(x => x.Id == istek.IstekId, c);
            if (tekrar is null) return null;
            // A request id that was already used for another customer is rejected instead of being
            // treated as a repeat.
            if (tekrar.VarlikId != istek.MusteriId) throw CariOrtak.Hata(CariHataKodu.GecersizIstek, "Bu istek kimliği farklı bir işlemde kullanılmış.");
            var surum = await _db.Musteriler.AsNoTracking().IgnoreQueryFilters()
                .Where(m => m.Id == istek.MusteriId).Select(m => m.Surum).FirstAsync(c);
            return new CariKayitSonucu(istek.MusteriId, surum, true);
        }, async c =>
        {
            var (personel, onaylayanId) = await YetkiDogrulaAsync(istek.PersonelId, istek.OnaylayanPersonelId, c);
            var musteri = await _db.Musteriler.FirstOrDefaultAsync(m => m.Id == istek.MusteriId, c)
                ?? throw CariOrtak.Hata(CariHataKodu.MusteriBulunamadi, "Müşteri bulunamadı.");
            // Optimistic check: the caller's BeklenenSurum must match the stored version, or the
            // edit is refused.
            if (musteri.Surum != istek.BeklenenSurum)
                throw CariOrtak.Hata(CariHataKodu.EszamanliDegisiklik, $"'{musteri.Ad}' müşteri kartı siz düzenlerken başka bir işlemle değişti. Kartı yenileyip tekrar deneyin.");
            var eskiLimit = musteri.VeresiyeLimiti;
            // This snapshot is taken before the fields are overwritten, and it leaves out the
            // address.
            var eskiKayit = $"Ad={musteri.Ad}; Tel={musteri.Telefon}; Vkn={musteri.VknTckn}; Aktif={musteri.Aktif}";
            musteri.Ad = ad; musteri.Telefon = telefon; musteri.VknTckn = vkn; musteri.Adres = adres;
            musteri.VeresiyeLimiti = istek.VeresiyeLimiti; musteri.Aktif = istek.Aktif;
            // A changed limit is audited as its old and new amounts; otherwise the before and
            // after card snapshots are stored.
            var limitDegisti = eskiLimit != istek.VeresiyeLimiti;
            _db.DenetimKayitlari.Add(new DenetimKaydi
            {
                Id = istek.IstekId,
                Islem = limitDegisti ? DenetimIslemi.VeresiyeLimitiDegisikligi : DenetimIslemi.CariKartGuncelleme,
                PersonelId = personel.Id, OnaylayanPersonelId = onaylayanId,
                VarlikTuru = "Musteri", VarlikId = musteri.Id,
                EskiDeger = limitDegisti ? eskiLimit.ToString() : eskiKayit,
                YeniDeger = limitDegisti ? istek.VeresiyeLimiti.ToString() : $"Ad={musteri.Ad}; Tel={musteri.Telefon}; Vkn={musteri.VknTckn}; Aktif={musteri.Aktif}",
                Aciklama = limitDegisti
                    ? $"Veresiye limiti: {musteri.Ad} · {eskiLimit / 100m:N2} ₺ → {istek.VeresiyeLimiti / 100m:N2} ₺"
                    : $"Müşteri kartı güncellendi: {musteri.Ad}"
            });
            await _db.SaveChangesAsync(c);
            return new CariKayitSonucu(musteri.Id, musteri.Surum, false);
        }, ct);
    }

    public async Task<IReadOnlyList<MusteriOzeti>> MusterileriListeleAsync(bool pasiflerDahil = true, CancellationToken ct = default)
    {
        // This detaches any entities that earlier calls left tracked on the shared context.
        _db.ChangeTracker.Clear();
        // With pasiflerDahil true, which is the default, inactive customers are included.
        return await _db.Musteriler.AsNoTracking().Where(m => pasiflerDahil || m.Aktif)
            .Select(m => new MusteriOzeti(m.Id, m.Surum, m.Ad, m.Telefon, m.VknTckn, m.Adres, m.VeresiyeLimiti, m.Bakiye, m.Aktif))
            .ToListAsync(ct);
    }

    /// <summary>Ekstre: devir bakiyesi ayrı hesaplanır. Tarihler yarı açık aralık.</summary>
    public async Task<CariEkstre> EkstreGetirAsync(Guid musteriId, DateTime? baslangic = null, DateTime? bitis = null, CancellationToken ct = default)
    {
        // Query filters are bypassed here, but soft-deleted customers are still excluded
        // explicitly.
        var musteri = await _db.Musteriler.AsNoTracking().IgnoreQueryFilters()
            .Where(m => m.Id == musteriId && !m.Silindi).Select(m => new { m.Id, m.Ad }).FirstOrDefaultAsync(ct)
            ?? throw CariOrtak.Hata(CariHataKodu.MusteriBulunamadi, "Müşteri bulunamadı.");

        // Only the exclusive end date is applied in the database. The start date is applied in
        // memory so that earlier movements can feed the carry-over balance.
        var hareketler = await _db.CariHareketler.AsNoTracking()
            .Where(h => h.MusteriId == musteriId && (bitis == null || h.OlusturmaZamani < bitis))
            .Select(h => new { h.Id, h.OlusturmaZamani, h.Tur, h.Tutar, h.TahsilatTuru, h.Aciklama, FisNo = h.Satis != null ? h.Satis.FisNo : null })
            .ToListAsync(ct);

        // Debits add and credits subtract. For example, a 500 debit and a 200 collection before
        // the start give a carry-over of 300. The result is 0 when no start date is given.
        var devir = hareketler.Where(h => baslangic != null && h.OlusturmaZamani < baslangic)
            .Sum(h => h.Tur == CariHareketTuru.Borc ? h.Tutar : -h.Tutar);
        // Rows start at baslangic inclusive. A debit is labelled as a credit sale when it has a
        // receipt number. A credit is labelled as a collection when it has a collection type, as a
        // return when it has a receipt, and otherwise as "Alacak".
        var satirlar = hareketler.Where(h => baslangic == null || h.OlusturmaZamani >= baslangic)
            .Select(h => (h.Id, h.OlusturmaZamani,
                Aciklama: h.Tur == CariHareketTuru.Borc
                    ? (h.FisNo == null ? "Borç" : "Veresiye satış " + h.FisNo)
                    : (h.TahsilatTuru is { } t ? $"Tahsilat ({t})" : (h.FisNo != null ? "İade " + h.FisNo : "Alacak")),
                h.Aciklama,
                Borc: h.Tur == CariHareketTuru.Borc ? h.Tutar : 0L,
                Alacak: h.Tur != CariHareketTuru.Borc ? h.Tutar : 0L));

        return CariOrtak.EkstreOlustur(musteri.Id, musteri.Ad, baslangic, bitis, devir, satirlar);
    }

    /// <summary>
    /// Requires the VeresiyeSatis permission. The callback maps a permission failure to YetkiYok
    /// and any other failure to PersonelBulunamadi.
    /// </summary>
    private Task<(Personel, Guid?)> YetkiDogrulaAsync(Guid personelId, Guid? onaylayanId, CancellationToken ct)
        => PersonelYetkileri.DogrulaAsync(_db, personelId, onaylayanId, Yetki.VeresiyeSatis,
            "Müşteri kartı ve veresiye limiti için yetkiniz yok. Yönetici onayı gerekli.",
            (yetki, mesaj) => CariOrtak.Hata(yetki ? CariHataKodu.YetkiYok : CariHataKodu.PersonelBulunamadi, mesaj), ct);
}
