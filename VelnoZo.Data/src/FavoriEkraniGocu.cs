using System.Globalization;
using System.Text.RegularExpressions;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Data;

/// <summary>
/// Ayrı "Favori Ekranı" eklenmeden önceki kurulumlarda Favoriler ve kategori bazlı Hızlı Menü'deki
/// ürünleri bir defaya mahsus Favori Ekranı'na taşır. Anahtarın varlığı görevin daha önce yapıldığını
/// gösterir; böylece bir sekme yeniden tanımlanır veya ürün çıkarılırsa görev bir daha ürünleri
/// geri getirmez.
///
/// Taşıma öncelik sırasıyla çalışır ve bir ürün bir sekmeye yalnızca bir kez yerleşir:
///   1. Favoriler (hızlı tuş sırası olan ürünler, "Favoriler" sekmesine)
///   2. Kategori Hızlı Menü'sü (kategoriyle aynı ad ve renkle)
/// </summary>
public static class FavoriEkraniGocu
{
    public const string Isaret = "Kurulum.Goc.FavoriEkrani";
    public const string VarsayilanSekmeAdi = "Favoriler";
    /// <summary>Bir sekmeye yerleştirilebilecek en fazla döşeme sayısı.</summary>
    public const int AzamiDoseme = 500;
    private const int AzamiSekmeAdi = 40;
    private static readonly Regex RenkDeseni = new("^#[0-9A-Fa-f]{6}$", RegexOptions.Compiled);
    /// <summary>tr-TR karşılaştırıcı — Türkçe büyük/küçük harf (İ/i, Ş/ş) farkında eşleştirme.</summary>
    private static readonly StringComparer Tr = StringComparer.Create(
        CultureInfo.GetCultureInfo("tr-TR"), ignoreCase: true);

    /// <returns>Taşınan döşeme sayısı (yalnızca ne yapıldığını raporlamak için).</returns>
    public static async Task<int> UygulaAsync(PosDbContext db, CancellationToken ct = default)
    {
        ArgumentNullException.ThrowIfNull(db);

        // Query filters are ignored so that a marker row hidden by a filter still counts as
        // already done.
        var zatenYapildi = await db.Ayarlar.IgnoreQueryFilters()
            .AnyAsync(a => a.Anahtar == Isaret, ct);
        if (zatenYapildi) return 0;

        var dosemeSayisi = 0;
        var sekmeSayisi = 0;

        // Mevcut sekmeler döşemeleriyle birlikte yüklenir; aynı adlı bir sekme varsa ürünler ona eklenir.
        var mevcutSekmeler = await db.FavoriSekmeleri
            .Include(s => s.Dosemeler)
            .OrderBy(s => s.SiraNo)
            .ToListAsync(ct);
        // New tabs are numbered after the highest existing order value. Existing tabs keep their
        // positions.
        var sira = mevcutSekmeler.Count == 0 ? 0 : mevcutSekmeler.Max(s => s.SiraNo);

        // 1) Eski Favoriler → hızlı tuş sırası olan ürünler, sıraya ve ada göre.
        {
            var favoriUrunIdleri = await db.Urunler.AsNoTracking()
                .Where(u => u.HizliTusSirasi != null)
                .OrderBy(u => u.HizliTusSirasi).ThenBy(u => u.Ad)
                .Select(u => u.Id)
                .ToListAsync(ct);
            if (favoriUrunIdleri.Count > 0)
                HazirlaDoseme(VarsayilanSekmeAdi, null, favoriUrunIdleri);
        }

        var favoriKategoriler = await db.Kategoriler.AsNoTracking()
            .Where(k => k.HizliSatistaGoster)
            .OrderBy(k => k.SiraNo).ThenBy(k => k.Ad)
            .Select(k => new { k.Id, k.Ad, k.Renk, k.MenuModu })
            .ToListAsync(ct);

        // 2) Kategori Hızlı Menü'leri → ilgili kategori sekmesinin içine taşınır.
        if (favoriKategoriler.Count > 0)
        {
            // Yalnızca göçe giren kategorilerin menü/öğe kayıtları okunur.
            var kategoriIdleri = favoriKategoriler.Select(k => k.Id).ToList();
            var menular = await db.KategoriMenuUrunleri.AsNoTracking()
                .Where(m => kategoriIdleri.Contains(m.KategoriId) && !m.Urun!.Silindi)
                .OrderBy(m => m.SiraNo)
                .Select(m => new { m.KategoriId, m.UrunId })
                .ToListAsync(ct);

            var kategoriUrunleri = await db.Urunler.AsNoTracking()
                .Where(u => u.Aktif && u.KategoriId != null && kategoriIdleri.Contains(u.KategoriId.Value))
                .Select(u => new { u.Id, u.KategoriId, u.HizliTusEtiketi, u.KisaAd, u.Ad })
                .ToListAsync(ct);

            foreach (var k in favoriKategoriler)
            {
                // Distinct stops a product listed twice in one category menu from being placed
                // twice.
                var liste = menular.Where(s => s.KategoriId == k.Id).Select(s => s.UrunId).Distinct().ToList();
                // For categories outside the "Selected Products" mode, the menu list comes first
                // in its own order. After it come the category's other active products, sorted by
                // label.
                if (k.MenuModu != KategoriMenuModu.SecilenUrunler)
                {
                    // Seçilen Ürünler modunda olmayan kategorilerde, listede olmayan aktif ürünler de
                    // etiketlerine göre sıralanıp eklenir.
                    liste.AddRange(kategoriUrunleri
                        .Where(u => u.KategoriId == k.Id && !liste.Contains(u.Id))
                        .OrderBy(u => Etiket(u.HizliTusEtiketi, u.KisaAd, u.Ad), Tr)
                        .Select(u => u.Id));
                }
                if (liste.Count > 0) HazirlaDoseme(k.Ad, k.Renk, liste);
            }
        }

        // İşaret kaydedilirken güncelleme hatası olursa değişiklikler bırakılır; işaret yazılmadığından görev sonra yeniden çalışır.
        db.Ayarlar.Add(new Ayar
        {
            Anahtar = Isaret,
            Deger = DateTime.UtcNow.ToString("O", CultureInfo.InvariantCulture),
            Aciklama = $"Favoriler ve Hızlı Menü, Favori Ekranı sekmelerine taşındı ({sekmeSayisi} sekme, {dosemeSayisi} döşeme)"
        });
        try
        {
            await db.SaveChangesAsync(ct);
        }
        catch (DbUpdateException)
        {
            // The tracked tabs and tiles are discarded along with the marker, so nothing from this
            // run is written and zero is reported.
            db.ChangeTracker.Clear();
            return 0;
        }
        return dosemeSayisi;

        void HazirlaDoseme(string ad, string? renk, IReadOnlyList<Guid> urunler)
        {
            ad = ad.Trim();
            // A category whose name is blank after trimming falls back to the default tab, so its
            // products join "Favoriler".
            if (ad.Length == 0) ad = VarsayilanSekmeAdi;
            if (ad.Length > AzamiSekmeAdi) ad = ad[..AzamiSekmeAdi];
            var kalan = urunler.ToList();
            var kisim = 0;

            // Sekme dolarsa kalan ürünler numaralandırılmış yeni sekmelere geçer.
            while (kalan.Count > 0)
            {
                var sekmeAdi = kisim == 0 ? ad : $"{ad} ({kisim + 1})";
                // The suffix is added after the name was cut to 40 characters. If the result is too
                // long, the name is shortened further so the suffix is kept.
                if (sekmeAdi.Length > AzamiSekmeAdi) { var ek = $" ({kisim + 1})"; sekmeAdi = ad[..(AzamiSekmeAdi - ek.Length)] + ek; }
                kisim++;

                // The lookup runs against the in-memory list, which also holds tabs created
                // earlier in this run, so a later category with the same name (ignoring Turkish
                // case) fills that tab instead of adding a second one.
                var sekme = mevcutSekmeler.FirstOrDefault(s => Tr.Equals(s.Ad, sekmeAdi));
                if (sekme == null)
                {
                    sekme = new FavoriSekmesi
                    {
                        Ad = sekmeAdi,
                        SiraNo = ++sira,
                        Renk = renk is not null && RenkDeseni.IsMatch(renk) ? renk.ToUpperInvariant() : null
                    };
                    db.FavoriSekmeleri.Add(sekme);
                    mevcutSekmeler.Add(sekme);
                    sekmeSayisi++;
                }

                // Deleted tiles count neither as duplicates nor toward the limit, and their order
                // numbers are not reused from.
                var mevcut = sekme.Dosemeler.Where(d => !d.Silindi).ToList();
                var varolan = mevcut.Select(d => d.UrunId).ToHashSet();
                var siraNo = mevcut.Count == 0 ? 0 : mevcut.Max(d => d.SiraNo);
                var bosYer = AzamiDoseme - mevcut.Count;
                // Sekmede zaten olan ürün tekrar eklenmez.
                var eklenecek = kalan.Where(id => !varolan.Contains(id)).Take(Math.Max(0, bosYer)).ToList();
                foreach (var urunId in eklenecek)
                {
                    var doseme = new FavoriDosemesi { Sekme = sekme, UrunId = urunId, SiraNo = ++siraNo };
                    sekme.Dosemeler.Add(doseme);
                    db.FavoriDosemeleri.Add(doseme);
                    dosemeSayisi++;
                }
                // Doluluk nedeniyle eklenemeyenler sonraki sekmeye.
                kalan = kalan.Where(id => !varolan.Contains(id) && !eklenecek.Contains(id)).ToList();
            }
        }
    }

    /// <summary>
    /// The label falls back from the custom quick-key label to the short name, then to the full
    /// name. The first two are trimmed, the full name is used as it is.
    /// </summary>
    private static string Etiket(string? ozelEtiket, string? kisaAd, string ad)
    {
        if (!string.IsNullOrWhiteSpace(ozelEtiket)) return ozelEtiket.Trim();
        if (!string.IsNullOrWhiteSpace(kisaAd)) return kisaAd.Trim();
        return ad;
    }
}
