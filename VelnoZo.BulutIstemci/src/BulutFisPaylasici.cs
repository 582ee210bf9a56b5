using VelnoZo.Ortak.Fisler;

namespace VelnoZo.BulutIstemci;

/// <summary>
/// Fiş paylaşımı: kasanın cihaz damgası ve donanım kimliğiyle buluta paylaşım isteği gönderir,
/// bulutun döndürdüğü belirteçten müşterinin okuyacağı sayfa adresini üretir.
/// </summary>
/// <param name="webSitesi">Paylaşım sayfasının kök adresi; geçerli bir mutlak adresse yalnız şema ve
/// sunucu kısmı kullanılır.</param>
public sealed class BulutFisPaylasici(IBulutApi api,
    Func<CancellationToken, Task<(string Damga, string Hwid)?>> kimlik, string webSitesi) : IFisPaylasici
{
    private readonly IBulutApi _api = api;
    private readonly Func<CancellationToken, Task<(string Damga, string Hwid)?>> _kimlik = kimlik;
    private readonly string _webSitesi = webSitesi;

    public async Task<FisPaylasimSonucu> PaylasAsync(Guid satisId, PaylasilanFisDto fis, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(fis);

        (string damga, string hwid)? k = await _kimlik(ct).ConfigureAwait(false);
        // No device identity means the register is not activated; this is reported as 403 without
        // calling the cloud.
        if (k is null)
        {
            throw new BulutIstekHatasi(
                "Bu kasa VelnoZo'a bağlı değil; fiş paylaşımı için etkinleştirme gerekir.", 403);
        }

        FisPaylasimYaniti yanit;
        try
        {
            yanit = await _api.FisPaylasAsync(new FisPaylasimIstegi(satisId, fis), k.Value.damga, k.Value.hwid, ct)
                .ConfigureAwait(false);
        }
        catch (HttpRequestException ex)
        {
            // Only transport failures become 503; other exceptions from the API propagate
            // unchanged.
            throw new BulutIstekHatasi($"Buluta ulaşılamadı; fiş paylaşılamadı ({ex.Message}).", 503);
        }

        // A token that fails the shared check is rejected as 502 before any page address is built
        // from it.
        if (!FisPaylasimi.BelirtecGecerliMi(yanit.Belirtec))
        {
            throw new BulutIstekHatasi("Bulut geçersiz paylaşım bağlantısı döndürdü.", 502);
        }

        return new FisPaylasimSonucu(
            FisPaylasimi.SayfaAdresi(Uri.TryCreate(_webSitesi, UriKind.Absolute, out var u)
                ? u.GetLeftPart(UriPartial.Authority) : _webSitesi, yanit.Belirtec),
            yanit.BitisUtc);
    }
}

/// <summary>Fiş paylaşım sonucu: paylaşım sayfasının adresi ve bitiş zamanı (UTC).</summary>
public sealed record FisPaylasimSonucu(string Adres, DateTime BitisUtc);
