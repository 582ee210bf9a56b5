/*
 * Defines every application setting in one static catalog: its key, group, value type, default
 * (stored as a string), label, allowed choices, numeric range, maximum length, optional validator
 * and a `bulut` flag. The entries in `Tumu` are built through the short factory helpers M, B, T
 * and S, which fill the AyarTanimi constructor positionally. Each validator returns null when the
 * input is acceptable, or a Turkish error message ready to show the user. `Tumu` keeps the
 * declared order, `Grup` filters it by group in that same order, and `Bul` looks keys up through
 * the `Sozluk` index. `Secenek` supplies the plain string constants that choice settings store and
 * compare against.
 */
using System.Globalization;
using System.Text.RegularExpressions;

namespace VelnoZo.Servisler.Ayarlar;

/// <summary>
/// Tüm ayar anahtarları, öntanımlı değerleri ve doğrulama kuralları tek yerde.
/// Anahtarlar geriye dönük uyumlu kalır; kod içinde bu alanlar kullanılır.
/// </summary>
public static class AyarKatalogu
{
    /// <summary>
    /// Accepts a strict 24-hour HH:mm time with two digits on each side: "22:30" and "00:05" match,
    /// while "24:00", "9:30" and "22:60" do not. The gün sonu reminder validator uses it only when
    /// the value is non-empty, so an empty string still means "no reminder time".
    /// </summary>
    private static readonly Regex SaatDeseni = new(@"^([01]\d|2[0-3]):[0-5]\d$", RegexOptions.Compiled);
    /// <summary>
    /// Matches one prefix entry of exactly two ASCII-class digits (\d). It is anchored, so "270"
    /// and "2" fail, and it is applied to each comma-separated piece on its own.
    /// </summary>
    private static readonly Regex OnEkDeseni = new(@"^\d{2}$", RegexOptions.Compiled);

    /// <summary>
    /// An empty value is always accepted. Otherwise every character must be an ASCII digit and the
    /// total length must be one of the allowed lengths. For the tax number, lengths 10 and 11 are
    /// allowed, so "123456789" fails with "VKN / TCKN: 10 ya da 11 haneli olmalıdır." The message
    /// joins the allowed lengths with " ya da ".
    /// </summary>
    private static string? Rakam(string d, string etiket, params int[] uzunluklar) =>
        d.Length == 0 || (d.All(char.IsAsciiDigit) && uzunluklar.Contains(d.Length))
            ? null
            : $"{etiket}: {string.Join(" ya da ", uzunluklar)} haneli olmalıdır.";
    /// <summary>
    /// Splits with TrimEntries but without RemoveEmptyEntries, so "27, 28" passes while "27,,28" or
    /// a trailing comma produces an empty piece that fails the two-digit pattern. An entirely empty
    /// value is accepted, which the scale's price-prefix setting relies on for its empty default.
    /// </summary>
    private static string? OnEkListesi(string d) =>
        d.Length == 0 || d.Split(',', StringSplitOptions.TrimEntries).All(p => OnEkDeseni.IsMatch(p))
            ? null
            : "Terazi ön ekleri: virgülle ayrılmış 2 haneli sayılar olmalıdır (ör. 27,28,29).";
    /// <summary>
    /// Checks only the file extension, case-insensitively: "ses.WAV" passes and "ses.mp3" fails. It
    /// does not check that the file exists. An empty path is accepted, and the message says empty
    /// means the built-in sound.
    /// </summary>
    private static string? WavYolu(string d) =>
        d.Length == 0 || d.EndsWith(".wav", StringComparison.OrdinalIgnoreCase)
            ? null : "Özel ses: .wav uzantılı bir dosya seçin (boş = yerleşik ses).";
    /// <summary>
    /// Validates the quick banknote list. Unlike most validators here, an empty value is rejected,
    /// because it splits into zero entries and fails the count check.
    /// </summary>
    private static string? Banknotlar(string d)
    {
        // RemoveEmptyEntries together with TrimEntries lets "50, 100,,200" become three clean
        // entries ("50", "100", "200") instead of failing on the blank one.
        var p = d.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        // The count check runs first, then each entry must parse with NumberStyles.None, which
        // allows no sign, no surrounding spaces and no thousands separator. So "1.000" and "-5"
        // fail, "0" fails the lower bound, and "100001" fails the 100 000 upper bound.
        return p.Length is < 1 or > 6
            ? "Hızlı banknotlar: 1 ile 6 arasında tutar girin (ör. 50,100,200,500)."
            : p.Any(x => !int.TryParse(x, NumberStyles.None, CultureInfo.InvariantCulture, out var n) || n is < 1 or > 100_000)
            ? "Hızlı banknotlar: 1 ile 100.000 ₺ arasında tam sayılar olmalıdır."
            : null;
    }
    /// <summary>
    /// Applies the same count and number rules as the banknote validator, only with its own
    /// wording, for the stock update quick-amount buttons.
    /// </summary>
    private static string? HizliMiktarListesi(string d)
    {
        // Blank entries between commas are dropped before counting, so "10,,20" is treated as two
        // values.
        var p = d.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        // For example, "10,20,50,100,200,500,1000" has seven entries and fails the 1–6 count
        // before any number is parsed, and "10,abc" fails the parse.
        return p.Length is < 1 or > 6
            ? "Hızlı miktar düğmeleri: 1 ile 6 arasında değer girin (ör. 10,20,50,100)."
            : p.Any(x => !int.TryParse(x, NumberStyles.None, CultureInfo.InvariantCulture, out var n) || n is < 1 or > 100_000)
            ? "Hızlı miktar düğmeleri: 1 ile 100.000 arasında tam sayılar olmalıdır."
            : null;
    }

    /// <summary>
    /// Shared by the preparation sections list and both course lists (Mars.Kurslar,
    /// Mars.HemenGidenler). An empty value gives zero entries and is accepted.
    /// </summary>
    private static string? BolumListesi(string d)
    {
        // Trimming and dropping blanks means " Mutfak , Bar ," counts as two names.
        var p = d.Split(',', StringSplitOptions.RemoveEmptyEntries | StringSplitOptions.TrimEntries);
        // Up to 20 names are allowed. Each name must be at most 40 characters and must not contain
        // '=', the character the Bölüm=Yazıcı mapping settings in this catalog use between a
        // section and its printer. "Bar=1" is therefore rejected.
        return p.Length > 20
            ? "Hazırlanma bölümleri: en fazla 20 bölüm girin."
            : p.Any(x => x.Length > 40 || x.Contains('='))
            ? "Hazırlanma bölümleri: her bölüm adı en fazla 40 karakter olmalı (virgülle ayırın)."
            : null;
    }

    /// <summary>
    /// Validates the cancel, complimentary and waste reason lists. At least one reason must remain
    /// after parsing, and each one may be at most 60 characters.
    /// </summary>
    private static string? SebepListesi(string d)
    {
        // Parsing is delegated to SebepListeleri.Ayristir, so this check sees the same entries
        // that code gets when it reads the list.
        var p = SebepListeleri.Ayristir(d);
        // Zero parsed reasons is an error here, so an empty value is rejected, unlike the section
        // list.
        return p.Count == 0
            ? "Sebep listesi: en az bir sebep girin (virgülle ayırın)."
            : p.Any(x => x.Length > 60)
            ? "Sebep listesi: her sebep en fazla 60 karakter olmalıdır."
            : null;
    }

    /// <summary>
    /// Delegates to SiparisBolumleri.YaziciEslemesiHatasi. Both the section printer mapping and the
    /// backup printer mapping use this same check.
    /// </summary>
    private static string? BolumYazicilari(string d) =>
        SiparisBolumleri.YaziciEslemesiHatasi(d);

    // Yardımcılar
    private static AyarTanimi M(string a, AyarGrubu g, string v, string e, int uzunluk = 120, Func<string, string?>? d = null, bool bulut = false)
        => new(a, g, AyarTuru.Metin, v, e, null, 0, int.MaxValue, uzunluk, d, bulut);
    /// <summary>
    /// Stores the default as the lowercase literal "true" or "false", not bool.ToString(), which
    /// would produce "True". Every boolean gets length 120, no choices and no validator.
    /// </summary>
    private static AyarTanimi B(string a, AyarGrubu g, bool v, string e, bool bulut = false)
        => new(a, g, AyarTuru.Mantik, v ? "true" : "false", e, null, 0, int.MaxValue, 120, null, bulut);
    /// <summary>
    /// Formats the default with the invariant culture so the stored text is plain digits with a
    /// leading minus if negative, whatever the machine's culture. min and max are passed on as the
    /// allowed range, and some entries use ranges up to 10 000 000 000, which is beyond int.
    /// </summary>
    private static AyarTanimi T(string a, AyarGrubu g, long v, string e, long min, long max, bool bulut = false)
        => new(a, g, AyarTuru.Tamsayi, v.ToString(CultureInfo.InvariantCulture), e, null, min, max, 120, null, bulut);
    /// <summary>
    /// The `bulut` argument comes before the params choice list, so it cannot be optional and each
    /// S call states it explicitly. The choices become the entry's allowed values. Passing an
    /// existing array, such as `Secenek.Izgaralar`, uses that array as the list.
    /// </summary>
    private static AyarTanimi S(string a, AyarGrubu g, string v, string e, bool bulut, params string[] secenekler)
        => new(a, g, AyarTuru.Secim, v, e, secenekler, 0, int.MaxValue, 120, null, bulut);

    /// <summary>Anahtara göre tanım; yoksa null.</summary>
    public static AyarTanimi? Bul(string anahtar) => Sozluk.GetValueOrDefault(anahtar);

    /// <summary>Bir gruptaki tanımlar.</summary>
    public static IEnumerable<AyarTanimi> Grup(AyarGrubu grup) => Tumu.Where(t => t.Grup == grup);

    /// <summary>Tüm tanımlar.</summary>
    public static IReadOnlyList<AyarTanimi> Tumu { get; } = new AyarTanimi[]
    {
        // ---- Genel (tarayıcıya özel) ----
        S("Gorunum.Tema", AyarGrubu.Genel, Secenek.Koyu, "Tema", false, Secenek.Koyu, Secenek.Acik),
        S("Gorunum.Olcek", AyarGrubu.Genel, Secenek.Normal, "Yazı / dokunmatik ölçeği", false, Secenek.Normal, Secenek.Buyuk, Secenek.EkstraBuyuk),
        S("Gorunum.SatirYuksekligi", AyarGrubu.Genel, Secenek.Normal, "Tablo satır yüksekliği", false, Secenek.Sik, Secenek.Normal, Secenek.Genis),
        B("Ses.Etkin", AyarGrubu.Genel, true, "Sesler"),
        T("Ses.Seviye", AyarGrubu.Genel, 70, "Ses seviyesi", 0, 100),
        B("Ses.BarkodOkundu", AyarGrubu.Genel, true, "Barkod okundu sesi"),
        B("Ses.BarkodHatasi", AyarGrubu.Genel, true, "Barkod hatası sesi"),
        B("Ses.SatisTamamlandi", AyarGrubu.Genel, true, "Satış tamamlandı sesi"),
        M("Ses.Dosya.BarkodOkundu", AyarGrubu.Genel, "", "Özel ses (barkod okundu) — .wav dosyası", 400, WavYolu),
        M("Ses.Dosya.BarkodHatasi", AyarGrubu.Genel, "", "Özel ses (barkod hatası) — .wav dosyası", 400, WavYolu),
        M("Ses.Dosya.SatisTamamlandi", AyarGrubu.Genel, "", "Özel ses (satış tamamlandı) — .wav dosyası", 400, WavYolu),
        B("Ses.SiparisGeldi", AyarGrubu.Genel, true, "Sipariş geldi sesi (mutfak ekranı)"),
        B("Ses.OdemeOnaylandi", AyarGrubu.Genel, true, "Ödeme onaylandı sesi (kart / POS)"),
        M("Ses.Dosya.SiparisGeldi", AyarGrubu.Genel, "", "Özel ses (sipariş geldi) — .wav dosyası", 400, WavYolu),
        M("Ses.Dosya.OdemeOnaylandi", AyarGrubu.Genel, "", "Özel ses (ödeme onaylandı) — .wav dosyası", 400, WavYolu),
        // ---- Uygulama açılışı (tarayıcı / cihaz başı) ----
        B("Acilis.KioskTamEkran", AyarGrubu.Genel, false, "Kiosk tam ekran"),
        B("Acilis.OtomatikVardiya", AyarGrubu.Genel, false, "Otomatik vardiya açılışı"),
        B("Acilis.SonEkranaDon", AyarGrubu.Genel, false, "Girişte son ekrana dön"),
        T("Guvenlik.OtomatikKilitDakika", AyarGrubu.Genel, 0, "Boşta otomatik ekran kilidi (dk; 0 = kapalı)", 0, 240),
        S("Acilis.Ekran", AyarGrubu.Genel, "Isletme", "Açılış ekranı", false, "Isletme", "Secim", "HizliSatis", "MasaSatis", "SonEkran"),
        B("Gorunum.MenuKullanimSirasi", AyarGrubu.Genel, false, "Yönetim menüsünü kullanıma göre sırala"),
        // ---- Kasayı Yönet: işletme ----
        M("Isletme.TabelaAdi", AyarGrubu.Isletme, "", "Tabela adı", 40, bulut: true),
        M("Isletme.Unvan", AyarGrubu.Isletme, "", "Resmi ünvan", bulut: true),
        M("Isletme.VergiDairesi", AyarGrubu.Isletme, "", "Vergi dairesi", 60, bulut: true),
        M("Isletme.VergiNo", AyarGrubu.Isletme, "", "VKN / TCKN", 11, d => Rakam(d, "VKN / TCKN", 10, 11), bulut: true),
        M("Isletme.MersisNo", AyarGrubu.Isletme, "", "MERSİS no", 16, d => Rakam(d, "MERSİS no", 16), bulut: true),
        M("Isletme.Telefon", AyarGrubu.Isletme, "", "Telefon", 30, bulut: true),
        M("Isletme.Eposta", AyarGrubu.Isletme, "", "E-posta", 120,
            d => d.Length == 0 || Regex.IsMatch(d, @"^[^@\s]+@[^@\s]+\.[^@\s]+$") ? null : "E-posta: geçerli bir adres girin.", bulut: true),
        M("Isletme.Web", AyarGrubu.Isletme, "", "Web adresi", bulut: true),
        M("Isletme.Adres", AyarGrubu.Isletme, "", "Adres", 200, bulut: true),
        S("Isletme.ParaBirimi", AyarGrubu.Isletme, "TRY", "Para birimi", true, "TRY"),
        S("Vergi.FiyatModu", AyarGrubu.Isletme, Secenek.KdvDahil, "Fiyat girişi", true, Secenek.KdvDahil, Secenek.KdvHaric),
        // ---- Kasayı Yönet: gün sonu ----
        M("GunSonu.HatirlatmaSaati", AyarGrubu.Isletme, "", "Gün sonu hatırlatma saati", 5,
            d => d.Length == 0 || SaatDeseni.IsMatch(d) ? null : "Gün sonu hatırlatma saati: SS:dd biçiminde olmalıdır (ör. 22:30).", bulut: true),
        B("GunSonu.ZRaporuZorunlu", AyarGrubu.Isletme, false, "Vardiya kapanışında Z raporu zorunlu", bulut: true),
        T("Platform.UyariDakika", AyarGrubu.Isletme, 10, "Platform sessiz kalırsa uyarı (dk)", 1, 240),
        B("Platform.TeslimdeKapat", AyarGrubu.Isletme, true, "Platform siparişi teslim edilince hesabı otomatik kapat"),
        // Platform otomatik teslim alma yoklaması (10 sn–10 dk, varsayılan 30 sn).
        T("Platform.YoklamaSaniye", AyarGrubu.Isletme, 30, "Platform yoklama aralığı (sn)", 10, 600),
        S("EBelge.Tur", AyarGrubu.Isletme, Secenek.Yok, "Mali belge (e-Arşiv / e-Adisyon / ÖKC — entegrasyon hazırlığı)", false,
            Secenek.Yok, "EArsiv", "EAdisyon", "Okc"),
        // ---- Kasayı Yönet: yazıcı & fiş & barkod ----
        S("Yazici.Tur", AyarGrubu.YaziciFis, Secenek.Yok, "Yazıcı bağlantısı", false, Secenek.Yok, Secenek.YaziciWindows, Secenek.YaziciAg, Secenek.YaziciSeri),
        M("Yazici.Ad", AyarGrubu.YaziciFis, "", "Windows yazıcısı"),
        M("Yazici.Adres", AyarGrubu.YaziciFis, "", "Yazıcı adresi (IP ya da COM)"),
        S("Yazici.Dil", AyarGrubu.YaziciFis, "EscPos", "Yazıcı dili", false, "EscPos", "Star", "Tspl", "Zpl"),
        S("Yazici.KagitGenisligi", AyarGrubu.YaziciFis, "80", "Kâğıt genişliği", false, "80", "58"),
        B("Yazici.OtomatikKesim", AyarGrubu.YaziciFis, true, "Otomatik kesim"),
        B("Yazici.NakitteCekmeceAc", AyarGrubu.YaziciFis, true, "Nakit satışta çekmeceyi aç"),
        B("Pos.Entegre", AyarGrubu.YaziciFis, false, "Entegre POS: kart tutarı POS cihazına gönderilsin"),
        S("Pos.Tur", AyarGrubu.YaziciFis, Secenek.PosSimulasyon, "Entegre POS cihazı", false, Secenek.PosSimulasyon),
        B("MusteriEkrani.Acik", AyarGrubu.YaziciFis, false, "İkinci monitörde müşteri ekranı"),
        T("MusteriEkrani.Monitor", AyarGrubu.YaziciFis, 2, "Müşteri ekranı monitörü (1 = ana ekran)", 1, 6),
        S("MusteriEkrani.Medya", AyarGrubu.YaziciFis, Secenek.MedyaKampanya, "Müşteri ekranı yan alanı", false, Secenek.MedyaYok, Secenek.MedyaVideo, Secenek.MedyaSlayt, Secenek.MedyaKampanya),
        M("MusteriEkrani.MedyaYolu", AyarGrubu.YaziciFis, "", "Tanıtım videosu dosyası ya da slayt resimleri klasörü", 400),
        M("MusteriEkrani.Kampanya", AyarGrubu.YaziciFis, "Bizi tercih ettiğiniz için teşekkür ederiz!", "Kampanya / bilgilendirme metni", 400),
        T("MusteriEkrani.SlaytSaniye", AyarGrubu.YaziciFis, 6, "Slayt geçiş süresi (sn)", 2, 120),
        M("MusteriEkrani.QrAdresi", AyarGrubu.YaziciFis, "", "Teşekkür alanı QR adresi", 400,
            d => d.Length == 0 || (Uri.TryCreate(d, UriKind.Absolute, out var u) && (u.Scheme == Uri.UriSchemeHttps || u.Scheme == Uri.UriSchemeHttp))
                ? null : "Teşekkür alanı QR adresi: http(s):// ile başlayan bir adres girin (boş = QR yok)."),
        M("MusteriEkrani.QrEtiketi", AyarGrubu.YaziciFis, "Bizi değerlendirin", "QR açıklaması", 60),
        M("Fis.UstBilgi1", AyarGrubu.YaziciFis, "", "Üst bilgi 1", 48, bulut: true),
        M("Fis.UstBilgi2", AyarGrubu.YaziciFis, "", "Üst bilgi 2", 48, bulut: true),
        M("Fis.UstBilgi3", AyarGrubu.YaziciFis, "", "Üst bilgi 3", 48, bulut: true),
        M("Fis.AltBilgi1", AyarGrubu.YaziciFis, "", "Alt bilgi 1", 48, bulut: true),
        M("Fis.AltBilgi2", AyarGrubu.YaziciFis, "", "Alt bilgi 2", 48, bulut: true),
        M("Fis.AltBilgi3", AyarGrubu.YaziciFis, "", "Alt bilgi 3", 48, bulut: true),
        B("Fis.KasiyerGoster", AyarGrubu.YaziciFis, true, "Fişte kasiyer adı", true),
        B("Fis.KdvDokumu", AyarGrubu.YaziciFis, true, "Fişte KDV dökümü", true),
        S("Fis.Kod", AyarGrubu.YaziciFis, Secenek.Yok, "Fiş altında kod", true, Secenek.Yok, Secenek.Barkod, Secenek.Qr),
        S("Barkod.OkuyucuTuru", AyarGrubu.YaziciFis, Secenek.Klavye, "Barkod okuyucu", false, Secenek.Klavye, Secenek.Com),
        M("Barkod.ComPort", AyarGrubu.YaziciFis, "COM3", "Okuyucu COM portu", 10,
            d => Regex.IsMatch(d, @"^COM\d{1,3}$", RegexOptions.IgnoreCase) ? null : "Okuyucu COM portu: COM1, COM3 gibi olmalıdır."),
        T("Barkod.BaudHizi", AyarGrubu.YaziciFis, 9600, "Okuyucu baud hızı", 1200, 115200),
        B("Barkod.AyniUrunuBirlestir", AyarGrubu.YaziciFis, true, "Aynı ürünü tek satırda birleştir (+1)"),
        M("Terazi.AgirlikOnEkleri", AyarGrubu.YaziciFis, "27,28,29", "Terazi (ağırlık) ön ekleri", 40, OnEkListesi, bulut: true),
        M("Terazi.FiyatOnEkleri", AyarGrubu.YaziciFis, "", "Terazi (fiyat) ön ekleri", 40, OnEkListesi, bulut: true),
        S("Terazi.PluHaneSayisi", AyarGrubu.YaziciFis, "5", "Terazi barkodunda ürün kodu (PLU) hanesi", true, "4", "5", "6"),
        S("Terazi.Baglanti", AyarGrubu.YaziciFis, Secenek.Yok, "Terazi bağlantısı", false, Secenek.Yok, Secenek.Com),
        M("Terazi.ComPort", AyarGrubu.YaziciFis, "COM4", "Terazi COM portu", 10,
            d => Regex.IsMatch(d, @"^COM\d{1,3}$", RegexOptions.IgnoreCase) ? null : "Terazi COM portu: COM1, COM4 gibi olmalıdır."),
        T("Terazi.BaudHizi", AyarGrubu.YaziciFis, 9600, "Terazi baud hızı", 1200, 115200),
        M("Terazi.Komut", AyarGrubu.YaziciFis, "", "Terazi tartım komutu (sorgulu terazi)", 8),
        // ---- Kasayı Yönet: favori ızgarası ----
        S("Favori.Izgara", AyarGrubu.HizliSatis, "5x4", "Favori ızgarası (sütun × satır)", true, Secenek.Izgaralar),
        S("Favori.DugmeBoyutu", AyarGrubu.HizliSatis, Secenek.Normal, "Favori düğme boyutu", true, Secenek.Kucuk, Secenek.Normal, Secenek.Buyuk, Secenek.EkstraBuyuk),
        T("Favori.YaziBoyutu", AyarGrubu.HizliSatis, 14, "Favori ürün adı yazı boyutu", 10, 24, true),
        T("Favori.FiyatBoyutu", AyarGrubu.HizliSatis, 13, "Favori fiyat etiketi boyutu", 10, 24, true),
        T("Favori.Bosluk", AyarGrubu.HizliSatis, 8, "Favori düğmeleri arası boşluk", 0, 20, true),
        T("Favori.KoseYuvarlakligi", AyarGrubu.HizliSatis, 8, "Favori düğmesi köşe yuvarlaklığı", 0, 24, true),
        S("HizliSatis.Duzen", AyarGrubu.HizliSatis, Secenek.DuzenYanYana, "Hızlı satış ekran düzeni", false, Secenek.DuzenKlasik, Secenek.DuzenYanYana, Secenek.DuzenGenisFavori, Secenek.DuzenSepetSolda),
        S("Satis.AcilisModu", AyarGrubu.HizliSatis, Secenek.ModMarket, "Satış ekranı açılış modu", false, Secenek.ModMarket, Secenek.ModKafe),
        B("Favori.ResimGoster", AyarGrubu.HizliSatis, true, "Favoride resim göster", true),
        B("Favori.FiyatGoster", AyarGrubu.HizliSatis, true, "Favoride fiyat göster", true),
        S("HizliMenu.EklemeSonrasi", AyarGrubu.HizliSatis, Secenek.KategorideKal, "Favori sekmesinden ürün eklendikten sonra", true, Secenek.KategorideKal, Secenek.AnaMenuyeDon),
        S("Kafe.KategoriKonumu", AyarGrubu.Kafe, Secenek.Ust, "Kategori çubuğu konumu", true, Secenek.Ust, Secenek.Sol),
        T("Kafe.KategoriYuksekligi", AyarGrubu.Kafe, 64, "Kategori düğmesi yüksekliği (px)", 50, 110, true),
        S("Kafe.Sutun", AyarGrubu.Kafe, "5", "Ürün kartı sütun sayısı", true, "3", "4", "5", "6", "7"),
        T("Kafe.YaziBoyutu", AyarGrubu.Kafe, 16, "Kart yazı boyutu (pt)", 12, 24, true),
        T("Kafe.ResimOrani", AyarGrubu.Kafe, 45, "Ürün resmi oranı (% kart yüksekliği)", 0, 70, true),
        S("Kafe.FiyatStili", AyarGrubu.Kafe, Secenek.Rozet, "Fiyat etiketi stili", true, Secenek.Rozet, Secenek.Alt, Secenek.Gizli),
        S("Kafe.UrunSiralama", AyarGrubu.Kafe, Secenek.Alfabetik, "Kategori içi ürün sırası", true, Secenek.Alfabetik, Secenek.OzelSira, Secenek.EnCokSatan),
        B("Kafe.CagriNo", AyarGrubu.Kafe, false, "Günlük müşteri çağrı numarası", true),
        B("Kafe.HazirlikFisi", AyarGrubu.Kafe, false, "Mutfak / barista hazırlık fişi", true),
        M("Kafe.HazirlikBasligi", AyarGrubu.Kafe, "HAZIRLIK", "Hazırlık fişi başlığı", 30, bulut: true),
        B("Kafe.DokunmaSesi", AyarGrubu.Kafe, true, "Dokunma sesi"),
        B("Kafe.SatisSonrasiIlkKategori", AyarGrubu.Kafe, true, "Satıştan sonra ilk kategoriye dön", true),
        B("Garson.BildirimAcik", AyarGrubu.Kafe, true, "Garson siparişi bildirimleri"),
        B("Garson.BildirimHizliSatistaGizle", AyarGrubu.Kafe, true, "Barkod / hızlı satış ekranında bildirim gösterme"),
        B("Garson.BildirimMasaSatis", AyarGrubu.Kafe, true, "Masa satış ekranında göster"),
        B("Garson.BildirimYonetimPaneli", AyarGrubu.Kafe, true, "Yönetim panelinde göster"),
        B("Garson.BildirimDigerEkranlar", AyarGrubu.Kafe, true, "Giriş ve ekran seçiminde göster"),
        T("Garson.BildirimSuresi", AyarGrubu.Kafe, 20, "Bildirim süresi (sn, 0 = kapatılana kadar)", 0, 600),
        B("Garson.BildirimSesi", AyarGrubu.Kafe, true, "Bildirim sesi"),
        B("Garson.HizliSenkron", AyarGrubu.Kafe, true, "Garson siparişlerini hızlı al (~10 sn)"),
        B("Masa.SebepZorunlu", AyarGrubu.Kafe, true, "İptal / ikramda sebep zorunlu", true),
        T("Masa.RezervasyonOnSure", AyarGrubu.Kafe, 120, "Rezervasyondan kaç dakika önce masa Rezerveli görünür", 0, 1440),
        M("Masa.IptalSebepleri", AyarGrubu.Kafe, "Müşteri vazgeçti,Yanlış sipariş,Ürün hatalı / bozuk,Uzun bekleme,Diğer", "İptal sebepleri (virgülle)", 600, SebepListesi, bulut: true),
        M("Masa.IkramSebepleri", AyarGrubu.Kafe, "Müşteri memnuniyeti,Gecikme telafisi,Sürekli müşteri,Tadım / tanıtım,Personel,Diğer", "İkram sebepleri (virgülle)", 600, SebepListesi, bulut: true),
        B("Siparis.BolumYonlendirme", AyarGrubu.Kafe, false, "Siparişleri hazırlanma bölümlerine yönlendir", true),
        M("Siparis.Bolumler", AyarGrubu.Kafe, "Mutfak,Bar,Tatlı,Nargile", "Hazırlanma bölümleri (virgülle)", 300, BolumListesi, bulut: true),
        M("Siparis.BolumYazicilari", AyarGrubu.Kafe, "", "Bölüm yazıcıları (Bölüm=Yazıcı; …)", 600, BolumYazicilari),
        M("Siparis.BolumCiktiModu", AyarGrubu.Kafe, "", "Bölüm çıktısı (Bölüm=Yazıcı|Ekran|İkisi; …)", 600, d => VelnoZo.Servisler.MasaSatis.MutfakEkraniServisi.ModEslemesiHatasi(d), bulut: true),
        T("Mutfak.UyariDakika", AyarGrubu.Kafe, 10, "Mutfak ekranı sarı uyarı (dk)", 0, 240, bulut: true),
        B("Mutfak.EkranAcik", AyarGrubu.Kafe, false, "Mutfak Ekranı (KDS)", true),
        S("Mutfak.EkranModu", AyarGrubu.Kafe, Secenek.KdsIkisi, "Mutfak Ekranı modu", true, Secenek.KdsYazici, Secenek.KdsEkran, Secenek.KdsIkisi),
        B("Mars.Acik", AyarGrubu.Kafe, false, "Marş (kurs) sistemi", bulut: true),
        // Paket siparişlerde arayan numara (Caller ID).
        S("Paket.CagriTanima", AyarGrubu.Kafe, Secenek.Yok, "Arayan numara (Caller ID) cihazı", false, Secenek.Yok, Secenek.PosSimulasyon, Secenek.Com),
        M("Paket.CagriPortu", AyarGrubu.Kafe, "", "Caller ID portu (ör. COM3)", 20),
        T("Paket.CagriBaud", AyarGrubu.Kafe, 1200, "Caller ID hızı (baud)", 300, 115200),
        M("Mars.Kurslar", AyarGrubu.Kafe, "İçecek,Başlangıç,Ara Sıcak,Ana Yemek,Tatlı", "Kurslar (servis sırasıyla, virgülle)", 300, BolumListesi, bulut: true),
        M("Mars.HemenGidenler", AyarGrubu.Kafe, "İçecek,Başlangıç", "Hemen mutfağa giden kurslar (virgülle)", 300, BolumListesi, bulut: true),
        T("Mutfak.GecikmeDakika", AyarGrubu.Kafe, 20, "Mutfak ekranı kırmızı gecikme (dk)", 0, 480, bulut: true),
        M("Siparis.YedekYazicilar", AyarGrubu.Kafe, "", "Yedek yazıcılar (Bölüm=Yazıcı; ana fiş yazıcısı için Ana=…)", 600, BolumYazicilari),
        S("Stok.NegatifStokKurali", AyarGrubu.HizliSatis, Secenek.Uyar, "Eksi stokta satış", true, Secenek.Izin, Secenek.Uyar, Secenek.Engelle),
        S("Satis.FisYazdirma", AyarGrubu.HizliSatis, Secenek.Otomatik, "Satış sonrası fiş", true, Secenek.Otomatik, Secenek.Sor, Secenek.Yazdirma),
        M("Odeme.HizliBanknotlar", AyarGrubu.HizliSatis, "50,100,200,500", "Hızlı banknot düğmeleri", 40, Banknotlar, bulut: true),
        T("Urun.VarsayilanKdv", AyarGrubu.UrunVarsayilan, 2000, "Varsayılan KDV (yüzde × 100)", 0, 10000, bulut: true),
        M("Urun.VarsayilanBirim", AyarGrubu.UrunVarsayilan, "Adet", "Varsayılan birim", 30, bulut: true),
        T("Urun.AsgariKarOrani", AyarGrubu.UrunVarsayilan, 0, "Asgari kâr oranı uyarısı (yüzde × 100; 0 = kapalı)", 0, 100000, bulut: true),
        T("Urun.VarsayilanKritikStok", AyarGrubu.UrunVarsayilan, 0, "Varsayılan kritik stok", 0, 1000000, bulut: true),
        B("Stok.AcilistaKritikUyari", AyarGrubu.UrunVarsayilan, true, "Açılışta kritik stok uyarısı"),
        M("Stok.FireSebepleri", AyarGrubu.UrunVarsayilan, "Bozulma,Son kullanma tarihi,Kırılma / dökülme,Hatalı hazırlık,Diğer", "Fire sebepleri (virgülle)", 400, SebepListesi, bulut: true),
        M("Stok.HizliMiktarlar", AyarGrubu.UrunVarsayilan, "10,20,50,100", "Stok Güncelle hızlı miktar düğmeleri (virgülle)", 60, HizliMiktarListesi),
        B("Odeme.Nakit", AyarGrubu.Odeme, true, "Nakit", true),
        B("Odeme.Kart", AyarGrubu.Odeme, true, "Kredi / banka kartı", true),
        B("Odeme.Veresiye", AyarGrubu.Odeme, true, "Veresiye", true),
        B("Odeme.YemekKarti", AyarGrubu.Odeme, true, "Yemek kartı", true),
        B("Odeme.Havale", AyarGrubu.Odeme, true, "Havale / EFT", true),
        T("Veresiye.VarsayilanLimit", AyarGrubu.Odeme, 100_000, "Yeni müşteri veresiye limiti (kuruş)", 0, 10_000_000_000, true),
        S("Veresiye.LimitAsimi", AyarGrubu.Odeme, Secenek.Engelle, "Limit aşımında", true, Secenek.Uyar, Secenek.Engelle),
        T("Veresiye.VadeUyariGunu", AyarGrubu.Odeme, 30, "Vade uyarısı (gün, 0 = kapalı)", 0, 365, true),
        B("Sadakat.Aktif", AyarGrubu.Odeme, false, "Sadakat puanı", true),
        T("Sadakat.KazanimOrani", AyarGrubu.Odeme, 200, "Puan kazanım oranı (yüzde × 100; 200 = %2)", 0, 5000, true),
        // ---- Kasayı Yönet: denetim kuralları ----
        T("Denetim.YuksekIndirimYuzdesi", AyarGrubu.Denetim, 30, "Yüksek indirim eşiği (%)", 0, 100),
        T("Denetim.SikIndirimGunluk", AyarGrubu.Denetim, 5, "Sık indirim: personel başına günlük indirim sayısı", 0, 1000),
        T("Denetim.YogunIptalGunluk", AyarGrubu.Denetim, 5, "Yoğun iptal / iade: personel başına günlük sayı", 0, 1000),
        T("Denetim.FiyatSapmaKati", AyarGrubu.Denetim, 3, "Absürt fiyat: liste fiyatından sapma katı", 0, 1000),
        T("Denetim.YuksekTutar", AyarGrubu.Denetim, 5_000_000, "Çok yüksek tutar eşiği (kuruş)", 0, 10_000_000_000),
    };

    /// <summary>
    /// Must stay below `Tumu`, because static field initializers run in textual order. If it were
    /// moved above, `Tumu` would still be null when ToDictionary ran. Keys are compared ordinally,
    /// so lookups are case-sensitive. A duplicate key in `Tumu` makes ToDictionary throw during
    /// type initialization, which makes the whole catalog unusable.
    /// </summary>
    private static readonly Dictionary<string, AyarTanimi> Sozluk =
        Tumu.ToDictionary(t => t.Anahtar, StringComparer.Ordinal);

    /// <summary>"Seçim" türü ayarların izinli değerleri — düz sabitler (attribute argümanı olarak kullanılabilir).</summary>
    public static class Secenek
    {
        /// <summary>
        /// Constants can be used as attribute arguments and are inlined at each use site. Changing
        /// a value therefore changes what is stored, and previously saved values would no longer
        /// match.
        /// </summary>
        public const string Koyu = "Koyu", Acik = "Acik";
        /// <summary>
        /// "Normal" is shared by the display scale, the table row height and the favourite button
        /// size, so one constant serves as the middle choice for all three.
        /// </summary>
        public const string Normal = "Normal", Buyuk = "Buyuk", EkstraBuyuk = "EkstraBuyuk";
        /// <summary>
        /// Sik and Genis are the row-height extremes around Normal. Kucuk exists only as the
        /// smallest favourite button size.
        /// </summary>
        public const string Sik = "Sik", Genis = "Genis", Kucuk = "Kucuk";
        /// <summary>
        /// The only two choices for Vergi.FiyatModu, which defaults to KdvDahil.
        /// </summary>
        public const string KdvDahil = "KdvDahil", KdvHaric = "KdvHaric";
        /// <summary>
        /// The three-level rule for negative-stock sales. The credit limit setting reuses only Uyar
        /// and Engelle, with Engelle as its default.
        /// </summary>
        public const string Izin = "Izin", Uyar = "Uyar", Engelle = "Engelle";
        /// <summary>
        /// Choices for what happens to the receipt after a sale. Otomatik is the default.
        /// </summary>
        public const string Otomatik = "Otomatik", Sor = "Sor", Yazdirma = "Yazdirma";
        /// <summary>
        /// Qr stores the uppercase text "QR", not "Qr". Yok is the shared "none" value used by
        /// several choice settings, including the printer, scale, e-document and caller ID ones.
        /// </summary>
        public const string Yok = "Yok", Barkod = "Barkod", Qr = "QR";
        /// <summary>
        /// Com stores "COM" in uppercase. It is the serial option for the barcode reader, the scale
        /// connection and the caller ID device.
        /// </summary>
        public const string Klavye = "Klavye", Com = "COM";
        /// <summary>
        /// YaziciYok has the same value as Yok. Yazici.Tur lists Secenek.Yok as its none option, so
        /// either constant matches a stored value. The serial printer choice is stored as
        /// "SeriPort".
        /// </summary>
        public const string YaziciYok = "Yok", YaziciWindows = "Windows", YaziciAg = "Ag", YaziciSeri = "SeriPort";
        /// <summary>
        /// Used as the only choice for the integrated POS device and also as one caller ID device
        /// option.
        /// </summary>
        public const string PosSimulasyon = "Simulasyon";
        /// <summary>
        /// MedyaYok is again the string "Yok". Kampanya is the default side-area content of the
        /// customer display.
        /// </summary>
        public const string MedyaYok = "Yok", MedyaVideo = "Video", MedyaSlayt = "Slayt", MedyaKampanya = "Kampanya";
        public const string KategorideKal = "KategorideKal", AnaMenuyeDon = "AnaMenuyeDon";
        /// <summary>
        /// Stored values drop the "Duzen" prefix: for example, DuzenYanYana is stored as "YanYana",
        /// the quick sale layout default.
        /// </summary>
        public const string DuzenKlasik = "Klasik", DuzenYanYana = "YanYana", DuzenGenisFavori = "GenisFavori", DuzenSepetSolda = "SepetSolda";
        /// <summary>
        /// Opening modes of the sales screen. Market is the default.
        /// </summary>
        public const string ModMarket = "Market", ModKafe = "Kafe";
        /// <summary>
        /// Positions of the cafe category bar. Ust is the default.
        /// </summary>
        public const string Ust = "Ust", Sol = "Sol";
        /// <summary>
        /// Price label styles for cafe product cards. Gizli is the option that hides the price.
        /// </summary>
        public const string Rozet = "Rozet", Alt = "Alt", Gizli = "Gizli";
        /// <summary>
        /// In-category product ordering choices. Alfabetik is the default.
        /// </summary>
        public const string Alfabetik = "Alfabetik", OzelSira = "OzelSira", EnCokSatan = "EnCokSatan";
        /// <summary>
        /// Kitchen display modes. The identifiers carry a "Kds" prefix, but the stored values are
        /// plain: "Yazici", "Ekran" and "Ikisi". Ikisi is the default.
        /// </summary>
        public const string KdsYazici = "Yazici", KdsEkran = "Ekran", KdsIkisi = "Ikisi";
        /// <summary>
        /// Builds every columns×rows grid with 3–8 columns and 3–6 rows, columns varying slowest:
        /// "3x3", "3x4", …, "8x6", 24 strings in all. The favourite grid default "5x4" is among
        /// them.
        /// </summary>
        public static readonly string[] Izgaralar =
            [.. Enumerable.Range(3, 6).SelectMany(s => Enumerable.Range(3, 4).Select(r => $"{s}x{r}"))];
    }
}
