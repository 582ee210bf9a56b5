/*
 * Keeps one PlatformBaglantisi row per catalog platform and moves its settings between the user,
 * the order adapters and the cloud. Summaries always pass secret values through
 * GizliMaske.Maskele, while adapter settings and cloud uploads carry them in plain text.
 * KaydetAsync checks permission, validates input, tracks which fields changed, writes an audit
 * record and raises BulutaGonderilecek. GonderilecekleriAsync collects flagged rows, and
 * BulutaGonderildiAsync clears the flag with data returned by the cloud. BuluttanUygulaAsync and
 * GizlileriUygulaAsync apply incoming cloud data, but the first skips rows still flagged. Every
 * decryption in the class goes through GizlileriCoz in quiet mode, so unreadable secrets behave as
 * absent rather than failing.
 */
using System.Text.Json;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Platform;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Platform;

/// <summary>Platform bağlantı ayarlarının yerel kaydı ve bulutla eşitlenmesi.</summary>
public sealed class PlatformBaglantiServisi(PosDbContext db, IGizliVeriKoruyucu koruyucu,
    TimeProvider? zaman = null)
{
    /// <summary>
    /// Open fields and secret fields are both serialized and read with these options, so their
    /// stored and parsed forms match; Web defaults set no dictionary key policy, so keys keep their
    /// exact spelling.
    /// </summary>
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);
    /// <summary>
    /// A supplied TimeProvider replaces the system clock for every timestamp this class writes.
    /// </summary>
    private readonly TimeProvider _zaman = zaman ?? TimeProvider.System;
    private DateTime Simdi => _zaman.GetUtcNow().UtcDateTime;

    /// <summary>Kataloğun tamamı sırayla — bağlantısı olmayan platform da pasif halde listelenir.</summary>
    public async Task<IReadOnlyList<PlatformBaglantiOzeti>> ListeleAsync(CancellationToken ct = default)
    {
        // All rows are loaded once and matched in memory; the catalog decides the order, and rows
        // whose code is not in the catalog never appear.
        var kayitlar = await db.PlatformBaglantilari.AsNoTracking().ToListAsync(ct);
        return PlatformKatalogu.Tanimlar.Select(t =>
            Ozet(t, kayitlar.FirstOrDefault(k => k.Platform == t.Kod))).ToList();
    }

    public async Task<PlatformBaglantiOzeti> GetirAsync(string platform, CancellationToken ct = default)
    {
        // The row is looked up by the catalog code t.Kod rather than the raw argument; a missing
        // row still yields a summary with defaults.
        var t = PlatformKatalogu.Bul(platform)
            ?? throw new PlatformIslemException("Platform tanınmadı.", false);
        var k = await db.PlatformBaglantilari.AsNoTracking().FirstOrDefaultAsync(x => x.Platform == t.Kod, ct);
        return Ozet(t, k);
    }

    private PlatformBaglantiOzeti Ozet(PlatformTanimi t, PlatformBaglantisi? k)
    {
        // Quiet decryption means a corrupt secret blob shows up as no secrets instead of breaking
        // the listing.
        var gizli = k is null ? [] : GizlileriCoz(k, true); // Özet hiçbir zaman ham gizli taşımaz
        var acik = AcikAlanlar(k);
        // Without a row the defaults are: inactive, test mode on, auto-accept off and 20 minutes
        // of preparation.
        return new PlatformBaglantiOzeti(
            t.Kod, t.Ad,
            k?.Aktif ?? false, k?.TestModu ?? true, k?.OtomatikKabul ?? false, k?.HazirlikDakika ?? 20,
            k?.TabanAdres,
            acik, gizli.ToDictionary(x => x.Key, x => GizliMaske.Maskele(x.Value)),
            k?.SonTemasZamani, k?.SonTestSonucu, k?.SonTestZamani,
            k?.WebhookAdresi, k?.BulutaGonderilecek ?? false);
    }

    private static Dictionary<string, string> AcikAlanlar(PlatformBaglantisi? k)
    {
        // Empty or malformed JSON gives an empty dictionary, so a damaged column never blocks
        // reading or saving.
        if (k is null || string.IsNullOrWhiteSpace(k.AcikAlanlarJson)) return [];
        try
        {
            return JsonSerializer.Deserialize<Dictionary<string, string>>(k.AcikAlanlarJson, Json) ?? [];
        }
        catch (JsonException)
        {
            return [];
        }
    }

    /// <summary>Alanların gizli olup olmadığı kataloğa sorulur. Maske geri gelirse mevcut şifreli
    /// değer korunur; gizli değer hiçbir cevaba düz metin olarak yazılmaz.</summary>
    public async Task<PlatformBaglantiOzeti> KaydetAsync(PlatformBaglantiGirdisi g, Guid personelId, Guid? onaylayanId = null,
        CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(g);
        var t = PlatformKatalogu.Bul(g.Platform)
            ?? throw new PlatformIslemException("Platform tanınmadı.", false);
        // Permission is checked before any validation, and failures are raised as
        // PlatformIslemException through the supplied factory.
        var (personel, onaylayan) = await Ortak.PersonelYetkileri.DogrulaAsync(db, personelId, onaylayanId,
            Yetki.AyarYonetimi, "Platform bağlantısını değiştirmek için Ayar Yönetimi yetkisi gerekir. " +
            "Yönetici onayı gerekli.", (y, m) => new PlatformIslemException(m, y), ct);

        // The bounds are inclusive: 1 and 180 pass, while 0 or 181 are rejected.
        if (g.HazirlikDakika is < 1 or > 180)
            throw new PlatformIslemException("Hazırlık süresi 1–180 dakika olmalı.", false);
        var taban = string.IsNullOrWhiteSpace(g.TabanAdres) ? null : g.TabanAdres.Trim().TrimEnd('/');
        if (taban is not null)
        {
            var hata = PlatformAdresDenetimi.Dogrula(t, taban);
            if (hata is not null) throw new PlatformIslemException(hata, false);
        }

        // The query is tracked, unlike the read paths, so the edits below are saved by
        // SaveChangesAsync.
        var k = await db.PlatformBaglantilari.FirstOrDefaultAsync(x => x.Platform == t.Kod, ct);
        var yeni = k is null;
        k ??= db.PlatformBaglantilari.Add(new PlatformBaglantisi { Platform = t.Kod }).Entity;

        var acik = AcikAlanlar(k);
        // A new row has no previous address to compare against, so it never counts as a base
        // change.
        var tabanDegisti = !yeni && PlatformAdresDenetimi.TabanDegisti(t, k.TabanAdres, taban);
        // Taban adres değiştiyse şifreli değerler yeni adrese taşınmaz; yeniden girilmeleri gerekir.
        var gizli = tabanDegisti ? new Dictionary<string, string>() : GizlileriCoz(k, true);
        // Open fields are rebuilt only from catalog fields in the input, so any stored key outside
        // the catalog is dropped on save.
        var yeniAcik = new Dictionary<string, string>(StringComparer.Ordinal);
        // Secrets start from the current decrypted values, so secret fields that come back masked
        // keep what is stored.
        var yeniGizli = new Dictionary<string, string>(gizli, StringComparer.Ordinal);
        var degisen = new List<string>();
        // The note is added only when encrypted secrets actually existed before the address
        // change.
        if (tabanDegisti && !string.IsNullOrEmpty(k.GizliAlanlarSifreli)) degisen.Add("Gizli alanlar silindi (taban adres değişti, yeniden girilmeli)");
        foreach (var a in t.Alanlar)
        {
            // A key missing from the input is treated like an empty value: an open field is
            // cleared and a secret field is removed.
            g.Alanlar.TryGetValue(a.Anahtar, out var gelen);
            var deger = gelen?.Trim();
            // The 2000-character limit is checked after trimming.
            if (deger is { Length: > 2000 })
                throw new PlatformIslemException($"'{a.Etiket}' çok uzun.", false);
            if (a.Gizli)
            {
                if (GizliMaske.MaskeMi(deger)) continue;
                if (string.IsNullOrEmpty(deger))
                {
                    // Clearing counts as a change only if the secret was stored before.
                    if (yeniGizli.Remove(a.Anahtar)) degisen.Add(a.Etiket);
                    continue;
                }
                // After a base change gizli is empty, so every non-masked secret that is entered
                // is recorded as changed.
                if (!gizli.TryGetValue(a.Anahtar, out var ek) || ek != deger)
                {
                    yeniGizli[a.Anahtar] = deger;
                    degisen.Add(a.Etiket);
                }
                continue;
            }
            // Empty open values are left out of the stored JSON; null and "" compare as equal, so
            // blank-to-missing is not a change.
            if (!string.IsNullOrEmpty(deger)) yeniAcik[a.Anahtar] = deger;
            if ((acik.GetValueOrDefault(a.Anahtar) ?? "") != (deger ?? ""))
                degisen.Add(a.Etiket);
        }
        // Required fields are enforced only for a live, active connection, so test-mode or
        // inactive settings may be saved incomplete.
        if (g.Aktif && !g.TestModu)
        {
            var eksik = t.Alanlar.Where(a => a.Zorunlu
                && (a.Gizli ? !yeniGizli.ContainsKey(a.Anahtar) : !yeniAcik.ContainsKey(a.Anahtar)))
                .Select(a => a.Etiket).ToList();
            if (eksik.Count > 0) throw new PlatformIslemException($"Canlı bağlantı için eksik alan: {string.Join(", ", eksik)}.", false);
            // Polling platforms need a base address either from the input or from the catalog
            // entry.
            if (t.Yoklama && taban is null && string.IsNullOrEmpty(t.TabanAdres))
                throw new PlatformIslemException("Bu platformun taban adresi partner dokümanından girilmeli.", false);
        }
        // Old values are compared before the assignments below overwrite them.
        DegerDegisti("Aktif", k.Aktif, g.Aktif);
        DegerDegisti("Test modu", k.TestModu, g.TestModu);
        DegerDegisti("Otomatik kabul", k.OtomatikKabul, g.OtomatikKabul);
        DegerDegisti("Hazırlık süresi", k.HazirlikDakika, g.HazirlikDakika);
        DegerDegisti("Taban adres", k.TabanAdres, taban);
        k.Aktif = g.Aktif;
        k.TestModu = g.TestModu;
        k.OtomatikKabul = g.OtomatikKabul;
        k.HazirlikDakika = g.HazirlikDakika;
        k.TabanAdres = taban;
        // Always rewritten, so even an empty input becomes "{}".
        k.AcikAlanlarJson = JsonSerializer.Serialize(yeniAcik, Json);
        // A row with no secrets stores null instead of an encrypted empty object.
        k.GizliAlanlarSifreli = yeniGizli.Count == 0 ? null : koruyucu.Koru(JsonSerializer.Serialize(yeniGizli, Json));
        // The upload flag is only ever raised here; BulutaGonderildiAsync lowers it.
        if (degisen.Count > 0 || yeni) k.BulutaGonderilecek = true;
        // Audit labels are deduplicated and the description is cut to 500 characters.
        if (degisen.Count > 0)
            db.DenetimKayitlari.Add(new DenetimKaydi
            {
                Islem = DenetimIslemi.PlatformBaglantisi, PersonelId = personel.Id, OnaylayanPersonelId = onaylayan,
                VarlikTuru = nameof(PlatformBaglantisi), VarlikId = k.Id,
                Aciklama = Kisalt($"{t.Ad} bağlantısı değişti: {string.Join(", ", degisen.Distinct())}", 500),
            });
        await db.SaveChangesAsync(ct);
        return Ozet(t, k);

        // Uses default equality, so string comparison is ordinal and two nulls are equal.
        void DegerDegisti<T>(string ad, T eski, T yeniDeger)
        {
            if (!EqualityComparer<T>.Default.Equals(eski, yeniDeger)) degisen.Add(ad);
        }
    }

    /// <summary>Adaptör için ayarlar; açık ve gizli alanlar tek sözlükte birleştirilir.
    /// Çıktı bir cevaba doğrudan bağlanmamalı.</summary>
    public async Task<PlatformAdaptorAyari> AdaptorAyariAsync(string platform, CancellationToken ct = default)
    {
        var t = PlatformKatalogu.Bul(platform)
            ?? throw new PlatformIslemException("Platform tanınmadı.", false);
        var k = await db.PlatformBaglantilari.AsNoTracking().FirstOrDefaultAsync(x => x.Platform == t.Kod, ct);
        // With no row the adapter receives only the platform code, and every other property keeps
        // its type default.
        if (k is null) return new PlatformAdaptorAyari { Platform = t.Kod };
        var acik = AcikAlanlar(k);
        // A secret value overwrites an open field that has the same key.
        foreach (var (a, s) in GizlileriCoz(k, true)) acik[a] = s;
        return new PlatformAdaptorAyari
        {
            Platform = t.Kod,
            Aktif = k.Aktif,
            TestModu = k.TestModu,
            OtomatikKabul = k.OtomatikKabul,
            HazirlikDakika = k.HazirlikDakika,
            TabanAdres = k.TabanAdres,
            Alanlar = acik,
        };
    }

    public async Task<IReadOnlyList<PlatformAdaptorAyari>> AktifAyarlarAsync(CancellationToken ct = default)
    {
        var liste = new List<PlatformAdaptorAyari>();
        // Each active code triggers a separate AdaptorAyariAsync query.
        foreach (var kod in await db.PlatformBaglantilari.AsNoTracking()
            .Where(k => k.Aktif).Select(k => k.Platform).ToListAsync(ct))
            liste.Add(await AdaptorAyariAsync(kod, ct));
        return liste;
    }

    public async Task TemasYazAsync(string platform, CancellationToken ct = default)
    {
        // The time is read once, outside the query, so the same value goes to the update.
        var simdi = Simdi;
        // ExecuteUpdateAsync writes directly to the database, bypassing the change tracker; if no
        // row exists, nothing is written.
        await db.PlatformBaglantilari.Where(k => k.Platform == platform)
            .ExecuteUpdateAsync(u => u.SetProperty(k => k.SonTemasZamani, simdi), ct);
    }

    public async Task TestSonucuYazAsync(string platform, string sonuc, CancellationToken ct = default)
    {
        var simdi = Simdi;
        // Results longer than 300 characters are truncated, for example to fit the column.
        var s = Kisalt(sonuc, 300);
        // A missing row is created with default settings so the test result is not lost; an
        // existing row is updated in place.
        if (!await db.PlatformBaglantilari.AnyAsync(k => k.Platform == platform, ct))
        {
            db.PlatformBaglantilari.Add(new PlatformBaglantisi
                { Platform = platform, SonTestSonucu = s, SonTestZamani = simdi });
            await db.SaveChangesAsync(ct);
            return;
        }
        await db.PlatformBaglantilari.Where(k => k.Platform == platform)
            .ExecuteUpdateAsync(u => u.SetProperty(k => k.SonTestSonucu, s)
                .SetProperty(k => k.SonTestZamani, simdi), ct);
    }

    public async Task<IReadOnlyList<PlatformBaglantiYukleme>> GonderilecekleriAsync(CancellationToken ct = default)
    {
        var liste = new List<PlatformBaglantiYukleme>();
        foreach (var k in await db.PlatformBaglantilari.AsNoTracking()
            .Where(x => x.BulutaGonderilecek).ToListAsync(ct))
        {
            // Quiet decryption means an unreadable blob uploads as empty secrets.
            var gizli = GizlileriCoz(k, true);
            liste.Add(new PlatformBaglantiYukleme
            {
                Baglanti = Dto(k, gizli),
                Gizliler = new PlatformGizliAlanlari { Platform = k.Platform, Degerler = TumGizliAlanlar(k.Platform, gizli) },
            });
        }
        return liste;
    }

    /// <summary>Katalogdaki her gizli alan yer alır; kayıtta olmayan alan boş değerle gelir.</summary>
    private static Dictionary<string, string> TumGizliAlanlar(string platform, Dictionary<string, string> gizli)
        => PlatformKatalogu.Bul(platform)!.GizliAlanlar.ToDictionary(a => a.Anahtar,
            a => gizli.GetValueOrDefault(a.Anahtar) ?? "", StringComparer.Ordinal);

    private static PlatformBaglantiDto Dto(PlatformBaglantisi k, Dictionary<string, string> gizli)
        => new(k.Platform, k.Aktif, k.TestModu, k.OtomatikKabul, k.HazirlikDakika,
            k.TabanAdres, AcikAlanlar(k), gizli.ToDictionary(x => x.Key, x => GizliMaske.Maskele(x.Value)),
            k.GizliSurum, k.SonTemasZamani, k.GuncellemeZamani)
        { WebhookAdresi = k.WebhookAdresi };

    /// <remarks>Buluttan dönen webhook adresi ve gizli sürüm yerel kayda yazılır;
    /// gönderim bayrağı kaldırılır.</remarks>
    public async Task BulutaGonderildiAsync(PlatformBaglantiDto bulut, CancellationToken ct = default)
    {
        var k = await db.PlatformBaglantilari.FirstOrDefaultAsync(x => x.Platform == bulut.Platform, ct);
        // Data for an unknown platform is ignored.
        if (k is null) return;
        k.BulutaGonderilecek = false;
        k.WebhookAdresi = bulut.WebhookAdresi;
        k.GizliSurum = bulut.GizliSurum;
        await db.SaveChangesAsync(ct);
    }

    /// <summary>Buluttaki ayar yerel kayda uygulanır. <c>BulutaGonderilecek</c> bayraklı
    /// yerel bağlantı ezilmez — sessiz kayıp yok.</summary>
    public async Task<bool> BuluttanUygulaAsync(PlatformBaglantiDto b, CancellationToken ct = default)
    {
        var t = PlatformKatalogu.Bul(b.Platform);
        if (t is null) return false;
        var k = await db.PlatformBaglantilari.FirstOrDefaultAsync(x => x.Platform == t.Kod, ct);
        // A local row still waiting for upload wins over cloud data, and false is returned.
        if (k is { BulutaGonderilecek: true }) return false;
        k ??= db.PlatformBaglantilari.Add(new PlatformBaglantisi { Platform = t.Kod }).Entity;
        k.Aktif = b.Aktif;
        k.TestModu = b.TestModu;
        k.OtomatikKabul = b.OtomatikKabul;
        // Out-of-range values are clamped instead of rejected: 0 becomes 1 and 500 becomes 180.
        k.HazirlikDakika = Math.Clamp(b.HazirlikDakika, 1, 180);
        // An invalid cloud address is dropped to null rather than raising an error.
        var taban = b.TabanAdres is { } a && PlatformAdresDenetimi.GecerliMi(t, a)
            ? a.Trim().TrimEnd('/') : null;
        // Taban adres değiştiyse şifreli değerler yeni adrese taşınmaz.
        if (PlatformAdresDenetimi.TabanDegisti(t, k.TabanAdres, taban))
            k.GizliAlanlarSifreli = null;
        k.TabanAdres = taban;
        // Stored open fields are replaced entirely by the catalog keys from the cloud, each cut to
        // 2000 characters.
        k.AcikAlanlarJson = JsonSerializer.Serialize(
            b.AcikAlanlar.Where(x => t.AcikAlanlar.Any(a => a.Anahtar == x.Key))
                .ToDictionary(x => x.Key, x => Kisalt(x.Value, 2000)), Json);
        k.WebhookAdresi = b.WebhookAdresi;
        // True only when the cloud reports a non-null secret version that differs from the local
        // one, and this is what the method returns.
        var gizliDegisti = b.GizliSurum is not null && b.GizliSurum != k.GizliSurum;
        // An audit record with no staff id is written on every applied update, even if nothing
        // changed.
        db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.PlatformBaglantisi, VarlikTuru = nameof(PlatformBaglantisi),
            VarlikId = k.Id,
            Aciklama = $"{t.Ad} bağlantısı web panelinden güncellendi" + (gizliDegisti ? " (gizli alanlar dahil)." : "."),
        });
        await db.SaveChangesAsync(ct);
        return gizliDegisti;
    }

    /// <summary>Yalnızca katalogda bilinen, boş olmayan gizli alanlar şifrelenip saklanır;
    /// diğerleri yok sayılır. Sürüm gelen değerle yazılır.</summary>
    public async Task GizlileriUygulaAsync(PlatformGizliAlanlari g, CancellationToken ct = default)
    {
        var t = PlatformKatalogu.Bul(g.Platform);
        if (t is null) return;
        var k = await db.PlatformBaglantilari.FirstOrDefaultAsync(x => x.Platform == t.Kod, ct)
            ?? db.PlatformBaglantilari.Add(new PlatformBaglantisi { Platform = t.Kod }).Entity;
        // Example: with catalog secrets A and B, input {A:"x", B:"", Z:"y"} keeps only {A:"x"}.
        var gizli = g.Degerler
            .Where(x => t.GizliAlanlar.Any(a => a.Anahtar == x.Key) && !string.IsNullOrEmpty(x.Value))
            .ToDictionary(x => x.Key, x => Kisalt(x.Value, 2000), StringComparer.Ordinal);
        // The stored secrets are replaced wholesale, so fields missing from the input are cleared.
        k.GizliAlanlarSifreli = gizli.Count == 0 ? null : koruyucu.Koru(JsonSerializer.Serialize(gizli, Json));
        // The version is copied as given, even when it is null.
        k.GizliSurum = g.GizliSurum;
        await db.SaveChangesAsync(ct);
    }

    /// <summary>Şifreli gizli alanları çözer. <paramref name="sessiz"/> iken çözülemeyen kayıt boş
    /// sözlük verir (alanlar yeniden girilene dek); değilse <see cref="GizliVeriCozulemediException"/> atılır.</summary>
    private Dictionary<string, string> GizlileriCoz(PlatformBaglantisi k, bool sessiz)
    {
        // Returned dictionaries always use ordinal key comparison, matching the other dictionaries
        // built in KaydetAsync.
        if (string.IsNullOrEmpty(k.GizliAlanlarSifreli)) return new(StringComparer.Ordinal);
        try
        {
            return new(JsonSerializer.Deserialize<Dictionary<string, string>>(koruyucu.Coz(k.GizliAlanlarSifreli), Json)
                ?? [], StringComparer.Ordinal);
        }
        catch (Exception e) when (sessiz && e is GizliVeriCozulemediException or JsonException)
        {
            return new(StringComparer.Ordinal);
        }
    }

    /// <summary>
    /// Cuts by UTF-16 code units: ("abcdef", 4) gives "abcd".
    /// </summary>
    private static string Kisalt(string s, int n) => s.Length <= n ? s : s[..n];
}
