using System.Globalization;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.Raporlar;

/// <summary>
/// Dönemde kaydedilmiş fire/zayi çıkışlarının zarar raporu: hangi ürün, hangi sebepten, ne kadar para
/// kaybettiriyor? Her fire hareketi kayıt anında saklanan birim maliyetle değerlenir; birim maliyeti
/// olmayan eski satır ürünün canlı maliyetine düşer.
/// </summary>
public sealed class FireZararRaporuServisi
{
    // Sayı ve para biçimi tek yerde: tr-TR.
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");
    private PosDbContext _db;

    public FireZararRaporuServisi(PosDbContext db)
    {
        _db = db;
    }

    /// <summary>
    /// Miktar (binde) × birim maliyet'ten kuruş zararı — tek formül. Miktarın işareti dikkate alınmaz
    /// (<c>Math.Abs</c>).
    /// </summary>
    public static long Zarar(long miktarBinde, long birimMaliyet)
        => (long)Math.Round(Math.Abs(miktarBinde) * (decimal)birimMaliyet / 1000m, MidpointRounding.AwayFromZero);

    public async System.Threading.Tasks.Task<FireZararRaporuSonucu> RaporAsync(DateTime basUtc, DateTime bitUtc, CancellationToken ct = default)
    {
        // Query filters are bypassed, so soft-deleted rows are excluded explicitly; the end bound
        // is exclusive, so adjacent periods never count a row twice.
        var veri = await _db.StokHareketleri.AsNoTracking().IgnoreQueryFilters()
            .Where(h => !h.Silindi && h.Tur == StokHareketTuru.Fire && h.Tarih >= basUtc && h.Tarih < bitUtc)
            .Select(h => new
            {
                h.Tarih,
                h.UrunId,
                UrunAdi = h.Urun.Ad,
                OndalikliMi = h.Urun.Birim.OndalikliMi,
                h.Miktar,
                h.BirimMaliyet,
                h.Sebep,
                PersonelAdi = h.Personel != null ? h.Personel.AdSoyad : null,
                h.Aciklama,
                OrtalamaMaliyet = h.Urun.OrtalamaMaliyet,
                AlisFiyati = h.Urun.AlisFiyati
            })
            .ToListAsync(ct);

        // Birim maliyeti olmayan satır: canlı ortalama maliyet (varsa) → alış fiyatı.
        var satirlar = veri
            .Select(h =>
            {
                // A stored cost of zero or null counts as missing; then average cost is used if
                // positive, else purchase price, which may itself be zero and gives a zero loss.
                var birimMaliyet = h.BirimMaliyet is > 0 ? h.BirimMaliyet.Value : (h.OrtalamaMaliyet > 0 ? h.OrtalamaMaliyet : h.AlisFiyati);
                // Quantity is in thousandths; e.g. -1500 (1.5 units) at cost 2000 kuruş gives 1500
                // × 2000 / 1000 = 3000 kuruş, with halves rounded away from zero.
                var miktarAbs = Math.Abs(h.Miktar);
                return new FireSatiri(
                    h.Tarih,
                    h.UrunId,
                    h.UrunAdi,
                    h.OndalikliMi,
                    miktarAbs,
                    birimMaliyet,
                    Zarar(miktarAbs, birimMaliyet),
                    string.IsNullOrWhiteSpace(h.Sebep) ? "Belirtilmedi" : h.Sebep!,
                    h.PersonelAdi,
                    h.Aciklama);
            })
            .OrderBy(h => h.Tarih)
            .ToList();

        // Grouping on id and name keeps two products with the same name apart; equal losses are
        // ordered by name with Turkish case-insensitive comparison.
        var urunBazinda = satirlar.GroupBy(s => new { s.UrunId, s.UrunAdi })
            .Select(g => new FireKirilimi(g.Key.UrunAdi, g.Count(), g.Sum(s => s.Miktar), g.Sum(s => s.Zarar)))
            .OrderByDescending(k => k.Zarar).ThenBy(k => k.Ad, StringComparer.Create(Tr, true))
            .ToList();

        // Reasons differing only in letter case under Turkish rules fall into one group, keyed by
        // the first spelling met.
        var sebepBazinda = satirlar.GroupBy(s => s.Sebep, StringComparer.Create(Tr, true))
            .Select(g => new FireKirilimi(g.Key, g.Count(), g.Sum(s => s.Miktar), g.Sum(s => s.Zarar)))
            .OrderByDescending(k => k.Zarar)
            .ToList();

        return new FireZararRaporuSonucu(basUtc, bitUtc, satirlar, urunBazinda, sebepBazinda);
    }

    /// <summary>Önizleme yüzeyi için insan okunur satırlar: özet, ürün ve sebep kırılımı, ayrıntı.</summary>
    public static IReadOnlyList<string> Metin(FireZararRaporuSonucu r, Func<DateTime, DateTime> yerel)
    {
        // The end is exclusive, so one second is taken off to print the last day actually covered.
        var l = new List<string>
        {
            $"Dönem: {yerel(r.BaslangicUtc):dd.MM.yyyy} – {yerel(r.BitisUtc).AddSeconds(-1):dd.MM.yyyy}",
            $"Toplam fire zararı: {Para(r.ToplamZarar)} ₺ ({r.Satirlar.Count} kayıt)",
            string.Empty,
            "ÜRÜN BAZINDA"
        };
        // Summed quantities may mix whole and decimal units, since the unit flag is not used here.
        l.AddRange(r.UrunBazinda.Select(k => $"  {k.Ad,-26} {(k.Miktar / 1000m).ToString("0.###", Tr),8} {Para(k.Zarar),12}"));
        l.Add(string.Empty);
        l.Add("SEBEP BAZINDA");
        l.AddRange(r.SebepBazinda.Select(k => $"  {k.Ad,-26} {k.Kayit,8} kayıt {Para(k.Zarar),12}"));
        l.Add(string.Empty);
        l.Add("AYRINTI");
        l.AddRange(r.Satirlar.Select(s => $"  {yerel(s.Tarih):dd.MM HH:mm} {s.UrunAdi} · {(s.Miktar / 1000m).ToString("0.###", Tr)} × {Para(s.BirimMaliyet)} = {Para(s.Zarar)} · {s.Sebep}"));
        return l;
    }

    // Kuruş tutarını tr-TR biçiminde lira olarak yazar.
    internal static string Para(long k) => (k / 100m).ToString("N2", Tr);
}
