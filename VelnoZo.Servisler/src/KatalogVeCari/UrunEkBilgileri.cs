namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Ürünün katalog dışı ek bilgileri: marka, SKU, grup kodu, satışa kapalı / vergi hariç fiyat
/// bayrakları, kargo şirketi ve paket birimi, desi, ağırlık (gram) ve paket miktarı.
/// </summary>
public sealed record UrunEkBilgileri(
    Guid? MarkaId = null,
    string? Sku = null,
    string? GrupKodu = null,
    bool SatisaKapali = false,
    bool VergiHaricFiyat = false,
    string? KargoSirketi = null,
    string? PaketBirimi = null,
    long Desi = 0,
    long AgirlikGram = 0,
    long PaketMiktari = 0);
