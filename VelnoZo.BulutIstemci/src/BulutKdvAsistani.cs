/*
 * Asks the cloud for a VAT suggestion for a product and turns each expected failure into a reply
 * that carries a one-line message instead of an exception. SorAsync first rejects a blank product
 * name. It then reads the device identity through the injected delegate and sends the trimmed
 * request to the cloud client. Finally, it maps each known exception type to a message. Caller
 * cancellation is not swallowed: it escapes from both the identity step and the cloud call.
 */
using VelnoZo.Ortak.Sozlesmeler;
using System.Text.Json;

namespace VelnoZo.BulutIstemci;

/// <summary>
/// KDV asistanının masaüstü ucu. Ürün adı, kategori ve barkod buluta gönderilir. Uca ya
/// öneri ya da kullanıcıya gösterilecek tek satırlık bir hata mesajı döner. Bağlantı,
/// lisans ve yanıt hataları mesaja çevrilir, uygulama bloklanmaz.
/// </summary>
public sealed class BulutKdvAsistani : IKdvAsistani
{
    /// <summary>Ürün adı boşken masaüstü öneri sormaz.</summary>
    public const string AdBosMesaji = "Önce ürün adını yazın.";

    /// <summary>
    /// Kasanın cihaz kimliği yok (kasa etkinleştirilmemiş).
    /// </summary>
    public const string EtkinlestirilmemisMesaji = "Bu kasa VelnoZo'ta etkinleştirilmemiş; KDV asistanı için kasayı etkinleştirin.";

    /// <summary>Buluta ulaşılamadı.</summary>
    public const string BaglantiYokMesaji = "VelnoZo'a ulaşılamadı; internet bağlantısını kontrol edip yeniden deneyin.";

    /// <summary>
    /// The delegate runs again on every request, so the client it returns can change without
    /// rebuilding this object.
    /// </summary>
    private readonly Func<IBulutApi> _api;
    /// <summary>
    /// A null result means the register has no device identity. The caller's token is passed
    /// through.
    /// </summary>
    private readonly Func<CancellationToken, Task<(string CihazAnahtari, string Hwid)?>> _kimlik;

    public BulutKdvAsistani(Func<IBulutApi> api,
        Func<CancellationToken, Task<(string CihazAnahtari, string Hwid)?>> kimlik)
    {
        _api = api;
        _kimlik = kimlik;
    }

    /// <summary>Sabit bir bulut istemcisiyle kurmak için kestirme yapıcı.</summary>
    public BulutKdvAsistani(IBulutApi api,
        Func<CancellationToken, Task<(string CihazAnahtari, string Hwid)?>> kimlik)
        : this(() => api, kimlik)
    {
    }

    /// <inheritdoc />
    public async Task<KdvAsistaniYaniti> SorAsync(KdvSorusuIstegi istek,
        CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(istek);
        string ad = (istek.UrunAdi ?? string.Empty).Trim();
        if (ad.Length == 0)
        {
            return Hata(AdBosMesaji);
        }

        (string CihazAnahtari, string Hwid)? kimlikDegeri;
        // OperationCanceledException is kept out of the filter below, so caller cancellation
        // propagates instead of reading as "not activated".
        try
        {
            kimlikDegeri = await _kimlik(ct);
        }
        catch (Exception hata) when (hata is not OperationCanceledException)
        {
            kimlikDegeri = null; // kimlik okunamazsa kasa etkinleştirilmemiş sayılır
        }

        if (kimlikDegeri is not { } kimlik)
        {
            return Hata(EtkinlestirilmemisMesaji);
        }

        try
        {
            // A blank category or barcode is sent as null, and a present one is trimmed. For
            // example, "  8690 " becomes "8690" and "   " becomes null.
            KdvAsistaniYaniti yanit = await _api().KdvSorAsync(
                istek with { UrunAdi = ad, Kategori = Bos(istek.Kategori), Barkod = Bos(istek.Barkod) },
                kimlik.CihazAnahtari, kimlik.Hwid, ct);
            // A reply with neither a suggestion nor a non-blank error message counts as empty.
            if (yanit is null || (yanit.Oneri is null && string.IsNullOrWhiteSpace(yanit.Hata)))
            {
                return Hata("VelnoZo boş yanıt döndürdü; yeniden deneyin.");
            }

            return yanit;
        }
        catch (BulutErisimHatasi)
        {
            return Hata(BaglantiYokMesaji);
        }
        catch (HttpRequestException)
        {
            return Hata(BaglantiYokMesaji);
        }
        catch (TaskCanceledException) when (!ct.IsCancellationRequested)
        {
            // A cancelled task while the caller's token is still untouched is treated as a
            // timeout. A caller-requested cancellation matches no catch and propagates.
            return Hata("Yapay zekâ zamanında yanıt vermedi; biraz sonra yeniden deneyin.");
        }
        catch (BulutLisansReddi red)
        {
            return Hata(red.Message);
        }
        catch (BulutIstekHatasi hatali)
        {
            return Hata(hatali.Message);
        }
        catch (NotSupportedException)
        {
            return Hata("KDV asistanı bu kasada kullanılamıyor.");
        }
        catch (JsonException)
        {
            return Hata("VelnoZo yanıtı okunamadı; yeniden deneyin.");
        }
    }

    /// <summary>
    /// Returns null for null, empty or whitespace-only input, and the trimmed text otherwise.
    /// </summary>
    private static string? Bos(string? s)
        => string.IsNullOrWhiteSpace(s) ? null : s.Trim();

    private static KdvAsistaniYaniti Hata(string m) => new(null, m);
}
