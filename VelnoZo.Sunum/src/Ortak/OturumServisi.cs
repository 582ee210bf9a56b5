/*
 * Turns a till code and a user code into a KasaOturumu id pair by reading the database, and throws
 * OturumHatasi with a user-facing message when a record is missing or inactive. OturumServisi
 * holds the assigned till id and the logged-in user, and raises OturumDegisti on login and logout.
 * KasaOturumu() works only after KasaAta and GirisYap have both been called. AktifKullanici is a
 * record whose permission checks are lookups in its Yetkiler set.
 */
using VelnoZo.Data;
using VelnoZo.Data.Ortak;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Oturum;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.Ortak;

/// <summary>Oturum çözülemediğinde fırlatılır.</summary>
public sealed class OturumHatasi(string mesaj) : Exception(mesaj);

/// <summary>Kasa kodu ve kullanıcı kodundan kasa oturumunu çözer.</summary>
public static class OturumCozucu
{
    /// <summary>Kasa kodundaki aktif kasanın kimliği; bulunamaz ya da pasifse <see cref="OturumHatasi"/>.</summary>
    public static async Task<Guid> CozAsync(PosDbContext db, string kasaKodu, CancellationToken ct = default)
    {
        // Null is treated as empty, and the code is trimmed and upper-cased before matching, so "
        // k1 " is looked up as "K1".
        kasaKodu = (kasaKodu ?? string.Empty).Trim().ToUpperInvariant();
        // Only Id, Aktif and Ad are read, without change tracking, and the first matching till is
        // used.
        var kasaKarti = await db.Kasalar.AsNoTracking().Where(k => k.KasaKodu == kasaKodu)
            .Select(k => new { k.Id, k.Aktif, k.Ad }).FirstOrDefaultAsync(ct)
            ?? throw new OturumHatasi($"'{kasaKodu}' kodlu kasa tanımlı değil. appsettings.json → Oturum:KasaKodu ayarını kontrol edin.");
        // A till that exists but is inactive is rejected with its display name rather than its
        // code.
        if (!kasaKarti.Aktif) throw new OturumHatasi($"'{kasaKarti.Ad}' kasası pasif durumda.");
        return kasaKarti.Id;
    }

    /// <summary>
    /// Kasa kodu ve kullanıcı koduna karşılık gelen aktif kasa ve personelle <see cref="KasaOturumu"/> döndürür;
    /// bulunamaz ya da pasifse <see cref="OturumHatasi"/> fırlatır.
    /// </summary>
    public static async Task<KasaOturumu> CozAsync(PosDbContext db, string kasaKodu, string kullaniciKodu,
        CancellationToken ct = default)
    {
        // The user code is trimmed but keeps its case, unlike the till code.
        kullaniciKodu = (kullaniciKodu ?? string.Empty).Trim();

        // The till is resolved first, so a bad till code is reported before the user lookup runs.
        var kasaId = await CozAsync(db, kasaKodu, ct);

        var personel = await db.Personeller.AsNoTracking().Where(p => p.KullaniciKodu == kullaniciKodu)
            .Select(p => new { p.Id, p.Aktif, p.AdSoyad }).FirstOrDefaultAsync(ct)
            ?? throw new OturumHatasi($"'{kullaniciKodu}' kullanıcı kodlu personel bulunamadı.");
        // As with the till, a found but inactive staff member still fails.
        if (!personel.Aktif) throw new OturumHatasi($"'{personel.AdSoyad}' pasif durumda; bu kasada çalışamaz.");

        return new KasaOturumu(kasaId, personel.Id);
    }
}

/// <summary>Oturumda açık personel ve yetkileri.</summary>
public sealed record AktifKullanici(Guid PersonelId, string KullaniciKodu, string AdSoyad, string RolAdi,
    int MaksIndirimOrani, IReadOnlySet<Yetki> Yetkiler)
{
    /// <summary>Verilen yetki oturumdaki kullanıcıda var mı.</summary>
    public bool YetkisiVar(Yetki yetki) => Yetkiler.Contains(yetki);

    /// <summary>Yönetim paneline erişim veren yetkilerden biri varsa true.</summary>
    public bool YonetimPaneliGorebilir => YetkisiVar(Yetki.PersonelYonetimi)
        || YetkisiVar(Yetki.StokYonetimi)
        || YetkisiVar(Yetki.RaporGorme)
        || YetkisiVar(Yetki.PersonelYonetimi)
        || YetkisiVar(Yetki.AyarYonetimi);

    /// <summary>Kullanıcı yönetici yetkisine sahip mi.</summary>
    public bool YoneticiMi => YetkisiVar(Yetki.PersonelYonetimi) || YetkisiVar(Yetki.AyarYonetimi);
}

/// <summary>Aktif kasayı ve oturumdaki kullanıcıyı tutar.</summary>
public sealed class OturumServisi : IOturumServisi
{
    /// <summary>
    /// One lock guards both fields, so KasaOturumu() reads a till id and user that belong together.
    /// </summary>
    private readonly object _kilit = new();
    private Guid _kasaId;
    private AktifKullanici? _aktif;

    public Guid KasaId { get { lock (_kilit) return _kasaId; } }
    public AktifKullanici? Aktif { get { lock (_kilit) return _aktif; } }

    public event EventHandler? OturumDegisti;

    public void KasaAta(Guid kasaId)
    {
        if (kasaId == Guid.Empty) throw new ArgumentException("Kasa kimliği boş olamaz.", nameof(kasaId));
        // Assigning a till raises no OturumDegisti event.
        lock (_kilit) _kasaId = kasaId;
    }

    public void GirisYap(AktifKullanici kullanici)
    {
        ArgumentNullException.ThrowIfNull(kullanici);
        lock (_kilit) _aktif = kullanici;
        // The event is raised after the lock is released, so handlers run without holding it.
        OturumDegisti?.Invoke(this, EventArgs.Empty);
    }

    public void CikisYap()
    {
        // Logout raises the event even when no user was logged in.
        lock (_kilit) _aktif = null;
        OturumDegisti?.Invoke(this, EventArgs.Empty);
    }

    public KasaOturumu KasaOturumu()
    {
        lock (_kilit)
        {
            // The till is checked before the login, so a service with neither set reports the
            // missing till.
            if (_kasaId == Guid.Empty) throw new InvalidOperationException("Kasa atanmadı.");
            if (_aktif is null) throw new InvalidOperationException("Giriş yapılmadı.");
            return new KasaOturumu(_kasaId, _aktif.PersonelId);
        }
    }
}
