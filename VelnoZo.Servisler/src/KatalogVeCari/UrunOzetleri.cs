/*
 * Immutable records for a product summary and a barcode detail; the summary works out a low-stock
 * flag and a first barcode from its own fields.
 */
namespace VelnoZo.Servisler.KatalogVeCari;

public sealed record UrunOzeti(
    Guid UrunId,
    string Ad,
    string KisaAd,
    string KategoriAdi,
    string BirimKisaAd,
    bool OndalikliMi,
    int KdvOrani,
    long SatisFiyati,
    long AlisFiyati,
    long MevcutStok,
    long KritikStok,
    bool Aktif,
    IReadOnlyList<string> Barkodlar,
    string? StokKodu = null)
{
    public override string ToString() => Ad;

    /// <summary>
    /// The check is inclusive, so a stock of 5 with a critical level of 5 counts as critical.
    /// </summary>
    public bool KritikMi => MevcutStok <= KritikStok;
    /// <summary>
    /// Null when Barkodlar is empty, so there is no index error.
    /// </summary>
    public string? IlkBarkod => Barkodlar.Count > 0 ? Barkodlar[0] : null;
}

public sealed record BarkodDetayi(Guid BarkodId, string Barkod, long Carpan, long? OzelFiyat);
