using System.Text.Json;
using System.Text.Json.Serialization;

namespace VelnoZo.Data.Ortak;

/// <summary>
/// Bir kalemde seçilmiş ürün özelliği: renk, ölçü, yanında·üstünde farkı.
/// Olduğu gibi saklanır; sonradan özellik adı, fiyatı ya da grubu değişince geçmiş bundan
/// etkilenmez.
/// </summary>
/// <param name="GrupAdi">Kalemde yan yana gösterilen üstbilgi: "Renk", "Seçenek", "Isı"...</param>
/// <param name="Ad">Seçimin adı: "Kırmızı", "Yanında", "50 cl", "Ilık".</param>
/// <param name="EkFiyat">
/// Birim fiyata eklenen tutar (Olcekler.Para ölçeğinde). Eksi değer indirimdir.
/// </param>
public sealed record SecilenOzellik(string GrupAdi, string Ad, long EkFiyat, Guid? Id = null);

/// <summary>
/// Seçimleri kaleme yazıp okuyan tek yer.
/// </summary>
public static class SatirOzellikleri
{
    /// <summary>
    /// A null naming policy keeps the JSON keys equal to the record parameter names. A null Id is
    /// left out when writing.
    /// </summary>
    private static readonly JsonSerializerOptions Secenekler =
        new() { PropertyNamingPolicy = null, DefaultIgnoreCondition = JsonIgnoreCondition.WhenWritingNull };

    /// <summary>Boş ya da özelliksiz satırda null: boş bir json dizgesi yazılmaz.</summary>
    public static string? Yaz(IReadOnlyCollection<SecilenOzellik>? ozellikler)
        => ozellikler is null || ozellikler.Count == 0
            ? null
            : JsonSerializer.Serialize(ozellikler, Secenekler);

    /// <summary>
    /// Bozuk ya da eski bir değer kasanın hareketini durdurmasın diye sessizce boş döner.
    /// </summary>
    public static IReadOnlyList<SecilenOzellik> Oku(string? json)
    {
        // Null, empty and whitespace-only values read as no options, matching Yaz, which writes
        // null for an empty list.
        if (string.IsNullOrWhiteSpace(json)) return [];
        try
        {
            // A JSON literal "null" deserializes to null and becomes an empty list here.
            return JsonSerializer.Deserialize<List<SecilenOzellik>>(json, Secenekler)
                ?? (IReadOnlyList<SecilenOzellik>)[];
        }
        catch (JsonException)
        {
            // Only JsonException is swallowed. Other exceptions still reach the caller.
            return [];
        }
    }

    /// <summary>
    /// Ad ve fark metin olarak birleşir: ad + " (+3,00 ₺)", eksi "−". Para biçimini çağıran
    /// verir.
    /// </summary>
    public static string Etiket(SecilenOzellik o, Func<long, string> paraBicimi)
        => o.EkFiyat switch
        {
            > 0 => o.Ad + " (+" + paraBicimi(o.EkFiyat) + ")",
            < 0 => o.Ad + " (−" + paraBicimi(-o.EkFiyat) + ")",
            _ => o.Ad
        };
}
