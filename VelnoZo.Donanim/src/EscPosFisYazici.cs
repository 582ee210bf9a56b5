/*
 * Sends ESC/POS bytes to an IYaziciBaglantisi one job at a time. Each public method wraps the
 * matching EscPosFisSablonu builder in a delegate and passes it to GonderAsync. GonderAsync holds
 * a one-slot semaphore while it builds and sends the bytes. It turns failures other than requested
 * cancellation into FisYazdirmaException with a user-facing message. TanimsizFisYazici returns a
 * faulted task from both of its calls.
 */
namespace VelnoZo.Donanim;

/// <summary>Fişi ESC/POS baytlarına çevirip bir <see cref="IYaziciBaglantisi"/> üzerinden yolluyor.</summary>
public sealed class EscPosFisYazici : IFisYazici
{
    private readonly IYaziciBaglantisi _baglanti;
    /// <summary>
    /// Fixed at construction and passed to every builder.
    /// </summary>
    private readonly FisSablonSecenekleri _secenekler;

    // Aynı bağlantıya giden gönderimleri sıraya sokar.
    private readonly SemaphoreSlim _sira = new(1, 1);

    public EscPosFisYazici(IYaziciBaglantisi baglanti, FisSablonSecenekleri? secenekler = null)
    {
        _baglanti = baglanti ?? throw new ArgumentNullException(nameof(baglanti));
        _secenekler = secenekler ?? new FisSablonSecenekleri();
    }

    public Task YazdirAsync(FisVerisi fis, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(fis);
        // Argument checks run before any Task is returned; the bytes are built later, inside the
        // lock.
        return GonderAsync(() => EscPosFisSablonu.Olustur(fis, _secenekler),
            "Fiş yazdırılamadı. Satış kaydedildi; yazıcıyı kontrol edip fişi yeniden yazdırabilirsiniz.", ct);
    }

    /// <summary>
    /// The drawer command uses the pin from the options and waits in the same queue as receipts.
    /// </summary>
    public Task CekmeceAcAsync(CancellationToken ct = default) =>
        GonderAsync(() => EscPosFisSablonu.CekmeceAcmaKomutu(_secenekler.CekmecePini),
            "Para çekmecesi açılamadı. Yazıcı bağlantısını kontrol edin.", ct);

    public Task RaporYazdirAsync(string baslik, IReadOnlyList<string> satirlar, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(satirlar);
        return GonderAsync(() => EscPosFisSablonu.RaporOlustur(baslik, satirlar, _secenekler),
            "Rapor yazdırılamadı. Yazıcıyı kontrol edip yeniden deneyin.", ct);
    }

    public Task QrEtiketiYazdirAsync(string baslik, string adres, IReadOnlyList<string> satirlar, CancellationToken ct = default) =>
        GonderAsync(() => EscPosFisSablonu.QrEtiketiOlustur(baslik, adres, satirlar, _secenekler),
            "QR etiketi yazdırılamadı. Yazıcıyı kontrol edin.", ct);

    public Task HazirlikFisiYazdirAsync(HazirlikFisi fis, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(fis);
        return GonderAsync(() => EscPosFisSablonu.HazirlikOlustur(fis, _secenekler),
            "Hazırlık fişi yazdırılamadı. Yazıcıyı kontrol edin.", ct);
    }

    /// <summary>
    /// Baytı üretmek <b>ve</b> göndermek kilidin içinde. İptal dışındaki hatalar
    /// kullanıcı mesajıyla <see cref="FisYazdirmaException"/> olarak fırlatılır.
    /// </summary>
    private async Task GonderAsync(Func<byte[]> uret, string mesaj, CancellationToken ct)
    {
        // The wait is outside try, so a cancelled wait throws without releasing a slot it never
        // took.
        await _sira.WaitAsync(ct).ConfigureAwait(false);
        try
        {
            // Builder exceptions, such as Tampon's width check, are wrapped the same way as send
            // errors.
            var baytlar = uret();
            await _baglanti.GonderAsync(baytlar, ct).ConfigureAwait(false);
        }
        catch (OperationCanceledException) when (ct.IsCancellationRequested)
        {
            // Rethrown unchanged only when this call's token was cancelled; a cancellation from
            // any other source is wrapped below.
            throw;
        }
        catch (FisYazdirmaException)
        {
            // Already carries a user message, so it is rethrown and not wrapped again.
            throw;
        }
        catch (Exception ex)
        {
            // The operation's message plus the inner message; the original exception becomes
            // InnerException.
            throw new FisYazdirmaException(mesaj + " Ayrıntı: " + ex.Message, ex);
        }
        finally
        {
            _sira.Release();
        }
    }
}

/// <summary>Yazıcı tanımlı değilken kullanılan, her çağrıda hata döndüren fiş yazıcı.</summary>
internal sealed class TanimsizFisYazici : IFisYazici
{
    private const string Mesaj = "Fiş yazıcısı tanımlı değil. Ayarlar'dan bir yazıcı seçin. Satış kaydedildi.";

    /// <summary>
    /// Task.FromException returns a faulted task instead of throwing, so callers see the error when
    /// they await.
    /// </summary>
    public Task YazdirAsync(FisVerisi fis, CancellationToken ct = default) =>
        Task.FromException(new FisYazdirmaException(Mesaj));

    public Task CekmeceAcAsync(CancellationToken ct = default) =>
        Task.FromException(new FisYazdirmaException(Mesaj));
}
