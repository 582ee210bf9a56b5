/*
 * Declares the cloud client's contract and the three exceptions that let callers tell an
 * unreachable server, a refused licence and a rejected request (with its status code) apart. Six
 * members have no body, so an implementation must supply licence validation and checking, sync
 * push and pull, the plain update check and the download. Every other member has a default body:
 * most throw NotSupportedException, announcements return an empty list, the read mark just
 * completes, and the device-aware update check forwards to the plain one. Device-scoped calls take
 * a device key and hwid pair.
 */
using VelnoZo.Ortak.Platform;
using VelnoZo.Ortak.Sozlesmeler;

namespace VelnoZo.BulutIstemci;

/// <summary>Sunucuya ulaşılamadı (ağ, zaman aşımı).</summary>
public sealed class BulutErisimHatasi : Exception
{
    /// <summary>
    /// The inner exception is optional, so a caller can keep the underlying network or timeout
    /// exception as InnerException or pass only a message.
    /// </summary>
    public BulutErisimHatasi(string mesaj, Exception? ic = null) : base(mesaj, ic) { }
}

/// <summary>Sunucu lisansı açıkça reddetti.</summary>
public sealed class BulutLisansReddi : Exception
{
    /// <summary>
    /// Carries only a message and has no status code, unlike BulutIstekHatasi.
    /// </summary>
    public BulutLisansReddi(string mesaj) : base(mesaj) { }
}

/// <summary>Sunucu isteği açıkça red cevabıyla reddetti (örneğin 400).</summary>
public sealed class BulutIstekHatasi : Exception
{
    /// <summary>
    /// The status code is set once here and only exposed read-only through Durum, for example 400
    /// for a rejected request.
    /// </summary>
    public BulutIstekHatasi(string mesaj, int durum) : base(mesaj) => Durum = durum;
    public int Durum { get; }
}

/// <summary>
/// Bulut sunucusuyla konuşan istemci: lisans, senkron ve güncelleme uçları zorunludur; diğer uçların
/// varsayılan gövdeleri desteklenmez ya da boş döner.
/// </summary>
public interface IBulutApi
{
    /// <summary>
    /// Both licence calls return the same LisansDogrulamaYaniti but take different request types,
    /// so callers handle their answers the same way.
    /// </summary>
    Task<LisansDogrulamaYaniti> DogrulaAsync(LisansDogrulamaIstegi istek, CancellationToken ct = default);
    Task<LisansDogrulamaYaniti> KontrolAsync(LisansKontrolIstegi istek, CancellationToken ct = default);
    Task<SenkronGonderYaniti> GonderAsync(SenkronGonderIstegi istek, string cihazAnahtari, string hwid, CancellationToken ct = default);
    /// <summary>
    /// Unlike GonderAsync, the pull takes no request object, only a long position plus the device
    /// key and hwid.
    /// </summary>
    Task<SenkronCekYaniti> CekAsync(long sonra, string cihazAnahtari, string hwid, CancellationToken ct = default);
    /// <summary>
    /// This overload has no body and is what the device-aware overload's default calls, so an
    /// implementation that supplies only this one still answers both.
    /// </summary>
    Task<GuncellemeKontrolYaniti> GuncellemeKontrolAsync(string mevcutSurum, CancellationToken ct = default);
    Task<Stream> IndirAsync(string adres, CancellationToken ct = default);

    /// <summary>Veritabanı yedeğini buluta gönderir.</summary>
    Task<BulutYedekDto> YedekGonderAsync(byte[] icerik, string neden, string cihazAnahtari, string hwid, CancellationToken ct = default)
        => throw new NotSupportedException();

    /// <summary>Cihaz kimliğiyle güncelleme denetimi; varsayılanı kimliksiz denetime düşer.</summary>
    Task<GuncellemeKontrolYaniti> GuncellemeKontrolAsync(string mevcutSurum, string cihazAnahtari, string hwid, CancellationToken ct = default)
        => GuncellemeKontrolAsync(mevcutSurum, ct);

    /// <summary>Sunucunun yayınladığı duyurular; varsayılanı boş listedir.</summary>
    Task<IReadOnlyList<DuyuruDto>> DuyurularAsync(string cihazAnahtari, string hwid, CancellationToken ct = default)
        => Task.FromResult<IReadOnlyList<DuyuruDto>>([]);

    /// <summary>Tek duyurunun okundu kaydı; varsayılanı hiçbir şey yapmaz.</summary>
    Task DuyuruOkunduAsync(Guid duyuruId, string cihazAnahtari, string hwid, CancellationToken ct = default)
        => Task.CompletedTask;

    /// <summary>Müşteri giriş paneli.</summary>
    Task<GirisPaneliDto> GirisPaneliAsync(string cihazAnahtari, string hwid, CancellationToken ct = default)
        => throw new NotSupportedException();

    /// <summary>
    /// The explicit public modifier adds nothing, because interface members are public by default,
    /// so these four support members act like the other default-bodied ones and throw
    /// NotSupportedException unless an implementation overrides them.
    /// </summary>
    public Task<IReadOnlyList<DestekTalebiOzetiDto>> DestekTalepleriAsync(string cihazAnahtari, string hwid, CancellationToken ct = default)
        => throw new NotSupportedException();

    public Task<DestekTalebiDto> DestekTalebiAsync(Guid id, string cihazAnahtari, string hwid, CancellationToken ct = default)
        => throw new NotSupportedException();

    public Task<DestekTalebiDto> DestekGonderAsync(DestekTalebiIstegi istek, string cihazAnahtari, string hwid, CancellationToken ct = default)
        => throw new NotSupportedException();

    /// <summary>
    /// The Guid picks the ticket being answered and the request object carries the reply, while the
    /// device key and hwid identify the caller as in the other calls.
    /// </summary>
    public Task<DestekTalebiDto> DestekYanitAsync(Guid id, DestekYanitIstegi istek, string cihazAnahtari, string hwid, CancellationToken ct = default)
        => throw new NotSupportedException();

    /// <summary>Faturalarım.</summary>
    Task<IReadOnlyList<FaturaDto>> FaturalarAsync(string cihazAnahtari, string hwid, CancellationToken ct = default)
        => throw new NotSupportedException();

    /// <summary>Fiş paylaşımı.</summary>
    Task<VelnoZo.Ortak.Fisler.FisPaylasimYaniti> FisPaylasAsync(VelnoZo.Ortak.Fisler.FisPaylasimIstegi istek, string cihazAnahtari, string hwid, CancellationToken ct = default)
        => throw new NotSupportedException();

    /// <summary>Kasanın platform ayarları.</summary>
    Task<PlatformKasaAyarlariDto> PlatformAyarlariAsync(string cihazAnahtari, string hwid, CancellationToken ct = default)
        => throw new NotSupportedException();

    /// <summary>Bir platform siparişini kaydeder.</summary>
    Task<PlatformSiparisKaydiYaniti> PlatformSiparisKaydetAsync(PlatformSiparisKaydiIstegi istek, string cihazAnahtari, string hwid, CancellationToken ct = default)
        => throw new NotSupportedException();

    /// <summary>Platform siparişinin kabulünü bildirir.</summary>
    Task<PlatformKabulYaniti> PlatformKabulAsync(PlatformKabulIstegi istek, string cihazAnahtari, string hwid, CancellationToken ct = default)
        => throw new NotSupportedException();

    /// <summary>Platform siparişinin durumunu bildirir.</summary>
    Task<PlatformKabulYaniti> PlatformDurumAsync(PlatformDurumIstegi istek, string cihazAnahtari, string hwid, CancellationToken ct = default)
        => throw new NotSupportedException();

    /// <summary>Bildirim yönlendirmesini kaydeder.</summary>
    Task<BildirimYonlendirmeDto> YonlendirmeKaydetAsync(BildirimYonlendirmeDto istek, string cihazAnahtari, string hwid, CancellationToken ct = default)
        => throw new NotSupportedException();

    /// <summary>Platform bağlantı bilgilerini yükler; gizli alanlar
    /// <see cref="VelnoZo.Ortak.Platform.PlatformGizliAlanlari"/> ile ayrıca çekilir.</summary>
    Task<PlatformBaglantiDto> PlatformBaglantiYukleAsync(PlatformBaglantiYukleme yukleme, string cihazAnahtari, string hwid, CancellationToken ct = default)
        => throw new NotSupportedException();

    /// <summary>Platformun gizli alanlarını çeker.</summary>
    Task<PlatformGizliAlanlari> PlatformGizliAsync(string platform, string cihazAnahtari, string hwid, CancellationToken ct = default)
        => throw new NotSupportedException();

    /// <summary>KDV asistanına soru sorar.</summary>
    Task<KdvAsistaniYaniti> KdvSorAsync(KdvSorusuIstegi istek, string cihazAnahtari, string hwid, CancellationToken ct = default)
        => throw new NotSupportedException();
}
