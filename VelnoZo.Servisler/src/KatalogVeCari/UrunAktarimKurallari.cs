using System.Globalization;
using System.Text;
using VelnoZo.Ortak.Aktarim;

namespace VelnoZo.Servisler.KatalogVeCari;

/// <summary>Önizlemenin doğrulama bağlamı: tanımlı birim adları, aktif KDV oranları (yüzde × 100)
/// ve eşleşmeyen satırın yeni ürün olarak eklenip eklenemeyeceği.</summary>
public sealed record AktarimBaglami(IReadOnlyList<string> Birimler, IReadOnlyList<int> KdvOranlari, bool YeniEklenebilir);

/// <summary>
/// Akıllı ürün aktarımının veritabanına dokunmayan kuralları: başlıklar, şablon, CSV okuma,
/// tablodan girdiye çevirme ve önizleme (mevcut ürünle barkod / SKU eşleşmesi, fark listesi).
/// </summary>
public static class UrunAktarimKurallari
{
    private static readonly CultureInfo Tr = CultureInfo.GetCultureInfo("tr-TR");

    public static readonly string[] Basliklar =
    [
        "Ürün Adı", "Barkod", "SKU", "Kategori", "Birim", "KDV %",
        "Satış Fiyatı", "Alış Fiyatı", "Stok", "Kritik Stok",
    ];

    public static readonly object[] OrnekSatir =
        ["Ayran 200 ml", "8690000000017", "AYR-200", "İçecek", "Adet", 10, 15.50m, 8.25m, 100, 10];

    /// <summary>CSV şablonu: UTF-8 (BOM'lu), noktalı virgülle ayrılmış başlık ve örnek satır.</summary>
    public static byte[] CsvSablonu()
    {
        var ornek = OrnekSatir.Select(x => Convert.ToString(x, Tr) ?? string.Empty);
        var metin = string.Join(';', Basliklar) + "\r\n" + string.Join(';', ornek) + "\r\n";
        return [.. Encoding.UTF8.GetPreamble(), .. Encoding.UTF8.GetBytes(metin)];
    }

    /// <summary>CSV'yi hücre tablosuna okur. Ayraç ilk satırda ';' varsa ';', yoksa ','; tırnaklı
    /// alanda ayraç ve satır sonu korunur, "" bir tırnaktır.</summary>
    public static List<IReadOnlyList<string>> CsvTablo(Stream akis)
    {
        using var okuyucu = new StreamReader(akis, Encoding.UTF8, detectEncodingFromByteOrderMarks: true);
        var metin = okuyucu.ReadToEnd();
        var ilkSatir = metin.Split('\n')[0];
        var ayrac = ilkSatir.Contains(';') ? ';' : ',';
        var tablo = new List<IReadOnlyList<string>>();
        var satir = new List<string>();
        var hucre = new StringBuilder();
        var tirnakta = false;
        for (var i = 0; i < metin.Length; i++)
        {
            var c = metin[i];
            if (tirnakta)
            {
                if (c != '"') hucre.Append(c);
                else if (i + 1 < metin.Length && metin[i + 1] == '"') { hucre.Append('"'); i++; }
                else tirnakta = false;
            }
            else if (c == '"') tirnakta = true;
            else if (c == ayrac) { satir.Add(hucre.ToString()); hucre.Clear(); }
            else if (c == '\n')
            {
                satir.Add(hucre.ToString().TrimEnd('\r'));
                hucre.Clear();
                tablo.Add(satir);
                satir = [];
            }
            else hucre.Append(c);
        }
        if (hucre.Length > 0 || satir.Count > 0) { satir.Add(hucre.ToString()); tablo.Add(satir); }
        // Fully blank lines (e.g. the file's last line break) carry no row.
        return tablo.Where(s => s.Any(h => !string.IsNullOrWhiteSpace(h))).ToList();
    }

    /// <summary>İlk satır başlıktır (sıra serbest, büyük/küçük harf duyarsız). "Ürün Adı" sütunu
    /// yoksa hiç satır okunmaz. Sayı olmayan hücre satır numarasıyla hatalara yazılır ve boş sayılır.</summary>
    public static (IReadOnlyList<AktarimGirdisi> Girdiler, IReadOnlyList<string> Hatalar) Tablodan(
        IReadOnlyList<IReadOnlyList<string>> tablo)
    {
        var hatalar = new List<string>();
        if (tablo.Count == 0) return ([], ["Dosya boş."]);
        var sutunlar = new Dictionary<string, int>();
        for (var i = 0; i < tablo[0].Count; i++)
            sutunlar.TryAdd(tablo[0][i].Trim().ToLower(Tr), i);
        if (!sutunlar.ContainsKey(Basliklar[0].ToLower(Tr)))
            return ([], [$"Zorunlu sütun yok: '{Basliklar[0]}'."]);

        var girdiler = new List<AktarimGirdisi>();
        for (var r = 1; r < tablo.Count; r++)
        {
            var satir = tablo[r];
            // Row numbers are the file's: the header is row 1.
            var no = r + 1;
            string? Metin(string baslik) =>
                sutunlar.TryGetValue(baslik.ToLower(Tr), out var s) && s < satir.Count
                && !string.IsNullOrWhiteSpace(satir[s]) ? satir[s].Trim() : null;
            long? Sayi(string baslik, int carpan)
            {
                if (Metin(baslik) is not { } m) return null;
                // A comma means Turkish notation ("1.234,50"); otherwise the dot is the decimal point.
                var kultur = m.Contains(',') ? Tr : CultureInfo.InvariantCulture;
                if (decimal.TryParse(m.Replace(" ", string.Empty), NumberStyles.Number, kultur, out var d))
                    return (long)Math.Round(d * carpan, MidpointRounding.AwayFromZero);
                hatalar.Add($"Satır {no}: '{baslik}' sayı değil ({m}).");
                return null;
            }

            girdiler.Add(new AktarimGirdisi(no, Metin("Ürün Adı"), Metin("Barkod"), Metin("SKU"),
                Metin("Kategori"), Metin("Birim"), (int?)Sayi("KDV %", 100), Sayi("Satış Fiyatı", 100),
                Sayi("Alış Fiyatı", 100), Sayi("Stok", 1000), Sayi("Kritik Stok", 1000)));
        }
        return (girdiler, hatalar);
    }

    /// <summary>
    /// Her satır barkod, sonra SKU ile mevcut ürüne eşlenir. Eşleşen satır değişen alanlarıyla
    /// "Güncellenecek" ya da "Değişiksiz", eşleşmeyen satır "Yeni" olur; kuralı bozan satır
    /// "Hatalı" olur ve uygulamada atlanır.
    /// </summary>
    public static AktarimOnizlemesi Onizle(IReadOnlyList<AktarimGirdisi> girdiler, IEnumerable<AktarimUrunu> mevcutlar,
        AktarimBaglami baglam, IReadOnlyList<string>? dosyaHatalari)
    {
        var urunler = mevcutlar.ToList();
        var gorulenBarkod = new HashSet<string>(StringComparer.Ordinal);
        var gorulenSku = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
        var satirlar = new List<AktarimOnizlemeSatiri>();
        foreach (var g in girdiler)
        {
            var urun = (g.Barkod is null ? null : urunler.FirstOrDefault(u => u.Barkodlar.Contains(g.Barkod)))
                ?? (g.Sku is null ? null : urunler.FirstOrDefault(u => string.Equals(u.Sku, g.Sku, StringComparison.OrdinalIgnoreCase)));
            var hata = Hata(g, urun, baglam);
            // A barcode or SKU seen on an earlier row makes the later row faulty, so one product is
            // never written twice from one file.
            if (hata is null && ((g.Barkod is not null && !gorulenBarkod.Add(g.Barkod))
                                 || (g.Sku is not null && !gorulenSku.Add(g.Sku))))
                hata = "Barkod ya da SKU dosyada tekrar ediyor.";
            if (hata is not null)
            {
                satirlar.Add(new(g, AktarimDurumu.Hatali, urun?.Id, urun?.Ad, [], hata));
                continue;
            }
            if (urun is null)
            {
                satirlar.Add(new(g, AktarimDurumu.Yeni, null, null, [], null));
                continue;
            }
            var farklar = new List<string>();
            void Fark(string ad, long? yeni, long eski, Func<long, string> bicim)
            {
                if (yeni is { } y && y != eski) farklar.Add($"{ad}: {bicim(eski)} → {bicim(y)}");
            }
            Fark("Satış fiyatı", g.SatisFiyati, urun.SatisFiyati, Para);
            Fark("Alış fiyatı", g.AlisFiyati, urun.AlisFiyati, Para);
            Fark("Stok", g.Stok, urun.MevcutStok, Miktar);
            Fark("Kritik stok", g.KritikStok, urun.KritikStok, Miktar);
            if (g.Kategori is not null && string.Compare(g.Kategori, urun.KategoriAdi, Tr, CompareOptions.IgnoreCase) != 0)
                farklar.Add($"Kategori: {urun.KategoriAdi ?? "—"} → {g.Kategori}");
            satirlar.Add(new(g, farklar.Count > 0 ? AktarimDurumu.Guncellenecek : AktarimDurumu.Degisiksiz,
                urun.Id, urun.Ad, farklar, null));
        }
        return new AktarimOnizlemesi(satirlar, dosyaHatalari ?? []);
    }

    private static string? Hata(AktarimGirdisi g, AktarimUrunu? urun, AktarimBaglami baglam)
    {
        if (urun is null && g.Ad is null) return "Ürün adı boş.";
        if (urun is null && !baglam.YeniEklenebilir) return "Eşleşen ürün yok; yeni ürün eklenemez.";
        if (urun is null && g.SatisFiyati is null) return "Yeni ürün için satış fiyatı gerekli.";
        if (g.SatisFiyati < 0 || g.AlisFiyati < 0 || g.Stok < 0 || g.KritikStok < 0) return "Tutar ya da miktar negatif olamaz.";
        if (g.Birim is not null && !baglam.Birimler.Any(b => string.Compare(b, g.Birim, Tr, CompareOptions.IgnoreCase) == 0))
            return $"Birim '{g.Birim}' tanımlı değil.";
        if (g.KdvYuzdeYuz is { } kdv && !baglam.KdvOranlari.Contains(kdv))
            return $"KDV %{kdv / 100m:0.##} tanımlı değil.";
        return null;
    }

    private static string Para(long kurus) => (kurus / 100m).ToString("N2", Tr);

    private static string Miktar(long binde) => (binde / 1000m).ToString("0.###", Tr);
}
