/*
 * Wraps one goods-receipt detail for window binding. The constructor builds the row view models
 * and the VAT breakdown text once, while the other properties format the detail's fields each time
 * they are read.
 */
using VelnoZo.Servisler.Raporlar;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Pencere binding'lerini okunabilir tutan tek mal kabul belgesi görünüm modeli.</summary>
public sealed class MalKabulBelgesiGorunumu
{
    public MalKabulBelgesiGorunumu(MalKabulBelgeDetayi detay)
    {
        Detay = detay ?? throw new ArgumentNullException(nameof(detay));
        Satirlar = detay.Satirlar.Select(s => new MalKabulBelgeSatirGorunumu(s)).ToList();
        // Each VAT breakdown entry becomes one text line with its rate, base amount and VAT
        // amount.
        KdvSatirlari = detay.KdvDokumu
            .Select(k => $"KDV {MalKabulBelgesiCiktisi.Oran(k.KdvOrani)} (matrah {Bicim.Para(k.Matrah)}): {Bicim.Para(k.Kdv)}")
            .ToList();
    }

    public MalKabulBelgeDetayi Detay { get; }
    public string BelgeNo => Detay.BelgeNo;
    public string TedarikciAdi => Detay.TedarikciAdi;
    public string VergiBilgisi => Detay.VergiBilgisi.Length > 0 ? Detay.VergiBilgisi : "Vergi bilgisi girilmemiş";
    /// <summary>
    /// Blank phone or address parts are dropped, so when both are blank the text is empty and
    /// IletisimVar is false.
    /// </summary>
    public string IletisimMetni => string.Join(" · ", new[] { Detay.TedarikciTelefon, Detay.TedarikciAdres }
        .Where(x => !string.IsNullOrWhiteSpace(x)));
    public bool IletisimVar => IletisimMetni.Length > 0;
    /// <summary>
    /// The stored date is treated as UTC whatever its Kind, so the local date shown can differ near
    /// midnight.
    /// </summary>
    public string BelgeTarihiMetni => DateTime.SpecifyKind(Detay.BelgeTarihi, DateTimeKind.Utc)
        .ToLocalTime().ToString("dd.MM.yyyy", Bicim.Tr);
    public string KayitMetni => YonetimBicim.Tarih(Detay.OnayZamani);
    public string PersonelMetni => Detay.PersonelAdi ?? "—";
    public IReadOnlyList<MalKabulBelgeSatirGorunumu> Satirlar { get; }
    public IReadOnlyList<string> KdvSatirlari { get; }
    public string AraToplamMetni => Bicim.Para(Detay.AraToplam);
    public string KdvToplamMetni => Bicim.Para(Detay.KdvToplam);
    public string GenelToplamMetni => Bicim.Para(Detay.GenelToplam);
    public string KalemSayisiMetni => $"{Detay.Satirlar.Count} kalem";
    /// <summary>
    /// Blank or whitespace-only text returns null instead of the raw value.
    /// </summary>
    public string? Aciklama => string.IsNullOrWhiteSpace(Detay.Aciklama) ? null : Detay.Aciklama;
}
