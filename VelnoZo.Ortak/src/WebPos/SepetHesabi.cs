/*
 * Prices a shopping basket against the product, campaign, coupon and stamp-card records the caller
 * passes in, and returns per-line results, totals and a deduplicated list of problem messages.
 * Hesapla walks the inputs in order and prices each line through SatirHesapla, which adds option
 * extras, applies barcode package prices, the best campaign from EnIyiKampanya and the manual line
 * discount. The line nets are then summed, and the receipt, coupon and stamp discounts are
 * subtracted. Amounts are integers in hundredths of a lira, and quantities are scaled by
 * MiktarOlcegi, so 1500 means 1.5 units. Validation problems become messages rather than
 * exceptions and zero the affected line or discount.
 */
using VelnoZo.Ortak.Sozlesmeler;

namespace VelnoZo.Ortak.WebPos;

/// <summary>
/// Sepet hesabı: <b>kayıtlı</b> fiyat/kampanya/kupon/damga ile satır satır döküm,
/// fiş tutarı ve sorun listesi üretir.
/// </summary>
public static class SepetHesabi
{
    /// <summary>1 adet = 1000 (binde bir ondalık).</summary>
    public const long MiktarOlcegi = 1000;

    /// <summary>Satır satır tam dökümle sepeti hesaplar.</summary>
    public static SepetSonucu Hesapla(
        IReadOnlyList<SepetGirdisi> girdiler,
        IReadOnlyDictionary<Guid, UrunDto> urunler,
        KasaKatalogDto? katalog,
        DateTime yerelZaman,
        DateTime simdiUtc,
        long fisIndirimi = 0,
        string? kuponKodu = null,
        Guid? musteriId = null,
        Guid? damgaKartiId = null)
    {
        // A missing catalogue is replaced by one built from default, so katalog is never null
        // below.
        katalog ??= new KasaKatalogDto(default);
        var tutanaklar = new List<string>();
        var satirlar = new List<SepetSatirSonucu>();
        // sira is 1-based and increments even for unknown products, so line numbers match input
        // positions.
        var sira = 0;
        foreach (var g in girdiler)
        {
            sira++;
            if (!urunler.TryGetValue(g.UrunId, out var u))
            {
                // An unknown product still gets a row, with zero amounts and an error, so it stays
                // visible but adds nothing to the totals.
                satirlar.Add(new SepetSatirSonucu(sira, g.UrunId, "?", g.Miktar, 0, 0, 0, null, null, 0, 0, [], "Ürün bulunamadı."));
                tutanaklar.Add("Sepetteki bir ürün artık satışta değil.");
                continue;
            }
            var s = SatirHesapla(sira, g, u, katalog.Kampanyalar, yerelZaman);
            // Line errors are prefixed with the product name so that the message list can be read
            // on its own.
            if (s.Hata is { } hata)
                tutanaklar.Add($"{u.Ad}: {hata}");
            satirlar.Add(s);
        }
        if (girdiler.Count == 0)
            tutanaklar.Add("Sepet boş.");

        var brut = satirlar.Sum(s => s.Brut);
        var kampanyaIndirimi = satirlar.Sum(s => s.KampanyaIndirimi);
        var satirIndirimi = satirlar.Sum(s => s.SatirIndirimi);
        // All rows are summed, but rows with an error always have Net 0, so only valid lines reach
        // net.
        var net = satirlar.Sum(s => s.Net);

        // A negative receipt discount is reported and then treated as zero.
        if (fisIndirimi < 0)
        {
            tutanaklar.Add("İndirim negatif olamaz.");
            fisIndirimi = 0;
        }

        // Kupon — sorulduysa kod ve reddin sebebi sonuçta görünür.
        string? kod = null;
        string? red = null;
        long kuponIndirimi = 0;
        if (!string.IsNullOrWhiteSpace(kuponKodu))
        {
            // The code is normalised before the exact == comparison, so stored codes must already
            // be uppercase with no spaces to match.
            kod = KuponNormallestir(kuponKodu);
            var kayit = katalog.Kuponlar.FirstOrDefault(x => x.Kod == kod);
            // The rules are checked in order and the first one that fails supplies the message.
            // AsgariSepet is compared with the line-net total before any receipt discount, and
            // 5000 is shown as 50.00 ₺.
            red = kayit switch
            {
                null => $"'{kod}' geçerli bir kupon değil.",
                _ when !kayit.Aktif => $"'{kod}' kuponu kullanımda değil.",
                _ when kayit.GecerlilikBaslangic is { } b && simdiUtc < b => $"'{kod}' kuponu henüz başlamadı.",
                _ when kayit.GecerlilikBitis is { } e && simdiUtc > e => $"'{kod}' kuponunun süresi doldu.",
                _ when kayit.MusteriBasinaTek && musteriId is null => $"'{kod}' kuponu için müşteri seçin (müşteri başına bir kez).",
                _ when kayit.AsgariSepet > 0 && net < kayit.AsgariSepet => $"'{kod}' kuponu için sepet en az {kayit.AsgariSepet / 100m:N2} ₺ olmalıdır.",
                _ => null,
            };
            if (red is not null) tutanaklar.Add(red);
            else
                kuponIndirimi = KuponIndirimi(kayit!.Tur, kayit.Deger, kayit.AzamiIndirim, net);
        }

        // Damga — kullanılamıyorsa indirim 0, sebebi tutanağa yazılır.
        string? damgaHatasi = null;
        long damgaKartiIndirimi = 0;
        if (damgaKartiId is { } dkId)
        {
            var dk = katalog.DamgaKartlari.FirstOrDefault(x => x.Id == dkId);
            if (dk is null)
                damgaHatasi = "Damga kartı bulunamadı ya da pasif.";
            else if (musteriId is not { } mId)
                damgaHatasi = "Damga kullanmak için müşteri seçilmelidir.";
            else
            {
                // The customer's balance is summed over every matching row for this card.
                var bakiye = katalog.MusteriDamgalari.Where(x => x.MusteriId == mId && x.DamgaKartiId == dk.Id).Sum(x => x.Bakiye);
                if (bakiye < dk.GerekenDamga)
                    damgaHatasi = $"'{dk.Ad}' için yeterli damga yok ({bakiye}/{dk.GerekenDamga}).";
                else
                {
                    // The stamp discount is the cheapest unit price, options included, among valid
                    // in-scope lines with at least one whole unit. With eligible lines at 1200 and
                    // 800 it gives 800; with none, DefaultIfEmpty yields 0 and the error below is
                    // set.
                    damgaKartiIndirimi = satirlar
                        .Where(s => s.Hata is null && urunler.TryGetValue(s.UrunId, out var u) && DamgaKapsaminda(dk, u) && s.Miktar >= MiktarOlcegi)
                        .Select(s => s.BirimFiyat)
                        .DefaultIfEmpty(0)
                        .Min();
                    if (damgaKartiIndirimi <= 0)
                        damgaHatasi = $"Sepette '{dk.Ad}' kapsamında ürün yok.";
                }
            }
            // Any failure message voids the stamp discount and is returned as the result's
            // DamgaHatasi.
            if (damgaHatasi is not null)
            {
                tutanaklar.Add(damgaHatasi);
                damgaKartiIndirimi = 0;
            }
        }

        // Exceeding net is only reported: fisTutari is still the plain difference and can be
        // negative.
        var toplamIndirim = fisIndirimi + kuponIndirimi + damgaKartiIndirimi;
        if (toplamIndirim > net)
            tutanaklar.Add("Fiş indirimi, fiş tutarını aşamaz.");
        var fisTutari = net - toplamIndirim;
        // The zero-total message is added only when no other message already explains the result.
        // A coupon alone cannot cause it, because KuponIndirimi leaves at least 1.
        if (satirlar.Count > 0 && fisTutari <= 0 && tutanaklar.Count == 0)
            tutanaklar.Add("Fiş tutarı sıfır olamaz.");

        return new SepetSonucu(satirlar, brut, kampanyaIndirimi, satirIndirimi, fisIndirimi,
            kod, kuponIndirimi, red, damgaKartiId, damgaKartiIndirimi, damgaHatasi,
            net, fisTutari, tutanaklar.Distinct().ToList());
    }

    private static SepetSatirSonucu SatirHesapla(int sira, SepetGirdisi g, UrunDto u, IReadOnlyList<KampanyaOzetDto> kampanyalar, DateTime yerelZaman)
    {
        string? hata = null;
        // Any unit code other than "Adet" allows fractional quantities, while "Adet" requires
        // multiples of 1000.
        var olculebilir = u.BirimKodu != "Adet";
        // The first error found wins, and later checks run only while hata is still null.
        if (!u.Aktif) hata = "satışa kapalı.";
        else if (g.Miktar <= 0) hata = "miktar sıfırdan büyük olmalıdır.";
        else if (!olculebilir && g.Miktar % MiktarOlcegi != 0) hata = "yalnızca tam sayı miktarla satılabilir.";

        // ToDictionary throws if the product lists two options with the same Id.
        var ozellikler = (u.Ozellikler ?? []).ToDictionary(o => o.Id);
        List<UrunOzellikDto> secilen = [];
        var idler = g.OzellikIdleri ?? [];
        if (hata is null && idler.Count > 0)
        {
            if (!u.OzellikAktifMi) hata = "ürünün özellik seçimi kapalı.";
            else if (idler.Distinct().Count() != idler.Count) hata = "aynı özellik iki kez seçilmiş.";
            else
            {
                foreach (var id in idler)
                {
                    if (!ozellikler.TryGetValue(id, out var o) || !o.Aktif) { hata = "seçilen bir özellik artık geçerli değil."; break; }
                    secilen.Add(o);
                }
                // Only one selected option may carry a positive portion coefficient.
                if (hata is null && secilen.Count(o => o.PorsiyonKatsayisi is > 0) > 1) hata = "birden fazla porsiyon seçilmiş.";
                foreach (var grup in u.OzellikGruplari ?? [])
                {
                    if (hata is not null) break;
                    // Groups are matched by trimmed, case-insensitive name, and EnCok 0 means no
                    // limit.
                    var n = secilen.Count(o => string.Equals(o.GrupAdi.Trim(), grup.GrupAdi.Trim(), StringComparison.CurrentCultureIgnoreCase));
                    if (grup.EnCok > 0 && n > grup.EnCok) hata = $"{grup.GrupAdi}: en çok {grup.EnCok} seçim yapılabilir.";
                }
            }
        }
        // This runs even when an error stopped selection partway, so the options gathered so far
        // are still priced and listed.
        secilen = secilen.OrderBy(o => o.SiraNo).ToList();
        // With a base price of 10000 and a coefficient of 1500, an option adds 10000·500/1000 =
        // 5000 plus its own EkFiyat.
        var ekFiyat = secilen.Sum(o => EtkinEkFiyat(o.EkFiyat, o.PorsiyonKatsayisi ?? 0, o.Malzemesiz ?? false, u.SatisFiyati));
        // Options marked malzemesiz get a leading "− " unless their name already starts with it.
        var detay = secilen.Select(o => o.Malzemesiz == true && !o.Ad.StartsWith('−') ? "− " + o.Ad : o.Ad).ToList();

        // Barkod geldiyse o barkod okutulmuş sayılır.
        BarkodDto? okunan = null;
        if (!string.IsNullOrWhiteSpace(g.Barkod))
        {
            okunan = u.Barkodlar.FirstOrDefault(b => b.Barkod == g.Barkod);
            if (okunan is null && hata is null) hata = $"'{g.Barkod}' barkodu bu ürüne ait değil.";
        }
        // A package price is turned into a per-1000 unit price: OzelFiyat 2500 with Carpan 6000
        // gives (2500000 + 3000) / 6000 = 417.
        var taban = okunan?.OzelFiyat is { } op ? BirimFiyataCevir(op, okunan.Carpan) : u.SatisFiyati;
        var birimFiyat = taban + ekFiyat;
        if (birimFiyat <= 0 && hata is null) hata = "fiyat tanımlı değil.";

        long satirBrutu = 0;
        if (hata is null)
        {
            // Özel fiyatlı paket tam katlarıyla satılıyorsa paket fiyatıyla çarpılır.
            satirBrutu = ekFiyat == 0 && okunan?.OzelFiyat is { } op2 && okunan.Carpan > 0 && g.Miktar % okunan.Carpan == 0
                ? op2 * (g.Miktar / okunan.Carpan)
                : SatirBrutu(g.Miktar, birimFiyat);
            // Rounding can reach zero: Miktar 1 at price 400 gives (400 + 500) / 1000 = 0.
            if (satirBrutu <= 0) hata = "satır tutarı sıfır çıkıyor.";
        }

        Guid? kampanyaId = null;
        string? kampanyaAdi = null;
        long kampanyaIndirimi = 0;
        if (hata is null)
        {
            // The campaign is evaluated at the per-unit price, so its gross can differ from a
            // package-priced satirBrutu.
            var uygun = EnIyiKampanya(kampanyalar, u.Id, u.KategoriAdi, g.Miktar, birimFiyat, olculebilir, yerelZaman);
            if (uygun is not null)
            {
                kampanyaIndirimi = uygun.Value.Indirim;
                kampanyaAdi = uygun.Value.Kampanya.Ad;
                kampanyaId = uygun.Value.Kampanya.Id;
            }
        }

        // A negative manual discount is reported and counted as 0.
        var elle = Math.Max(0, g.SatirIndirimi);
        if (g.SatirIndirimi < 0 && hata is null) hata = "indirim negatif olamaz.";
        if (hata is null && elle + kampanyaIndirimi > satirBrutu)
            hata = "satır indirimi satır tutarını aşamaz.";

        // Errored lines keep their computed fields, but their net is 0.
        var net = hata is null ? satirBrutu - elle - kampanyaIndirimi : 0;
        return new SepetSatirSonucu(sira, u.Id, string.IsNullOrWhiteSpace(u.KisaAd) ? u.Ad : u.KisaAd,
            g.Miktar, birimFiyat, satirBrutu, elle, kampanyaId, kampanyaAdi, kampanyaIndirimi, net, detay, hata);
    }

    /// <summary>Satır tutarı: <c>(miktar·birimFiyat + 500) / 1000</c>, yarısı yukarı yuvarlanır.</summary>
    public static long SatirBrutu(long miktar, long birimFiyat)
        => checked((long)(((Int128)miktar * birimFiyat + 500) / MiktarOlcegi));

    /// <summary>Paket fiyatını birim (1000) fiyatına çevirir: paket fiyatı · 1000 ÷ paket miktarı,
    /// yarısı yukarı. Paket miktarı yoksa fiyat aynen döner.</summary>
    public static long BirimFiyataCevir(long paketFiyati, long paketMiktari)
        => paketMiktari <= 0
            ? paketFiyati
            : checked((long)(((Int128)paketFiyati * MiktarOlcegi + paketMiktari / 2) / paketMiktari));

    /// <summary>Özelliğin etkin ek fiyatı: malzemesiz → 0; porsiyon katsayısı yoksa ek fiyat;
    /// varsa <c>taban·(katsayı−1000)/1000 + ek fiyat</c>.</summary>
    public static long EtkinEkFiyat(long ekFiyat, int porsiyonKatsayisi, bool malzemesiz, long tabanFiyat)
        => malzemesiz
            ? 0
            : porsiyonKatsayisi <= 0
                ? ekFiyat
                : checked((long)Math.Round((decimal)tabanFiyat * (porsiyonKatsayisi - MiktarOlcegi) / MiktarOlcegi, MidpointRounding.AwayFromZero) + ekFiyat);

    /// <summary>Kupon kodunu karşılaştırma biçimine indirger: büyük harf, boşluksuz.</summary>
    public static string KuponNormallestir(string kod)
        => new((kod ?? string.Empty).Trim().ToUpperInvariant().Where(c => !char.IsWhiteSpace(c)).ToArray());

    /// <summary>Kuponun TL indirimi — oran: sepet·oran / 10000 yuvarlanır (azami uygulanır);
    /// tutar: değer aynen. Sepet 0'a düşmez (en az 1 kalır).</summary>
    public static long KuponIndirimi(int tur, long deger, long azami, long sepetNet)
    {
        // When Clamp is reached, sepetNet is at least 1, so its upper bound sepetNet − 1 is never
        // below 0.
        if (sepetNet <= 0) return 0;
        // For type 1, deger is in hundredths of a percent, so 10000 means 100%: a net of 12345 at
        // 1000 gives 1234.5, rounded to 1235. Any other type uses deger as a flat amount.
        var indirim = tur == 1
            ? (long)Math.Round((decimal)sepetNet * deger / 10000, MidpointRounding.AwayFromZero)
            : deger;
        if (tur == 1 && azami > 0) indirim = Math.Min(indirim, azami);
        // A flat 1500 on a net of 1000 becomes 999.
        return Math.Clamp(indirim, 0, sepetNet - 1);
    }

    private static bool DamgaKapsaminda(DamgaKartiOzetDto k, UrunDto u)
        => k.UrunId is { } id ? id == u.Id : k.KategoriAdi is null || string.Equals(k.KategoriAdi, u.KategoriAdi, StringComparison.CurrentCultureIgnoreCase);

    /// <summary>Bu satıra uygulanacak en iyi kampanyayı bulur: en çok indirim; eşitlikte öncelik,
    /// sonra ad, sonra kimlik.</summary>
    public static (KampanyaOzetDto Kampanya, long Indirim)? EnIyiKampanya(
        IEnumerable<KampanyaOzetDto> kurallar, Guid urunId, string kategoriAdi,
        long miktar, long birimFiyat, bool ondalikli, DateTime yerel)
    {
        (KampanyaOzetDto Kampanya, long Indirim)? enIyi = null;
        foreach (var k in kurallar)
        {
            // Inactive, out-of-scope and off-schedule campaigns are skipped, and so are campaigns
            // that yield no discount.
            if (!k.Aktif || !KapsamUygun(k, urunId, kategoriAdi) || !ZamanUygun(k, yerel)) continue;
            var indirim = KampanyaIndirimi(k, miktar, birimFiyat, ondalikli);
            if (indirim <= 0) continue;
            if (enIyi is null || indirim > enIyi.Value.Indirim || (indirim == enIyi.Value.Indirim && Oncelikli(k, enIyi.Value.Kampanya)))
                enIyi = (k, indirim);
        }
        return enIyi;
    }

    /// <summary>
    /// Ties go to the higher Oncelik, then the ordinally smaller name, then the smaller Guid, so
    /// the choice does not depend on list order.
    /// </summary>
    private static bool Oncelikli(KampanyaOzetDto a, KampanyaOzetDto b)
    {
        if (a.Oncelik != b.Oncelik) return a.Oncelik > b.Oncelik;
        var sira = string.Compare(a.Ad, b.Ad, StringComparison.Ordinal);
        if (sira != 0) return sira < 0;
        return a.Id.CompareTo(b.Id) < 0;
    }

    private static bool KapsamUygun(KampanyaOzetDto k, Guid urunId, string kategoriAdi)
        => k.UrunId is { } id ? id == urunId : k.KategoriAdi is null || string.Equals(k.KategoriAdi, kategoriAdi, StringComparison.CurrentCultureIgnoreCase);

    /// <summary>Kampanya bu anda geçerli mi: saat aralığı boş ya da eşitse tüm gün; gece yarısını
    /// geçen aralık başladığı güne sayılır. Gün bitleri Pazartesi 0. bitten Pazar 6. bite.</summary>
    public static bool ZamanUygun(KampanyaOzetDto k, DateTime yerel)
    {
        var dakika = yerel.Hour * 60 + yerel.Minute;
        DateTime? gunTarihi;
        // Equal bounds, including both being null, mean the whole day. A null start counts as 0
        // and a null end as 1440.
        if (k.BaslangicDakika == k.BitisDakika)
            gunTarihi = yerel.Date;
        else
        {
            var bas = k.BaslangicDakika ?? 0;
            var son = k.BitisDakika ?? 1440;
            if (bas < son) gunTarihi = dakika < bas || dakika >= son ? null : yerel.Date;
            else if (dakika >= bas) gunTarihi = yerel.Date;
            else if (dakika < son) gunTarihi = yerel.Date.AddDays(-1);
            else gunTarihi = null;
        }
        if (gunTarihi is not { } gun) return false;
        // Monday maps to bit 0 and Sunday ((0 + 6) % 7) to bit 6. A Gunler value of 0 means every
        // day.
        var bit = 1 << (((int)gun.DayOfWeek + 6) % 7);
        if (k.Gunler != 0 && (k.Gunler & bit) == 0) return false;
        var tarih = DateOnly.FromDateTime(gun);
        // Both date bounds are inclusive and compared as calendar dates.
        if (k.GecerlilikBaslangic is { } gb && tarih < DateOnly.FromDateTime(gb)) return false;
        if (k.GecerlilikBitis is { } gs && tarih > DateOnly.FromDateTime(gs)) return false;
        return true;
    }

    /// <summary>Bir kampanyanın bu miktar/fiyattaki indirimi.</summary>
    public static long KampanyaIndirimi(KampanyaOzetDto k, long miktar, long birimFiyat, bool ondalikli)
    {
        if (miktar <= 0 || birimFiyat <= 0) return 0;
        var brut = SatirBrutu(miktar, birimFiyat);
        // Percentages are capped at 10000, which is 100%.
        long Yuzde(long oran) => oran <= 0 ? 0 : (long)Math.Round((decimal)brut * Math.Min(oran, 10000) / 10000, MidpointRounding.AwayFromZero);
        var ham = k.Tur switch
        {
            1 => Yuzde(k.Deger),
            2 => k.Deger > 0 && k.Deger < birimFiyat ? brut - SatirBrutu(miktar, k.Deger) : 0,
            3 => !ondalikli && k.AlAdet >= 2 && k.OdeAdet >= 1 && k.OdeAdet < k.AlAdet
                ? SatirBrutu((miktar / MiktarOlcegi / k.AlAdet) * (k.AlAdet - k.OdeAdet) * MiktarOlcegi, birimFiyat)
                : 0,
            4 => k.EsikAdet > 0 && miktar >= k.EsikAdet * MiktarOlcegi ? Yuzde(k.Deger) : 0,
            _ => 0,
        };
        return Math.Clamp(ham, 0, brut);
    }
}
