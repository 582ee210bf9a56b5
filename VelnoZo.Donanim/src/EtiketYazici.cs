/*
 * Prints receipts, reports, QR labels and preparation slips on a label printer. Each one is first
 * turned into text lines, then wrapped in TSPL or ZPL through EtiketSablonu and sent over the
 * injected connection. The paper width from the options is passed to the template, and cash drawer
 * requests always fail.
 */
namespace VelnoZo.Donanim;

/// <summary>
/// Etiket/mini yazici: fisi duz metne cevirip TSPL veya ZPL komutlarina sarar.
/// Para cekmecesi desteklenmez.
/// Kâğıt 58 mm (2 inç) veya 80 mm — <see cref="FisSablonSecenekleri.KagitGenisligi"/> belirler.
/// </summary>
public sealed class EtiketYazici : IFisYazici
{
    readonly IYaziciBaglantisi _baglanti;
    readonly YaziciDili _dil;
    readonly FisSablonSecenekleri _secenekler;
    /// <summary>
    /// Any paper width other than Mm58 is treated as 80 mm.
    /// </summary>
    int GenislikMm => _secenekler.KagitGenisligi == KagitGenisligi.Mm58 ? 58 : 80;

    public EtiketYazici(IYaziciBaglantisi baglanti, YaziciDili dil, FisSablonSecenekleri? secenekler = null)
    {
        this._baglanti = baglanti;
        this._dil = dil;
        _secenekler = secenekler ?? new FisSablonSecenekleri();
    }

    /// <summary>
    /// Only Zpl selects ZPL; every other language value falls back to TSPL.
    /// </summary>
    byte[] Uret(IReadOnlyList<string> satirlar, string? qr = null)
        => _dil == YaziciDili.Zpl
            ? EtiketSablonu.Zpl(satirlar, qr, GenislikMm)
            : EtiketSablonu.Tspl(satirlar, qr, GenislikMm);

    async Task Gonder(byte[] veri, string mesaj, CancellationToken ct)
    {
        // Cancellation and errors that are already FisYazdirmaException pass through untouched.
        // Everything else is wrapped with the caller's message plus the original error text.
        try { await _baglanti.GonderAsync(veri, ct).ConfigureAwait(false); }
        catch (Exception ex) when (ex is not OperationCanceledException and not FisYazdirmaException)
        { throw new FisYazdirmaException(mesaj + " Ayrıntı: " + ex.Message, ex); }
    }

    public Task YazdirAsync(FisVerisi fis, CancellationToken ct = default)
        => Gonder(Uret(EscPosFisSablonu.MetinOlustur(fis, _secenekler)), "Fiş etiket yazıcısına basılamadı.", ct);

    /// <summary>
    /// Returns a faulted task instead of throwing, so callers see the error only when awaiting; the
    /// token is not used.
    /// </summary>
    public Task CekmeceAcAsync(CancellationToken ct = default)
        => Task.FromException(new FisYazdirmaException("Etiket yazıcısında para çekmecesi yok."));

    /// <summary>
    /// The title becomes the first printed line, and no QR code is added.
    /// </summary>
    public Task RaporYazdirAsync(string baslik, IReadOnlyList<string> satirlar, CancellationToken ct = default)
        => Gonder(Uret([baslik, .. satirlar]), "Rapor etiket yazıcısına basılamadı.", ct);

    /// <summary>
    /// The address becomes the QR payload, printed below the title and lines.
    /// </summary>
    public Task QrEtiketiYazdirAsync(string baslik, string adres, IReadOnlyList<string> satirlar, CancellationToken ct = default)
        => Gonder(Uret([baslik, .. satirlar], adres), "QR etiketi basılamadı.", ct);

    public Task HazirlikFisiYazdirAsync(HazirlikFisi fis, CancellationToken ct = default)
        => Gonder(Uret(EscPosFisSablonu.HazirlikMetniOlustur(fis, _secenekler)), "Hazırlık fişi basılamadı.", ct);
}
