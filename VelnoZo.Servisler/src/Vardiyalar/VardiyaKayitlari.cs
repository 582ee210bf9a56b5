/*
 * Immutable record bundling three read-only lists of receipt, cash-movement and log records under
 * one Guid.
 */
namespace VelnoZo.Servisler.Vardiyalar;

public sealed record VardiyaKayitlari(
    Guid VardiyaId,
    IReadOnlyList<VardiyaFisKaydi> Fisler,
    IReadOnlyList<VardiyaKasaHareketKaydi> KasaHareketleri,
    IReadOnlyList<VardiyaLogKaydi> Loglar);
