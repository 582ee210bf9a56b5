namespace VelnoZo.Servisler.Raporlar;

/// <summary>
/// Mal alım raporunda bir fatura ürün satırı.
/// </summary>
/// <param name="BelgeTarihi">Fatura tarihi.</param>
/// <param name="Tedarikci">Tedarikçi cari ünvanı.</param>
/// <param name="VergiNo">Tedarikçi vergi numarası.</param>
/// <param name="VergiDairesi">Tedarikçi vergi dairesi adı.</param>
/// <param name="BelgeNo">Fatura numarası.</param>
/// <param name="UrunAdi">Ürün adı.</param>
/// <param name="Barkod">Ürün barkodu.</param>
/// <param name="Miktar">Miktar.</param>
/// <param name="BirimKisaAd">Satırın birim kısa adı.</param>
/// <param name="BirimFiyat">Birim fiyat.</param>
/// <param name="KdvOrani">Uygulanan KDV oranı.</param>
/// <param name="SatirToplami">Satır KDV hariç toplamı.</param>
/// <param name="KdvTutari">Satırın KDV tutarı.</param>
public sealed record AlisRaporSatiri(
    DateTime BelgeTarihi,
    string Tedarikci,
    string? VergiNo,
    string? VergiDairesi,
    string BelgeNo,
    string UrunAdi,
    string? Barkod,
    long Miktar,
    string? BirimKisaAd,
    long BirimFiyat,
    int KdvOrani,
    long SatirToplami,
    long KdvTutari)
{
    /// <summary>
    /// Satırın KDV dahil toplamı.
    /// </summary>
    public long KdvDahil => SatirToplami + KdvTutari;
}
