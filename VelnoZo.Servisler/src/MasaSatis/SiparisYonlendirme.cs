/*
 * Read-only records for a takeaway order's status line and a table receipt's discounts, each with
 * a derived display or total value.
 */
using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.MasaSatis;

public sealed record GelAlDurumu(
    Guid AdisyonId,
    int SiparisNo,
    string? MusteriAdi,
    SiparisHazirlikDurumu Durum,
    bool Odendi,
    DateTime AcilisZamani)
{
    public string Baslik
        => $"#{SiparisNo}{(string.IsNullOrWhiteSpace(MusteriAdi) ? "" : " · " + MusteriAdi)}";
}

public sealed record MasaFisIndirimi(
    string? KuponKodu,
    long KuponIndirimi,
    Guid? DamgaKartiId,
    long DamgaIndirimi,
    long YeniToplam,
    long Kalan)
{
    public long ToplamIndirim => KuponIndirimi + DamgaIndirimi;
}
