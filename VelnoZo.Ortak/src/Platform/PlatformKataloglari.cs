/*
 * Lists the supported platform codes with a lookup that normalizes input to their canonical
 * spelling, and defines the records describing a platform: the fields of its authorization form,
 * the endpoints it exposes and its overall definition.
 */
namespace VelnoZo.Ortak.Platform
{
    public static class PlatformKodlari
    {
        public const string Yemeksepeti = "Yemeksepeti";
        public const string GetirYemek = "GetirYemek";
        public const string TrendyolYemek = "TrendyolYemek";
        public const string MigrosYemek = "MigrosYemek";
        public const string TiklaGelsin = "TiklaGelsin";
        public const string Fuudy = "Fuudy";
        public const string VelnoZoKurye = "VelnoZoKurye";

        /// <summary>
        /// Trims and compares case-insensitively, so " getiryemek " resolves to "GetirYemek"; blank
        /// or unknown input gives null.
        /// </summary>
        public static string? Coz(string? kod) => string.IsNullOrWhiteSpace(kod)
            ? null
            : Tumu.FirstOrDefault(k => string.Equals(k, kod.Trim(), StringComparison.OrdinalIgnoreCase));

        /// <summary>
        /// Coz searches only this list, so a code left out here never resolves.
        /// </summary>
        public static IReadOnlyList<string> Tumu { get; } =
        [
            Yemeksepeti, GetirYemek, TrendyolYemek, MigrosYemek, TiklaGelsin, Fuudy,
            VelnoZoKurye,
        ];
    }

    /// <summary>Yetkilendirme formundaki tek bir alan (anahtar·etiket·gizli·zorunlu·ipucu).</summary>
    public sealed record PlatformAlani(
        string Anahtar,
        string Etiket,
        bool Gizli,
        bool Zorunlu,
        string? Ipucu = null);

    /// <summary>Platformun dışarıda uyduğu uç noktalar; yoksa null.</summary>
    public sealed record PlatformUcNoktalari(
        string? Giris,
        string? YeniSiparisler,
        string? Kabul,
        string? Red,
        string? Durum,
        string? Test);

    /// <summary>Bir platformun bilinen özellikleri.</summary>
    public sealed record PlatformTanimi(
        string Kod,
        string Ad,
        IReadOnlyList<PlatformAlani> Alanlar,
        bool Yoklama,
        bool Webhook,
        string? TabanAdres,
        PlatformUcNoktalari? UcNoktalar,
        string? DokumanNotu)
    {
        public const string DogrulamaUyarisi = "Entegrasyon dokümanı ile doğrulanmalı";

        /// <summary>
        /// Defaults to an empty list unless set in an object initializer.
        /// </summary>
        public IReadOnlyList<string> IzinliAlanAdlari { get; init; } = [];

        /// <summary>
        /// These two filters split Alanlar by Gizli, so each field appears in exactly one of them,
        /// and both are re-evaluated on every enumeration.
        /// </summary>
        public IEnumerable<PlatformAlani> GizliAlanlar => Alanlar.Where(a => a.Gizli);
        public IEnumerable<PlatformAlani> AcikAlanlar => Alanlar.Where(a => !a.Gizli);
    }
}
