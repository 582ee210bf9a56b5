/*
 * Stamps each order item with the preparation section read from its product, then splits the items
 * into one order per section. BolumleriIsleAsync calls BolumleriGetirAsync to load the sections
 * for the distinct product ids in a single query, then copies each item with its normalized
 * section. Grupla then groups the items by section using SiparisBolumleri.Karsilastirici and
 * orders the groups by an optional configured sequence.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Ayarlar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.MasaSatis;

// Bir siparişin kalemlerini ürünün hazırlanma bölümüne (HazirlanmaBolumu) göre mutfak/bar gibi
// bölümlere dağıtan yardımcı.
public sealed record YonlendirilecekKalem(
    Guid UrunId,
    string UrunAdi,
    long Miktar,
    bool OndalikliMi,
    IReadOnlyList<string> Ozellikler,
    string? Not)
{
    public string? Bolum { get; init; }

    public string? Kurs { get; init; }

    public Guid? KalemId { get; init; }
}

public sealed record BolumSiparisi(string Bolum, IReadOnlyList<YonlendirilecekKalem> Kalemler);

public static class SiparisYonlendirici
{
    // Verilen ürünlerin hazırlanma bölümlerini ürün kimliğine göre döndürür.
    public static async Task<IReadOnlyDictionary<Guid, string?>> BolumleriGetirAsync(
        PosDbContext db,
        IEnumerable<Guid> urunIdleri,
        CancellationToken ct = default)
    {
        var idler = urunIdleri.Distinct().ToList();
        // An empty id list returns an empty dictionary without querying the database.
        if (idler.Count == 0) return new Dictionary<Guid, string?>();

        // Sorgu filtreleri atlanır; bölüm bilgisi filtre dışında kalan ürünler için de okunur.
        return await db.Urunler.IgnoreQueryFilters().AsNoTracking()
            .Where(u => idler.Contains(u.Id))
            .Select(u => new { u.Id, u.HazirlanmaBolumu })
            .ToDictionaryAsync(u => u.Id, u => u.HazirlanmaBolumu, ct);
    }

    // Her kalemin bölümünü ürününden okur ve Normallestir'den geçirir.
    public static async Task<IReadOnlyList<YonlendirilecekKalem>> BolumleriIsleAsync(
        PosDbContext db,
        IReadOnlyList<YonlendirilecekKalem> kalemler,
        CancellationToken ct = default)
    {
        var bolumler = await BolumleriGetirAsync(db, kalemler.Select(k => k.UrunId), ct);
        // A product absent from the lookup yields null here, and that null is passed to
        // Normallestir.
        return kalemler.Select(k => k with { Bolum = SiparisBolumleri.Normallestir(bolumler.GetValueOrDefault(k.UrunId)) }).ToList();
    }

    /// <summary>
    /// Groups are ordered by their position in tanimliSira, then by name within equal positions.
    /// For example, with sira ["Mutfak","Bar"] and groups Bar, Pasta and null, Bar gets 1, Pasta
    /// gets int.MaxValue - 1 and null gets int.MaxValue.
    /// </summary>
    public static IReadOnlyList<BolumSiparisi> Grupla(
        IEnumerable<YonlendirilecekKalem> kalemler,
        IReadOnlyList<string>? tanimliSira = null)
    {
        var sira = tanimliSira ?? Array.Empty<string>();
        int SiraIndeksi(string? b)
        {
            // The null-section group sorts after every named section, including sections missing
            // from the list.
            if (b is null) return int.MaxValue;
            for (var i = 0; i < sira.Count; i++)
            {
                if (SiparisBolumleri.Karsilastirici.Equals(sira[i], b)) return i;
            }
            return int.MaxValue - 1;
        }

        return kalemler
            .Where(k => k.Miktar > 0)
            .GroupBy(k => SiparisBolumleri.Normallestir(k.Bolum), SiparisBolumleri.Karsilastirici)
            .Select(g => new
            {
                // Grup adı, tanımlı sırada karşılığı varsa oradaki yazımıyla gösterilir.
                Ad = g.Key is null
                    ? null
                    : sira.FirstOrDefault(s => SiparisBolumleri.Karsilastirici.Equals(s, g.Key)) ?? g.Key,
                Kalemler = g.ToList()
            })
            .OrderBy(g => SiraIndeksi(g.Ad))
            .ThenBy(g => g.Ad, SiparisBolumleri.Karsilastirici)
            .Select(g => new BolumSiparisi(g.Ad!, g.Kalemler))
            .ToList();
    }
}
