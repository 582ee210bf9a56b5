using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>
/// Okutulan barkodu ürüne çözer: önce ürünün kayıtlı barkodu, sonra terazi barkodu (Coz deseni).
/// Hiçbiri değilse null döner. Önek/PLU ayarları servis örneği başına bir kez okunup saklanır.
/// </summary>
public sealed partial class BarkodSorguServisi
{
    private readonly PosDbContext _db;
    private (IReadOnlyList<string> Agirlik, IReadOnlyList<string> Fiyat, int Plu)? _onEkler;

    public BarkodSorguServisi(PosDbContext db) => _db = db ?? throw new ArgumentNullException(nameof(db));

    public async Task<BarkodCozumu?> CozAsync(string barkod, CancellationToken ct = default)
    {
        // A null barcode stays null after trimming and returns null below, as do empty or
        // over-64-character ones.
        barkod = barkod?.Trim();
        if (string.IsNullOrEmpty(barkod) || barkod.Length > 64) return null;

        var (agirlikOnleri, fiyatOnleri, pluHane) = await OnEkleriGetirAsync(ct);
        var terazi = TeraziBarkodu.Coz(barkod, agirlikOnleri, fiyatOnleri, pluHane);
        var plu = terazi?.UrunKodu;
        var pluKisa = plu is null ? null : TeraziBarkodu.PluNormallestir(plu);

        // Tam barkodu eşleşen ürünler ile PLU'su (tam ya da normalleştirilmiş) eşleşen
        // terazili ürünler tek sorguda alınır.
        var adaylar = await _db.Urunler.AsNoTracking()
            .Include(u => u.Birim).Include(u => u.KdvOrani)
            .Include(u => u.Barkodlar.Where(b => b.Barkod == barkod))
            .Where(u => u.Barkodlar.Any(b => b.Barkod == barkod)
                        || (plu != null && u.TeraziliMi
                            && (u.TeraziUrunKodu == plu || u.TeraziUrunKodu == pluKisa)))
            .ToListAsync(ct);

        // Gerçek ürün barkodu önceliklidir.
        var urun = adaylar.FirstOrDefault(u => u.Barkodlar.Count > 0);
        // Only the matching barcode is included, so First returns the scanned one.
        if (urun is not null) return TanimliBarkodCozumu(urun, urun.Barkodlar.First());

        // Terazi barkodu -> PLU ile ürün. Birebir eşleşme önceliklidir; yoksa normalleştirilmiş PLU.
        var odeme = adaylar.FirstOrDefault(u => u.TeraziliMi && u.TeraziUrunKodu == plu)
            ?? adaylar.FirstOrDefault(u => u.TeraziliMi && u.TeraziUrunKodu == pluKisa);
        // A PLU match alone is not enough; without a decoded scale label the result is null.
        return odeme is not null && terazi is not null ? TeraziCozumu(odeme, barkod, terazi) : null;
    }

    /// <summary>Ürünün kayıtlı barkodu: bir okutma barkodun çarpanı kadar miktardır (1000 = bir birim).
    /// Barkodun özel fiyatı varsa o, çarpan kadar miktarın paket fiyatıdır; yoksa satış fiyatı geçer.</summary>
    private static BarkodCozumu TanimliBarkodCozumu(Urun u, UrunBarkodu b)
    {
        var birimFiyat = b.OzelFiyat is { } paket ? Satislar.Hesaplama.BirimFiyataCevir(paket, b.Carpan) : u.SatisFiyati;
        return Sonuc(u, BarkodTuru.Normal, b.Barkod, b.Carpan, birimFiyat,
            b.OzelFiyat ?? Satislar.Hesaplama.SatirBrutu(b.Carpan, u.SatisFiyati), b.Carpan, b.OzelFiyat);
    }

    /// <summary>Çözülen terazi barkodunu ürünün tek satırına dönüştürür: Agirlik -> etiketteki
    /// ağırlık miktar, ürün satış fiyatı birim fiyat olur; Fiyat -> etiketteki tutar satır tutarı
    /// olur, miktar bu tutardan birim fiyata göre hesaplanır (satış fiyatı 0 ise miktar 0).</summary>
    private static BarkodCozumu TeraziCozumu(Urun u, string barkod, TeraziBarkodCozumu t)
    {
        if (t.Tur == TeraziBarkodTuru.Agirlik)
        {
            var gramMiktar = t.Deger;
            // The label weight is used as the quantity in grams, with a multiplier of 1000 per
            // unit.
            return Sonuc(u, BarkodTuru.TeraziAgirlik, barkod, gramMiktar, u.SatisFiyati,
                Satislar.Hesaplama.SatirBrutu(gramMiktar, u.SatisFiyati), 1000,
                paketFiyati: null);
        }

        // With a sale price of zero, the quantity stays 0 instead of dividing by zero.
        var miktar = u.SatisFiyati > 0 ? Satislar.Hesaplama.BirimFiyataCevir(t.Deger, u.SatisFiyati) : 0;
        return Sonuc(u, BarkodTuru.TeraziFiyat, barkod, miktar, u.SatisFiyati, t.Deger, 1000,
            paketFiyati: null);
    }

    private static BarkodCozumu Sonuc(Urun u, BarkodTuru tur, string barkod, long miktar,
        long birimFiyat, long satirTutari, long carpan, long? paketFiyati)
    {
        // Stock at or below zero is out, at or below the critical level is critical, otherwise
        // sufficient.
        var stok = u.MevcutStok <= 0 ? StokDurumu.Yok
                 : u.MevcutStok <= u.KritikStok ? StokDurumu.Kritik : StokDurumu.Yeterli;
        return new BarkodCozumu(u.Id, string.IsNullOrWhiteSpace(u.KisaAd) ? u.Ad : u.KisaAd,
            tur, barkod, miktar, birimFiyat, satirTutari, carpan, paketFiyati, u.KdvOrani.Oran,
            u.Birim.KisaAd, u.Birim.OndalikliMi, u.Aktif, u.MevcutStok, u.KritikStok, stok,
            u.MevcutStok >= miktar, u.OzellikAktifMi, u.KategoriId);
    }

    private async Task<(IReadOnlyList<string> Agirlik, IReadOnlyList<string> Fiyat, int Plu)>
        OnEkleriGetirAsync(CancellationToken ct)
    {
        // The prefix settings are read only on the first call; later changes to them are not seen
        // by this instance.
        if (_onEkler is { } c) return c;

        var ayarlar = await _db.Ayarlar.AsNoTracking()
            .Where(a => a.Anahtar == "Terazi.AgirlikOnEkleri"
                        || a.Anahtar == "Terazi.FiyatOnEkleri"
                        || a.Anahtar == "Terazi.PluHaneSayisi")
            .ToDictionaryAsync(a => a.Anahtar, a => a.Deger, ct);

        var agirlik = ayarlar.TryGetValue("Terazi.AgirlikOnEkleri", out var ag)
            ? AyardanListe(ag) : TeraziBarkodu.VarsayilanAgirlikOnEkleri;
        var fiyat = ayarlar.TryGetValue("Terazi.FiyatOnEkleri", out var fi)
            ? AyardanListe(fi) : Array.Empty<string>();
        // A missing, non-numeric or out-of-range PLU digit count falls back to 5; only 4 to 6 are
        // accepted.
        var plu = ayarlar.TryGetValue("Terazi.PluHaneSayisi", out var pl) && int.TryParse(pl, out var n)
                  && n is >= 4 and <= 6 ? n : 5;

        _onEkler = (agirlik, fiyat, plu);
        return _onEkler.Value;
    }

    // "26,27" -> liste; iki haneli rakam olmayan parçalar atılır.
    internal static IReadOnlyList<string> AyardanListe(string deger) =>
        deger.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries)
             .Where(x => x.Length == 2 && x.All(char.IsAsciiDigit)).ToList();
}
