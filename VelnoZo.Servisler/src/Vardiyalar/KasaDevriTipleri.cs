using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.Vardiyalar;

/// <summary>
/// Devir akisinin iki tamamlayici eylemi icin paylasilan istek sozlesmesi.
/// </summary>
public sealed class KasaDevriIstegi
{
    /// <summary>Bagisikli anahtar.</summary>
    public Guid IstekId { get; init; }

    /// <summary>Devir edilen acik vardiya.</summary>
    public Guid VardiyaId { get; init; }

    /// <summary>Otomatik yolda kasa sayici, bekleyen akista onaylayici.</summary>
    public Guid PersonelId { get; init; }

    /// <summary>
    /// Bekleyen akistaki onaylayan.
    /// </summary>
    public Guid? OnaylayanPersonelId { get; init; }

    /// <summary>Kapatilan parcanin sayilan nakiti.</summary>
    public long SayilanNakit { get; init; }

    /// <summary>
    /// Acilan vardiyaya devredilen nakit.
    /// </summary>
    public long DevredilenNakit { get; init; }

    /// <summary>Devralan personel; bos olabilir.</summary>
    public Guid? DevralanPersonelId { get; init; }

    /// <summary>Aciklama ve denetim kaydina gecer.</summary>
    public string? Aciklama { get; init; }
}

/// <summary>
/// Kasa devri isleminin sonucu.
/// </summary>
/// <param name="KapananRapor">Kapatilan parcanin Z raporu.</param>
/// <param name="YeniVardiyaId">Acilan vardiyanin kimligi; istemci oturumunu ona baglar.</param>
/// <param name="DevredilenNakit">Acilana devredilen nakit.</param>
/// <param name="KasadanAlinanNakit">Kasadan cekilen; cekmecede SayilanNakit ile DevredilenNakit arasindaki fark.</param>
/// <param name="ZatenKayitliydi">
/// Bagisikli yenilemede true; cagri yine basarilidir.
/// </param>
public sealed record KasaDevriSonucu(
    ZRaporu KapananRapor,
    Guid YeniVardiyaId,
    long DevredilenNakit,
    long KasadanAlinanNakit,
    bool ZatenKayitliydi);
