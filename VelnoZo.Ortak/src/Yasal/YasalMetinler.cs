/*
 * Keeps the application's legal documents as a fixed in-memory catalogue keyed by short text
 * codes. Tumu builds every document once, when the type initializes. Each document has a title,
 * version and date strings, an introduction, and numbered sections made through B. Bul and Getir
 * find a document by code, ignoring case. Texts come back with placeholders such as {Unvan},
 * {Site} and {SunucuKonumu} still in them, so callers run the introduction and each section
 * paragraph through Doldur with a YasalKimlik before display. Doldur chains ordinal Replace calls:
 * tokens match case-sensitively, and any brace token not in its list stays verbatim.
 */
namespace VelnoZo.Ortak.Yasal;

/// <summary>Tüm yasal metinler. Yer tutucular <see cref="Doldur"/> ile doldurulur.</summary>
public static class YasalMetinler
{
    /// <summary>
    /// Code of the user agreement and terms of use. Each constant here is both the Kod of one entry
    /// in Tumu and the key callers pass to Bul or Getir, so renaming a value changes every lookup
    /// and any stored reference that uses the old string. Lookups ignore case, so two codes
    /// differing only in letter case would collide, and only the first in list order would be
    /// found.
    /// </summary>
    public const string KullanimKosullari = "kullanim-kosullari";
    /// <summary>
    /// Code of the KVKK information notice and privacy policy. Its section 9 refers to article 5 of
    /// the user agreement by number, so renumbering that agreement's sections leaves this
    /// cross-reference pointing at the wrong article.
    /// </summary>
    public const string KvkkAydinlatma = "kvkk-aydinlatma";
    /// <summary>
    /// Code of the cookie policy. Its text names the exact cookie names the site sets and their
    /// lifetimes. It must be edited alongside any change to those cookies, because nothing in this
    /// class checks the two against each other.
    /// </summary>
    public const string CerezPolitikasi = "cerez-politikasi";
    /// <summary>
    /// Code of the distance sales contract and pre-contract information form. The user agreement's
    /// payment section refers to this document by title, so the two titles are tied together in
    /// prose only.
    /// </summary>
    public const string MesafeliSatis = "mesafeli-satis";
    /// <summary>
    /// Code of the optional consent text for commercial electronic messages. The KVKK notice cites
    /// explicit consent as the legal basis only for this kind of message, which ties the two texts'
    /// wording together.
    /// </summary>
    public const string TicariIleti = "ticari-ileti";

    /// <summary>Yer tutucuları aktif kimlik bilgisiyle doldurur.</summary>
    public static string Doldur(string metin, YasalKimlik k) => metin
        .Replace("{Unvan}", k.Unvan).Replace("{Adres}", k.Adres)
        .Replace("{Eposta}", k.Eposta).Replace("{Mersis}", k.MersisNo)
        .Replace("{Kep}", k.KepAdresi).Replace("{Site}", k.Site)
        .Replace("{SunucuKonumu}", k.SunucuKonumu);

    /// <summary>
    /// Scans Tumu in list order and returns the first document whose Kod equals kod under ordinal,
    /// case-insensitive comparison. It returns null when nothing matches. For example,
    /// "KVKK-Aydinlatma" finds the KVKK notice, while "kvkk aydinlatma" (a space instead of a
    /// hyphen) finds nothing. A null kod also yields null, because none of the catalogue's codes is
    /// null. The returned document still carries unreplaced placeholders.
    /// </summary>
    public static YasalBelge? Bul(string kod) =>
        Tumu.FirstOrDefault(b => string.Equals(b.Kod, kod, StringComparison.OrdinalIgnoreCase));

    /// <summary>
    /// Strict form of Bul for codes the caller expects to exist. An unknown or null code throws
    /// ArgumentException with parameter name "kod", and the code echoed in the message. Use Bul
    /// where a missing document is a normal outcome, such as a code taken from a URL or stored
    /// data.
    /// </summary>
    public static YasalBelge Getir(string kod) =>
        Bul(kod) ?? throw new ArgumentException("Bilinmeyen yasal belge: " + kod, nameof(kod));

    /// <summary>
    /// Shorthand that keeps Tumu readable: the first argument is the section heading and every
    /// further argument becomes one paragraph, in the given order. B("1. Satıcı", text) gives a
    /// one-paragraph section. B with only a heading gives a section with an empty paragraph array
    /// rather than null. Heading numbers are part of the heading string and are not generated, so
    /// inserting a section means renumbering the later headings by hand.
    /// </summary>
    static YasalBolum B(string baslik, params string[] p) => new(baslik, p);

    /// <summary>
    /// Built once at type initialization and shared by every caller; there is no setter, so the
    /// list itself cannot be replaced at run time. Entries run in a fixed order: terms of use, KVKK
    /// notice, cookie policy, distance sales contract, commercial message consent. Each entry
    /// passes its code, title, version string, date string, introduction and sections, in that
    /// order. Placeholders must be spelled exactly as Doldur lists them. If a YasalKimlik value is
    /// null, .NET's Replace removes the token instead of leaving it in place.
    /// </summary>
    public static IReadOnlyList<YasalBelge> Tumu { get; } =
    [
        new(KullanimKosullari, "Kullanıcı Sözleşmesi ve Kullanım Koşulları", "1.0", "19.11.2026",
            "Bu sözleşme, {Unvan} (\"VelnoZo\") ile VelnoZo web sitesine kayıt olan ya da " +
            "VelnoZo kasa programını kuran işletme (\"Kullanıcı\") arasında, yazılımın ve " +
            "bulut hizmetlerinin kullanım koşullarını düzenler. Kayıt olarak ya da programı kurarak " +
            "bu koşulları kabul etmiş sayılırsınız.",
            [
                B("1. Taraflar ve iletişim",
                    "Hizmet sağlayıcı: {Unvan}, {Adres}. MERSİS: {Mersis}. KEP: {Kep}. E-posta: {Eposta}. Web: {Site}.",
                    "Kullanıcı: kayıt formunda bilgileri verilen işletme ve onun adına hesabı açan yetkili kişi."),
                B("2. Hizmetin konusu",
                    "VelnoZo; satış (barkodlu, masa, kafe), stok, cari, kasa ve raporlama işlevleri sunan bir kasa (POS) yazılımı ile web paneli, QR menü, bulut yedekleme ve senkronizasyon hizmetlerinden oluşur.",
                    "Program çevrimdışı çalışır; veriler önce kasa bilgisayarındaki yerel veritabanına yazılır, internet olduğunda buluta aktarılır."),
                B("3. Lisans",
                    "Satın alınan paket süresince, paketin izin verdiği sayıda bilgisayarda kullanılmak üzere devredilemez, münhasır olmayan bir kullanım hakkı verilir. Yazılımın kaynak kodu, tasarımı ve markası VelnoZo'a aittir.",
                    "Lisans, kurulduğu bilgisayarın donanım kimliğine mühürlenir. Kopyalama, tersine mühendislik, lisans denetimini atlatma ve yazılımı üçüncü kişilere kiralama yasaktır.",
                    "Lisans süresi bittiğinde program salt okunur kipe geçebilir; verileriniz silinmez, dışa aktarılabilir."),
                B("4. Kullanıcının yükümlülükleri",
                    "Kullanıcı; hesap ve PIN bilgilerini gizli tutmak, personeline yalnızca gereken yetkileri vermek, mali mevzuata (fiş / fatura / ÖKC yükümlülükleri) uymak ve programa girdiği verilerin doğruluğundan sorumludur.",
                    "VelnoZo bir mali mühürlü ödeme kaydedici cihaz (ÖKC) değildir; bilgi fişleri mali belge yerine geçmez."),
                B("5. Kişisel verilerin işlenmesi ve veri işleyen sıfatı",
                    "Kullanıcının kendi hesabına ilişkin kişisel veriler KVKK Aydınlatma Metni'nde açıklandığı şekilde işlenir.",
                    "Kullanıcının programa girdiği müşteri (cari), personel ve satış verileri bakımından Kullanıcı 6698 sayılı KVKK anlamında veri sorumlusu, VelnoZo ise veri işleyendir. VelnoZo bu verileri yalnızca hizmetin sunulması (saklama, yedekleme, senkronizasyon, teknik destek) amacıyla ve Kullanıcının talimatları doğrultusunda işler; başka amaçla kullanmaz, satmaz, üçüncü kişilere aktarmaz.",
                    "Kullanıcı, kendi müşterilerine ve personeline KVKK m.10 uyarınca aydınlatma yapmak ve gerekli hâllerde açık rıza almakla yükümlüdür.",
                    "VelnoZo, verilerin güvenliği için şifreli iletişim (TLS), şifreli bulut yedeği (AES-256-GCM), erişim yetkilendirmesi ve denetim kayıtları gibi teknik ve idari tedbirleri alır; bir veri ihlali öğrenildiğinde Kullanıcıyı gecikmeksizin bilgilendirir."),
                B("6. Ücret ve ödeme",
                    "Paket ücretleri web sitesinde KDV dahil olarak gösterilir. Ödemeler lisanslı ödeme kuruluşları aracılığıyla alınır; kart bilgileri VelnoZo tarafından saklanmaz.",
                    "Satın alma işlemleri ayrıca Mesafeli Satış Sözleşmesi ve Ön Bilgilendirme Formu'na tabidir."),
                B("7. Hizmet sürekliliği ve sorumluluk",
                    "VelnoZo hizmeti makul özenle sunar; bakım ve güncellemeler için kısa süreli kesintiler olabilir. Program çevrimdışı çalışmaya devam edecek şekilde tasarlanmıştır.",
                    "Kullanıcı, düzenli yedek almaktan (program günlük otomatik yedek alır) sorumludur. VelnoZo'un sorumluluğu, kast ve ağır kusur hâlleri hariç olmak üzere, ilgili dönemde ödenen lisans bedeli ile sınırlıdır."),
                B("8. Güncellemeler",
                    "Program, güvenlik ve hata düzeltmelerini içeren güncellemeleri otomatik indirip kurabilir. Güncelleme paketleri dijital olarak doğrulanır (SHA-256)."),
                B("9. Sözleşmenin sona ermesi",
                    "Kullanıcı hesabını dilediği zaman kapatabilir. Hesap kapatıldığında bulutta tutulan veriler, yasal saklama süreleri saklı kalmak kaydıyla, en geç 90 gün içinde silinir ya da anonim hâle getirilir; Kullanıcı bu süre içinde verilerini dışa aktarabilir.",
                    "Koşullara aykırılık hâlinde VelnoZo, yazılı bildirimle hesabı askıya alabilir."),
                B("10. Değişiklikler, uyuşmazlıklar",
                    "Bu koşullar değişirse yeni sürüm yayımlanır ve kasa programında yeniden onaylatılır.",
                    "Bu sözleşmeye Türk hukuku uygulanır. Uyuşmazlıklarda, tüketici sıfatını taşıyan kullanıcılar bakımından Tüketici Hakem Heyetleri ve Tüketici Mahkemeleri, diğer kullanıcılar bakımından VelnoZo'un merkezinin bulunduğu yer mahkemeleri ve icra daireleri yetkilidir.")
            ]),

        new(KvkkAydinlatma, "KVKK Aydınlatma Metni ve Gizlilik Politikası", "1.2", "04.12.2026",
            "{Unvan} olarak, 6698 sayılı Kişisel Verilerin Korunması Kanunu (\"KVKK\") m.10 ve " +
            "Aydınlatma Yükümlülüğünün Yerine Getirilmesinde Uyulacak Usul ve Esaslar Hakkında " +
            "Tebliğ uyarınca, veri sorumlusu sıfatıyla sizi bilgilendiririz.",
            [
                B("1. Veri sorumlusu",
                    "{Unvan} — {Adres} — MERSİS: {Mersis} — E-posta: {Eposta} — KEP: {Kep}."),
                B("2. İşlenen kişisel veriler",
                    "Kimlik ve iletişim: ad soyad, işletme adı, e-posta, cep telefonu; işletmenin sektörü.",
                    "Müşteri işlem: paket, sipariş ve lisans bilgileri, fatura bilgileri (ödeme kartı bilgileri tarafımızca saklanmaz; ödeme kuruluşunca işlenir).",
                    "İşlem güvenliği: parola özeti (parolanın kendisi saklanmaz), giriş kayıtları, IP adresi, tarayıcı oturum çerezi, kurucu / yönetici işlem kayıtları.",
                    "Cihaz bilgisi (kasa programı): lisans mühürleme için donanım kimliği (HWID) ve cihaz adı, işletim sistemi ve program sürümü, işlemci / bellek / disk gibi genel donanım envanteri.",
                    "Pazarlama: yalnızca ayrıca izin verdiyseniz, ticari elektronik ileti tercihiniz."),
                B("3. İşleme amaçları",
                    "Üyelik ve sözleşmenin kurulması ve ifası; lisansın üretilmesi, doğrulanması ve kopyalamaya karşı korunması; bulut senkronizasyonu, yedekleme ve güncelleme hizmetlerinin sunulması; ödeme ve faturalandırma; bilgi güvenliğinin ve kötüye kullanımın önlenmesinin sağlanması; teknik destek; yasal yükümlülüklerin (vergi, 5651 sayılı Kanun, resmi makam talepleri) yerine getirilmesi; izin vermeniz hâlinde kampanya ve duyuru gönderimi."),
                B("4. Hukuki sebepler",
                    "KVKK m.5/2-c: sözleşmenin kurulması ve ifası için gerekli olması.",
                    "KVKK m.5/2-ç: veri sorumlusunun hukuki yükümlülüğünü yerine getirmesi.",
                    "KVKK m.5/2-f: temel hak ve özgürlüklerinize zarar vermemek kaydıyla meşru menfaatimiz (güvenlik kayıtları, kötüye kullanımın önlenmesi).",
                    "KVKK m.5/1: açık rızanız (yalnızca ticari elektronik ileti gönderimi için; rıza vermemeniz hizmeti kullanmanıza engel değildir)."),
                B("5. Toplama yöntemi",
                    "Veriler; web sitesindeki kayıt, giriş ve ödeme formları, kasa programının aktivasyon ve senkronizasyon işlemleri ile otomatik yollarla (oturum çerezi, sunucu kayıtları) elektronik ortamda toplanır."),
                B("6. Aktarım",
                    "Kişisel verileriniz; ödeme işlemleri için lisanslı ödeme kuruluşlarına, barındırma, içerik dağıtım ve güvenlik (Cloudflare) ile e-posta hizmeti aldığımız tedarikçilere (veri işleyen sıfatıyla), mevzuat gereği talep hâlinde yetkili kamu kurum ve kuruluşlarına KVKK m.8 ve m.9 çerçevesinde aktarılabilir. Sunucularımız {SunucuKonumu} konumundadır; yurt dışına aktarım yapılması hâlinde KVKK m.9 koşulları uygulanır."),
                B("7. Saklama süresi",
                    "Veriler sözleşme süresince ve sona ermesinden sonra ilgili mevzuattaki zamanaşımı ve saklama süreleri (ör. Vergi Usul Kanunu için 5 yıl, 5651 sayılı Kanun kapsamındaki trafik kayıtları için 2 yıl) boyunca saklanır; süre sonunda silinir, yok edilir ya da anonim hâle getirilir."),
                B("8. KVKK m.11 kapsamındaki haklarınız",
                    "Kişisel verilerinizin işlenip işlenmediğini öğrenme, işlenmişse bilgi talep etme, işleme amacını ve amaca uygun kullanılıp kullanılmadığını öğrenme, aktarıldığı üçüncü kişileri bilme, eksik / yanlış işlenmişse düzeltilmesini, KVKK m.7 şartlarında silinmesini / yok edilmesini ve bu işlemlerin aktarılan kişilere bildirilmesini isteme, otomatik sistemlerle analiz sonucu aleyhinize bir sonuç çıkmasına itiraz etme ve kanuna aykırı işleme nedeniyle zarara uğramanız hâlinde zararın giderilmesini talep etme haklarına sahipsiniz.",
                    "Başvurularınızı Veri Sorumlusuna Başvuru Usul ve Esasları Hakkında Tebliğ'e uygun olarak, kimliğinizi doğrulayan bilgilerle birlikte {Eposta} adresine, {Kep} KEP adresine ya da {Adres} adresine yazılı olarak iletebilirsiniz. Başvurular en geç 30 gün içinde ücretsiz sonuçlandırılır."),
                B("9. İşletmenizin müşteri ve personel verileri",
                    "Kasa programına girdiğiniz müşteri (cari), personel ve satış verileri bakımından veri sorumlusu işletmenizdir; VelnoZo bu verileri yalnızca veri işleyen olarak, hizmetin sunulması amacıyla işler (bkz. Kullanıcı Sözleşmesi m.5). QR menüyü görüntüleyen müşterilerinizden kişisel veri toplanmaz.")
            ]),

        new(CerezPolitikasi, "Çerez Politikası", "1.1", "04.12.2026",
            "Bu politika, {Site} web sitesinde ve QR menü sayfalarında kullanılan çerezleri " +
            "KVKK ve Kişisel Verileri Koruma Kurumu'nun Çerez Uygulamaları Hakkında Rehberi " +
            "doğrultusunda açıklar.",
            [
                B("1. Çerez nedir?",
                    "Çerezler, bir web sitesini ziyaret ettiğinizde tarayıcınıza kaydedilen küçük metin dosyalarıdır."),
                B("2. Kullandığımız çerezler",
                    "Yalnızca zorunlu çerezler kullanılır. Analiz, reklam, hedefleme ya da üçüncü taraf (sosyal medya vb.) çerezi kullanılmaz.",
                    "__Host-VelnoZo.Oturum — giriş yaptığınızda oturumunuzu tanır; HttpOnly, en fazla 12 saat (kayan süre). Amaç: kimlik doğrulama.",
                    ".AspNetCore.Antiforgery.* — formların sahte isteklere (CSRF) karşı korunması; tarayıcı kapanınca silinir.",
                    "VelnoZo.CerezBilgi — çerez bilgilendirmesini gördüğünüzü hatırlar; 1 yıl.",
                    "Kayıt ve giriş sayfalarında bot koruması için Cloudflare Turnstile kullanılır. Doğrulama sırasında tarayıcınız Cloudflare ile doğrudan iletişim kurar; IP adresi ve tarayıcı bilgisi yalnızca otomatik saldırıları ayırt etmek için işlenir, reklam ya da izleme amacıyla kullanılmaz.",
                    "QR menü sayfaları çerez kullanmaz."),
                B("3. Hukuki sebep",
                    "Zorunlu çerezler, talep ettiğiniz hizmetin sunulması için kesinlikle gerekli olduğundan KVKK m.5/2-c (sözleşmenin ifası) ve m.5/2-f (meşru menfaat — bilgi güvenliği) kapsamında, açık rıza gerekmeksizin kullanılır. İleride zorunlu olmayan bir çerez eklenirse yalnızca açık rızanızla ve tercih paneli üzerinden etkinleştirilir."),
                B("4. Çerezleri yönetme",
                    "Tarayıcınızın ayarlarından çerezleri silebilir ya da engelleyebilirsiniz. Zorunlu çerezleri engellemeniz hâlinde giriş yapamayabilir ve formları gönderemeyebilirsiniz.",
                    "Haklarınız ve başvuru yolları için KVKK Aydınlatma Metni'ne bakınız.")
            ]),

        new(MesafeliSatis, "Mesafeli Satış Sözleşmesi ve Ön Bilgilendirme Formu", "1.0", "19.11.2026",
            "Bu sözleşme, 6502 sayılı Tüketicinin Korunması Hakkında Kanun ve Mesafeli Sözleşmeler " +
            "Yönetmeliği uyarınca, ALICI'nın {Site} üzerinden elektronik ortamda satın aldığı " +
            "VelnoZo yazılım lisansına ilişkin hak ve yükümlülükleri düzenler. ALICI, " +
            "ödemeyi onaylamadan önce bu ön bilgileri okuduğunu kabul eder.",
            [
                B("1. Satıcı", "{Unvan} — {Adres} — MERSİS: {Mersis} — E-posta: {Eposta} — KEP: {Kep}."),
                B("2. Alıcı", "Kayıt ve ödeme formunda bilgileri yer alan kişi / işletme."),
                B("3. Sözleşmenin konusu",
                    "Seçilen VelnoZo paketinin süreli kullanım lisansı (yazılım, bulut senkronizasyonu, yedekleme, güncellemeler). Paketin adı, süresi, cihaz sayısı ve KDV dahil toplam bedeli ödeme sayfasında gösterilir. Ek teslimat masrafı yoktur."),
                B("4. Ödeme ve ifa",
                    "Bedel, ödeme sayfasında seçilen yöntemle peşin alınır. Ödeme onaylandığında aktivasyon kodu anında ekranda ve panelde gösterilir; hizmetin ifası bu anda başlar. Mevcut lisans uzatılıyorsa süre bitiş tarihine eklenir."),
                B("5. Cayma hakkı",
                    "Mesafeli Sözleşmeler Yönetmeliği m.15/1-ğ uyarınca elektronik ortamda anında ifa edilen hizmetler ve tüketiciye anında teslim edilen gayrimaddi mallara ilişkin sözleşmelerde cayma hakkı kullanılamaz. ALICI, aktivasyon kodunun ödeme onayıyla birlikte anında teslim edildiğini ve bu nedenle cayma hakkının bulunmadığını bilerek onay verir.",
                    "Aktivasyon kodu hiçbir cihazda kullanılmadan önce yapılan iade talepleri, iyi niyet çerçevesinde {Eposta} adresine iletilebilir."),
                B("6. Ayıplı hizmet ve şikâyet",
                    "Hizmetin ayıplı olması hâlinde ALICI, 6502 sayılı Kanun m.15 kapsamındaki seçimlik haklarını kullanabilir. Şikâyet ve talepler için {Eposta} adresine başvurulabilir. Tüketiciler, Ticaret Bakanlığı'nca ilan edilen parasal sınırlar dahilinde Tüketici Hakem Heyetleri'ne ya da Tüketici Mahkemeleri'ne başvurabilir."),
                B("7. Kayıt ve yürürlük",
                    "Sözleşme, ödeme sayfasında onay kutusunun işaretlenmesi ve ödemenin tamamlanmasıyla kurulur; bir örneği ALICI'nın panelinde erişilebilir tutulur. Onay tarihi, saati, IP adresi ve sözleşme sürümü kayıt altına alınır.")
            ]),

        new(TicariIleti, "Ticari Elektronik İleti Onay Metni", "1.0", "19.11.2026",
            "6563 sayılı Elektronik Ticaretin Düzenlenmesi Hakkında Kanun ve Ticari İletişim ve " +
            "Ticari Elektronik İletiler Hakkında Yönetmelik uyarınca, {Unvan} tarafından kampanya, " +
            "yeni özellik ve duyurulara ilişkin ticari elektronik ileti gönderilmesine onay vermenizi " +
            "rica ederiz. Bu onay isteğe bağlıdır.",
            [
                B("1. Kanallar",
                    "E-posta, SMS ve telefon. Onayınız İleti Yönetim Sistemi'ne (İYS) kaydedilir."),
                B("2. Ret hakkı",
                    "Onayınızı dilediğiniz zaman, gerekçe göstermeksizin ve ücretsiz olarak panelinizdeki Ayarlar sayfasından, iletilerdeki ret bağlantısından ya da İYS üzerinden geri alabilirsiniz. Geri alma talebiniz en geç 3 iş günü içinde uygulanır.",
                    "Lisans süresi, güvenlik ve hizmetle ilgili zorunlu bilgilendirmeler ticari ileti sayılmaz ve onaydan bağımsız gönderilir.")
            ])
    ];
}
