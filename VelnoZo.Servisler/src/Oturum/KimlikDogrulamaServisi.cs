using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Oturum;

/// <summary>
/// <b>Kimlik + PIN + yetki, tüm istemci tipleri için tek doğruluk noktası.</b>
/// Her sonuç <c>DenetimKaydi</c>'na işlenir.
///
/// <para>Yetki denetimi: istemci bir işlem için PIN doğrulatırken <c>gerekenYetki</c>
/// geçer; kullanıcının rolünde yoksa <i>"{kullanici} kullanıcısının bu işlem için yetkisi
/// yok."</i> döner — tüm istemciler aynı metni gösterir.</para>
/// </summary>
public sealed class KimlikDogrulamaServisi
{
    /// <summary>Giriş/oturum denetim kayıtlarının varlık türü: oturumun sahibi olan personel.</summary>
    private const string PersonelVarlikTuru = "Personel";

    private readonly PosDbContext _db;
    private readonly GirisKilitTakibi _kilit;

    /// <summary>
    /// Saat paylaşımlı sayaçtan gelir (kilit süresi testlenebilir). Hatalı-deneme sayacı
    /// ise uygulama-geneli TEK örnek (<see cref="GirisKilitTakibi"/>) — 5-deneme-5-dk kilit
    /// kullanım başına sıfırlanmaz.
    /// </summary>
    public KimlikDogrulamaServisi(PosDbContext db, GirisKilitTakibi kilit)
    {
        _db = db ?? throw new ArgumentNullException(nameof(db));
        _kilit = kilit ?? throw new ArgumentNullException(nameof(kilit));
    }

    /// <summary>
    /// Login stamps use the tracker's clock, so tests that move the clock also move these times.
    /// </summary>
    private DateTime SimdiUtc => _kilit.Zaman.GetUtcNow().UtcDateTime;

    /// <summary>
    /// Giriş doğrular ve sonucu (durum + mesaj) döndürür.
    /// <paramref name="kasaId"/> denetim kaydına yazılacak yerel kasa bağlamıdır.
    /// </summary>
    public Task<GirisSonucu> GirisAsync(
        string kullaniciKodu, string pin, Guid? kasaId = null, CancellationToken ct = default)
        => DogrulaAsync(kullaniciKodu, pin, kasaId, gerekenYetki: null, onayMi: false, ct);

    /// <summary>
    /// Yetki gerektiren işlemin yönetici onayı (kimlik + PIN + işlem yetkisi). Onay oturum
    /// açmaz: son-giriş zamanı damgalanmaz, "Giriş başarılı" kaydı yazılmaz.
    /// </summary>
    public Task<GirisSonucu> YoneticiOnayiDogrulaAsync(
        string kullaniciKodu, string pin, Yetki gerekenYetki, Guid? kasaId = null,
        CancellationToken ct = default)
        => DogrulaAsync(kullaniciKodu, pin, kasaId, gerekenYetki, onayMi: true, ct);

    /// <summary>
    /// Aktif personeller (giriş ekranındaki seçim listesi), kullanıcı koduna göre sıralı.
    /// </summary>
    public async Task<IReadOnlyList<PersonelOzeti>> AktifPersonelleriListeleAsync(
        CancellationToken ct = default)
        => (await _db.Personeller.AsNoTracking()
            .Where(p => p.Aktif)
            .Select(p => new PersonelOzeti(p.Id, p.KullaniciKodu, p.AdSoyad, p.Rol.Ad))
            .ToListAsync(ct))
            .OrderBy(p => p.KullaniciKodu, StringComparer.Ordinal)
            .ToList();

    /// <summary>
    /// PIN değiştirme. Mevcut PIN <b>doğrulanır</b> (yanlış → hata, kilit sayacına sayılır);
    /// ardından yeni PIN kural denetiminden geçirilip özetlenerek yazılır ve
    /// <c>PinDegistirilmeli</c> söner.
    /// </summary>
    public async Task PinDegistirAsync(Guid personelId, string mevcutPin, string yeniPin,
        Guid? kasaId = null, CancellationToken ct = default)
    {
        // Tracked entities are cleared so the PIN check reads the current hash from the database,
        // not a stale copy.
        _db.ChangeTracker.Clear();

        Personel personel = await _db.Personeller
                                .FirstOrDefaultAsync(p => p.Id == personelId && p.Aktif, ct)
                            ?? throw new KimlikIslemException(
                                KimlikHataKodu.PersonelBulunamadi, "Personel bulunamadı veya pasif.");

        // The lock is checked before the current PIN, so a locked account cannot keep guessing
        // through this path.
        TimeSpan? kalanKilit = _kilit.KalanKilit(personel.KullaniciKodu);
        if (kalanKilit is { } kalan)
            throw new KimlikIslemException(KimlikHataKodu.Kilitli, KilitMesaji(kalan));

        // A wrong current PIN uses the same counter as login. The audit record is saved before the
        // throw, so the failure is kept.
        if (!PinOzetleyici.Dogrula(mevcutPin, personel.PinHash))
        {
            (bool kilitlendi, _) = _kilit.HataliDenemeKaydet(personel.KullaniciKodu);
            DenetimEkle(DenetimIslemi.PersonelGirisi, personel.Id, kasaId, personel.Id,
                "PIN değiştirme başarısız: mevcut PIN hatalı" + (kilitlendi ? " — hesap kilitlendi" : ""));
            await _db.SaveChangesAsync(ct);
            throw new KimlikIslemException(
                kilitlendi ? KimlikHataKodu.Kilitli : KimlikHataKodu.GecersizKimlik,
                kilitlendi ? KilitMesaji(GirisKilitTakibi.KilitSuresi) : "Mevcut PIN hatalı.");
        }

        // The PIN rule is checked before the sameness test, so an invalid new PIN always reports
        // the rule message.
        PinKuraliniDenetle(yeniPin);
        if (string.Equals(mevcutPin, yeniPin, StringComparison.Ordinal))
            throw new KimlikIslemException(
                KimlikHataKodu.PinKuralinaUymuyor, "Yeni PIN mevcut PIN'den farklı olmalıdır.");

        // This is read before the flag is cleared below, so the audit text can tell a first-login
        // change from a normal one.
        bool varsayilandiMi = personel.PinDegistirilmeli;
        personel.PinHash = PinOzetleyici.Ozetle(yeniPin);
        personel.PinDegistirilmeli = false;
        // After a successful change the counter is cleared, so earlier failed tries no longer
        // count.
        _kilit.Sifirla(personel.KullaniciKodu);

        DenetimEkle(DenetimIslemi.PersonelKartDegisikligi, personel.Id, kasaId, personel.Id,
            varsayilandiMi ? "Varsayılan PIN değiştirildi (ilk giriş, personelin kendisi)"
                           : "PIN değiştirildi (personelin kendisi)");
        await _db.SaveChangesAsync(ct);
    }

    /// <summary>
    /// Yönetici PIN sıfırlama (personel yönetimi yetkisi gerekir). Yeni PIN özetlenerek
    /// yazılır, kilit sayacı temizlenir, <c>PinDegistirilmeli</c> söner.
    /// </summary>
    public async Task PinSifirlaAsync(Guid yoneticiId, Guid hedefPersonelId, string yeniPin,
        Guid? kasaId = null, CancellationToken ct = default)
    {
        _db.ChangeTracker.Clear();

        // The manager must be found and must hold PersonelYonetimi before the target is even
        // looked up.
        Personel yonetici = await PersonelYetkileri.GetirAsync(_db, yoneticiId, ct)
                            ?? throw new KimlikIslemException(
                                KimlikHataKodu.PersonelBulunamadi, "Yönetici bulunamadı veya pasif.");
        if (!PersonelYetkileri.YetkisiVar(yonetici, Yetki.PersonelYonetimi))
            throw new KimlikIslemException(
                KimlikHataKodu.YetkiYok, "PIN sıfırlamak için personel yönetimi yetkisi gerekir.");

        PinKuraliniDenetle(yeniPin);

        // The target is not filtered on Aktif, so an inactive staff member's PIN can also be
        // reset.
        Personel hedef = await _db.Personeller.FirstOrDefaultAsync(p => p.Id == hedefPersonelId, ct)
                         ?? throw new KimlikIslemException(
                             KimlikHataKodu.PersonelBulunamadi, "PIN'i sıfırlanacak personel bulunamadı.");

        hedef.PinHash = PinOzetleyici.Ozetle(yeniPin);
        // The reset PIN does not have to be changed afterwards, because the flag is set to false.
        hedef.PinDegistirilmeli = false;
        _kilit.Sifirla(hedef.KullaniciKodu);

        // The actor is the manager, while the entity is the target staff member.
        DenetimEkle(DenetimIslemi.PersonelKartDegisikligi, yonetici.Id, kasaId, hedef.Id,
            $"PIN sıfırlandı: {hedef.KullaniciKodu} ({hedef.AdSoyad})");
        await _db.SaveChangesAsync(ct);
    }

    private async Task<GirisSonucu> DogrulaAsync(
        string kullaniciKodu, string pin, Guid? kasaId, Yetki? gerekenYetki, bool onayMi,
        CancellationToken ct)
    {
        // The code is trimmed before lookup and before counting. The tracker also upper-cases it,
        // but the database match here uses the trimmed text as it is.
        string kod = (kullaniciKodu ?? string.Empty).Trim();
        string amac = onayMi ? "Yönetici onayı" : "Giriş";

        // An empty code returns without touching the counter or the audit log.
        if (kod.Length == 0)
            return new GirisSonucu(GirisDurumu.KullaniciBulunamadi, null,
                "Kullanıcı kodunu girin ya da listeden personel seçin.");

        // Her doğrulamada veritabanının güncel hali okunsun; takipçideki eski
        // entity'ler sonucu saptırmasın.
        _db.ChangeTracker.Clear();

        // Bilinmeyen kodlar da kilit sayacını kullanır.
        TimeSpan? kalanKilit = _kilit.KalanKilit(kod);
        // When locked, the PIN is never checked. The rejection is still logged, and the known
        // staff ID is filled in when the code matches someone.
        if (kalanKilit is { } kalan)
        {
            Guid? bilinenId = await _db.Personeller.AsNoTracking()
                .Where(p => p.KullaniciKodu == kod).Select(p => (Guid?)p.Id).FirstOrDefaultAsync(ct);
            DenetimEkle(DenetimIslemi.PersonelGirisi, bilinenId, kasaId, bilinenId,
                amac + " reddedildi: hesap kilitli" + (bilinenId is null ? " (bilinmeyen kod)" : $" (kod '{kod}')"));
            await _db.SaveChangesAsync(ct);
            return new GirisSonucu(GirisDurumu.Kilitli, null, KilitMesaji(kalan), kalan);
        }

        Personel? personel = await _db.Personeller
            .Include(p => p.Rol).ThenInclude(r => r.Yetkiler)
            .FirstOrDefaultAsync(p => p.KullaniciKodu == kod, ct);

        // For an unknown code, a stored dummy hash is still verified so the time taken looks like
        // a real check, and the "&& false" makes the result always fail.
        if (!(personel is null
                ? PinOzetleyici.Dogrula(pin, SahteOzet.Value) && false
                : PinOzetleyici.Dogrula(pin, personel.PinHash)))
        {
            // Bilinmeyen kod, PIN denemesiyle aynı sayacı tüketir; bilinmeyen kodda da bir
            // özet doğrulanır ki yanıt süresi kodun varlığını sızdırmasın.
            string neden = personel is null ? $"bilinmeyen kullanıcı kodu ({kod.Length} karakter)" : "hatalı PIN";
            (bool kilitlendi, int kalanDeneme) = _kilit.HataliDenemeKaydet(kod);
            DenetimEkle(DenetimIslemi.PersonelGirisi, personel?.Id, kasaId, personel?.Id,
                $"{amac} başarısız: {neden}" + (kilitlendi ? $" — {GirisKilitTakibi.AzamiHataliDeneme} hatalı deneme, hesap kilitlendi" : ""));
            await _db.SaveChangesAsync(ct);
            // A non-locking failure returns KullaniciBulunamadi even for a wrong PIN, so the
            // caller cannot tell which part was wrong.
            return kilitlendi
                ? new GirisSonucu(GirisDurumu.Kilitli, null, KilitMesaji(GirisKilitTakibi.KilitSuresi), GirisKilitTakibi.KilitSuresi, 0)
                : new GirisSonucu(GirisDurumu.KullaniciBulunamadi, null,
                    $"Kullanıcı kodu veya PIN hatalı. Kalan deneme hakkı: {kalanDeneme}.", null, kalanDeneme);
        }

        // The counter is cleared as soon as the PIN matches, even when the checks below (inactive,
        // missing permission, default PIN) then refuse access.
        _kilit.Sifirla(kod); // PIN doğrulandı — hatalı deneme sayacı temizlenir

        // personel cannot be null here, because a null personel always fails the check above.
        if (!personel!.Aktif)
        {
            DenetimEkle(DenetimIslemi.PersonelGirisi, personel.Id, kasaId, personel.Id,
                $"{amac} reddedildi: personel pasif");
            await _db.SaveChangesAsync(ct);
            return new GirisSonucu(GirisDurumu.PersonelPasif, null,
                personel.AdSoyad + " hesabı pasif durumda. Yöneticinize başvurun.");
        }

        // The permission set is built once and is used both for the check here and in the returned
        // GirisBilgisi.
        HashSet<Yetki> yetkiler = personel.Rol.Yetkiler.Select(y => y.Yetki).ToHashSet();

        if (gerekenYetki is Yetki gerekli && !yetkiler.Contains(gerekli))
        {
            DenetimEkle(DenetimIslemi.PersonelGirisi, personel.Id, kasaId, personel.Id,
                $"{amac} reddedildi: {gerekli} yetkisi yok");
            await _db.SaveChangesAsync(ct);
            return new GirisSonucu(GirisDurumu.YetkiYok, null,
                personel.AdSoyad + " kullanıcısının bu işlem için yetkisi yok.");
        }

        if (onayMi && personel.PinDegistirilmeli)
        {
            // Varsayılan PIN ile yetki gerektiren işlem onaylanamaz; önce PIN değiştirilmelidir.
            DenetimEkle(DenetimIslemi.PersonelGirisi, personel.Id, kasaId, personel.Id,
                $"{amac} reddedildi: varsayılan PIN değiştirilmedi");
            await _db.SaveChangesAsync(ct);
            return new GirisSonucu(GirisDurumu.YetkiYok, null,
                personel.AdSoyad + " hâlâ varsayılan PIN'i kullanıyor; onay vermeden önce giriş yapıp PIN'ini değiştirmelidir.");
        }

        // Rehashing needs the plain PIN, so it can only happen here, right after a successful
        // check.
        if (PinOzetleyici.YenidenOzetlenmeli(personel.PinHash))
        {
            // Eski biçimdeki özet doğrulandı; güncel biçimle yeniden özetlenir.
            // Açık PIN yalnız özetleyici çağrısında kullanılır — asla günlüğe/yanıta konmaz.
            personel.PinHash = PinOzetleyici.Ozetle(pin);
        }

        // Approvals skip the last-login stamp and the success record. They may still save a
        // rehashed PIN.
        if (!onayMi)
        {
            // Onay oturum açmaz: son-giriş damgası ve giriş denetim kaydı yalnız girişe özgüdür.
            personel.SonGirisZamani = SimdiUtc;
            DenetimEkle(DenetimIslemi.PersonelGirisi, personel.Id, kasaId, personel.Id, "Giriş başarılı");
        }

        // When nothing changed (an approval with a current hash format), the save round trip is
        // skipped.
        if (_db.ChangeTracker.HasChanges())
            await _db.SaveChangesAsync(ct);

        // PinDegistirilmeli is passed on so that callers, such as the screen unlock, can require a
        // PIN change first.
        return new GirisSonucu(GirisDurumu.Basarili, new GirisBilgisi(
            personel.Id, personel.KullaniciKodu, personel.AdSoyad, personel.Rol.Ad,
            personel.Rol.MaksIndirimOrani, yetkiler, personel.PinDegistirilmeli), null);
    }

    /// <summary>Yeni PIN'in kurala (4-8 hane, yalnız rakam) uyduğunu denetler.</summary>
    private static void PinKuraliniDenetle(string yeniPin)
    {
        if (!PinOzetleyici.PinGecerliMi(yeniPin))
            throw new KimlikIslemException(
                KimlikHataKodu.PinKuralinaUymuyor, "PIN 4-8 haneli olmalı ve yalnızca rakamlardan oluşmalıdır.");
    }

    private void DenetimEkle(DenetimIslemi islem, Guid? personelId, Guid? kasaId, Guid? varlikId, string aciklama)
        => _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = islem,
            PersonelId = personelId,
            KasaId = kasaId,
            VarlikTuru = varlikId is null ? null : PersonelVarlikTuru,
            VarlikId = varlikId,
            Aciklama = aciklama
        });

    /// <summary>Kalan süreden kullanıcıya gösterilen kilit mesajı (dakika ve saniye, yukarı yuvarlanmış).</summary>
    public static string KilitMesaji(TimeSpan kalan)
    {
        // Seconds are rounded up and negative times become 0. For example, 61.2 s gives 62 s,
        // shown as "1 dakika 2 saniye", and exactly 300 s is shown as "5 dakika".
        int saniye = (int)Math.Ceiling(Math.Max(0, kalan.TotalSeconds));
        string sureMetni = saniye >= 60
            ? $"{saniye / 60} dakika" + (saniye % 60 == 0 ? "" : $" {saniye % 60} saniye")
            : $"{saniye} saniye";
        return $"Çok fazla hatalı deneme. Hesap kilitlendi; {sureMetni} sonra tekrar deneyin.";
    }

    /// <summary>Bilinmeyen kullanıcı kodu denemelerinde doğrulanan sahte PIN özeti
    /// (ilk kullanımda bir kez özetlenir).</summary>
    private static readonly Lazy<string> SahteOzet = new(() => PinOzetleyici.Ozetle("00000000"));
}
