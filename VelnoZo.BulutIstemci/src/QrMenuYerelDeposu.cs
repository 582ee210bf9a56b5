using System.Text.Json;
using VelnoZo.Ortak.Sozlesmeler;

namespace VelnoZo.BulutIstemci;

/// <summary>
/// QR menü ayarının kasadaki kopyası. Kasada kaydedilen ayar "bekliyor" işaretiyle bir sonraki
/// eşitlemede buluta gider; buluttan gelen kopya (menü adresi, işletme) yerele yazılır.
/// </summary>
public sealed class QrMenuYerelDeposu
{
    private const string AyarAnahtari = "Bulut.QrMenu";
    private const string BekliyorAnahtari = "Bulut.QrMenuBekliyor";
    private static readonly JsonSerializerOptions Json = new(JsonSerializerDefaults.Web);
    private readonly BulutAyarDeposu _depo;

    public QrMenuYerelDeposu(BulutAyarDeposu depo) => _depo = depo;

    public async Task<QrMenuAyarDto?> OkuAsync(CancellationToken ct = default)
    {
        var ham = await _depo.OkuAsync(AyarAnahtari, ct);
        if (string.IsNullOrWhiteSpace(ham)) return null;
        try { return JsonSerializer.Deserialize<QrMenuAyarDto>(ham, Json); }
        catch (JsonException) { return null; }
    }

    /// <summary>Kasada yapılan ve buluta henüz gitmemiş bir değişiklik var mı.</summary>
    public async Task<bool> BekliyorMuAsync(CancellationToken ct = default) =>
        await _depo.OkuAsync(BekliyorAnahtari, ct) == "1";

    /// <summary>
    /// Kasadaki düzenlemeyi kaydeder ve gönderime bekletir. Bulutun atadığı alanlar (işletme,
    /// menü adresi, görseller, kategori sırası) korunur.
    /// </summary>
    public async Task<QrMenuAyarDto> KaydetAsync(QrMenuAyarDto ayar, DateTime zamanUtc, CancellationToken ct = default)
    {
        var mevcut = await OkuAsync(ct);
        var kayit = ayar with
        {
            IsletmeId = mevcut?.IsletmeId ?? ayar.IsletmeId,
            MenuSlug = mevcut?.MenuSlug ?? ayar.MenuSlug,
            LogoUrl = mevcut?.LogoUrl ?? ayar.LogoUrl,
            KapakGorselUrl = mevcut?.KapakGorselUrl ?? ayar.KapakGorselUrl,
            KategoriSirasi = mevcut?.KategoriSirasi ?? ayar.KategoriSirasi,
            GuncellemeZamaniUtc = zamanUtc,
        };
        await _depo.YazAsync(AyarAnahtari, JsonSerializer.Serialize(kayit, Json), ct);
        await _depo.YazAsync(BekliyorAnahtari, "1", ct);
        return kayit;
    }

    /// <summary>
    /// Buluttaki kopyayı yazar. Yerelde gönderilmemiş ve buluttakinden yeni bir düzenleme varsa o
    /// korunur; <paramref name="gonderildi"/> ise bekleyen işaret kalkar.
    /// </summary>
    public async Task BuluttanAlAsync(QrMenuAyarDto bulut, bool gonderildi, CancellationToken ct = default)
    {
        if (!gonderildi && await BekliyorMuAsync(ct)
            && await OkuAsync(ct) is { } yerel && yerel.GuncellemeZamaniUtc > bulut.GuncellemeZamaniUtc)
            return;
        await _depo.YazAsync(AyarAnahtari, JsonSerializer.Serialize(bulut, Json), ct);
        await _depo.YazAsync(BekliyorAnahtari, null, ct);
    }

    /// <summary>Kayıtlı ayar başka bir işletmeninse (kasa el değiştirdiyse) siler.</summary>
    public async Task BaskaIsletmeninseSilAsync(Guid isletmeId, CancellationToken ct = default)
    {
        if (await OkuAsync(ct) is not { IsletmeId: { } kayitli } || kayitli == isletmeId) return;
        await _depo.YazAsync(AyarAnahtari, null, ct);
        await _depo.YazAsync(BekliyorAnahtari, null, ct);
    }
}
