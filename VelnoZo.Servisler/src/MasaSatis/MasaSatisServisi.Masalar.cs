/*
 * Manages table-service floor areas, the ready state of Gel-Al orders, and previews of coupon and
 * stamp discounts on an open bill. The area save and delete methods clear the change tracker first
 * and check ayar yönetimi permission before changing anything. Each area change and its audit
 * record are written with a single SaveChangesAsync. The discount preview loads the bill without
 * tracking and passes it to FisIndirimiHesaplaAsync, so amounts are computed and no bill row is
 * changed. BekleyenKurslarAsync reads the mars rules from settings to order the course names that
 * are still waiting.
 */
namespace VelnoZo.Servisler.MasaSatis;

using VelnoZo.Servisler.Ortak;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.Kampanyalar;
using VelnoZo.Servisler.Satislar;
using Microsoft.EntityFrameworkCore;

/// <summary>
/// Masa satış — mekân (KAT/alan) tanımı, Gel-Al hazırlık durumu ve fiş indirimi.
/// </summary>
public sealed partial class MasaSatisServisi
{
    // ── Mekân (KAT/alan) tanımı ──────────────────────────────────────

    /// <summary>
    /// KAT/alan ekler (alan_id verilmezse) ya da günceller (alan_id verilirse). Yetki ve PIN gerektirir.
    /// Ad eşsizliği büyük/küçük harf duyarsız denetlenir.
    /// </summary>
    public async Task<MasaAlaniOzeti> AlanKaydetAsync(MasaAlaniKaydetIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);
        var ad = (istek.Ad ?? string.Empty).Trim();
        if (ad.Length is < 1 or > 60)
        {
            throw Hata(MasaHataKodu.GecersizIstek, "Kat / alan adı 1–60 karakter olmalıdır.");
        }

        // Clearing the tracker first stops the SaveChangesAsync below from also writing entities
        // left over from earlier calls on the same context.
        _db.ChangeTracker.Clear();
        // If the check fails, the factory throws PersonelYetkisiYok with the AyarYonetimi
        // permission when its flag is true, and YoneticiGerekli with no permission otherwise.
        var (personel, onaylayanId) = await PersonelYetkileri.DogrulaAsync(
            _db, istek.PersonelId, istek.OnaylayanPersonelId, Yetki.AyarYonetimi,
            "Kat / alan tanımlamak için ayar yönetimi yetkisi gerekir. Yönetici onayı gerekli.",
            (yetki, mesaj) => new MasaIslemException(
                yetki ? MasaHataKodu.PersonelYetkisiYok : MasaHataKodu.YoneticiGerekli,
                mesaj, yetki ? Yetki.AyarYonetimi : null),
            ct);

        // Names are compared in memory so that CurrentCultureIgnoreCase applies. With no AlanId
        // the filter keeps every area, so a new name must differ from all existing names.
        var digerleri = await _db.MasaAlanlari.AsNoTracking()
            .Where(a => a.Id != istek.AlanId).Select(a => a.Ad).ToListAsync(ct);
        if (digerleri.Any(x => string.Equals(x, ad, StringComparison.CurrentCultureIgnoreCase)))
        {
            throw Hata(MasaHataKodu.AlanAdiKullaniliyor, $"'{ad}' adlı kat / alan zaten var.");
        }

        string? eski = null;
        MasaAlani alan;
        if (istek.AlanId is { } id)
        {
            var mevcut = await _db.MasaAlanlari.FirstOrDefaultAsync(a => a.Id == id, ct);
            alan = mevcut ?? throw Hata(MasaHataKodu.AlanBulunamadi, "Kat / alan bulunamadı.");
            // The old state is captured before any field changes so the audit record can show it
            // next to the new state.
            eski = $"{alan.Ad} · sıra {alan.SiraNo} · {(alan.Aktif ? "aktif" : "pasif")}";
            // A SiraNo of zero or less keeps the area's current position.
            if (istek.SiraNo > 0)
            {
                alan.SiraNo = istek.SiraNo;
            }
        }
        else
        {
            // Without a given order the new area goes last. If the largest SiraNo is 4 it gets 5.
            // On an empty table MaxAsync yields null, null + 1 stays null, and the ?? gives 1.
            var sira = istek.SiraNo > 0
                ? istek.SiraNo
                : await _db.MasaAlanlari.AsNoTracking().MaxAsync(a => (int?)a.SiraNo, ct) + 1 ?? 1;
            alan = new MasaAlani { SiraNo = sira };
            _db.MasaAlanlari.Add(alan);
        }

        alan.Ad = ad;
        alan.Aktif = istek.Aktif;
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.AyarDegisikligi,
            PersonelId = personel.Id,
            OnaylayanPersonelId = onaylayanId,
            VarlikTuru = "MasaAlani",
            VarlikId = alan.Id,
            EskiDeger = eski,
            YeniDeger = $"{alan.Ad} · sıra {alan.SiraNo} · {(alan.Aktif ? "aktif" : "pasif")}",
            Aciklama = eski is null ? $"Kat / alan eklendi: {alan.Ad}" : $"Kat / alan güncellendi: {alan.Ad}"
        });
        await _db.SaveChangesAsync(ct);

        // The tracker is cleared again so the count reads from the database and not from cached
        // entities.
        _db.ChangeTracker.Clear();
        var masaSayisi = await _db.Masalar.AsNoTracking().CountAsync(m => m.AlanId == alan.Id, ct);
        return new MasaAlaniOzeti(alan.Id, alan.Ad, alan.SiraNo, alan.Aktif, masaSayisi);
    }

    /// <summary>
    /// KAT/alanı siler (yumuşak); üstündeki masalar alansız kalır, geçmişe dokunulmaz.
    /// Yetki ve PIN gerektirir. Denetim kaydı yazılır.
    /// </summary>
    public async Task AlanSilAsync(
        Guid alanId, Guid personelId, Guid? onaylayanPersonelId = null, CancellationToken ct = default)
    {
        _db.ChangeTracker.Clear();
        var (personel, onaylayanId) = await PersonelYetkileri.DogrulaAsync(
            _db, personelId, onaylayanPersonelId, Yetki.AyarYonetimi,
            "Kat / alan silmek için ayar yönetimi yetkisi gerekir. Yönetici onayı gerekli.",
            (yetki, mesaj) => new MasaIslemException(
                yetki ? MasaHataKodu.PersonelYetkisiYok : MasaHataKodu.YoneticiGerekli,
                mesaj, yetki ? Yetki.AyarYonetimi : null),
            ct);

        var alan = await _db.MasaAlanlari.FirstOrDefaultAsync(a => a.Id == alanId, ct)
                   ?? throw Hata(MasaHataKodu.AlanBulunamadi, "Kat / alan bulunamadı.");

        // The tables are loaded with tracking, so their cleared AlanId is saved together with the
        // soft delete and the audit record in one SaveChangesAsync.
        var masalar = await _db.Masalar.Where(m => m.AlanId == alanId).ToListAsync(ct);
        foreach (var m in masalar)
        {
            m.AlanId = null;
        }

        alan.Silindi = true;
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.AyarDegisikligi,
            PersonelId = personel.Id,
            OnaylayanPersonelId = onaylayanId,
            VarlikTuru = "MasaAlani",
            VarlikId = alan.Id,
            EskiDeger = alan.Ad,
            Aciklama = $"Kat / alan silindi: {alan.Ad} ({masalar.Count} masa alansız kaldı)"
        });
        await _db.SaveChangesAsync(ct);
        _db.ChangeTracker.Clear();
    }

    // ── Gel-Al siparişi akışı ────────────────────────────────────────

    /// <summary>
    /// Gel-Al siparişinin hazırlık durumunu ayarlar; hazır ya da teslim zamanını işler.
    /// </summary>
    public async Task<GelAlDurumu> HazirlikDurumuAyarlaAsync(
        Guid adisyonId, SiparisHazirlikDurumu durum, CancellationToken ct = default)
    {
        // The bill is tracked so the status change below is persisted.
        var adisyon = await _db.Adisyonlar.FirstOrDefaultAsync(a => a.Id == adisyonId, ct)
                      ?? throw Hata(MasaHataKodu.AdisyonBulunamadi, "Sipariş bulunamadı.");
        if (adisyon.Kanal != SatisKanali.GelAl)
        {
            throw Hata(MasaHataKodu.GecersizIstek, "Hazırlık durumu yalnız Gel-Al siparişinde kullanılır.");
        }

        if (adisyon.Durum is AdisyonDurumu.Iptal)
        {
            throw Hata(MasaHataKodu.GecersizIstek, "İptal edilmiş sipariş güncellenemez.");
        }

        // Any status is accepted here, with no check of the previous one. Setting Hazir or
        // TeslimEdildi again overwrites its timestamp, and other statuses leave both timestamps
        // unchanged.
        adisyon.HazirlikDurumu = durum;
        if (durum == SiparisHazirlikDurumu.Hazir)
        {
            adisyon.HazirZamani = Simdi;
        }

        if (durum == SiparisHazirlikDurumu.TeslimEdildi)
        {
            adisyon.TeslimZamani = Simdi;
        }

        await _db.SaveChangesAsync(ct);
        // A missing order number is returned as 0. The closed flag reflects the bill's Durum, not
        // the preparation status.
        return new GelAlDurumu(
            adisyon.Id, adisyon.SiparisNo ?? 0, adisyon.MusteriAdi, adisyon.HazirlikDurumu,
            adisyon.Durum == AdisyonDurumu.Kapandi, adisyon.AcilisZamani);
    }

    // ── Kupon / damga indirimi (fişte) ───────────────────────────────

    /// <summary>
    /// Açık adisyon için kupon/damga fiş indirimi önizlemesi (değişiklik izlenmeden okunur).
    /// </summary>
    public async Task<MasaFisIndirimi> FisIndirimiOnizleAsync(
        Guid adisyonId, string? kuponKodu, Guid? damgaKartiId, Guid? musteriId, CancellationToken ct = default)
    {
        // Rows and their products are loaded without tracking, so the preview never changes the
        // bill.
        var adisyon = await _db.Adisyonlar.AsNoTracking()
            .Include(a => a.Kalemler)
            .ThenInclude(k => k.Urun)
            .FirstOrDefaultAsync(a => a.Id == adisyonId, ct)
            ?? throw Hata(MasaHataKodu.AdisyonBulunamadi, "Adisyon bulunamadı.");
        if (adisyon.Durum != AdisyonDurumu.Acik)
        {
            throw Hata(MasaHataKodu.AdisyonKapali, "Bu adisyon kapatılmış.");
        }
        return await FisIndirimiHesaplaAsync(adisyon, kuponKodu, damgaKartiId, musteriId, ct);
    }

    /// <summary>
    /// Kupon + damga indirim tutarını hesaplar, satırlara dokunmadan.
    /// </summary>
    private async Task<MasaFisIndirimi> FisIndirimiHesaplaAsync(
        Adisyon adisyon, string? kuponKodu, Guid? damgaKartiId, Guid? musteriId, CancellationToken ct)
    {
        // The base amount counts only rows that are not deleted: each row's gross minus its own
        // row discount.
        var kalemler = adisyon.Kalemler.Where(k => !k.Silindi).ToList();
        var net = kalemler.Sum(k => Hesaplama.SatirBrutu(k.Miktar, k.BirimFiyat) - k.Indirim);

        string? kod = null;
        var kupon = 0L;
        if (!string.IsNullOrWhiteSpace(kuponKodu))
        {
            try
            {
                // The coupon is validated against this net amount. A coupon failure is rethrown as
                // IndirimGecersiz with the same message.
                var kuponSonuc = await new KuponServisi(_db, _zaman).DogrulaAsync(kuponKodu, net, musteriId, ct);
                kod = kuponSonuc.Kod;
                kupon = kuponSonuc.Indirim;
            }
            catch (KuponIslemException kupEx)
            {
                throw Hata(MasaHataKodu.IndirimGecersiz, kupEx.Message);
            }
        }

        var damga = 0L;
        if (damgaKartiId is { } dkId)
        {
            // The stamp card must exist and be active, and a customer is required because stamps
            // are summed per customer and card.
            var dk = await _db.DamgaKartlari.AsNoTracking().FirstOrDefaultAsync(x => x.Id == dkId && x.Aktif, ct)
                     ?? throw Hata(MasaHataKodu.IndirimGecersiz, "Damga kartı bulunamadı ya da pasif.");
            var mId = musteriId ?? throw Hata(MasaHataKodu.IndirimGecersiz, "Damga kullanmak için müşteri seçin.");
            var damgaSayisi = await _db.DamgaHareketleri
                .Where(h => h.MusteriId == mId && h.DamgaKartiId == dk.Id).SumAsync(h => h.Adet, ct);
            if (damgaSayisi < dk.GerekenDamga)
            {
                throw Hata(MasaHataKodu.IndirimGecersiz,
                    $"'{dk.Ad}' için yeterli damga yok ({damgaSayisi}/{dk.GerekenDamga}).");
            }

            var urunIdleri = kalemler.Select(k => k.UrunId).Distinct().ToList();
            // Query filters are ignored so that products hidden by a filter still map to their
            // category. Products missing from the result get the default category value.
            var kategoriler = await _db.Urunler.IgnoreQueryFilters().AsNoTracking()
                .Where(u => urunIdleri.Contains(u.Id))
                .ToDictionaryAsync(u => u.Id, u => u.KategoriId, ct);
            damga = DamgaServisi.BedavaIndirimi(DamgaServisi.Tanim(dk),
                kalemler.Select(k => new DamgaSatiri(
                    k.UrunId, kategoriler.GetValueOrDefault(k.UrunId), k.Miktar, k.BirimFiyat)));
            // A stamp card that leaves no discount on this bill is rejected, not silently ignored.
            if (damga <= 0)
            {
                throw Hata(MasaHataKodu.IndirimGecersiz, $"Adisyonda '{dk.Ad}' kapsamında ürün yok.");
            }
        }

        var toplamIndirim = kupon + damga;
        // The combined discount must stay strictly below net. With net 10000, a coupon of 3000 and
        // stamps of 7000 the sum is 10000, which is rejected.
        if (toplamIndirim > 0 && toplamIndirim >= net)
        {
            throw Hata(MasaHataKodu.IndirimGecersiz, "Kupon / damga indirimi hesap tutarını aşamaz.");
        }
        // The new total is taken from the bill's stored Toplam, not from net. With Toplam 12000, a
        // discount of 2000 and 4000 already paid, the result is 10000 with 6000 remaining.
        var yeniToplam = adisyon.Toplam - toplamIndirim;
        // The card id is returned only when stamps actually gave a discount.
        return new MasaFisIndirimi(kod, kupon, damga > 0 ? damgaKartiId : null, damga,
            yeniToplam, yeniToplam - adisyon.OdenenToplam);
    }

    /// <summary>
    /// Adisyonda mars bekleyen kursları (tutarlı sırayla) döndürür.
    /// </summary>
    public async Task<IReadOnlyList<string>> BekleyenKurslarAsync(Guid adisyonId, CancellationToken ct = default)
    {
        var mars = MarsKurallari.Oku(await new AyarServisi(_db, null).GetirAsync(ct));
        // Only rows waiting for mars with a course name are included, and each course appears
        // once.
        var kurslar = await _db.AdisyonKalemleri.AsNoTracking()
            .Where(k => k.AdisyonId == adisyonId && k.MarsBekliyor && k.Kurs != null)
            .Select(k => k.Kurs!).Distinct().ToListAsync(ct);
        // Courses are ordered by the configured mars order, and the comparer breaks ties so the
        // order is the same on every call.
        return kurslar.OrderBy(mars.Sira).ThenBy(k => k, MarsKurallari.Karsilastirici).ToList();
    }
}
