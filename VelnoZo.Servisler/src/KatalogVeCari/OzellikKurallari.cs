using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Data.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Ürün özelliklerinin yüklenmesi, sipariş satırındaki özellik seçimlerinin doğrulanması ve
/// sipariş kaydına kopyalanması.
///
/// Grup sınırı yalnız <c>EnCok</c> ile denetlenir; <c>EnCok</c> 0 ise sınır yoktur.
/// </summary>
internal static class OzellikKurallari
{
    /// <summary>İstenen özellik kimlikleri tek sorguda haritaya çevrilir. Doğrulama sırasında
    /// veritabanına tekrar tekrar gidilmez.</summary>
    public static async Task<Dictionary<Guid, UrunOzelligi>> YukleAsync(PosDbContext db,
        IEnumerable<Guid> idler, CancellationToken ct)
    {
        var liste = idler.Distinct().ToList();
        // An empty id set returns an empty map without querying the database.
        if (liste.Count == 0) return [];
        return await db.UrunOzellikleri.AsNoTracking().Where(o => liste.Contains(o.Id))
            .ToDictionaryAsync(o => o.Id, ct);
    }

    /// <summary>Seçilen özellikleri ürüne göre denetler ve sıra numarasına göre döndürür.
    /// Geçersiz seçimde <paramref name="hata"/> ile üretilen hata fırlatılır.</summary>
    public static List<UrunOzelligi> Dogrula(Urun urun, IReadOnlyList<Guid>? idler,
        IReadOnlyDictionary<Guid, UrunOzelligi> ozellikler, Func<bool, string, Exception> hata,
        IEnumerable<UrunOzellikGrubu>? gruplar = null)
    {
        idler ??= Array.Empty<Guid>();
        // Null or empty picks pass even when the product has options switched off.
        if (idler.Count == 0) return [];
        if (!urun.OzellikAktifMi)
            throw hata(false, "'" + urun.Ad + "' ürününde özellik seçimi kapalı.");
        // Duplicates are rejected here, before lookup, so the same option can never be counted
        // twice toward a group limit.
        if (idler.Distinct().Count() != idler.Count)
            throw hata(false, "'" + urun.Ad + "' satırında aynı özellik iki kez seçilmiş.");

        var secilenler = new List<UrunOzelligi>(idler.Count);
        foreach (var id in idler)
        {
            // Rejects ids missing from the map, options of another product, and inactive options
            // alike, with one message.
            if (!ozellikler.TryGetValue(id, out var ozellik) || ozellik.UrunId != urun.Id || !ozellik.Aktif)
                throw hata(false, "'" + urun.Ad + "' için seçilen bir özellik artık geçerli değil (silinmiş ya da pasif olabilir).");
            secilenler.Add(ozellik);
        }

        // At most one option with a portion coefficient above zero may be picked per line.
        if (secilenler.Count(o => o.PorsiyonKatsayisi > 0) > 1)
            throw hata(false, "'" + urun.Ad + "' satırında birden fazla porsiyon seçilmiş.");

        foreach (var grup in gruplar ?? Array.Empty<UrunOzellikGrubu>())
        {
            // Group names match after trimming and ignoring case under the current culture.
            int adet = secilenler.Count(o => GrupEsit(o.GrupAdi, grup.GrupAdi));
            // EnCok of 0 means no limit. Groups with no picks always pass; there is no minimum
            // check.
            if (grup.EnCok > 0 && adet > grup.EnCok)
                throw hata(false, $"'{urun.Ad}' — {grup.GrupAdi}: en çok {grup.EnCok} seçim yapılabilir.");
        }

        // The result is ordered by SiraNo, not by the order the ids were picked.
        return secilenler.OrderBy(o => o.SiraNo).ToList();
    }

    public static bool GrupEsit(string a, string b) =>
        string.Equals(a.Trim(), b.Trim(), StringComparison.CurrentCultureIgnoreCase);

    /// <summary>Ürünlerin özellik grupları tek sorguda ürün kimliğine göre gruplanır.</summary>
    public static async Task<ILookup<Guid, UrunOzellikGrubu>> GruplariYukleAsync(PosDbContext db,
        IEnumerable<Guid> urunIdleri, CancellationToken ct)
    {
        var liste = urunIdleri.Distinct().ToList();
        // Returns an empty lookup without querying, so callers can index it for any product id.
        if (liste.Count == 0) return Array.Empty<UrunOzellikGrubu>().ToLookup(g => g.UrunId);
        var gruplar = await db.UrunOzellikGruplari.AsNoTracking().Where(g => liste.Contains(g.UrunId))
            .ToListAsync(ct);
        return gruplar.ToLookup(g => g.UrunId);
    }

    /// <summary>Hesap ortak <c>SepetHesabi.EtkinEkFiyat</c> kuralına bırakılır.</summary>
    public static long EtkinEkFiyat(long ekFiyat, int porsiyonKatsayisi, bool malzemesiz,
        long tabanFiyat) => VelnoZo.Ortak.WebPos.SepetHesabi.EtkinEkFiyat(ekFiyat, porsiyonKatsayisi, malzemesiz, tabanFiyat);

    /// <summary>Malzemesiz seçeneğin adının başına "− " eklenir; ad zaten "−" ile başlıyorsa
    /// olduğu gibi kalır.</summary>
    public static string GorunenAd(UrunOzelligi o) => o.Malzemesiz && !o.Ad.StartsWith('−') ? "− " + o.Ad : o.Ad;

    /// <summary>Sipariş kaydına düşecek kopya; <paramref name="idIle"/> ise özellik kimliği de
    /// saklanır.</summary>
    public static List<SecilenOzellik> Kopya(IEnumerable<UrunOzelligi> secilenler, bool idIle,
        long tabanFiyat = 0) =>
        secilenler.Select(o => new SecilenOzellik(o.GrupAdi, GorunenAd(o),
            EtkinEkFiyat(o.EkFiyat, o.PorsiyonKatsayisi, o.Malzemesiz, tabanFiyat), idIle ? o.Id : null)).ToList();
}

/// <summary>Bir şablonun seçilen ürünlere yığın atanması isteği.</summary>
public sealed record SablonUygulaIstegi
{
    public Guid SablonId { get; init; }
    public IReadOnlyList<Guid> UrunIdleri { get; init; } = [];
    public IReadOnlyList<Guid> KategoriIdleri { get; init; } = [];
    public bool TumUrunler { get; init; }
    public bool KategoriyeBagla { get; init; }
    public Guid PersonelId { get; init; }
    public Guid? OnaylayanPersonelId { get; init; }
}

public sealed record OzellikAtamaSonucu(
    int UygulananSayisi,
    int BaglananKategoriSayisi,
    IReadOnlyList<string> Atlananlar);

public sealed record AtanmisUrun(Guid UrunId, string Ad, string KategoriAdi)
{
    /// <summary>
    /// Shows only the name when the record is displayed as text.
    /// </summary>
    public override string ToString() => Ad;
}

public sealed record BagliKategori(Guid KategoriId, string Ad)
{
    public override string ToString() => Ad;
}
