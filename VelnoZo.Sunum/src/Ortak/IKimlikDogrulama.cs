/*
 * Gives screens login, manager approval, staff listing, PIN change and screen-lock operations.
 * Each call forwards to a service built on a new database context, which is disposed when the call
 * ends. One shared lockout tracker is passed to every service, so failed attempts count across
 * calls and screens. The session's till id goes with each call that takes one. A static helper
 * maps a login result to the session's active-user record.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Oturum;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.Ortak;

/// <summary>Ekranların kimlik, PIN ve ekran kilidi işlemleri (009 servislerinin ekran yüzü).</summary>
public interface IKimlikDogrulama
{
    Task<GirisSonucu> GirisAsync(string kullaniciKodu, string pin, CancellationToken ct = default);
    Task<GirisSonucu> YoneticiOnayiDogrulaAsync(string kullaniciKodu, string pin, Yetki gerekenYetki, CancellationToken ct = default);
    Task<IReadOnlyList<PersonelOzeti>> AktifPersonelleriListeleAsync(CancellationToken ct = default);
    Task PinDegistirAsync(Guid personelId, string mevcutPin, string yeniPin, CancellationToken ct = default);
    Task EkranKilitlendiAsync(Guid personelId, int? otomatikDakika, CancellationToken ct = default);
    Task<GirisSonucu> EkranKilidiAcAsync(string kullaniciKodu, string pin, Guid kilitleyenId, CancellationToken ct = default);
}

/// <summary>
/// <see cref="IKimlikDogrulama"/>: her işlem kendi veritabanı bağlamını açar; hatalı-deneme
/// sayacı uygulama geneli tek <see cref="GirisKilitTakibi"/>'dir. Denetim kayıtlarına oturumun kasası yazılır.
/// </summary>
public sealed class KimlikDogrulama(IDbContextFactory<PosDbContext> fabrika, GirisKilitTakibi kilit, IOturumServisi oturum)
    : IKimlikDogrulama
{
    /// <summary>
    /// Guid.Empty in the session is treated as having no till and is sent to the services as null.
    /// </summary>
    private Guid? KasaId => oturum.KasaId == Guid.Empty ? null : oturum.KasaId;

    public async Task<GirisSonucu> GirisAsync(string kullaniciKodu, string pin, CancellationToken ct = default)
    {
        await using var db = await fabrika.CreateDbContextAsync(ct);
        return await new KimlikDogrulamaServisi(db, kilit).GirisAsync(kullaniciKodu, pin, KasaId, ct);
    }

    public async Task<GirisSonucu> YoneticiOnayiDogrulaAsync(string kullaniciKodu, string pin, Yetki gerekenYetki, CancellationToken ct = default)
    {
        await using var db = await fabrika.CreateDbContextAsync(ct);
        return await new KimlikDogrulamaServisi(db, kilit).YoneticiOnayiDogrulaAsync(kullaniciKodu, pin, gerekenYetki, KasaId, ct);
    }

    public async Task<IReadOnlyList<PersonelOzeti>> AktifPersonelleriListeleAsync(CancellationToken ct = default)
    {
        await using var db = await fabrika.CreateDbContextAsync(ct);
        // Listing active staff is the only call here that passes no till id.
        return await new KimlikDogrulamaServisi(db, kilit).AktifPersonelleriListeleAsync(ct);
    }

    public async Task PinDegistirAsync(Guid personelId, string mevcutPin, string yeniPin, CancellationToken ct = default)
    {
        await using var db = await fabrika.CreateDbContextAsync(ct);
        await new KimlikDogrulamaServisi(db, kilit).PinDegistirAsync(personelId, mevcutPin, yeniPin, KasaId, ct);
    }

    public async Task EkranKilitlendiAsync(Guid personelId, int? otomatikDakika, CancellationToken ct = default)
    {
        await using var db = await fabrika.CreateDbContextAsync(ct);
        // Locking and unlocking go through the screen-lock service rather than the authentication
        // service, but share the same lockout tracker.
        await new EkranKilidiServisi(db, kilit).KilitleAsync(personelId, KasaId, otomatikDakika, ct);
    }

    public async Task<GirisSonucu> EkranKilidiAcAsync(string kullaniciKodu, string pin, Guid kilitleyenId, CancellationToken ct = default)
    {
        await using var db = await fabrika.CreateDbContextAsync(ct);
        // kilitleyenId, the person who locked the screen, is passed along with the credentials of
        // whoever is unlocking it.
        return await new EkranKilidiServisi(db, kilit).KilidiAcAsync(kullaniciKodu, pin, kilitleyenId, KasaId, ct);
    }
}

/// <summary>Servisin giriş bilgisini oturumdaki kullanıcıya çevirir.</summary>
public static class GirisBilgisiDonusumu
{
    /// <summary>
    /// Copies id, code, name, role, maximum discount rate and permissions in the order the
    /// AktifKullanici constructor takes them.
    /// </summary>
    public static AktifKullanici AktifKullaniciya(GirisBilgisi g)
        => new(g.PersonelId, g.KullaniciKodu, g.AdSoyad, g.RolAdi, g.MaksIndirimOrani, g.Yetkiler);
}
