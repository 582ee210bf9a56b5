/*
 * Immutable records that carry a priced basket: one record per line, with its quantity, amounts,
 * campaign and error text, and a totals record that also carries discount, coupon and stamp fields
 * and an error list.
 */
namespace VelnoZo.Ortak.WebPos;

/// <summary>
/// Holds one line's result; all amounts are whole long values, and Hata carries that line's own
/// error text.
/// </summary>
public sealed record SepetSatirSonucu(
    int Sira,
    Guid UrunId,
    string UrunAdi,
    long Miktar,
    long BirimFiyat,
    long Brut,
    long SatirIndirimi,
    Guid? KampanyaId,
    string KampanyaAdi,
    long KampanyaIndirimi,
    long Net,
    IReadOnlyList<string> Ozellikler,
    string Hata);

public sealed record SepetSonucu(
    IReadOnlyList<SepetSatirSonucu> Satirlar,
    long AraToplam,
    long KampanyaToplami,
    long SatirIndirimToplami,
    long FisIndirimi,
    string KuponKodu,
    long KuponIndirimi,
    string KuponHatasi,
    Guid? DamgaKartiId,
    long DamgaIndirimi,
    string DamgaHatasi,
    long NetToplam,
    long GenelToplam,
    IReadOnlyList<string> Hatalar)
{
    /// <summary>
    /// Depends only on Hatalar being empty; the per-line Hata, KuponHatasi and DamgaHatasi strings
    /// are not checked here.
    /// </summary>
    public bool Gecerli => Hatalar.Count == 0;
}
