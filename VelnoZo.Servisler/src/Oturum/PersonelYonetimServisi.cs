/*
 * Validates and saves role and staff edits, and lists roles and staff in Turkish alphabetical
 * order. Each write checks its input before the database is touched, then runs two delegates
 * through AtomikIslem.CalistirAsync. The first replays the stored result when a create request
 * arrives again with the same IstekId. The second verifies the acting person's permission, applies
 * the change, queues an audit entry, saves, and then runs the lockout check. Results are re-read
 * through the listing methods, so callers get the same shapes the lists show.
 */
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Oturum;

/// <summary>
/// Personel ve yetki yönetimi: rolleri ve yetkilerini tanımlama, personel ekleme ve düzenleme.
/// Her değişiklik denetim kaydına yazılır. İşlemi yapan personelin 'Personel ve yetki yönetimi'
/// yetkisi olmalıdır.
/// </summary>
public sealed class PersonelYonetimServisi
{
    /// <summary>İndirim oranı yüzde yüzü aşamaz.</summary>
    private const int AzamiOran = 10000;

    /// <summary>
    /// Used for role-name sorting and duplicate checks, so case folding follows Turkish rules,
    /// where "i" and "İ" are a pair.
    /// </summary>
    private static readonly System.Globalization.CultureInfo Turkce = System.Globalization.CultureInfo.GetCultureInfo("tr-TR");

    /// <summary>
    /// The shared change tracker gathers the role, permission, staff and audit rows that each
    /// SaveChangesAsync call writes together.
    /// </summary>
    private readonly PosDbContext _db;

    public PersonelYonetimServisi(PosDbContext db)
    {
        _db = db ?? throw new ArgumentNullException(nameof(db));
    }

    /// <summary>Rolleri adlarıyla listeler.</summary>
    public async Task<IReadOnlyList<RolOzeti>> RolleriListeleAsync(CancellationToken ct = default)
    {
        // Projects in the database, so only these columns and a staff count per role are loaded,
        // not whole entities.
        var roller = await _db.Roller.AsNoTracking()
            .Select(r => new
            {
                r.Id,
                r.Ad,
                r.Aciklama,
                r.MaksIndirimOrani,
                r.Surum,
                Yetkiler = r.Yetkiler.Select(y => y.Yetki).ToList(),
                PersonelSayisi = r.Personeller.Count(),
            })
            .ToListAsync(ct);

        // Sorting happens after materializing so the culture-aware, case-insensitive comparer can
        // be used; permissions are also de-duplicated and ordered for stable output.
        return roller
            .Select(r => new RolOzeti(
                r.Id, r.Ad, r.Aciklama, r.MaksIndirimOrani,
                r.Yetkiler.Distinct().OrderBy(y => y).ToList(),
                r.PersonelSayisi, r.Surum))
            .OrderBy(r => r.Ad, StringComparer.Create(Turkce, true))
            .ToList();
    }

    /// <summary>Personelleri adlarıyla listeler (pasifler dahil, PIN'lerini göndermeden).</summary>
    public async Task<IReadOnlyList<PersonelKarti>> PersonelleriListeleAsync(CancellationToken ct = default)
    {
        // PinHash is fetched only to derive the PIN flag below.
        var liste = await _db.Personeller.AsNoTracking()
            .Select(p => new
            {
                p.Id,
                p.KullaniciKodu,
                p.AdSoyad,
                p.RolId,
                RolAdi = p.Rol.Ad,
                p.Aktif,
                p.SonGirisZamani,
                p.PinHash,
                p.Surum,
            })
            .ToListAsync(ct);

        // "PIN tanımlı" bilgisi PinHash'in varlığından türetilir; karmanın kendisi gönderilmez.
        return liste
            .Select(p => new PersonelKarti(
                p.Id, p.KullaniciKodu, p.AdSoyad, p.RolId, p.RolAdi, p.Aktif,
                p.SonGirisZamani, PinOzetleyici.OzetMi(p.PinHash), p.Surum))
            .OrderByDescending(p => p.Aktif)
            .ThenBy(p => p.AdSoyad, StringComparer.Create(Turkce, true))
            .ToList();
    }

    /// <summary>
    /// Rol ekler (<see cref="RolKaydetIstegi.RolId"/> boşsa) ya da günceller.
    /// Aynı istek kimliğiyle gelen yeni rol isteği mevcut rolü döndürür; adı başka bir rolde kullanılamaz.
    /// Hata: <see cref="PersonelHataKodu.GecersizIstek"/>, <see cref="PersonelHataKodu.RolAdiKullaniliyor"/>.
    /// </summary>
    public Task<RolOzeti> RolKaydetAsync(RolKaydetIstegi istek, CancellationToken ct = default)
    {
        // All input checks run before the transaction, so a malformed request never opens one.
        ArgumentNullException.ThrowIfNull(istek);
        // IstekId is required only for creation, because it becomes the new role's Id and the key
        // for replaying a repeated request.
        if (istek.RolId is null && istek.IstekId == Guid.Empty)
        {
            throw Hata(PersonelHataKodu.GecersizIstek, "İstek kimliği boş olamaz.");
        }
        var ad = (istek.Ad ?? string.Empty).Trim();
        // Length is measured after trimming, so "   " is rejected as empty; 1 to 50 characters
        // pass.
        if (ad.Length is > 50 or 0)
        {
            throw Hata(PersonelHataKodu.GecersizIstek, "Rol adı boş olamaz ve 50 karakteri aşamaz.");
        }
        // The description is measured before Bos trims it, so surrounding spaces count toward the
        // 200 limit.
        if (istek.Aciklama is not null && istek.Aciklama.Length > 200)
        {
            throw Hata(PersonelHataKodu.GecersizIstek, "Açıklama 200 karakteri aşamaz.");
        }
        // The rate is in hundredths of a percent: 10000 is 100%, and 1250 appears as %12.5 in the
        // audit text.
        if (istek.MaksIndirimOrani is < 0 or > AzamiOran)
        {
            throw Hata(PersonelHataKodu.GecersizIstek, "Azami indirim oranı %0 ile %100 arasında olmalıdır.");
        }
        // A null list means no permissions; duplicates collapse, so {A, A, B} is stored as two
        // rows.
        var yetkiler = (istek.Yetkiler ?? Array.Empty<Yetki>()).Distinct().ToHashSet();
        // Rejects integers cast to Yetki that are not declared members.
        if (yetkiler.Any(y => !Enum.IsDefined(y)))
        {
            throw Hata(PersonelHataKodu.GecersizIstek, "Tanımsız bir yetki gönderildi.");
        }

        // The replay delegate returns null for updates, so every update goes on to the work
        // delegate.
        return AtomikIslem.CalistirAsync<RolOzeti>(_db, async c =>
        {
            if (istek.RolId is null)
            {
                // Aynı istek daha önce işlendiyse oluşturulan rol döndürülür.
                return await RolOzetiAsync(istek.IstekId, c);
            }
            return null;
        }, async c =>
        {
            // Permission is checked inside the transaction, against current data.
            var yapan = await YapaniDogrulaAsync(istek.YapanPersonelId, c);
            // On update the role's own Id is excluded, so keeping or re-casing its own name
            // passes; on create nothing is excluded.
            await RolAdiBostaMiAsync(ad, istek.RolId, c);

            // Stays null for new roles, so their audit entry has no old value.
            string? eskiMetin = null;

            if (istek.RolId is { } rolId)
            {
                // Permissions are loaded because both the old audit text and the diff below need
                // them.
                var rol = await _db.Roller.Include(r => r.Yetkiler).FirstOrDefaultAsync(r => r.Id == rolId, c)
                          ?? throw Hata(PersonelHataKodu.RolBulunamadi, "Rol bulunamadı.");
                SurumDenetle(rol.Surum, istek.BeklenenSurum, "rol");
                // Captured before any field is overwritten.
                eskiMetin = RolMetni(rol.Ad, rol.MaksIndirimOrani, rol.Yetkiler.Select(y => y.Yetki));
                rol.Ad = ad;
                rol.Aciklama = Bos(istek.Aciklama);
                rol.MaksIndirimOrani = istek.MaksIndirimOrani;
                // Yetkiler tam durum olarak gönderilir: fark toplu değiştirilir.
                foreach (var eski in rol.Yetkiler.Where(y => !yetkiler.Contains(y.Yetki)).ToList())
                {
                    // Example: current {A, B}, requested {B, C}; A is removed here, C is added
                    // below, and B stays untouched.
                    _db.RolYetkileri.Remove(eski);
                }
                // Rows removed above are not in yetkiler, so whether they still appear here cannot
                // change what gets added.
                var mevcut = rol.Yetkiler.Select(y => y.Yetki).ToHashSet();
                foreach (var yeni in yetkiler.Where(y => !mevcut.Contains(y)))
                {
                    _db.RolYetkileri.Add(new RolYetkisi { RolId = rol.Id, Yetki = yeni });
                }
            }
            else
            {
                // Using IstekId as the Id is what lets the replay delegate find this role when the
                // request repeats.
                var rol = new Rol
                {
                    Id = istek.IstekId,
                    Ad = ad,
                    Aciklama = Bos(istek.Aciklama),
                    MaksIndirimOrani = istek.MaksIndirimOrani,
                };
                foreach (var yetki in yetkiler)
                {
                    // RolId is not set here; the navigation from the new role links these rows to
                    // it.
                    rol.Yetkiler.Add(new RolYetkisi { Yetki = yetki });
                }
                _db.Roller.Add(rol);
            }

            // For a new role, IstekId is the entity Id, so the audit entry points at the row just
            // created.
            Denetim(DenetimIslemi.RolYetkiDegisikligi, yapan.Id, istek.KasaId,
                "Rol", istek.RolId ?? istek.IstekId, eskiMetin,
                RolMetni(ad, istek.MaksIndirimOrani, yetkiler),
                istek.RolId is null ? $"Yeni rol: {ad}" : $"Rol güncellendi: {ad}");
            await _db.SaveChangesAsync(c);

            // The check queries the saved state, so it must follow SaveChangesAsync. Example:
            // removing PersonelYonetimi from the only role that has it drops the count to zero and
            // throws.
            await KilitlenmeKorumasiAsync(c);

            // Re-reads through the listing so the result carries the new Surum and staff count.
            return await RolOzetiAsync(istek.RolId ?? istek.IstekId, c);
        }, ct);
    }

    /// <summary>
    /// Rolü siler — yalnız o role atanmış personel yoksa (<see cref="PersonelHataKodu.RolKullaniliyor"/>).
    /// En az bir aktif yöneticiyi kilitleyen silme <see cref="PersonelHataKodu.SonYoneticiKorumasi"/>
    /// ile reddedilir.
    /// </summary>
    public Task<RolSilmeSonucu> RolSilAsync(
        Guid rolId, Guid yapanPersonelId, Guid? kasaId = null, CancellationToken ct = default)
    {
        // The replay delegate always returns null, so deleting again is not replayed and fails
        // with RolBulunamadi.
        return AtomikIslem.CalistirAsync<RolSilmeSonucu>(_db, _ => Task.FromResult<RolSilmeSonucu?>(null), async c =>
        {
            var yapan = await YapaniDogrulaAsync(yapanPersonelId, c);
            var rol = await _db.Roller.Include(r => r.Yetkiler).FirstOrDefaultAsync(r => r.Id == rolId, c)
                      ?? throw Hata(PersonelHataKodu.RolBulunamadi, "Rol bulunamadı.");

            // Inactive staff count too, so a role still held only by deactivated people cannot be
            // deleted.
            var kullanan = await _db.Personeller.CountAsync(p => p.RolId == rolId, c);
            if (kullanan > 0)
            {
                throw Hata(PersonelHataKodu.RolKullaniliyor,
                    $"'{rol.Ad}' rolü {kullanan} personele atanmış. Önce personelleri başka bir role taşıyın.");
            }
            // Permission rows are removed explicitly alongside the role.
            foreach (var y in rol.Yetkiler.ToList())
            {
                _db.RolYetkileri.Remove(y);
            }
            _db.Roller.Remove(rol);
            Denetim(DenetimIslemi.RolYetkiDegisikligi, yapan.Id, kasaId, "Rol", rol.Id,
                RolMetni(rol.Ad, rol.MaksIndirimOrani, rol.Yetkiler.Select(y => y.Yetki)),
                "(silindi)", $"Rol silindi: {rol.Ad}");
            await _db.SaveChangesAsync(c);

            await KilitlenmeKorumasiAsync(c);

            // Built from the in-memory entity, which still holds its Id and name after removal.
            return new RolSilmeSonucu(rol.Id, rol.Ad);
        }, ct);
    }

    /// <summary>
    /// Personel ekler (<see cref="PersonelKaydetIstegi.PersonelId"/> boşsa) ya da günceller —
    /// tam kart (ad soyad, kullanıcı kodu, rol, aktif). Kullanıcı kodu benzersizdir.
    /// Güncelleme <b>PIN'siz</b>dir: PIN istek alanından okunmaz, mevcut PIN olduğu gibi kalır.
    /// PIN yalnız yeni personelde zorunludur.
    /// </summary>
    /// <remarks>
    /// Personel kendi hesabını pasif yapamaz; böylece kimse kendini sistem dışında bırakamaz.
    /// </remarks>
    public Task<PersonelKarti> PersonelKaydetAsync(PersonelKaydetIstegi istek, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);
        // As with roles, IstekId becomes the new person's Id and the replay key.
        if (istek.PersonelId is null && istek.IstekId == Guid.Empty)
        {
            throw Hata(PersonelHataKodu.GecersizIstek, "İstek kimliği boş olamaz.");
        }
        var adSoyad = (istek.AdSoyad ?? string.Empty).Trim();
        if (adSoyad.Length is > 100 or 0)
        {
            throw Hata(PersonelHataKodu.GecersizIstek, "Ad soyad boş olamaz ve 100 karakteri aşamaz.");
        }
        var kod = (istek.KullaniciKodu ?? string.Empty).Trim();
        // char.IsLetterOrDigit accepts any Unicode letter, so "Ayşe01" passes while "ay-se" fails.
        if (kod.Length is < 2 or > 20 || !kod.All(char.IsLetterOrDigit))
        {
            throw Hata(PersonelHataKodu.GecersizIstek,
                "Kullanıcı kodu 2–20 karakter olmalı, yalnızca harf ve rakam içermelidir.");
        }
        // Only an empty Guid is rejected here; whether the role exists is checked inside the
        // transaction.
        if (istek.RolId == Guid.Empty)
        {
            throw Hata(PersonelHataKodu.GecersizIstek, "Rol seçilmelidir.");
        }
        var yeni = istek.PersonelId is null;
        // The PIN is checked only on creation, because updates never read it.
        if (yeni && !PinOzetleyici.PinGecerliMi(istek.Pin))
        {
            throw Hata(PersonelHataKodu.PinKuralinaUymuyor, "PIN 4-8 haneli olmalı ve yalnızca rakamlardan oluşmalıdır.");
        }
        // Compares request ids only. It applies to updates, since a new person's Id cannot be the
        // requester's.
        if (!yeni && istek.PersonelId == istek.YapanPersonelId && !istek.Aktif)
        {
            throw Hata(PersonelHataKodu.KendiniPasifYapamaz,
                "Kendi hesabınızı pasif yapamazsınız. Başka bir yöneticiden isteyin.");
        }

        return AtomikIslem.CalistirAsync<PersonelKarti>(_db, async c =>
        {
            if (yeni)
            {
                // Aynı istek daha önce işlendiyse oluşturulan personel kartı döndürülür.
                return await PersonelKartiAsync(istek.IstekId, c);
            }
            return null;
        }, async c =>
        {
            var yapan = await YapaniDogrulaAsync(istek.YapanPersonelId, c);
            // Read without tracking, because only its Id and name are used.
            var rol = await _db.Roller.AsNoTracking().FirstOrDefaultAsync(r => r.Id == istek.RolId, c)
                      ?? throw Hata(PersonelHataKodu.RolBulunamadi, "Seçilen rol bulunamadı.");
            // Excludes the person's own Id on update, or IstekId on create, so saving an unchanged
            // code passes. This test uses ==, unlike role names, which use the Turkish
            // case-insensitive comparison.
            if (await _db.Personeller.AnyAsync(p => p.KullaniciKodu == kod && p.Id != (istek.PersonelId ?? istek.IstekId), c))
            {
                throw Hata(PersonelHataKodu.KullaniciKoduKullaniliyor, $"'{kod}' kullanıcı kodu başka bir personelde kullanılıyor.");
            }

            string? eskiMetin = null;

            if (istek.PersonelId is { } personelId)
            {
                // Rol is included so the old audit text can show the previous role name.
                var personel = await _db.Personeller.Include(p => p.Rol).FirstOrDefaultAsync(p => p.Id == personelId, c)
                               ?? throw Hata(PersonelHataKodu.PersonelBulunamadi, "Personel bulunamadı.");
                SurumDenetle(personel.Surum, istek.BeklenenSurum, "personel kartı");
                eskiMetin = PersonelMetni(personel.KullaniciKodu, personel.AdSoyad, personel.Rol.Ad, personel.Aktif);
                personel.AdSoyad = adSoyad;
                personel.KullaniciKodu = kod;
                // PinHash is not assigned, so an existing PIN survives every update.
                personel.RolId = rol.Id;
                personel.Aktif = istek.Aktif;
            }
            else
            {
                var personel = new Personel
                {
                    Id = istek.IstekId,
                    AdSoyad = adSoyad,
                    KullaniciKodu = kod,
                    RolId = rol.Id,
                    Aktif = istek.Aktif,
                    PinHash = PinOzetleyici.Ozetle(istek.Pin!),
                };
                _db.Personeller.Add(personel);
            }

            Denetim(DenetimIslemi.PersonelKartDegisikligi, yapan.Id, istek.KasaId, "Personel",
                istek.PersonelId ?? istek.IstekId, eskiMetin,
                PersonelMetni(kod, adSoyad, rol.Ad, istek.Aktif),
                yeni ? $"Yeni personel: {kod} ({adSoyad})" : $"Personel kartı güncellendi: {kod} ({adSoyad})");
            await _db.SaveChangesAsync(c);

            // Catches, for example, deactivating the last active manager or moving them to a role
            // without PersonelYonetimi.
            await KilitlenmeKorumasiAsync(c);

            return await PersonelKartiAsync(istek.PersonelId ?? istek.IstekId, c);
        }, ct);
    }

    // --- Yardımcılar ---

    private async Task<Personel> YapaniDogrulaAsync(Guid yapanId, CancellationToken ct)
    {
        // A missing or inactive person and a missing permission both map to YetkiYok.
        var yapan = await PersonelYetkileri.GetirAsync(_db, yapanId, ct)
                    ?? throw Hata(PersonelHataKodu.YetkiYok, "İşlemi yapan personel bulunamadı veya pasif.");
        if (!PersonelYetkileri.YetkisiVar(yapan, Yetki.PersonelYonetimi))
        {
            throw Hata(PersonelHataKodu.YetkiYok, "Personel ve yetki yönetimi için 'Personel ve yetki yönetimi' yetkisi gerekir.");
        }
        return yapan;
    }

    /// <summary>
    /// Değişiklik kaydedildikten sonra 'Personel ve yetki yönetimi' yetkisine sahip en az bir aktif
    /// personel kaldığını denetler. Böyle biri kalmazsa kimse yetkileri yönetemeyeceği için
    /// <see cref="PersonelHataKodu.SonYoneticiKorumasi"/> hatası fırlatılır.
    /// </summary>
    private async Task KilitlenmeKorumasiAsync(CancellationToken ct)
    {
        // Counts in the database: active staff whose role has PersonelYonetimi.
        var yoneticiler = await _db.Personeller.AsNoTracking()
            .CountAsync(p => p.Aktif && p.Rol.Yetkiler.Any(y => y.Yetki == Yetki.PersonelYonetimi), ct);
        if (yoneticiler == 0)
        {
            throw Hata(PersonelHataKodu.SonYoneticiKorumasi,
                "Bu değişiklik yapılamaz: 'Personel ve yetki yönetimi' yetkisine sahip en az bir aktif personel kalmalıdır. Aksi halde kimse yetkileri yönetemez.");
        }
    }

    private async Task RolAdiBostaMiAsync(string ad, Guid? haric, CancellationToken ct)
    {
        // Loads every other role's name and compares in memory, so Turkish rules apply; "iade" and
        // "İADE" count as the same name.
        var adlar = await _db.Roller.AsNoTracking()
            .Where(r => r.Id != haric).Select(r => r.Ad).ToListAsync(ct);
        if (adlar.Any(a => string.Compare(a, ad, Turkce, System.Globalization.CompareOptions.IgnoreCase) == 0))
        {
            throw Hata(PersonelHataKodu.RolAdiKullaniliyor, $"'{ad}' adında bir rol zaten var.");
        }
    }

    /// <summary>
    /// İyimser eşzamanlılık denetimi. İstemci yüklediği sürümü (<paramref name="beklenen"/>)
    /// iletirse ve form açıkken kayıt başkası tarafından değiştirilmişse (karşı sürüm farklı),
    /// sonuç sessizce yazılmaz — eşzamanlılık hatası döndürülür. <paramref name="beklenen"/> boşsa
    /// denetim yapılmaz.
    /// </summary>
    private static void SurumDenetle(long mevcut, long? beklenen, string ne)
    {
        // Example: with beklenen 3 and mevcut 4 the save fails; with beklenen null it always
        // proceeds.
        if (beklenen is { } s && s != mevcut)
        {
            throw Hata(PersonelHataKodu.EszamanliDegisiklik,
                $"Bu {ne} siz düzenlerken başka biri tarafından değiştirildi. Listeyi yenileyip tekrar deneyin.");
        }
    }

    private async Task<RolOzeti?> RolOzetiAsync(Guid rolId, CancellationToken ct)
    {
        // Loads the whole role list and picks one, so the result matches the listing exactly; null
        // if the Id is absent.
        return (await RolleriListeleAsync(ct)).FirstOrDefault(r => r.RolId == rolId);
    }

    private async Task<PersonelKarti?> PersonelKartiAsync(Guid personelId, CancellationToken ct)
    {
        // Same approach for staff, so the PIN flag and role name are derived in one place.
        return (await PersonelleriListeleAsync(ct)).FirstOrDefault(p => p.PersonelId == personelId);
    }

    /// <summary>
    /// Personel/rol denetim kaydı: yapan, varlık kimliği ve eski/yeni değerin metin özeti
    /// (kırpılarak) saklanır.
    /// </summary>
    private void Denetim(DenetimIslemi islem, Guid yapanId, Guid? kasaId,
        string varlikTuru, Guid varlikId, string? eski, string? yeni, string? aciklama)
    {
        // Only queued on the tracker; the caller's next SaveChangesAsync writes it with the change
        // it describes.
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = islem,
            PersonelId = yapanId,
            KasaId = kasaId,
            VarlikTuru = varlikTuru,
            VarlikId = varlikId,
            EskiDeger = Kirp(eski, 2000),
            YeniDeger = Kirp(yeni, 2000),
            Aciklama = Kirp(aciklama, 500),
        });
    }

    /// <summary>Denetim kaydı için rol özeti.</summary>
    private static string RolMetni(string ad, int oran, IEnumerable<Yetki> yetkiler)
    {
        // The rate 1250 gives "12.5". The decimal separator comes from the current culture,
        // because the interpolation sets none.
        return $"{ad}; azami indirim %{oran / 100.0:0.##}; yetkiler: {YetkiKatalogu.Liste(yetkiler)}";
    }

    private static string PersonelMetni(string kod, string ad, string rol, bool aktif)
    {
        return $"{kod} · {ad} · {rol} · {(aktif ? "aktif" : "pasif")}";
    }

    /// <summary>
    /// Whitespace-only or null becomes null; other text is trimmed.
    /// </summary>
    private static string? Bos(string? metin) => string.IsNullOrWhiteSpace(metin) ? null : metin.Trim();

    private static string? Kirp(string? metin, int azami = 2000)
    {
        // Keeps the first azami characters; null and shorter text pass unchanged.
        return metin is not null && metin.Length > azami ? metin[..azami] : metin;
    }

    /// <summary>
    /// Only builds the exception; each caller throws it, so the compiler sees those paths end.
    /// </summary>
    private static PersonelIslemException Hata(PersonelHataKodu kod, string mesaj) => new(kod, mesaj);
}
