namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// POS ekranındaki ana ürün kategorilerini taşır (v1.11.10). Veritabanındaki
/// <c>Kategori</c> satırlarından ürün arayüzüne geçiş katmanıdır — tablet/web istemcileri
/// kategorileri aktif ürünlerden türetmek yerine doğrudan bu sözleşmeyle alır. Sahiplik
/// (IsletmeId/OlusturanKullaniciId) sunucu tarafından bağlamdan türetilir. Bu DTO kategori
/// yönetimi ve ürün formundaki seçim kaynağıdır.
/// </summary>
public sealed record KategoriDto(
    string Ad,
    string Renk,
    string Ikon,
    int SiraNo,
    bool HizliSatistaGoster)
{
    /// <summary>
    /// v1.12.43 — Bu kategorideki ürünlerin Kafe modunda gösterilip gösterilmeyeceği.
    /// Varsayılan true (restoranda gösterilen ürünlerin Kafe'de de görünmesi beklenir);
    /// kullanıcı Kafe için daraltmak isterse kapatılır.
    /// </summary>
    public bool KafeModundaGoster { get; init; } = true;

    /// <summary>
    /// v1.12.43 — Kategori Kafe'de gösterilirken sıralama numarası.
    /// </summary>
    public int KafeSiraNo { get; init; }

    /// <summary>
    /// v1.12.43 — Bu kategorideki ürünlerin QR menüde gösterilip gösterilmeyeceği.
    /// </summary>
    public bool QrMenudeGoster { get; init; } = true;

    /// <summary>v1.12.43 — Kategori QR menüde gösterilirken sıralama numarası.</summary>
    public int QrSiraNo { get; init; }
}
