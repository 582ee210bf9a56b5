namespace VelnoZo.Ortak.AnlikBildirim;

/// <summary>
/// Anlık olarak iletilen bir olay: türü, ilgili kaydın kimliği ve sıra numarası.
/// </summary>
public sealed record KasaBildirimi(string Tur, Guid KayitId, long Sira);

/// <summary>
/// Anlık bildirimlerin yöntem adı ve işletmeye özel grup adı.
/// </summary>
public static class KasaBildirimKanali
{
    public const string YeniIsYontemi = "YeniIs";

    /// <summary>
    /// "N" gives 32 hex digits without hyphens, e.g. "isletme:" plus 32 characters.
    /// </summary>
    public static string Grup(Guid isletmeId) => "isletme:" + isletmeId.ToString("N");
}
