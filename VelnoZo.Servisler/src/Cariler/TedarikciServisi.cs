/*
 * Manages supplier cards, payments made to suppliers, and supplier balance and statement reads
 * over PosDbContext. Card creation, card update and payment each pass AtomikIslem.CalistirAsync a
 * lookup callback and a write callback. The lookup returns null when nothing was stored under the
 * request id, or else the earlier result. The request id becomes the primary key of the new
 * supplier, the update's audit record or the payment movement. Balances sum the movements, adding
 * Borc amounts and subtracting all others. Amounts are long values that the messages show divided
 * by 100 as ₺.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Servisler.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Cariler;

public sealed class TedarikciServisi
{
    /// <summary>
    /// Only these payment types pass OdemeYapAsync. Any other OdemeTuru is rejected with
    /// OdemeTuruGecersiz before the database is touched.
    /// </summary>
    private static readonly OdemeTuru[] IzinliTurler = [OdemeTuru.Nakit, OdemeTuru.Havale, OdemeTuru.Kart];

    private readonly PosDbContext _db;

    public TedarikciServisi(PosDbContext db)
    {
        _db = db ?? throw new ArgumentNullException(nameof(db));
    }

    // ─────────────────────────── Tedarikçi kartı ───────────────────────────

    /// <summary>Mal aldığımız firmanın kartını açar.</summary>
    public Task<CariKayitSonucu> TedarikciOlusturAsync(TedarikciOlusturIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);
        // An empty id is rejected because the id becomes the supplier's primary key and is the key
        // the lookup searches by.
        if (istek.IstekId == Guid.Empty)
            throw CariOrtak.Hata(CariHataKodu.GecersizIstek, "İstek kimliği boş olamaz.");
        // Input is validated and normalized before the atomic call, so bad card data throws
        // without any database work.
        var bilgi = KartBilgisi(istek.Ad, istek.YetkiliKisi, istek.Telefon, istek.Eposta, istek.VergiDairesi, istek.VergiNo, istek.Adres);
        return AtomikIslem.CalistirAsync(_db, MevcutPaketiDonAsync, PaketOlusturAsync, ct);

        async Task<CariKayitSonucu?> MevcutPaketiDonAsync(CancellationToken c)
        {
            // IgnoreQueryFilters lets a row hidden by global filters still count as an earlier run
            // with this id. Only Id and Surum are projected for the result.
            var mevcut = await _db.Tedarikciler.AsNoTracking().IgnoreQueryFilters()
                .Where(x => x.Id == istek.IstekId).Select(x => new { x.Id, x.Surum }).FirstOrDefaultAsync(c);
            return mevcut is null ? null : new CariKayitSonucu(mevcut.Id, mevcut.Surum, ZatenKayitliydi: true);
        }

        async Task<CariKayitSonucu> PaketOlusturAsync(CancellationToken c)
        {
            // The tuple is discarded. The call is made only for its permission check, which throws
            // when the check fails.
            _ = await KartYetkisiAsync(istek.PersonelId, istek.OnaylayanPersonelId, c);
            // The request id is used directly as the supplier Id, which is what lets
            // MevcutPaketiDonAsync find it on a retry.
            var tedarikci = new Tedarikci { Id = istek.IstekId };
            Uygula(tedarikci, bilgi);
            _db.Tedarikciler.Add(tedarikci);
            await _db.SaveChangesAsync(c);
            return new CariKayitSonucu(tedarikci.Id, tedarikci.Surum, ZatenKayitliydi: false);
        }
    }

    /// <summary>Firma kartını günceller.</summary>
    public Task<CariKayitSonucu> TedarikciGuncelleAsync(TedarikciGuncelleIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);
        if (istek.IstekId == Guid.Empty || istek.TedarikciId == Guid.Empty)
            throw CariOrtak.Hata(CariHataKodu.GecersizIstek, "İstek kimliği ve tedarikçi belirtilmelidir.");
        var bilgi = KartBilgisi(istek.Ad, istek.YetkiliKisi, istek.Telefon, istek.Eposta, istek.VergiDairesi, istek.VergiNo, istek.Adres);
        return AtomikIslem.CalistirAsync(_db, async c =>
        {
            // An update creates no new supplier row, so the earlier run is recognized by an audit
            // record whose Id is the request id.
            var onceki = await _db.DenetimKayitlari.AsNoTracking().IgnoreQueryFilters().FirstOrDefaultAsync(x => x.Id == istek.IstekId, c);
            if (onceki is null) return null;
            // A request id already used for a different supplier is rejected instead of being
            // treated as a repeat.
            if (onceki.VarlikId != istek.TedarikciId)
                throw CariOrtak.Hata(CariHataKodu.GecersizIstek, "Bu istek kimliği farklı bir işlemde kullanılmış.");
            // FirstAsync throws if the supplier row no longer exists.
            var surum = await _db.Tedarikciler.AsNoTracking().IgnoreQueryFilters()
                .Where(t => t.Id == istek.TedarikciId).Select(t => t.Surum).FirstAsync(c);
            return new CariKayitSonucu(istek.TedarikciId, surum, ZatenKayitliydi: true);
        }, async c =>
        {
            var (personel, onaylayanId) = await KartYetkisiAsync(istek.PersonelId, istek.OnaylayanPersonelId, c);
            var tedarikci = await _db.Tedarikciler.FirstOrDefaultAsync(t => t.Id == istek.TedarikciId, c)
                ?? throw CariOrtak.Hata(CariHataKodu.TedarikciBulunamadi, "Tedarikçi bulunamadı.");
            // Optimistic check: the caller sends the Surum it loaded. For example, a caller
            // expecting 3 while the row now holds 4 gets EszamanliDegisiklik and must reload the
            // card.
            if (tedarikci.Surum != istek.BeklenenSurum)
                throw CariOrtak.Hata(CariHataKodu.EszamanliDegisiklik,
                    $"'{tedarikci.Ad}' tedarikçi kartı siz düzenlerken başka biri tarafından değiştirildi. Kartı yenileyip tekrar deneyin.");
            // The snapshot is taken before Uygula overwrites the fields, so the audit record holds
            // both old and new values.
            var eski = Ozet(tedarikci);
            Uygula(tedarikci, bilgi);
            // Only an update sets Aktif; creation leaves the entity's default.
            tedarikci.Aktif = istek.Aktif;
            // Using IstekId as the audit Id is what makes the lookup callback above recognize a
            // repeated update.
            _db.DenetimKayitlari.Add(new DenetimKaydi
            {
                Id = istek.IstekId, Islem = DenetimIslemi.CariKartGuncelleme,
                PersonelId = personel.Id, OnaylayanPersonelId = onaylayanId,
                VarlikTuru = "Tedarikci", VarlikId = tedarikci.Id,
                EskiDeger = eski, YeniDeger = Ozet(tedarikci),
                Aciklama = $"Tedarikçi kartı güncellendi: {tedarikci.Ad}"
            });
            await _db.SaveChangesAsync(c);
            return new CariKayitSonucu(tedarikci.Id, tedarikci.Surum, ZatenKayitliydi: false);
        }, ct);
    }

    // ─────────────────────────── Tedarikçiye ödeme ───────────────────────────

    public Task<TedarikciOdemeSonucu> OdemeYapAsync(TedarikciOdemeIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);
        if (istek.IstekId == Guid.Empty || istek.TedarikciId == Guid.Empty)
            throw CariOrtak.Hata(CariHataKodu.GecersizIstek, "İstek kimliği ve tedarikçi belirtilmelidir.");
        // Checks run in order: ids, payment type, amount, then cash register. The first failing
        // check decides the error code.
        if (!IzinliTurler.Contains(istek.Tur))
            throw CariOrtak.Hata(CariHataKodu.OdemeTuruGecersiz, "Tedarikçi ödemesi yalnızca nakit, havale ya da kart ile yapılabilir.");
        // A zero or negative amount is rejected, so every payment movement subtracts a positive
        // value from the balance.
        if (istek.Tutar <= 0)
            throw CariOrtak.Hata(CariHataKodu.GecersizIstek, "Ödeme tutarı sıfırdan büyük olmalıdır.");
        // Only cash needs a register. For Havale or Kart, KasaId is not required and is left out
        // of the audit record.
        if (istek.Tur == OdemeTuru.Nakit && istek.KasaId is null)
            throw CariOrtak.Hata(CariHataKodu.KasaBulunamadi, "Nakit ödeme için kasa seçilmelidir.");
        var aciklama = CariOrtak.Metin(istek.Aciklama, 500, "Açıklama");

        return AtomikIslem.CalistirAsync(_db,
            c => MevcutOdemeAsync(istek, c),
            c => OdemeYazAsync(istek, aciklama, c), ct);
    }

    private async Task<TedarikciOdemeSonucu> OdemeYazAsync(TedarikciOdemeIstegi istek, string? aciklama, CancellationToken ct)
    {
        // Payments need Yetki.KasaHareketi, not the StokYonetimi used for cards. The callback's
        // bool selects YonetimUstYoneticiGerekli when true and IslemYetkisiYok when false.
        var (personel, onaylayanId) = await PersonelYetkileri.DogrulaAsync(_db, istek.PersonelId, istek.OnaylayanPersonelId,
            Yetki.KasaHareketi, "Tedarikçi ödemesi yetkiniz yok. Yönetici onayı gerekli.",
            (yetki, mesaj) => CariOrtak.Hata(yetki ? CariHataKodu.YonetimUstYoneticiGerekli : CariHataKodu.IslemYetkisiYok, mesaj), ct);

        // This read applies the global query filters, unlike the idempotency lookup.
        var tedarikci = await _db.Tedarikciler.AsNoTracking()
            .FirstOrDefaultAsync(t => t.Id == istek.TedarikciId, ct)
            ?? throw CariOrtak.Hata(CariHataKodu.TedarikciBulunamadi, "Tedarikçi bulunamadı.");

        Vardiya? vardiya = null;
        KasaHareketi? kasaHareketi = null;
        if (istek.Tur == OdemeTuru.Nakit)
        {
            // The register must exist and be Aktif. Otherwise KasaBulunamadi is raised.
            var kasa = await _db.Kasalar.AsNoTracking()
                .FirstOrDefaultAsync(k => k.Id == istek.KasaId && k.Aktif, ct)
                ?? throw CariOrtak.Hata(CariHataKodu.KasaBulunamadi, "Kasa bulunamadı veya pasif.");
            // The shift is loaded tracked because its BeklenenNakit is reduced below and saved
            // with the payment.
            vardiya = await _db.Vardiyalar
                .FirstOrDefaultAsync(v => v.KasaId == kasa.Id && v.Durum == VardiyaDurumu.Acik, ct)
                ?? throw CariOrtak.Hata(CariHataKodu.VardiyaAcikDegil, $"'{kasa.Ad}' kasasında açık vardiya yok. Nakit ödeme için vardiya açın.");
            // For example, BeklenenNakit 5000 (50,00 ₺) against Tutar 7500 is refused. An equal
            // amount passes and leaves 0.
            if (vardiya.BeklenenNakit < istek.Tutar)
                throw CariOrtak.Hata(CariHataKodu.KasadaYeterliNakitYok,
                    $"Kasada yeterli nakit yok (beklenen: {vardiya.BeklenenNakit / 100m:N2} ₺, ödeme: {istek.Tutar / 100m:N2} ₺).");
            kasaHareketi = new KasaHareketi
            {
                VardiyaId = vardiya.Id, Tur = KasaHareketTuru.TedarikciOdemesi, Tutar = istek.Tutar,
                PersonelId = personel.Id, Aciklama = $"Tedarikçi ödemesi: {tedarikci.Ad}" + (aciklama is null ? "" : $" · {aciklama}")
            };
            _db.KasaHareketleri.Add(kasaHareketi);
            // checked makes an overflow throw instead of wrapping the stored cash figure.
            vardiya.BeklenenNakit = checked(vardiya.BeklenenNakit - istek.Tutar);
        }

        // The request id becomes the movement Id, which MevcutOdemeAsync matches on a retry.
        var hareket = new TedarikciHareketi
        {
            Id = istek.IstekId, TedarikciId = tedarikci.Id,
            Tur = TedarikciHareketTuru.Odeme, Tutar = istek.Tutar, OdemeTuru = istek.Tur,
            VardiyaId = vardiya?.Id, KasaHareketiId = kasaHareketi?.Id,
            PersonelId = personel.Id, Aciklama = aciklama ?? $"{istek.Tur} ödeme"
        };
        _db.TedarikciHareketleri.Add(hareket);
        // KasaId is filled only for cash payments. YeniDeger stores the raw amount in the same
        // units as Tutar.
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.TedarikciOdemesi, PersonelId = personel.Id, OnaylayanPersonelId = onaylayanId,
            KasaId = istek.Tur == OdemeTuru.Nakit ? istek.KasaId : null,
            VarlikTuru = "TedarikciHareketi", VarlikId = hareket.Id, YeniDeger = istek.Tutar.ToString(),
            Aciklama = $"Tedarikçi ödemesi ({istek.Tur}): {tedarikci.Ad} · {istek.Tutar / 100m:N2} ₺"
        });
        // One SaveChangesAsync writes the register movement, the shift change, the supplier
        // movement and the audit record together.
        await _db.SaveChangesAsync(ct);
        // The balance is read after saving, so it already includes this payment.
        var bakiye = await BakiyeAsync(tedarikci.Id, ct);
        return new TedarikciOdemeSonucu(hareket.Id, tedarikci.Id, istek.Tur, istek.Tutar, bakiye,
            vardiya?.Id, kasaHareketi?.Id, ZatenKayitliydi: false);
    }

    private async Task<TedarikciOdemeSonucu?> MevcutOdemeAsync(TedarikciOdemeIstegi istek, CancellationToken ct)
    {
        var onceki = await _db.TedarikciHareketleri.AsNoTracking().IgnoreQueryFilters()
            .FirstOrDefaultAsync(x => x.Id == istek.IstekId, ct);
        if (onceki is null) return null;
        // A retry must match on supplier, movement kind, payment type and amount. Aciklama and
        // KasaId are not compared. For example, the same id with 7500 instead of 5000 throws
        // GecersizIstek.
        if (onceki.TedarikciId != istek.TedarikciId
            || onceki.Tur != TedarikciHareketTuru.Odeme
            || onceki.OdemeTuru != istek.Tur
            || onceki.Tutar != istek.Tutar)
            throw CariOrtak.Hata(CariHataKodu.GecersizIstek,
                "Bu istek kimliği farklı bir tedarikçi hareketinde kullanılmış.");
        // The balance is computed now, so it can include movements made after the original
        // payment.
        var bakiye = await BakiyeAsync(onceki.TedarikciId, ct);
        return new TedarikciOdemeSonucu(onceki.Id, onceki.TedarikciId, istek.Tur, onceki.Tutar,
            bakiye, onceki.VardiyaId, onceki.KasaHareketiId, ZatenKayitliydi: true);
    }

    // ─────────────────────────── Liste · bakiye · ekstre ───────────────────────────

    public async Task<IReadOnlyList<TedarikciOzeti>> TedarikcileriListeleAsync(bool pasiflerDahil = true, CancellationToken ct = default)
    {
        // Any tracked entities, including unsaved changes, are dropped from this context first.
        // Balances are then grouped per supplier in the query: Borc rows add and every other row
        // subtracts.
        _db.ChangeTracker.Clear();
        // Tek yönlü tedarikçi bakiyesi: borç(alış)+ − ödeme−.
        var bakiyeler = await _db.TedarikciHareketleri.AsNoTracking()
            .GroupBy(h => h.TedarikciId)
            .Select(g => new { Id = g.Key, Bakiye = g.Sum(h => h.Tur == TedarikciHareketTuru.Borc ? h.Tutar : -h.Tutar) })
            .ToDictionaryAsync(x => x.Id, x => x.Bakiye, ct);

        var tedarikciler = await _db.Tedarikciler.AsNoTracking()
            .Where(t => pasiflerDahil || t.Aktif)
            .ToListAsync(ct);
        // A supplier with no movements has no dictionary entry and is listed with balance 0.
        return tedarikciler.Select(t => new TedarikciOzeti(t.Id, t.Surum, t.Ad, t.YetkiliKisi, t.Telefon, t.Eposta,
            t.VergiDairesi, t.VergiNo, t.Adres, t.Aktif, bakiyeler.TryGetValue(t.Id, out var b) ? b : 0)).ToList();
    }

    /// <summary>
    /// The supplier's existence is not checked, so an unknown id yields 0.
    /// </summary>
    public Task<long> BakiyeGetirAsync(Guid tedarikciId, CancellationToken ct = default) => BakiyeAsync(tedarikciId, ct);

    public async Task<CariEkstre> EkstreGetirAsync(Guid tedarikciId, DateTime? baslangic = null, DateTime? bitis = null, CancellationToken ct = default)
    {
        var tedarikci = await _db.Tedarikciler.AsNoTracking()
            .Where(t => t.Id == tedarikciId).Select(t => new { t.Id, t.Ad }).FirstOrDefaultAsync(ct)
            ?? throw CariOrtak.Hata(CariHataKodu.TedarikciBulunamadi, "Tedarikçi bulunamadı.");
        // Every movement before the end bound is loaded, including those before baslangic, so the
        // opening balance can be derived. bitis is exclusive.
        var hareketler = await _db.TedarikciHareketleri.AsNoTracking()
            .Where(h => h.TedarikciId == tedarikciId && (bitis == null || h.OlusturmaZamani < bitis))
            .Select(h => new
            {
                h.Id, h.OlusturmaZamani, h.Tur, h.Tutar, h.OdemeTuru, h.Aciklama,
                BelgeNo = h.AlisBelgesi != null ? h.AlisBelgesi.BelgeNo : null
            }).ToListAsync(ct);
        // Without baslangic the opening balance is 0. With it, earlier Borc 10000 and Odeme 4000
        // give 6000.
        var onceki = hareketler
            .Where(h => baslangic.HasValue && h.OlusturmaZamani < baslangic.Value)
            .Sum(h => h.Tur == TedarikciHareketTuru.Borc ? h.Tutar : -h.Tutar);
        // Rows from baslangic on are shown. Debts are labelled with the receiving document number
        // when there is one and go in the Borc column; all others are labelled as payments and go
        // in Alacak.
        return CariOrtak.EkstreOlustur(tedarikci.Id, tedarikci.Ad, baslangic, bitis, onceki, hareketler
            .Where(h => !baslangic.HasValue || h.OlusturmaZamani >= baslangic.Value)
            .Select(h => (h.Id, h.OlusturmaZamani,
                h.Tur == TedarikciHareketTuru.Borc
                    ? (h.BelgeNo is null ? "Borç" : "Mal kabul " + h.BelgeNo)
                    : $"Ödeme ({h.OdemeTuru})", h.Aciklama,
                Borc: h.Tur == TedarikciHareketTuru.Borc ? h.Tutar : 0L,
                Alacak: h.Tur == TedarikciHareketTuru.Borc ? 0L : h.Tutar)));
    }

    // ─────────────────────────── Ortak ───────────────────────────

    private async Task<long> BakiyeAsync(Guid tedarikciId, CancellationToken ct)
    {
        // Only Tur and Tutar are fetched. The signed sum is done in memory.
        var hareketler = await _db.TedarikciHareketleri.AsNoTracking()
            .Where(h => h.TedarikciId == tedarikciId)
            .Select(h => new { h.Tur, h.Tutar })
            .ToListAsync(ct);
        return hareketler.Sum(h => h.Tur == TedarikciHareketTuru.Borc ? h.Tutar : -h.Tutar);
    }

    /// <summary>
    /// All card operations require Yetki.StokYonetimi, with the same error-code choice as payments.
    /// </summary>
    private Task<(Personel, Guid?)> KartYetkisiAsync(Guid personelId, Guid? onaylayanId, CancellationToken ct) =>
        PersonelYetkileri.DogrulaAsync(_db, personelId, onaylayanId,
            Yetki.StokYonetimi, "Tedarikçi kartı için stok yönetimi yetkiniz yok. Yönetici onayı gerekli.",
            (yetki, mesaj) => CariOrtak.Hata(yetki ? CariHataKodu.YonetimUstYoneticiGerekli : CariHataKodu.IslemYetkisiYok, mesaj), ct);

    /// <summary>
    /// Holds the normalized card fields between validation and Uygula.
    /// </summary>
    private sealed record Kart(string Ad, string YetkiliKisi, string Telefon, string Eposta, string VergiDairesi, string VergiNo, string Adres);

    private static Kart KartBilgisi(string ad, string yetkili, string telefon, string eposta, string vergiDairesi, string vergiNo, string adres)
    {
        // The e-mail check is minimal: it needs an '@' and no space. "a@b" passes and "a b@c"
        // fails.
        var e = CariOrtak.Metin(eposta, 150, "E-posta");
        if (e is not null && (!e.Contains('@') || e.Contains(' ')))
            throw CariOrtak.Hata(CariHataKodu.BilgiGecersiz, "E-posta adresi geçersiz.");
        var no = CariOrtak.Metin(vergiNo, 11, "Vergi no");
        // A tax number must be exactly 10 or 11 ASCII digits. "12345" and "12345678a0" are both
        // rejected.
        if (no is not null && (no.Length is not (10 or 11) || !no.All(char.IsAsciiDigit)))
            throw CariOrtak.Hata(CariHataKodu.BilgiGecersiz, "Vergi no 10 (VKN) ya da 11 (TCKN) haneli olmalıdır.");
        return new Kart(CariOrtak.Ad(ad, 200), CariOrtak.Metin(yetkili, 100, "Yetkili kişi"), CariOrtak.Metin(telefon, 20, "Telefon"),
            e, CariOrtak.Metin(vergiDairesi, 100, "Vergi dairesi"), no, CariOrtak.Metin(adres, 500, "Adres"));
    }

    /// <summary>
    /// Copies all seven card fields, including values that normalization may have turned to null.
    /// Aktif and Surum are left alone.
    /// </summary>
    private static void Uygula(Tedarikci t, Kart k)
    {
        t.Ad = k.Ad;
        t.YetkiliKisi = k.YetkiliKisi;
        t.Telefon = k.Telefon;
        t.Eposta = k.Eposta;
        t.VergiDairesi = k.VergiDairesi;
        t.VergiNo = k.VergiNo;
        t.Adres = k.Adres;
    }

    /// <summary>
    /// E-posta, vergi dairesi and adres are not part of the summary, so audit old and new values do
    /// not show changes to them.
    /// </summary>
    private static string Ozet(Tedarikci t) => $"Ad={t.Ad}; Yetkili={t.YetkiliKisi}; Tel={t.Telefon}; VergiNo={t.VergiNo}; Aktif={t.Aktif}";
}
