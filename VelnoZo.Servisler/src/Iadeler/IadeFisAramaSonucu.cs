/*
 * Holds one search result record whose ToString returns a single-line display label.
 */
namespace VelnoZo.Servisler.Iadeler;

public sealed record IadeFisAramaSonucu(
    Guid SatisId,
    string FisNo,
    DateTime Tarih,
    long GenelToplam,
    string OdemeOzeti)
{
    /// <summary>
    /// Tarih is treated as UTC whatever its Kind, then shown in local time, and GenelToplam is
    /// divided by 100, so 12345 prints as 123.45 (separator depends on the current culture).
    /// </summary>
    public string Etiket =>
        $"{FisNo} · {DateTime.SpecifyKind(Tarih, DateTimeKind.Utc).ToLocalTime():dd.MM HH:mm} · {GenelToplam / 100m:N2} ₺ · {OdemeOzeti}";

    public override string ToString() => Etiket;
}
