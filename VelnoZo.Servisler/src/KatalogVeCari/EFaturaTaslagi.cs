/*
 * Holds parsed invoice data as immutable positional records, with a header record that carries its
 * line items as a read-only list, so values are fixed once built.
 */
namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// UBL-TR 2.1 XML'den ayrıştırılmış e-Fatura.
/// Para değerleri kuruş (tam sayı).
/// </summary>
public sealed record EFaturaTaslagi(
    string Ettn,
    string FaturaNo,
    DateTime FaturaTarihi,
    string GondericiVkn,
    string GondericiUnvan,
    long OdenecekTutar,
    long KdvToplam,
    IReadOnlyList<EFaturaKalemTaslagi> Kalemler);

/// <summary>
/// Line-item summary whose nullable UrunId and EslesenUrunAdi may be left null, unlike the required
/// name, quantity, price and total.
/// </summary>
public sealed record EFaturaKalemOzeti(
    Guid Id,
    int SiraNo,
    string UrunAdi,
    string? Barkod,
    long Miktar,
    long BirimFiyat,
    int KdvOrani,
    long Tutar,
    Guid? UrunId,
    string? EslesenUrunAdi);
