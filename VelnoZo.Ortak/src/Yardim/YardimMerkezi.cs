/*
 * Holds a fixed, in-code catalog of help articles for two audiences and offers lookup, category
 * listing and ranked text search over it. Every article is built through the private factory,
 * which splits the comma-separated keyword string into a list and defaults the audience to the
 * business side. The catalog is a read-only list created once when the class is first used, and it
 * is the only data the methods read. Bul finds one article by code, Kategoriler lists an
 * audience's categories, and Ara scores articles against a query. Ara passes both the query and
 * every article text through Sadelestir, so Turkish letters, case and punctuation do not affect
 * matching.
 */
namespace VelnoZo.Ortak.Yardim;

/// <summary>Kullanıcı kitlesi: işletmeci (kasa) ve kurucu (müşteri paneli).</summary>
public enum YardimKitlesi
{
    /// <summary>
    /// Default audience for both the factory and Ara, so an article or a search without an explicit
    /// audience falls here.
    /// </summary>
    Isletme,
    /// <summary>
    /// Only articles created with this value are returned when Ara or Kategoriler is asked for this
    /// audience; Ara's default call never shows them.
    /// </summary>
    Kurucu,
}

/// <summary>
/// VelnoZo'un dahili kullanım kılavuzu. Makaleler kod içinde tutulur.
/// </summary>
public static class YardimMerkezi
{
    /// <summary>
    /// Builds one article, passing the arguments to the constructor in a different order (audience
    /// comes before summary). The keyword string is split on commas, and each entry is trimmed;
    /// entries that are empty after trimming are dropped, so "kasa, fiş,, " yields ["kasa", "fiş"].
    /// The tip is optional and set through the object initializer, so it stays null when omitted.
    /// The audience parameter defaults to the business side, so only entries that pass it
    /// explicitly go to the other audience.
    /// </summary>
    private static YardimMakalesi M(
        string kod, string baslik, string kategori, string ozet,
        string[] adimlar, string anahtar, string? ipucu = null,
        YardimKitlesi kitle = YardimKitlesi.Isletme)
        => new(kod, baslik, kategori, kitle, ozet, adimlar, anahtar.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries))
        {
            Ipucu = ipucu,
        };

    /// <summary>
    /// Catalog order is the order Ara returns when the query has no usable words, and the order
    /// Kategoriler walks when collecting categories. Bul returns the first entry whose code matches
    /// ignoring case, so two entries sharing a code would hide the later one. Only the last four
    /// entries are created for the panel audience; everything above them takes the factory default.
    /// Article texts are stored as written, with Turkish letters and punctuation, and are
    /// normalized only when searched.
    /// </summary>
    public static IReadOnlyList<YardimMakalesi> Tumu { get; } =
    [
        // ========================= İŞLETME (KASA) =========================

        M("kurulum", "Kurulum ve ilk açılış", "Başlarken",
            "VelnoZo'u kasa bilgisayarına kurup lisansınızı etkinleştirin.",
            new[]
            {
                "Web sitesinden ücretsiz hesap açın ve bir paket satın alın; aktivasyon kodunuz ekranda ve panelde görünür.",
                "Kurulum dosyasını indirip çalıştırın; Kullanıcı Sözleşmesi ve KVKK Aydınlatma Metni'ni okuyup kabul edin.",
                "İlk açılışta e-posta, parola ve aktivasyon kodunuzu girin. Lisans bu bilgisayara mühürlenir.",
                "Personel giriş ekranında kullanıcı kodu + PIN ile girin (varsayılan yönetici 900; PIN'i hemen değiştirin).",
            }, "kurulum, aktivasyon, lisans, ilk açılış, indir, kod",
            ipucu: "İnternet kesilse de program çevrimdışı çalışır; lisans belirli bir süre sunucuya bağlanmadan geçerli kalır."),

        M("sunucu-adresi", "Sunucu adresi ve lisans doğrulama", "Başlarken",
            "Kasa sunucuya ulaşamıyorsa adresini Ayarlar'dan düzeltin.",
            new[]
            {
                "Yönetim → Ayarlar → Hesap & Lisans bölümünü açın.",
                "Kasa, sunucunun kurulu olduğu bilgisayardan farklıysa 'localhost' yerine sunucunun IP adresini yazın (ör. http://192.168.1.10:5080/).",
                "Adresleri Kaydet'e basın ve programı yeniden açın; ardından 'Lisansı Sunucuyla Şimdi Doğrula'.",
            }, "sunucu, adres, localhost, ip, bağlantı, lisans doğrula, çevrimdışı"),

        M("personel", "Personel, roller ve yetkiler", "Başlarken",
            "Her çalışana kendi kodu ve PIN'i ile giriş verin; rolüne göre yetki tanımlayın.",
            new[]
            {
                "Yönetim → Personel & Yetkiler'de rol oluşturun (ör. Kasiyer, Şef) ve yetkileri işaretleyin.",
                "Personel ekleyin, rolünü seçin, PIN'ini belirleyin.",
                "Yetkisi olmayan işlemde (ör. iade, indirim limiti üstü) program yönetici onayı ister ve denetim kaydına yazar.",
            }, "personel, rol, yetki, pin, kasiyer, yönetici onayı, finans yetkisi"),

        M("hizli-satis", "Hızlı satış (barkodlu)", "Satış",
            "Barkodu okutun, ödeme tuşuna basın: satış kaydedilir, fiş basılır.",
            new[]
            {
                "Barkodu okutun ya da ürün adını yazıp Enter'a basın (F4: ürün ara).",
                "Miktar için F6, satır için +/− ya da satırdaki düğmeler; satırı silmek için kırmızı 🗑 ya da Del.",
                "F1 Nakit (banknot düğmeleriyle para üstü), F2 Kart, F11 Veresiye, Ctrl+D Diğer ödeme (Ticket, Sodexo…).",
                "F8 son fişi yeniden basar, F5 bilgi fişi basar (mali değeri yoktur).",
            }, "satış, barkod, nakit, kart, para üstü, fiş, sil, iptal, f1, f2, f8",
            ipucu: "Fiş yazdırmayı alttaki anahtardan kapatabilirsiniz; satış her durumda kaydedilir."),

        M("masa-satis", "Masa satış ve adisyon", "Satış",
            "Masaya sipariş girin, adisyonu tutun, istediğinizde ödemesini alın.",
            new[]
            {
                "Masa numarasını yazıp masayı açın; ürünlere dokunarak siparişi ekleyin.",
                "'Kaydet' ile adisyon masada tutulur; mutfak / bar hazırlık fişi basılabilir.",
                "Ödemede tutar ya da ürün bazlı (Alman usulü) ödeme alın; kalan sıfırlanınca masa kapanır.",
            }, "masa, adisyon, sipariş, restoran, kafe, hesap böl, ödeme"),

        M("garson", "Garson ekranı (telefondan sipariş)", "Satış",
            "Garsonlar telefonlarından masaları ve açık adisyonları görür, sipariş girer, yetkiliyse ödeme alır; her şey kasaya otomatik düşer.",
            new[]
            {
                "Web paneli → Ayarlar → Garson ekranı'ndan her garsona e-posta + parolalı hesap açın (ya da 6–8 haneli ortak garson kodu belirleyin).",
                "Garson /garson/giris adresinden girer ve doğrudan masa satış ekranına düşer: masayı seçer, ürün, özellik ve not ekleyip 'Siparişi Gönder'e basar.",
                "“Ödeme alabilir” yetkili garson masadan nakit / kart ödeme alır; kasa ödemeyi adisyona işler, kalan sıfırlanınca hesabı kapatır.",
                "Kasada bildirim çıkar (Ayarlar → Kafe → Garson siparişleri); bölüm yönlendirme açıksa ürünler Mutfak / Bar fişlerine ayrı basılır.",
            }, "garson, mobil, telefon, sipariş, masa, adisyon, ödeme, bildirim, mutfak, bar, bölüm"),

        M("iade", "İade ve fiş iptali", "Satış",
            "Tamamlanmış satıştan tam ya da kısmi iade alın.",
            new[]
            {
                "F3 İptal / İade'ye basın; fiş numarasını okutun ya da listeden seçin.",
                "İade edilecek satırları ve miktarları seçin; ödeme şekli Finans ayarındaki iade ödeme şekline göre önerilir.",
                "İade yetkisi yoksa yönetici onayı istenir; işlem denetim kaydına yazılır.",
            }, "iade, iptal, geri ödeme, fiş"),

        M("urun-karti", "Ürün kartı", "Ürün ve Stok",
            "Ürün ekleyin: fiyat, KDV, barkod, kategori, kargo ve kâr bilgisi.",
            new[]
            {
                "Yönetim → Ürün & Barkod → Yeni ürün.",
                "Ad, satış / alış fiyatı, KDV, birim ve barkodları girin; aynı barkod ya da SKU varsa uyarılırsınız.",
                "Resmi sürükleyip bırakın; QR menüde de görünür.",
                "'Satışa kapalı' işaretli ürün kasada satılamaz.",
            }, "ürün, barkod, fiyat, kdv, sku, marka, resim, kar, zarar"),

        M("excel", "Excel / PDF aktarma ve toplu işlemler", "Ürün ve Stok",
            "Ürün listesini Excel ya da PDF'e aktarın, Excel ile toplu yükleyin, seçili ürünlere toplu işlem yapın.",
            new[]
            {
                "Ürün & Barkod araç çubuğundan 'Excel'e Aktar' / 'PDF'e Aktar'.",
                "Toplu yükleme için önce şablonu dışa aktarın, doldurup 'Excel'den Yükle' ile içe alın.",
                "Listeden ürünleri seçip toplu fiyat (+10, -5, =24,90), KDV, kategori, marka, pasifleştirme ya da silme yapın.",
            }, "excel, pdf, aktar, içe aktar, toplu, fiyat güncelle"),

        M("stok", "Stok ve mal kabul", "Ürün ve Stok",
            "Tedarikçiden gelen malı stoğa girin, sayım ve fire yapın.",
            new[]
            {
                "Yönetim → Stok & Mal Kabul → Mal kabul: tedarikçi, belge no ve satırları girin.",
                "Stok düzeltme / fire için ürünü seçip farkı ve açıklamayı yazın.",
                "Kritik stok seviyesinin altına düşen ürünler gösterge panelinde ve Mağaza Puanı'nda görünür.",
            }, "stok, mal kabul, tedarikçi, sayım, fire, kritik stok"),

        M("efatura", "E-fatura içe aktarma", "Ürün ve Stok",
            "Tedarikçinin UBL-TR e-faturasını içe alın, ürünlerle eşleştirip stoğa işleyin.",
            new[]
            {
                "Yönetim → E-Fatura: XML dosyasını sürükleyip bırakın ya da seçin.",
                "Kalemler barkod, SKU ve ada göre otomatik eşleşir; eşleşmeyenleri listeden seçin.",
                "'Stoğa İşle' ile mal kabul oluşur; tedarikçi VKN'den bulunur ya da oluşturulur.",
            }, "e-fatura, efatura, ubl, xml, fatura, mal kabul"),

        M("finans", "Finans: ödeme türleri, döviz, banka, gider", "Finans ve Raporlar",
            "Özel ödeme şekilleri, döviz kurları, banka hesapları ve giderleri yönetin.",
            new[]
            {
                "Yönetim → Finans → Ödeme Türleri: Ticket, Sodexo, Havale gibi türler ekleyin; varsayılan ve iade ödeme şeklini seçin.",
                "Döviz Kurları: TCMB'den otomatik güncelleme ya da kuru elle sabitleme.",
                "Banka Hesapları: IBAN ve açılış bakiyesi; Giderler: kira, fatura, maaş…",
                "Yoğun Saatler: hangi gün ve saatte daha çok satış yaptığınızı görün.",
            }, "finans, ödeme türü, ticket, sodexo, döviz, kur, banka, iban, gider, yoğun saat"),

        M("raporlar", "Raporlar, Z raporu ve Mağaza Puanı", "Finans ve Raporlar",
            "Günlük ciro, vardiya ve Z raporu, ürün bazında satışlar ve işletme sağlık puanı.",
            new[]
            {
                "Gösterge Paneli: seçilen tarih aralığında ciro, iade, ödeme dağılımı ve Mağaza Puanı.",
                "Vardiya & Raporlar: X / Z raporu, fiş geçmişi ve yeniden basım.",
                "Mağaza Puanı 5 kalemden (satış trendi, stok, kasa farkı, iade, ürün kartı) 100 üzerinden hesaplanır; her eksik kalem için öneri verir.",
            }, "rapor, z raporu, x raporu, ciro, vardiya, mağaza puanı, puan"),

        M("vardiya", "Vardiya açma ve kapatma", "Finans ve Raporlar",
            "Gün başında vardiyayı açın, gün sonunda kör sayımla kapatın.",
            new[]
            {
                "F7 ile vardiyayı açılış nakdiyle açın (yöneticide otomatik açılabilir).",
                "Gün sonunda Vardiya & Raporlar → Vardiya kapat: çekmecedeki parayı sayın; fark otomatik hesaplanır.",
                "Kapanışta bulut güvenlik yedeği alınır.",
            }, "vardiya, açılış, kapanış, kör sayım, kasa farkı, gün sonu"),

        M("qr-menu", "QR menü", "QR Menü ve Web",
            "Müşterileriniz telefonla menünüze ulaşır: kategoriler, ürün resimleri, fiyatlar.",
            new[]
            {
                "Yönetim → QR Menü ya da web paneli → QR Menü Stüdyosu: başlık, tema, renk, Wi-Fi ve duyuruyu ayarlayın.",
                "Hangi ürünlerin görüneceğini ve 'tükendi' durumunu seçin.",
                "QR kodu indirip masalara koyun ya da masa etiketini yazdırın.",
            }, "qr, menü, dijital menü, masa etiketi, wifi, tema"),

        M("web-panel", "Web paneli", "QR Menü ve Web",
            "Ürün, stok, satış özeti ve raporlarınızı her yerden görün.",
            new[]
            {
                "Web sitesine e-posta ve parolanızla girin.",
                "Ürün & Fiyat'tan yaptığınız değişiklikler kasalara en geç 1 dakikada iner.",
                "Ayarlar'da lisans anahtarınız gizlidir; parolanızı yeniden girerek görebilirsiniz.",
            }, "web, panel, uzaktan, ürün, fiyat, lisans anahtarı"),

        M("yazici", "Yazıcı, çekmece ve müşteri ekranı", "Donanım ve Sistem",
            "Fiş yazıcısını bağlayın ve dilini seçin.",
            new[]
            {
                "Ayarlar → Yazıcı & Fiş: bağlantı (Windows / Ağ / Seri) ve yazıcıyı seçin.",
                "Yazıcı dili: ESC/POS (Epson ve uyumlular), Star, ya da etiket yazıcıları için TSPL / ZPL.",
                "Nakit satışta çekmece otomatik açılabilir; ikinci monitörde müşteri ekranı gösterilebilir.",
            }, "yazıcı, fiş, esc/pos, star, tspl, zpl, etiket, çekmece, müşteri ekranı"),

        M("ses", "Sesler", "Donanım ve Sistem",
            "Barkod, hata ve satış seslerini açıp kapatın, kendi seslerinizi kullanın.",
            new[]
            {
                "Ayarlar → Genel → Sesler: ses seviyesini ve hangi seslerin çalacağını seçin.",
                "Özel ses için .wav dosya yolunu yazın; boş bırakırsanız yerleşik ses çalar.",
            }, "ses, bip, wav, ses seviyesi"),

        M("bulut", "Bulut senkronizasyonu ve yedek", "Donanım ve Sistem",
            "Veriler otomatik olarak buluta gider; kasalar ve web paneli eşitlenir.",
            new[]
            {
                "Ayarlar → Hesap & Lisans → 'Şimdi Eşitle' ile hemen eşitleyin.",
                "'Tüm Verileri Buluta Aktar' bu kasadaki her şeyi baştan gönderir (çift kayıt oluşmaz).",
                "'Buluttan Çek' web panelindeki ürün / fiyat / cari kartlarını baştan alır.",
                "Yedek Al ile veritabanının kopyasını alın; bulut güvenlik yedeği her gün otomatik gönderilir.",
            }, "bulut, senkron, eşitle, yedek, geri yükle, aktar, çek"),

        M("kvkk", "KVKK ve gizlilik", "Donanım ve Sistem",
            "Kişisel verilerin korunması: haklarınız ve işletmenizin sorumlulukları.",
            new[]
            {
                "Kayıt ve kurulumda Kullanıcı Sözleşmesi ve KVKK Aydınlatma Metni onaylanır; onaylarınızı web paneli → Ayarlar'da görebilirsiniz.",
                "Kasaya girdiğiniz müşteri ve personel verileri bakımından veri sorumlusu işletmenizdir; müşterilerinizi bilgilendirin.",
                "Ticari ileti iznini web paneli → Ayarlar'dan dilediğiniz zaman geri alabilirsiniz.",
                "Haklarınız ve başvuru için web sitesindeki /yasal sayfalarına bakın.",
            }, "kvkk, gizlilik, kişisel veri, çerez, aydınlatma, sözleşme, ticari ileti"),

        // ========================= KURUCU PANELİ =========================

        M("kurucu-musteri", "Müşteri yönetimi", "Kurucu Paneli",
            "İşletmeleri listeleyin, ayrıntılarını görün, lisans ve modülleri yönetin.",
            new[]
            {
                "Kurucu Paneli'nde işletmeyi arayın; lisans, cihazlar ve son senkron görünür.",
                "Paket değiştirin, süre ekleyin, lisansı dondurun ya da çözün.",
                "Modülleri (Masa Satış, Kafe, QR Menü, E-Fatura) açıp kapatın ya da demo süresi verin.",
                "Bulut güvenlik yedeğini indirip müşterinin veritabanını geri getirin.",
            }, "kurucu, müşteri, işletme, lisans, modül, demo, yedek",
            kitle: YardimKitlesi.Kurucu),

        M("kurucu-surum", "Sürüm yayınlama ve güncelleme", "Kurucu Paneli",
            "Yeni kasa sürümünü yükleyip yayınlayın, müşteriyi bir sürüme sabitleyin ya da geri alın.",
            new[]
            {
                "Sürümler sayfasına güncelleme .zip paketini sürükleyin; sürüm paketin içinden okunur (uyuşmazsa reddedilir).",
                "Notları yazıp yayınlayın; 'Zorunlu' işaretlenirse kasalar sormadan kurar.",
                "Sorunlu sürümü pasifleştirin; kasalar bir önceki sürüme döner.",
                "Bir müşteriyi belirli bir sürüme sabitleyebilirsiniz.",
            }, "sürüm, güncelleme, yayın, zip, geri al, sabitle",
            kitle: YardimKitlesi.Kurucu),

        M("kurucu-duyuru", "Duyurular ve hediyeler", "Kurucu Paneli",
            "Tüm müşterilere ya da seçili işletmelere duyuru, ek gün ya da modül denemesi gönderin.",
            new[]
            {
                "Duyurular sayfasında başlık ve metni yazın, hedef işletmeleri seçin.",
                "Hediye olarak ek lisans günü ya da modül deneme süresi ekleyin.",
                "Duyuru kasada açılışta bir kez gösterilir.",
            }, "duyuru, hediye, ek gün, demo, kampanya",
            kitle: YardimKitlesi.Kurucu),

        M("kurucu-guvenlik", "Kurucu güvenliği, bakım ve kilit", "Kurucu Paneli",
            "Güvenlik kodu, yönetici yetkisi, bakım modu ve saldırı kalkanı.",
            new[]
            {
                "Kurucu Ayarları'nda güvenlik kodu tanımlayın; girişte parolaya ek olarak sorulur.",
                "Güvendiğiniz kişiye yönetici yetkisi verin (kurucu ayarlarına erişemez).",
                "Bakım modu müşteri sayfalarını geçici kapatır; kilit modu kurucu dışındaki oturumları da düşürür.",
                "Yayından önce web 'Yasal' ayarına şirket unvanı, adres, MERSİS ve KVKK e-postasını girin.",
            }, "güvenlik, kod, bakım, kilit, yönetici, yasal",
            kitle: YardimKitlesi.Kurucu),
    ];

    // ========================= ARAMA =========================

    public static YardimMakalesi? Bul(string kod)
        => Tumu.FirstOrDefault(m => string.Equals(m.Kod, kod, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Filters by audience, projects each article's category and removes repeats, so several
    /// articles in one category yield that name once. For the panel audience, every entry shares
    /// one category, so the result has a single element. The result is a new list built on each
    /// call.
    /// </summary>
    public static IReadOnlyList<string> Kategoriler(YardimKitlesi kitle)
        => Tumu.Where(m => m.Kitle == kitle).Select(m => m.Kategori).Distinct().ToList();

    /// <summary>Basit, Türkçe duyarsız arama: başlık > kelime > özet > adım sıralamasıyla.</summary>
    public static IReadOnlyList<YardimMakalesi> Ara(string? sorgu, YardimKitlesi? kitle = YardimKitlesi.Isletme)
    {
        // A null audience skips the filter and searches all articles. The default argument limits
        // a plain call to business articles, so a caller must pass null explicitly to include both
        // groups.
        var liste = Tumu.Where(m => kitle is null || m.Kitle == kitle).ToList();
        // The query goes through the same normalization as the article texts, so "FİŞ", "Fiş" and
        // "fis" all become "fis". A null, empty or punctuation-only query leaves no words here.
        var kelimeler = Sadelestir(sorgu).Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // With no words there is nothing to score, so the audience-filtered list comes back whole,
        // in catalog order and without ranking.
        if (kelimeler.Length == 0) return liste;

        // Each query word is scored on its own and the scores are added: 5 if it occurs in the
        // title, 3 if in any keyword, 2 in the summary and 1 in any step, so one word can add at
        // most 11. Matching is substring-based on normalized text, so "kod" also hits "kodu". For
        // the query "iade", the refund article gets 5 from its title, 3 from its keyword "iade", 2
        // from its summary and 1 from a step that reads "iade ye" after normalization, 11 in
        // total. An article that matches at least one word stays in the results, even if it misses
        // the others. Articles with a zero score are dropped. Equal scores are ordered by the raw
        // title using Turkish-culture, case-insensitive comparison, not by the normalized form.
        return liste
            .Select(m => (Makale: m, Skor: kelimeler.Sum(k =>
                (Sadelestir(m.Baslik).Contains(k) ? 5 : 0) +
                (m.AnahtarKelimeler.Any(a => Sadelestir(a).Contains(k)) ? 3 : 0) +
                (Sadelestir(m.Ozet).Contains(k) ? 2 : 0) +
                (m.Adimlar.Any(a => Sadelestir(a).Contains(k)) ? 1 : 0))))
            .Where(x => x.Skor > 0)
            .OrderByDescending(x => x.Skor)
            .ThenBy(x => x.Makale.Baslik, StringComparer.Create(System.Globalization.CultureInfo.GetCultureInfo("tr-TR"), ignoreCase: true))
            .Select(x => x.Makale)
            .ToList();
    }

    /// <summary>Türkçe duyarsız küçük harfe indir, aksanları kaldır.</summary>
    public static string Sadelestir(string? metin)
    {
        // Collects the mapped characters one by one; separators are cleaned up only after the
        // loop.
        var sb = new System.Text.StringBuilder();
        foreach (var ch in (metin ?? string.Empty).ToLower(System.Globalization.CultureInfo.GetCultureInfo("tr-TR")))
        {
            // The six Turkish letters and the circumflex vowels are mapped to their plain forms.
            // Other letters and digits are kept as they are, so accented letters outside this
            // list, such as é, stay unchanged. Every other character, including apostrophes,
            // slashes and punctuation, becomes a space. For example, "İade'ye" becomes "iade ye",
            // so a word after an apostrophe can be matched on its own.
            sb.Append(ch switch
            {
                'ı' => 'i', 'ş' => 's', 'ğ' => 'g', 'ü' => 'u', 'ö' => 'o', 'ç' => 'c',
                'â' => 'a', 'î' => 'i', 'û' => 'u',
                _ => char.IsLetterOrDigit(ch) ? ch : ' ',
            });
        }
        // Splitting on spaces with empty entries removed, then joining with single spaces, merges
        // runs of spaces and drops leading and trailing ones. For example, " fiş / iade! " passes
        // the switch as " fis   iade  " and comes out as "fis iade". Ara relies on this when it
        // splits the query into words.
        return string.Join(' ', sb.ToString().Split(' ', StringSplitOptions.RemoveEmptyEntries));
    }
}
