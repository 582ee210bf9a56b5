using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Oturum;

/// <summary>
/// Uygulama geneli ekran kilidi: hareketsizlikte veya el ile kilitle; aynı ekranda farklı
/// bir personelin PIN'i ile aç (devir) ya da aynı kullanıcının PIN'i ile kaldığı yerden devam et.
/// </summary>
public sealed class EkranKilidiServisi
{
    private const string PersonelVarlikTuru = "Personel";

    private readonly PosDbContext _db;
    private readonly GirisKilitTakibi _kilit;

    public EkranKilidiServisi(PosDbContext db, GirisKilitTakibi kilit)
    {
        _db = db ?? throw new ArgumentNullException(nameof(db));
        _kilit = kilit ?? throw new ArgumentNullException(nameof(kilit));
    }

    /// <summary>
    /// Ekranı kilitler. Otomatik kilitlemedeki boşta süresi denetim kaydına konur
    /// ("X dk boşta") — el ile kilitlemede boşta olmadığından süre anlamsız olur.
    /// </summary>
    public async Task KilitleAsync(Guid personelId, Guid? kasaId, int? otomatikDakika,
        CancellationToken ct = default)
    {
        // The entry is saved straight away, so the lock is recorded even if the client closes
        // before it is unlocked.
        _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.PersonelGirisi,
            PersonelId = personelId,
            KasaId = kasaId,
            VarlikTuru = PersonelVarlikTuru, // oturumun sahibi o personel —
            VarlikId = personelId,           // denetim ekranındaki PersonelAdi çözümü buna düşer
            Aciklama = otomatikDakika is { } dk
                ? $"Ekran kilitlendi ({dk} dk boşta, otomatik)"
                : "Ekran kilitlendi"
        });
        await _db.SaveChangesAsync(ct);
    }

    /// <summary>
    /// Kilidi aç: <paramref name="kullaniciKodu"/> + PIN → kilidi açan AYNI kişi mi (devam)
    /// yoksa FARKLI kişi mi (oturum devri). Yanlış PIN giriş kilit sayacını tüketir.
    /// </summary>
    public async Task<GirisSonucu> KilidiAcAsync(string kullaniciKodu, string pin,
        Guid kilitleyenId, Guid? kasaId, CancellationToken ct = default)
    {
        // A fresh authentication service is built here on the shared lock tracker, so wrong PINs
        // at the lock screen use the same five-try counter as the login screen.
        GirisSonucu sonuc = await new KimlikDogrulamaServisi(_db, _kilit)
            .GirisAsync(kullaniciKodu, pin, kasaId, ct);
        if (!sonuc.Basarili)
            return sonuc; // GirisAsync kendi denetim kaydını yazar

        GirisBilgisi acan = sonuc.Kullanici!;
        // A takeover is any unlock by a person other than the one who locked the screen; the same
        // person simply continues their session.
        bool devir = acan.PersonelId != kilitleyenId;

        // A takeover is refused while the new person still has to change their PIN, because the
        // screen offers no PIN change step. The same person can resume even with a pending change.
        if (devir && acan.PinDegistirilmeli)
        {
            Ekle(acan.PersonelId, kasaId,
                $"Ekran kilidi açılamadı: {acan.AdSoyad} varsayılan PIN'i değiştirmedi");
            await _db.SaveChangesAsync(ct);
            return new GirisSonucu(GirisDurumu.YetkiYok, null, acan.AdSoyad +
                " hâlâ varsayılan PIN'i kullanıyor. Önce giriş ekranından giriş yapıp " +
                "PIN'ini değiştirmelidir.");
        }

        // At this point GirisAsync has already saved its own success record, so the takeover is
        // logged as a second, separate entry.
        if (devir)
        {
            // GirisAsync zaten "Giriş başarılı" yazdı; devir gerçeğini buna ek kayıtlarız
            // ("kim kimin oturumunu devraldı").
            string oncekiKod = await _db.Personeller.AsNoTracking()
                .Where(p => p.Id == kilitleyenId)
                .Select(p => p.AdSoyad)
                .FirstOrDefaultAsync(ct) ?? "?";
            Ekle(acan.PersonelId, kasaId,
                $"Ekran kilidi açıldı: oturum {oncekiKod} → {acan.AdSoyad} kullanıcısına geçti");
        }
        else
        {
            Ekle(acan.PersonelId, kasaId, $"Ekran kilidi açıldı ({acan.AdSoyad})");
        }
        // This one save stores the record added by either branch above.
        await _db.SaveChangesAsync(ct);
        return sonuc;
    }

    /// <summary>
    /// The session owner is both the actor and the entity here, so the audit screen resolves the
    /// staff name from VarlikId.
    /// </summary>
    private void Ekle(Guid personelId, Guid? kasaId, string aciklama)
        => _db.DenetimKayitlari.Add(new DenetimKaydi
        {
            Islem = DenetimIslemi.PersonelGirisi,
            PersonelId = personelId,
            KasaId = kasaId,
            VarlikTuru = PersonelVarlikTuru,
            VarlikId = personelId,
            Aciklama = aciklama
        });
}
