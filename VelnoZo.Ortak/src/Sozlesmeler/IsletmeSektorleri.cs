/*
 * Helpers for the IsletmeSektoru enum: a validity check, display names, and a fixed ordered list
 * of sectors.
 */
using System.Collections.Generic;

namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>İşletme sektörü yardımcıları.</summary>
public static class IsletmeSektorleri
{
    /// <summary>
    /// Null, or a numeric value that is not a named member, is invalid.
    /// </summary>
    public static bool GecerliMi(IsletmeSektoru? s) => s is not null && System.Enum.IsDefined(s.Value);

    /// <summary>Sektörün görünen adı.</summary>
    public static string Ad(IsletmeSektoru? s) => s switch
    {
        IsletmeSektoru.Kafe     => "Kafe",
        IsletmeSektoru.Restoran => "Restoran",
        IsletmeSektoru.Market   => "Market",
        IsletmeSektoru.Bufe     => "Büfe",
        IsletmeSektoru.Pastane  => "Pastane",
        IsletmeSektoru.Firin    => "Fırın",
        IsletmeSektoru.Bar      => "Bar",
        IsletmeSektoru.Diger    => "Diğer",
        _ => "—",
    };

    /// <summary>
    /// Lists the eight sectors that Ad names, in a fixed order.
    /// </summary>
    public static IReadOnlyList<IsletmeSektoru> Tumu { get; } =
        [IsletmeSektoru.Kafe, IsletmeSektoru.Restoran, IsletmeSektoru.Market, IsletmeSektoru.Bufe,
         IsletmeSektoru.Pastane, IsletmeSektoru.Firin, IsletmeSektoru.Bar, IsletmeSektoru.Diger];
}
