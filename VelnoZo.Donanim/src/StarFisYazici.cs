/*
 * Prints to Star printers by building the usual ESC/POS bytes with EscPosFisSablonu and converting
 * them with StarCevirici before they reach the connection. Each public method only picks an
 * ESC/POS builder and an error message, then goes through Gonder.
 */
namespace VelnoZo.Donanim;

/// <summary>Star yazıcıları (TSP/mC-Print): ESC/POS akışı Star'ın native diline çevrilip basılır.</summary>
public sealed class StarFisYazici : IFisYazici
{
    readonly IYaziciBaglantisi _baglanti;
    readonly FisSablonSecenekleri _secenekler;

    public StarFisYazici(IYaziciBaglantisi baglanti, FisSablonSecenekleri? secenekler = null)
    {
        _baglanti = baglanti;
        _secenekler = secenekler ?? new FisSablonSecenekleri();
    }

    async Task Gonder(byte[] escpos, string mesaj, CancellationToken ct)
    {
        // Conversion runs inside the try, so a failure while converting is wrapped the same way as
        // a send failure. Cancellation and existing FisYazdirmaException errors are rethrown
        // unchanged.
        try { await _baglanti.GonderAsync(StarCevirici.Cevir(escpos), ct).ConfigureAwait(false); }
        catch (Exception ex) when (ex is not OperationCanceledException and not FisYazdirmaException)
        { throw new FisYazdirmaException(mesaj + " Ayrıntı: " + ex.Message, ex); }
    }

    public Task YazdirAsync(FisVerisi fis, CancellationToken ct = default)
        => Gonder(EscPosFisSablonu.Olustur(fis, _secenekler), "Fiş yazdırılamadı (Star).", ct);
    /// <summary>
    /// The drawer command is built in ESC/POS with the configured pin, then converted like any
    /// other stream.
    /// </summary>
    public Task CekmeceAcAsync(CancellationToken ct = default)
        => Gonder(EscPosFisSablonu.CekmeceAcmaKomutu(_secenekler.CekmecePini), "Çekmece açılamadı (Star).", ct);
    public Task RaporYazdirAsync(string baslik, IReadOnlyList<string> satirlar, CancellationToken ct = default)
        => Gonder(EscPosFisSablonu.RaporOlustur(baslik, satirlar, _secenekler), "Rapor yazdırılamadı (Star).", ct);
    public Task QrEtiketiYazdirAsync(string baslik, string adres, IReadOnlyList<string> satirlar, CancellationToken ct = default)
        => Gonder(EscPosFisSablonu.QrEtiketiOlustur(baslik, adres, satirlar, _secenekler), "QR etiketi yazdırılamadı (Star).", ct);
    public Task HazirlikFisiYazdirAsync(HazirlikFisi fis, CancellationToken ct = default)
        => Gonder(EscPosFisSablonu.HazirlikOlustur(fis, _secenekler), "Hazırlık fişi yazdırılamadı (Star).", ct);
}
