/*
 * Pairs a rule with its scope's display name for the list, derives the summary, and shows "Tüm
 * ürünler" when no scope is given.
 */
using VelnoZo.Data.Varliklar;

namespace VelnoZo.Servisler.Kampanyalar;

/// <summary>Kampanya listesi için görüntüleme modeli.</summary>
public sealed record KampanyaOzeti(KampanyaKurali Kural, string? KapsamAdi)
{
    public Guid Id => Kural.Id;
    public string Ad => Kural.Ad;
    public bool Aktif => Kural.Aktif;
    public string Ozet => KampanyaMotoru.Ozet(Kural);
    public string Kapsam => KapsamAdi ?? "Tüm ürünler";
}
