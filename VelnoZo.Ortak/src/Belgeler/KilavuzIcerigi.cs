/*
 * Holds the full text and screenshot annotations of the end-user manual and the founder-panel
 * manual as static data, with lookups over them. Sections are built with the short factory helpers
 * I, G and B. Each KilavuzBolumu gets a title, an intro and zero or more images, and many of them
 * add Adimlar, Ipucu and Ilgili through `with` expressions. Sections are grouped into KilavuzKismi
 * parts, which make up the two lists Isletme and Kurucu. Kisimlar picks one list by audience: only
 * KilavuzKitlesi.Isletme returns the business list, and every other value falls through to Kurucu.
 * TumGorseller walks both lists, business first, flattening parts to sections to images, and it
 * re-enumerates on every call. Gorsel does a linear scan over that sequence and returns the first
 * image whose Dosya matches exactly, or null when none does.
 */
namespace VelnoZo.Ortak.Belgeler;

/// <summary>
/// Kullanıcı ve Kurucu Panel Kılavuzu'nun metni ve görselleri (tek kaynak).
/// </summary>
public static class KilavuzIcerigi {
    /// <summary>
    /// Title of the scenario part that SenaryolarKismi builds and that the Isletme list includes
    /// near its end. Because it is a public const, a caller can compare a part's title against it
    /// to find that part. Changing the text here renames the part everywhere it is shown, since no
    /// other copy of the string is built.
    /// </summary>
    public const string SenaryolarBasligi = "Adım Adım Senaryolar";
    /// <summary>
    /// Title of the troubleshooting part that SorunGidermeKismi builds, and the last entry added to
    /// the Isletme list. It works the same way as SenaryolarBasligi: it is passed straight into the
    /// KilavuzKismi constructor, so comparing a part's title against this constant identifies that
    /// part.
    /// </summary>
    public const string SorunGidermeBasligi = "Sorun Giderme";

    /// <summary>Kitleye göre kılavuz kısımları.</summary>
    public static IReadOnlyList<KilavuzKismi> Kisimlar(KilavuzKitlesi kitle)
        => kitle == KilavuzKitlesi.Isletme ? Isletme : Kurucu;

    /// <summary>Kılavuzun tüm görselleri.</summary>
    public static IEnumerable<KilavuzGorseli> TumGorseller()
        => Kisimlar(KilavuzKitlesi.Isletme).Concat(Kisimlar(KilavuzKitlesi.Kurucu))
            .SelectMany(k => k.Bolumler).SelectMany(b => b.Gorseller);

    /// <summary>Dosya adına göre görsel.</summary>
    public static KilavuzGorseli? Gorsel(string dosya) => TumGorseller().FirstOrDefault(g => g.Dosya == dosya);

    // ---- Tanımlar ----
    private static KilavuzIsareti I(string hedef, string ad, string aciklama) => new(hedef, ad, aciklama);
    private static KilavuzGorseli G(string dosya, string altyazi, params KilavuzIsareti[] isaretler) => new(dosya, altyazi, isaretler);
    /// <summary>
    /// Builds one manual section. Because `params` is used, calling B with only a title and an
    /// intro gives an empty image array. The scenario, troubleshooting and several founder sections
    /// do exactly that, and then fill Adimlar, Ipucu and Ilgili through a `with` expression.
    /// "Yayına çıkış kontrol listesi" passes System.Array.Empty explicitly, which has the same
    /// effect. Ilgili entries are plain strings that match other sections' titles letter for
    /// letter, for example "Vardiya ve Z raporu". Renaming a section title therefore leaves any
    /// Ilgili string that quoted the old title out of step, because nothing here checks them.
    /// </summary>
    private static KilavuzBolumu B(string baslik, string giris, params KilavuzGorseli[] gorseller) => new(baslik, giris, gorseller);

    // ---- Senaryolar ----

    private static KilavuzKismi SenaryolarKismi()
        => new(SenaryolarBasligi,
        [
            B("Seri satış: barkodla art arda satış", "Market, büfe ya da kasa önü yoğunluğunda barkod okutarak hızlı ve hatasız satış.")
            with { Adimlar =
            [
                "Ekran seçiminden Hızlı Satış'ı (F1) açın. Vardiya kapalıysa F7 ile açın ve çekmecedeki açılış nakdini girin.",
                "Sepet başlığındaki \"Seri Satış\" anahtarı açıkken okutulan her barkod hemen 1 adet eklenir; kapalıyken her okutmada miktar sorulur.",
                "Çok adetli üründe barkod kutusuna \"3*barkod\" yazın ya da satırı seçip F6 ile miktarı değiştirin; satırdaki − / + da kullanılabilir.",
                "Barkodu olmayan ürün için F4 (ürün ara) ya da favori döşemesine dokunun.",
                "Yanlış satırı çöp kutusuyla silin; yanlışlıkla sildiyseniz birkaç saniye içinde Ctrl+Z satırı geri getirir.",
                "Müşteri bir şey unuttuysa Ctrl+B ile sepeti bekletip sıradakine geçin; Ctrl+G bekleyen sepeti geri çağırır.",
                "F1 Nakit (banknot düğmeleriyle para üstü) ya da F2 Kart ile kapatın: fiş basılır, stok düşer, ekran sıradaki satışa hazırlanır.",
            ],
            Ipucu = "Aynı ürün tekrar okutulunca yeni satır yerine miktarın artmasını isterseniz Ayarlar → Yazıcı, Fiş & Donanım → \"Barkod okuyucu ve terazi\" kartındaki kutuyu işaretleyin.",
            Ilgili = ["Hızlı satış ekranı", "Ödemeler: nakit, kart, parçalı ve diğer", "Favori Ekranı düzenleyicisi"], },

            B("Hesap bölme", "Masadaki hesabı kişi sayısına eşit bölme, herkesin kendi ürününü ödemesi ya da istenen tutarlarla parçalı ödeme.")
            with { Adimlar =
            [
                "Masa Satış'ta masayı açın ve \"Ödeme Al / Hesabı Kapat (F12)\"ye basın.",
                "Eşit bölmek için \"Hesabı kişiye böl\" altındaki ÷2, ÷3, ÷4 ya da \"÷ N\" (kişi sayısını yazın): kişi başı tutar \"Bu ödemede alınacak\" alanına gelir.",
                "Her kişinin payını Nakit (F1), Kart (F2) ya da Y. Kartı (F3) ile alın; her ödemeden sonra sıradaki kişinin payı gelir. Nakitte \"Verilen nakit\" yazılırsa para üstü hesaplanır.",
                "Herkes kendi ürününü ödeyecekse \"Ürün bazlı (Alman usulü)\"nu seçin, kişinin ürünlerini işaretleyip ödemesini alın.",
                "\"Tutar bazlı (parçalı)\" modda istediğiniz tutarı yazıp alın; \"Kalanı yaz\" kalan tutarı getirir, \"Tamamı Nakit / Kart\" kalanın hepsini tek tuşla alır.",
                "Kalan sıfırlanınca hesap kapanır, masa boşalır ve fiş basılır.",
            ],
            Ipucu = "Hızlı satış ve kafe modunda aynı işlemler F12 (Parçalı / Böl) tek ödeme panelindedir.",
            Ilgili = ["Ödeme ve hesap bölme", "Ödemeler: nakit, kart, parçalı ve diğer"], },

            B("Masa birleştirme", "Aynı grubun iki masadaki hesabını tek adisyonda toplama; masa ve ürün taşıma.")
            with { Adimlar =
            [
                "Masa Satış'ta hesabın toplanacağı masayı açın (kaydedilmemiş sipariş varsa önce kaydedilir).",
                "\"Birleştir\"e basın ve diğer masanın numarasını yazın.",
                "O masanın adisyonu bu masaya eklenir, diğer masa boşalır; birleştirme Tüm Yapılanlar'a yazılır.",
                "Grubun tamamı başka bir boş masaya geçtiyse \"Masa Taşı\" ile adisyonu taşıyın.",
                "Tek bir ürünü başka masaya geçirmek için adisyon kalemindeki \"Taşı\" düğmesini kullanın.",
            ],
            Ipucu = "Birleştirilecek masa boşsa uyarı verilir; ödemesi alınmış kalem taşınamaz.",
            Ilgili = ["Adisyon: sipariş, taşıma, birleştirme, ikram ve iptal", "Masalar, katlar ve Gel-Al / Paket"], },

            B("İnternet kesilince satış", "Kasa internet olmadan çalışmaya devam eder; bağlantı gelince bekleyen her şey buluta kendiliğinden gönderilir (senkron).")
            with { Adimlar =
            [
                "Satışa devam edin: satış, stok, nakit ve adisyon kasanın kendi veritabanına yazılır; fiş ve hazırlık fişleri basılmaya devam eder.",
                "Lisans 7 gün çevrimdışı geçerlidir; bu süre içinde bağlantı gelince kendiliğinden yenilenir.",
                "Bağlantı yokken garson telefon ekranı ve web kasasından gelen işlemler kasaya ulaşamaz; web ekranı \"Kasa çevrimdışı\" uyarısı gösterir, işlem kaybolmaz ve kasa bağlanınca sırayla uygulanır.",
                "Bağlantı gelince bekleyen fişler, stok hareketleri ve kart değişiklikleri buluta gider; web panelindeki rakamlar birkaç dakika içinde güncellenir.",
                "Durumu Yönetim → Ayarlar → Hesap, Lisans & Sistem → \"Bulut eşitleme\" kartında görün (son eşitleme ve \"Bekleyen fiş\" sayısı); beklemeden göndermek için \"Şimdi Eşitle\".",
                "Bu sürede açtığınız destek talepleri de kuyruğa alınır ve bağlantı gelince gönderilir.",
            ],
            Ipucu = "Bağlantı uzun süre gelmese de gün sonunda vardiyayı kapatın: Z raporu kasada üretilir, gün sonu özeti bağlantı gelince web paneline gider.",
            Ilgili = ["İnternet yok / senkron bekliyor", "Vardiya ve Z raporu"], },

            B("Telefondan web kasa", "İşletme sahibi (ve yetkili garson) telefondan ya da tabletten satış yapar; satış kasaya gönderilir ve kasanın kendi fiyat / kampanya kurallarıyla yazılır.")
            with { Adimlar =
            [
                "Telefonun tarayıcısında web sitesine web paneli hesabınızla giriş yapın ve menüden \"Hızlı Satış\"ı açın.",
                "Ürün arayın ya da barkodu yazıp Enter'a basın; destekleyen telefonlarda \"Kamera\" düğmesiyle barkodu kamerayla okutun. Kategorilere dokunarak ürünleri süzün.",
                "Ürüne dokunarak sepete ekleyin; özellikli üründe seçim penceresi açılır (\"Sade Ekle\" ya da \"Ekle\").",
                "Alttaki çubuktan sepeti açın, gerekirse müşteri seçin ve \"Öde\"ye basın.",
                "Ödeme türünü seçin (nakitte alınan tutarı yazın) ve \"Satışı Kasaya Gönder\"e basın; sonuç penceresi kasanın yanıtını gösterir, \"Yeni satış\" ile devam edin.",
                "Kasa çevrimdışıysa işlem bekler ve kasa bağlanınca uygulanır. Fiyat ya da kampanya değiştiği için kasa farklı tutar hesaplarsa satış yazılmaz; sepeti yenileyip tekrar gönderin.",
                "Masalı satış için menüden \"Masalar\"ı açın; garsonlar aynı işlemleri kendi hesaplarıyla garson ekranından yapar.",
            ],
            Ipucu = "Web kasası kasadaki favori sekmelerini kullanır; sekmeleri kasada (Favori Ekranı) düzenleyin.",
            Ilgili = ["Web paneline giriş", "Garson telefon ekranı", "Favori Ekranı düzenleyicisi"], },

            B("Gün sonu kapanışı", "Günü kör sayımla kapatma, Z raporu ve gün sonu özetinin web paneline gitmesi.")
            with { Adimlar =
            [
                "Açık masa ve teslim edilmemiş Gel-Al / Paket siparişi kalmadığını Masa Satış ekranından kontrol edin.",
                "Basılamayan fiş kalmadığına bakın: üst çubuktaki yazıcı göstergesi uyarıyorsa Yazdırılamayanlar penceresinden tekrar yazdırın.",
                "Yönetim Paneli (F10) → Vardiya & Raporlar'da \"X / Z Raporu\" ile günün durumuna bakın (açık vardiyada X raporu).",
                "\"Vardiyayı Kapat (Kör Sayım)\"a basın ve çekmecedeki parayı küpür küpür sayıp girin; beklenen tutarla fark hesaplanır.",
                "Kapanıştan sonra Z raporunu \"Yazdır\" ya da \"PDF\" ile alın.",
                "Kapanışta bulut güvenlik yedeği alınır ve gün sonu özeti web paneline gider (Panel → Gün sonu özeti, Z Raporları).",
                "Ertesi gün ilk satıştan önce vardiyayı F7 ile açın.",
            ],
            Ipucu = "Gün sonu hatırlatma saatini Ayarlar → Dükkan & İşletme → \"Gün sonu\" kartından kurabilirsiniz.",
            Ilgili = ["Vardiya ve Z raporu", "Gün sonu özeti", "Yazdırma kuyruğu: Yazdırılamayanlar"], },
        ]);

    // ---- Sorun giderme ----
    private static KilavuzKismi SorunGidermeKismi()
        => new(SorunGidermeBasligi,
        [
            B("Yazıcı fiş basmıyor", "Fiş ya da mutfak / bar fişi çıkmıyorsa sırayla kontrol edin. Basılamayan fişler kaybolmaz.")
            with { Adimlar =
            [
                "Yazıcının açık, kâğıdının takılı ve kapağının kapalı olduğuna bakın; ağ yazıcısında kabloyu ve IP adresini kontrol edin.",
                "Hızlı satış ekranında \"Fiş Yazdır\" anahtarının açık olduğundan emin olun (kapalıyken satış kaydedilir ama fiş basılmaz).",
                "Ayarlar → Yazıcı, Fiş & Donanım'da yazıcı dilini (ESC/POS, Star…) ve bağlantıyı (Windows yazıcısı / Ağ IP / Seri COM) doğrulayıp \"Test Fişi Yazdır\"a basın.",
                "Basılamayan fişler için üst çubuktaki yazıcı göstergesinden Yazdırılamayanlar penceresini açın: \"Seçiliyi Tekrar Yazdır\" ya da \"Tümünü Tekrar Yazdır\".",
                "Yalnız mutfak / bar fişi basılmıyorsa Kafe Modu Ayarları'nda bölüm = yazıcı eşleşmesini ve yedek yazıcıyı kontrol edin.",
            ],
            Ipucu = "Yazdırma internete bağlı değildir; bağlantı yokken de fiş basılır.",
            Ilgili = ["Yazıcı ve fiş ayarları", "Yazdırma kuyruğu: Yazdırılamayanlar", "Hazırlık bölümleri ve yedek yazıcılar"], },

            B("Barkod okuyucu okumuyor", "Okuyucu bip sesi veriyor ama ürün gelmiyorsa ya da hiç tepki vermiyorsa.")
            with { Adimlar =
            [
                "İmlecin barkod kutusunda olduğuna bakın: USB okuyucular klavye gibi yazar, başka bir kutu seçiliyse barkod oraya yazılır.",
                "Okuyucuyu Not Defteri'nde deneyin: barkod yazılıp alt satıra geçmelidir (okuyucu sonuna Enter ekler). Hiçbir şey yazılmıyorsa kablo / USB girişi ya da okuyucu arızalıdır.",
                "Ayarlar → Yazıcı, Fiş & Donanım → \"Barkod okuyucu ve terazi\": USB okuyucu için \"USB / klavye emülasyonu\", seri okuyucu için \"Seri port (COM)\" seçip COM portu ve baud hızını girin; değişiklik program yeniden açılınca geçerli olur.",
                "Barkod okunuyor ama ürün gelmiyorsa bu barkod hiçbir ürün kartında tanımlı değildir: Ürün & Barkod'da ürünü açıp barkodu ekleyin.",
                "Terazi etiketinde ürün gelmiyorsa ürün kartındaki \"Terazi ürün kodu\" alanını kontrol edin.",
            ],
            Ipucu = "Barkoddaki harfler yanlış yazılıyorsa okuyucunun klavye dilini, okuyucunun kendi kılavuzundaki ayar barkoduyla Türkçe Q düzenine getirin.",
            Ilgili = ["Hızlı satış ekranı", "Ürün & Barkod"], },

            B("İnternet yok / senkron bekliyor", "Kasa çalışmaya devam eder; yalnız web paneli, garson ekranı ve web kasası güncel veriyi alamaz.")
            with { Adimlar =
            [
                "Yönetim → Ayarlar → Hesap, Lisans & Sistem → \"Bulut eşitleme\" kartında son eşitleme zamanına ve \"Bekleyen fiş\" sayısına bakın.",
                "Bağlantı geldiyse \"Şimdi Eşitle\" ile beklemeden gönderin.",
                "Web panelinde değiştirdiğiniz bir ürün / fiyat kasaya inmediyse \"Buluttan Çek\"; kasadaki tüm veriyi baştan göndermek için \"Tüm Verileri Buluta Aktar\" (çift kayıt oluşmaz).",
                "Sunucu adresi yanlışsa (ör. yerel sunucu başka bilgisayarda) aynı sekmedeki \"Sunucu adresleri\" alanlarını düzeltip programı yeniden açın.",
                "Sorun sürerse modem ve güvenlik duvarını kontrol edin; destek talebi bağlantı gelince kendiliğinden gönderilir.",
            ],
            Ipucu = "Lisans 7 gün çevrimdışı geçerlidir; daha uzun kesintilerde kasayı en az bir kez internete bağlayın.",
            Ilgili = ["İnternet kesilince satış"], },

            B("Lisans uyarısı", "Satış ekranlarının üstündeki uyarı bandı lisansın bitmek üzere olduğunu ya da kasanın salt okunur moda geçtiğini bildirir.")
            with { Adimlar =
            [
                "Lisans bitimine 14 gün ve daha az kala yenileme uyarısı çıkar; süreyi web panelinden (Paket Satın Al) uzatın.",
                "Lisans biter ya da dondurulursa program kapanmaz, salt okunur moda geçer: geçmiş ve raporlar açık kalır, yeni satış alınamaz (masadaki açık adisyonların ödemesi yine alınabilir).",
                "Yeniledikten sonra Ayarlar → Hesap, Lisans & Sistem → \"Lisansı Sunucuyla Şimdi Doğrula\"ya basın ya da programı yeniden başlatın.",
                "Başka bir aktivasyon koduna geçmek için aynı yerdeki \"Lisans Anahtarını Değiştir\"i kullanın.",
                "Yeni kasa etkinleşmiyorsa paketinizin cihaz sınırı dolmuş olabilir: destek talebiyle eski cihazın kaldırılmasını isteyin ya da paketi yükseltin.",
                "Etkinleştirmede e-posta doğrulanmadı uyarısı alırsanız önce web hesabınızın e-postasını doğrulayın (aşağıdaki bölüm).",
            ],
            Ipucu = "Kasa 7 günden uzun süre internete bağlanmazsa lisans yenilenemez; bağlantıyı sağlayıp lisansı doğrulayın.",
            Ilgili = ["Kurulum ve lisans aktivasyonu", "Kayıtta e-posta doğrulama bağlantısı gelmedi"], },

            B("PIN unutuldu / giriş kilitlendi", "Kasada her personel kendi kullanıcı kodu ve PIN'iyle girer; web paneli e-posta ve parolayla.")
            with { Adimlar =
            [
                "Aynı kullanıcı koduyla 5 kez hatalı PIN girilirse o kod 5 dakika kilitlenir; süre dolunca yeniden deneyin (diğer personelin girişi etkilenmez).",
                "PIN'ini unutan personel için yönetici: Yönetim → Personel & Yetkiler → personeli seçin → \"PIN sıfırla\" alanına yeni PIN'i (4–8 rakam) yazıp \"PIN Sıfırla\"ya basın.",
                "Yöneticinin kendisi PIN'ini unuttuysa personel yönetimi yetkisi olan başka bir yönetici sıfırlar; kimse yoksa giriş ekranındaki \"Destek\" ile talep açın.",
                "Web paneli parolasını unuttuysanız destek talebi açın; VelnoZo desteği parolanızı değiştirip size güvenli bir kanaldan iletir. Çok sayıda hatalı denemede web hesabı 15 dakika kilitlenir.",
            ],
            Ipucu = "İlk kurulumdaki varsayılan yönetici PIN'ini ilk girişte değiştirin; PIN'ler hiçbir yerde açık metin olarak saklanmaz.",
            Ilgili = ["Personel girişi", "Destek talebi"], },

            B("Kayıtta e-posta doğrulama bağlantısı gelmedi", "Web sitesinde hesap açınca e-posta adresinize doğrulama bağlantısı gönderilir. Doğrulanana kadar paket satın alma ve kasa etkinleştirme kapalıdır.")
            with { Adimlar =
            [
                "Gelen kutusunu ve gereksiz (spam) klasörünü kontrol edin. Bağlantı 24 saat geçerlidir ve bir kez kullanılır.",
                "Web panelinin üstündeki \"E-postanızı doğrulayın\" bandında \"Yeniden gönder\"e basın (saatte en çok 3 gönderim). Yeni bağlantı eskileri geçersiz kılar; en son geleni açın.",
                "Bağlantıyı açınca gelen sayfada \"E-postamı doğrula\"ya basın; bant kalkar, satın alma ve kasa etkinleştirme açılır.",
                "E-posta adresi yanlış yazıldıysa VelnoZo desteğine yazın; adres düzeltilip doğrulama yeniden gönderilir.",
                "Yerel denemede (geliştirme / test kurulumu) gerçek e-posta gönderilmez: bağlantı web sunucusunun App_Data/eposta-test klasörüne .eml dosyası olarak düşer; dosyayı açıp bağlantıyı tarayıcıya yapıştırın.",
            ],
            Ipucu = "Kurucu panelinden \"Doğrulama e-postasını yeniden gönder\" ya da \"Doğrulanmış olarak işaretle\" de kullanılabilir (kurucu kılavuzu).",
            Ilgili = ["Web paneline giriş"], },

            B("Güncelleme", "Yeni sürümler kasaya otomatik sunulur; verileriniz ve ayarlarınız korunur.")
            with { Adimlar =
            [
                "Yeni sürüm çıkınca güncelleme penceresi açılır; giriş ekranındaki \"Kurucudan mesajlar\" alanında güncelleme notları görünür.",
                "Elle denetlemek için Ayarlar → Hesap, Lisans & Sistem → \"Güncellemeleri Şimdi Denetle\".",
                "Güncelleme sırasında satış verileriniz ve ayarlarınız korunur; VelnoZo güncellemeden sonra kendiliğinden yeniden açılır. İndirilen paketin SHA-256 özeti doğrulanır, tutmayan paket kurulmaz.",
                "Zorunlu (kritik) güncellemeler sormadan kurulur; diğerlerini yoğun olmayan bir saatte, satış yokken kurun.",
                "Güncelleme yarıda kalırsa programı yeniden başlatın; sorun sürerse kurulum dosyasını web panelinden (Aktivasyon Kodu & İndirme) indirip yeniden kurun (mevcut kurulum yükseltilir, veriler silinmez) ve destek talebi açın.",
            ],
            Ipucu = "Güncellemeyi gün sonunda, vardiyayı kapattıktan sonra kurmak en güvenlisidir.",
            Ilgili = ["Kurulum ve lisans aktivasyonu", "Destek talebi"], },

            B("ÖKC ve banka POS cihazı (Beko, Hugin…)", "Yazar kasa (ÖKC) ve banka POS cihazıyla doğrudan bağlantı üreticinin yazılım geliştirme paketini (SDK) gerektirir; bu sürümde bağlantı simülasyondur.")
            with { Adimlar =
            [
                "Ayarlar → Yazıcı, Fiş & Donanım → \"Entegre POS (kredi kartı)\" açıkken kart ödemesinde tutar POS cihazına gönderilir ve onay gelmeden satış kapanmaz; bu sürümde cihaz yerine simülasyon yanıt verir.",
                "Beko, Hugin gibi ÖKC / banka POS cihazlarının gerçek entegrasyonu üreticinin SDK'sı (GMP3 sürücüsü) ile eklenecektir; şu an gerçek cihaza tutar gönderilmez.",
                "Gerçek cihaz bağlanana kadar \"Entegre POS\"u kapalı tutun: kart ödemesi kasada elle kaydedilir, tutarı POS cihazına kendiniz girersiniz.",
                "Ayarlar → Dükkan & İşletme'deki \"Mali belge (e-Arşiv / e-Adisyon / ÖKC)\" seçeneği de şimdilik simülasyondur; GİB'e hiçbir şey gönderilmez.",
            ],
            Ipucu = "ÖKC ya da POS entegrasyonu istiyorsanız cihazınızın marka ve modelini destek talebiyle bildirin.",
            Ilgili = ["Ödemeler: nakit, kart, parçalı ve diğer", "Destek talebi"], },
        ]);

    /// <summary>İşletme kullanıcı kılavuzu.</summary>
    public static IReadOnlyList<KilavuzKismi> Isletme { get; } =
    [
        // ---------------- Başlarken ----------------
        new KilavuzKismi("Başlarken", [
            B("Kurulum ve lisans aktivasyonu", "Web sitesinden hesap açıp paket satın aldıktan sonra kurulum dosyasını kasa bilgisayarına kurun. İlk açılışta yalnızca bu ekran gelir; lisans bu bilgisayara mühürlenir.",
                G("wpf-aktivasyon", "İlk açılış: Lisans Aktivasyonu",
                    I("metin:Bu bilgisayarda henüz lisans yok. Web panelindeki bilgilerinizle etkinleştirin.", "Durum mesajı", "Neden aktivasyon istendiğini ve web sitesinin adresini gösterir."),
                    I("Eposta", "E-posta", "Web sitesinde hesap açarken kullandığınız e-posta adresi."),
                    I("Parola", "Parola", "Web hesabınızın parolası."),
                    I("AktivasyonKodu", "Aktivasyon kodu", "BB-XXXX-XXXX-XXXX biçimindeki kod; satın almadan sonra ekranda ve web panelinde (Panel → Lisans) görünür."),
                    I("Aktiflestir", "Giriş yap ve etkinleştir", "Bilgileri sunucuya gönderir; onaylanınca personel giriş ekranı açılır."))) with
            {
                Adimlar =
                [
                    "Kurulum dosyasını çalıştırın; Kullanıcı Sözleşmesi ve KVKK Aydınlatma Metni'ni okuyup kabul edin.",
                    "E-posta, parola ve aktivasyon kodunu girip \"Giriş yap ve etkinleştir\"e basın.",
                    "İnternet kesilse de kasa çalışır; lisans 7 gün çevrimdışı geçerlidir ve bağlantı gelince kendiliğinden yenilenir.",
                ],
                Ipucu = "Bu bilgisayar daha önce etkinleştirildiyse kod alanını boş bırakabilirsiniz. Kasa sayısı paketinizin cihaz sınırıyla belirlenir.",
            },

            B("Personel girişi", "Her çalışan kendi kullanıcı kodu ve PIN'i ile girer; yaptığı her işlem adıyla kaydedilir.",
                G("wpf-giris", "Personel giriş ekranı",
                    I("KurucuMesajlari", "Kurucudan mesajlar", "VelnoZo'tan duyurular ve güncelleme notları; yeni sürüm gelince burada özetlenir."),
                    I("PersonelListesi", "Personel kartları", "Kendinizi seçin; kullanıcı kodu otomatik dolar."),
                    I("KullaniciKoduKutusu", "Kullanıcı kodu", "Kart yerine kodunuzu yazıp Enter'a basabilirsiniz."),
                    I("metin:PIN girin", "PIN", "Tuş takımıyla ya da klavyeyle PIN'inizi girin."),
                    I("GirisYap", "Giriş", "Kod ve PIN doğruysa ekran seçimine geçer. Arka arkaya hatalı denemede kod bir süre kilitlenir."),
                    I("GirisDestek", "Destek", "Giriş yapmadan da VelnoZo'a destek talebi açabilirsiniz."))) with
            { Ipucu = "Varsayılan yönetici kodu 900'dür; ilk girişte PIN'ini Yönetim → Personel & Yetkiler'den değiştirin." },

            B("Ekran seçimi", "Girişten sonra çalışacağınız ekranı seçin. Yetkiniz olmayan ve paketinizde kapalı olan modüller görünmez.",
                G("wpf-ekran-secimi", "Ekran seçimi",
                    I("metin:Hızlı Satış", "Hızlı Satış (F1)", "Barkodlu, market tipi kasa ekranı."),
                    I("MasaSatisModulu", "Masa Satış (F3)", "Masalara adisyon açma, Gel-Al / Paket siparişleri, parçalı ödeme."),
                    I("KafeModuModulu", "Kafe Modu (F4)", "Büyük dokunmatik kartlarla hızlı sipariş."),
                    I("metin:Yönetim Paneli", "Yönetim Paneli (F2)", "Ürün, stok, rapor, kampanya, personel ve ayarlar."))),
        ]),

        // ---------------- Hızlı satış ----------------
        new KilavuzKismi("Hızlı Satış", [
            B("Hızlı satış ekranı", "Barkodu okutun ya da favori döşemeye dokunun, ödeme tuşuna basın: satış kaydedilir, fiş basılır, stok düşer.",
                G("wpf-hizli-satis", "Hızlı satış: dolu sepet, fiş indirimi ve ödeme tuşları",
                    I("ModCubugu", "Ekran modu", "Market (hızlı satış), Kafe ve Masa ekranları arasında tek dokunuşla geçin."),
                    I("SepetKabi", "Sepet", "Satırlar; − / + ile miktar, kırmızı çöp kutusu ile satır silme, ··· ile satır işlemleri (indirim, özellik, not)."),
                    I("FavoriPaneli", "Favori sekmeleri", "Yönetim → Favori Ekranı'nda düzenlenen sekmeler ve ürünler; dokununca sepete eklenir."),
                    I("FavorileriDuzenle", "Favorileri Düzenle", "Favori Ekranı düzenleyicisini satıştan çıkmadan tam ekran açar (Yönetim → Favori Ekranı ile aynı); Ctrl+S kaydeder, Esc kapatır."),
                    I("KompaktToplam", "Toplam", "Ara toplam, indirim, satır sayısı ve ödenecek tutar."),
                    I("BarkodKutusu", "Barkod / arama", "Barkod okutun, \"3*barkod\" ile 3 adet ekleyin ya da ürün adını yazın (F4: ürün ara)."),
                    I("TusNakit", "F1 Nakit", "Nakit ödemeyle kapatır; banknot düğmeleriyle para üstü hesaplanır."),
                    I("TusKart", "F2 Kart", "Kartla kapatır (entegre POS tanımlıysa tutar cihaza gönderilir)."),
                    I("TusOdemePaneli", "F12 Parçalı / Böl", "Tek ödeme paneli: nakit + kart + veresiye + özel türler, hesabı kişiye bölme, fiş indirimi ve para üstü."),
                    I("TusIndirim", "F9 İndirim", "Fiş ya da satır indirimi; yetki sınırını aşan indirim yönetici onayı ister."),
                    I("FisYazdirAnahtari", "Fiş yazdır", "Kapalıyken fiş basılmaz (satış yine kaydedilir); F8 son fişi yeniden basar."),
                    I("TusDiger", "Diğer İşlemler", "Seyrek işlemler: bilgi fişi, fiş tekrar / önizle, Ctrl+D diğer ödeme, kupon, damga, vardiya, çekmece. Kısayollar aynen çalışır."))) with
            { Ipucu = "Kampanya kapsamındaki ürünlerde indirim satıra kendiliğinden yazılır (yeşil \"Kampanya\" notu)." },

            B("Özellik seçimi ve Sade ekle", "Özelliği olan üründe (boyut, süt, şurup…) seçim penceresi açılır; seçilen ek ücretler birim fiyata eklenir.",
                G("wpf-ozellik-secim", "Latte için özellik seçimi",
                    I("metin:Büyük", "Seçenekler", "Gruplara ayrılmış seçenekler; seçili olan koyu renkte, ek fiyatı altında yazar."),
                    I("HizliOzellikAlani", "Hızlı özellik ekle", "Listede olmayan bir isteği (ör. \"Az şekerli\") ad + ek fiyatla anında ekleyip seçin."),
                    I("OzellikBirimToplam", "Birim toplam", "Ürün fiyatı + seçilen özelliklerin toplamı."),
                    I("OzellikOzelliksiz", "Sade Ekle (F2)", "Hiçbir özellik seçmeden ürünü sepete ekler."),
                    I("OzellikSepeteEkle", "Sepete Ekle", "Seçimlerle birlikte sepete ekler. Özellik zorunluysa en az bir seçim ister."))) with
            { Ipucu = "Sepetteki satırın özelliklerini sonradan değiştirmek için satırı seçip Ctrl+E'ye basın." },

            B("Ödemeler: nakit, kart, parçalı ve diğer", "Ödeme tuşları hem hızlı satışta hem kafe modunda aynı mantıkla çalışır.",
                G("wpf-diger-odeme", "Ctrl+D Diğer ödeme: tanımlı ödeme türünü seçme",
                    I("metin:Toplam 525,00 ₺", "Tutar ve türler", "Ödenecek toplam ve Yönetim → Finans → Ödeme Türleri'nde tanımlı türlerin numaralı listesi."),
                    I("metin:Tamam", "Tamam (Enter)", "Yazdığınız numaradaki ödeme türüyle satışı kapatır."),
                    I("metin:Vazgeç", "Vazgeç (Esc)", "Satışa geri döner; hiçbir şey kaydedilmez."))) with
            {
                Adimlar =
                [
                    "F1 Nakit: alınan tutarı yazın ya da banknot düğmesine basın; para üstü ekranda kalır, çekmece açılır.",
                    "F2 Kart: tutarın tamamı kartla alınır.",
                    "Parçalı: önce nakit kısmını yazın, kalan kartla tamamlanır (kafe modunda \"Parçalı\" düğmesi).",
                    "F11 Veresiye: müşteri seçilir; veresiye limiti aşılıyorsa uyarı verilir.",
                    "Ctrl+D Diğer: Ticket, Sodexo, Havale gibi özel ödeme türleri (tek tür tanımlıysa doğrudan kapanır).",
                ],
            },
        ]),

        // ---------------- Kafe modu ----------------
        new KilavuzKismi("Kafe Modu", [
            B("Kafe / dokunmatik ekran", "Barkod yerine büyük kategori sekmeleri ve renkli ürün kartlarıyla satış: kafe, pastane, büfe için.",
                G("wpf-kafe", "Kafe modu: kategori sekmeleri, ürün kartları ve adisyon",
                    I("KafeMenuleri", "Kategori sekmeleri", "Kafe menüsündeki kategoriler; renk ve sıra Ayarlar → Kafe Modu'ndan."),
                    I("KafeKartlari", "Ürün kartları", "Dokununca adisyona eklenir; \"Seçenekli\" kartta özellik penceresi açılır."),
                    I("KafeAdisyon", "Adisyon", "− / + ile miktar, ayar simgesiyle özellik, çöp kutusuyla silme."),
                    I("KafeToplam", "Toplam", "Ödenecek tutar."),
                    I("KafeNakit", "Nakit / Kart", "Tek dokunuşla ödeme alıp satışı kapatır."),
                    I("KafeParcali", "Parçalı", "Tek ödeme paneli (F12): parçalı ödeme, hesabı bölme, veresiye ve indirim."),
                    I("FisTekrar", "Fiş tekrar (F8)", "Son fişi yeniden basar."))) with
            { Ipucu = "Kafe modunda müşteri çağrı numarası fişe yazılabilir ve Gel-Al sipariş durum ekranında görünür." },
        ]),

        // ---------------- Masa satış ----------------
        new KilavuzKismi("Masa Satış", [
            B("Masalar, katlar ve Gel-Al / Paket", "Masa numarasını yazın ya da sağdaki listeden masayı seçin. Dolu masalar renkli ve tutarlı görünür.",
                G("wpf-masa-giris", "Masa seçimi ve Gel-Al / Paket siparişleri",
                    I("MasaNoKutusu", "Masa numarası", "Numarayı yazıp Enter'a basın; masa açılır ya da açık adisyonu gelir."),
                    I("MasaAc", "Masayı Aç / Getir", "Yazılan masayı açar."),
                    I("MasaAlanSekmeleri", "Katlar / alanlar", "Salon, Bahçe, Teras gibi alanlara göre süzün; parantezde dolu / toplam masa sayısı."),
                    I("MasaListesi", "Masalar", "Dolu masada adisyon tutarı görünür; dokununca açılır."),
                    I("YeniGelAl", "Yeni Gel-Al / Paket", "Müşteri adı ve telefonu (isteğe bağlı) ile masasız sipariş açar."),
                    I("PaketSiparisListesi", "Açık siparişler", "Açık Gel-Al ve paket siparişleri; dokununca açılır."),
                    I("GelAlDurumPaneli", "Gel-Al hazırlık", "Siparişi Hazır ya da Teslim Edildi olarak işaretleyin; sipariş durum ekranı güncellenir."))) with
            { Ipucu = "Masa ve alanları Yönetim → Masalar bölümünden ekleyip düzenleyin (sonraki bölüm)." },

            B("Masa ve kat / alan tanımlama: toplu ekleme", "Yönetim → Masalar: masaları tek tek ya da numara aralığıyla toplu ekleyin; her masa bir kata / alana (Salon, Bahçe, Üst Kat…) bağlanır ve Masa Satış ekranında o alanın sekmesinde görünür.",
                G("wpf-yonetim-masalar", "Yönetim → Masalar: 21–30 arası masalar \"Üst Kat\"a toplu ekleniyor",
                    I("MasaTablosu", "Masalar", "No, ad, kat / alan, bölüm ve durum; dolu masalar uyarı renginde. Satıra dokununca sağdaki formda düzenlenir."),
                    I("AlanListesi", "Katlar / alanlar", "Tanımlı katlar ve masa sayıları; ad ve sırayla Yeni / Kaydet / Sil."),
                    I("TopluAlan", "Toplu ekle: kat / alan", "İlk ve son numarayı yazın, listeden katı seçin ya da yeni bir ad yazın (ör. Üst Kat); yazılan kat yoksa oluşturulur."),
                    I("metin:Aralığı Ekle", "Aralığı Ekle", "Aralıktaki masaları seçilen kata ekler; tanımlı numaralar atlanır, kat boş bırakılırsa masalar alansız eklenir."))) with
            {
                Adimlar =
                [
                    "\"Toplu masa ekle\" kartında İlk numara ve Son numara alanlarını doldurun (ör. 21 ve 30).",
                    "Kat / alan kutusundan katı seçin ya da yeni kat adını yazın (ör. Üst Kat).",
                    "\"Aralığı Ekle\"ye basın: masalar o kata eklenir, Masa Satış ekranında kat sekmesi kendiliğinden çıkar.",
                ],
                Ipucu = "Dolu masa silinemez ya da pasifleştirilemez; önce hesabını kapatın.",
            },

            B("Adisyon: sipariş, taşıma, birleştirme, ikram ve iptal", "Ürünlere dokunarak adisyona ekleyin, Kaydet ile masada tutun; hazırlık fişleri mutfak / bar yazıcısına gider.",
                G("wpf-masa-siparis", "Masa 5'in açık adisyonu",
                    I("MasaUrunArama", "Ürün arama", "Ürün adı ya da barkod yazıp Enter ile ekleyin."),
                    I("MasaKategoriler", "Kategoriler", "Ürün listesini kategoriye göre süzer."),
                    I("MasaUrunler", "Ürünler", "Dokununca adisyona eklenir."),
                    I("AdisyonKalemleri", "Adisyon kalemleri", "Her kalemde İkram, İskonto ve Taşı (başka masaya ürün taşıma)."),
                    I("MasaKalan", "Kalan", "Ödenmemiş tutar."),
                    I("MasaTasi", "Masa Taşı", "Adisyonun tamamını boş bir masaya taşır (hedef masa numarası sorulur)."),
                    I("MasaBirlestir", "Birleştir", "Başka bir dolu masanın adisyonunu bu masaya alır; o masa boşalır."),
                    I("MasaIptal", "Masayı İptal", "Adisyonu iptal eder; sebep sorulur ve denetim kaydına yazılır."),
                    I("SiparisKaydet", "Siparişi Kaydet (F9)", "Adisyonu masada tutar ve hazırlık fişlerini basar."),
                    I("OdemeAl", "Ödeme Al (F12)", "Ödeme ve hesap bölme penceresini açar.")),
                G("wpf-ikram-sebebi", "İkram ve iptalde sebep seçimi",
                    I("SecimSecenekleri", "Sebepler", "Ayarlar → Kafe Modu'nda tanımlı sebep listesi; birini seçin."),
                    I("SecimSerbestMetin", "Serbest açıklama", "Listede yoksa kendi açıklamanızı yazın."),
                    I("metin:Tamam", "Onay", "İkram / iptal sebebiyle birlikte kaydedilir; Tüm Yapılanlar'da görünür."))) with
            { Ipucu = "Ayarlar → Kafe Modu → \"Sebep zorunlu\" açıkken sebep seçmeden ikram ya da iptal yapılamaz." },

            B("Ödeme ve hesap bölme", "Hesabın tamamını tek tuşla alabilir, kişi sayısına bölebilir ya da ürün bazlı (Alman usulü) ödeme alabilirsiniz.",
                G("wpf-masa-odeme", "Hesap 3 kişiye bölündü",
                    I("metin:Toplam", "Toplam / Ödenen / Kalan", "Adisyonun durumu; her ödemeden sonra güncellenir."),
                    I("ModTutar", "Tutar bazlı", "Tutar yazarak parçalı ödeme alma."),
                    I("ModUrun", "Ürün bazlı", "Her kişi yalnız kendi ürünlerini öder (Alman usulü)."),
                    I("VerilenNakit", "Verilen nakit", "Müşterinin verdiği para; para üstü hesaplanır."),
                    I("BolKisiSayisi", "Hesabı kişiye böl", "÷2 / ÷3 / ÷4 ya da ÷N: kişi başı tutar yazılır, her ödemeden sonra sıradakinin payı gelir."),
                    I("OdemeTutari", "Bu ödemede alınacak", "Alınacak tutar ve ödeme sonrası kalan."),
                    I("NakitOde", "Ödeme türü", "Nakit (F1), Kart (F2) ya da Yemek Kartı (F3) ile yazılan tutarı alır."),
                    I("metin:Tamamı Nakit", "Kalanın tamamı", "Tutar yazılmamışken kalanın tamamını tek tuşla alır."))) with
            { Ipucu = "Kalan sıfırlanınca hesap kapanır, masa boşalır ve fiş basılır." },

            B("Garson bildirimleri", "Garsonlar telefondan sipariş girdiğinde ya da ödeme aldığında kasada sağ altta bu bildirim çıkar; QR menüden \"Garson Çağır / Hesap İste\" da bildirim olarak gelir.",
                G("wpf-garson-bildirim", "Garson siparişi bildirimi",
                    I("GarsonBildirimBaslik", "Başlık", "Bildirim türü ve masa; altında garson adı, alan ve saat."),
                    I("GarsonBildirimSatirlari", "Kalemler", "Ürünler, seçilen özellikler, notlar ve hazırlanma bölümü (Bar / Mutfak)."),
                    I("metin:Not: Biri acısız olsun", "Sipariş notu", "Garsonun siparişe yazdığı genel not."),
                    I("GarsonBildirimKapat", "Kapat", "Bildirimi kapatır; sipariş adisyona zaten işlenmiştir."))) with
            { Ipucu = "Bildirimleri Ayarlar → Kafe Modu Ayarları → \"Garson siparişlerinde bildirim göster\" ile açıp kapatın." },
        ]),

        // ---------------- Yönetim paneli ----------------
        new KilavuzKismi("Yönetim Paneli", [
            B("Gösterge paneli", "İşletmenizin günlük özeti ve Mağaza Puanı. Yönetim paneli F10 ya da ekran seçiminden açılır.",
                G("wpf-yonetim-gosterge", "Gösterge paneli",
                    I("metin:Başlangıç", "Tarih aralığı", "Başlangıç ve bitiş seçip Göster'e basın; Bugün tek tıkla bugünü getirir."),
                    I("metin:Net ciro", "Özet kartlar", "Net ciro, satış, iade, işlem sayısı, ortalama sepet, indirim."),
                    I("GostergeKritikStok", "Kritik stok", "Kritik seviyenin altındaki ürün sayısı (kırmızı)."),
                    I("MagazaPuani", "Mağaza Puanı", "Satış trendi, stok sağlığı, kasa disiplini, iade oranı… 100 üzerinden; her eksik için öneri."),
                    I("HizliSatisaDon", "Hızlı satışa dön", "Ctrl+H ile satış ekranına döner."))),
            B("Ürün & Barkod", "Ürün kartları: fiyat, KDV, barkod, kategori, resim, kâr bilgisi, QR menü, alerjen ve reçete.",
                G("wpf-yonetim-urunler", "Ürün listesi ve ürün kartı",
                    I("UrunAktarimCubugu", "Aktarım", "Excel'e / PDF'e aktar, Excel'den toplu ürün yükle, toplu işlem (fiyat, KDV, kategori)."),
                    I("UrunArama", "Arama", "Ad, kategori ya da barkodla arayın."),
                    I("metin:Yeni Ürün", "Yeni Ürün", "Boş ürün kartı açar."),
                    I("UrunListesi", "Ürün listesi", "Kategoriye göre gruplu; kritik stoktakiler kırmızı."),
                    I("UrunFormAd", "Ürün kartı", "Ad, kısa ad, kategori, KDV, birim, kritik stok, hızlı tuş sırası; aşağıda fiyat, barkod, QR ve reçete alanları."),
                    I("UrunResmiBirak", "Ürün resmi", "Resmi sürükleyip bırakın ya da \"Resim Seç…\" ile seçin. Yeni üründe kaydetmeden önce de eklenebilir: \"Ürünü kaydedince yazılacak\" notu çıkar, resim ürünle birlikte kaydedilir. Kafe kartında, favori döşemesinde ve QR menüde görünür."),
                    I("UrunYeniKategori", "Yeni kategori", "Kategori listede yoksa formdan çıkmadan adını yazıp oluşturun; yeni kategori kendiliğinden seçilir (aynı adlı kategori varsa o seçilir)."))) with
            {
                Adimlar =
                [
                    "Yeni Ürün'e basın; adı yazın, kategori yoksa yanındaki \"Yeni\" ile oluşturun ve resmi hemen ekleyin (ürünü önce kaydetmeniz gerekmez).",
                    "Barkod alanına barkodu okutun; barkodsuz ürün için \"Dahili barkod üret\".",
                    "QR menü bölümünde açıklama, alerjenler (14 alerjen), diyet etiketleri, içindekiler ve kaloriyi girin.",
                    "Hazırlanma bölümü (Mutfak / Bar) seçilirse masa ve garson siparişleri o bölümün yazıcısına basılır.",
                    "Kaydet ya da \"Kaydet ve Yeni\". Değişiklik web paneline ve diğer kasalara otomatik gider.",
                ],
            },
            B("Favori Ekranı düzenleyicisi", "Satış ekranındaki favori sekmeleri ve ürün döşemeleri burada düzenlenir. Satış ekranındaki \"Favorileri Düzenle\" düğmesi aynı düzenleyiciyi tam ekran açar.",
                G("wpf-favori-ekrani", "Yönetim → Favori Ekranı",
                    I("FavoriUrunArama", "Ürün arama", "Ad, kısa ad ya da barkodla arayın."),
                    I("FavoriKategoriSuzgeci", "Kategori süzgeci", "Ürün listesini bir kategoriyle daraltır."),
                    I("FavoriUrunListesi", "Ürünler", "Kutucuklarla birden çok ürünü işaretleyin (Tümünü Seç / Seçimi Temizle); çift tık tek ürünü ekler. Sekmede olanlarda \"sekmede var\" yazar."),
                    I("FavoriSecilenleriEkle", "Seçilenleri Sekmeye Ekle", "İşaretli ürünleri seçili sekmeye tek seferde ekler."),
                    I("FavoriSekmeleri", "Sekmeler", "Dokununca sekme seçilir; sürükleyerek sıralanır. Bir döşemeyi sekme düğmesinin üstüne bırakmak onu o sekmeye taşır."),
                    I("FavoriSekmeEkle", "Sekme Ekle", "Yeni sekme açar; seçili sekmenin adı, rengi, sırası (Sola / Sağa) ve Sekmeyi Sil hemen altındadır."),
                    I("FavoriDosemeleri", "Döşemeler", "Seçili sekmenin ürünleri satış ekranındaki sırayla; sürükle-bırak ya da Ctrl+← / Ctrl+→ ile sıralayın, Delete ile çıkarın."),
                    I("FavoriDosemeAyarlari", "Seçili döşeme", "Döşemeye özel ad, Başa / Öne / Sonra / Sona, Resim Seç (boşsa ürünün resmi kullanılır), Sekmeye Taşı ve Çıkar."),
                    I("FavoriKaydet", "Kaydet", "Ctrl+S. Kaydedilmemiş değişiklik varsa yanında uyarı görünür; Geri Al son kayda döndürür."))) with
            {
                Adimlar =
                [
                    "\"Sekme Ekle\" ile sekme açın ve adını verin (ör. Sıcak İçecekler); isterseniz renk seçin.",
                    "Soldan ürünleri arayıp işaretleyin, \"Seçilenleri Sekmeye Ekle\"ye basın.",
                    "Döşemeleri sürükleyerek ya da Ctrl+← / Ctrl+→ ile sıralayın; gerekirse döşemeye kısa bir ad ya da özel resim verin.",
                    "Kaydet'e (Ctrl+S) basın: satış ekranı, kafe modu ve web kasası yeni düzeni kullanır.",
                ],
                Ipucu = "Döşeme boyutu, sütun sayısı, resim ve fiyat gösterimi Ayarlar → Hızlı Satış & Favoriler'dedir. Web kasası kasanın sekmelerini kullanır; düzenleme yalnız kasadan yapılır.",
            },
            B("Reçete & Maliyet", "Reçeteli ürün satıldığında malzemelerin stoğu düşer; bu bölüm reçeteli ürünlerin maliyetini ve marjını gösterir.",
                G("wpf-yonetim-recete", "Reçete & maliyet listesi",
                    I("YalnizReceteliler", "Yalnızca reçeteliler", "İşaretliyken yalnız reçetesi olan ürünler listelenir."),
                    I("ReceteMaliyetTablosu", "Maliyet tablosu", "Satış fiyatı, malzeme maliyeti, kâr ve marj; marjı %30'un altındakiler işaretlenir."),
                    I("ReceteMaliyetExcel", "Excel'e Aktar", "Listeyi Excel dosyasına kaydeder."))) with
            { Ipucu = "Reçeteyi Ürün & Barkod → ürün kartı → Reçete bölümünden girin (ör. Latte: 0,2 L süt + 18 g kahve)." },

            B("Stok Güncelle ve hızlı adet tuşları", "Stok & Mal Kabul bölümünün sekmeleri: Stok Güncelle, Mal Kabul, Stok Hareketleri, Kritik Stok, Fire / Düzeltme. Stok Güncelle'de ürünü seçip stoğu hızlıca artırın ya da düzeltin.",
                G("wpf-yonetim-stok", "Stok Güncelle: seçili ürün ve hızlı adet tuşları",
                    I("StokArama", "Arama ve süzgeç", "Ad, kategori ya da barkodla arayın; kategori süzgeci ve \"Yalnız kritik\" ile listeyi daraltın."),
                    I("StokListesi", "Stok listesi", "Mevcut ve kritik stok; kritik altı kırmızı. Kutucuklarla çoklu seçim: + / − işaretli ürünlerin hepsine uygulanır."),
                    I("StokPaneliKarti", "Seçili ürün", "Toplam stoğu gerekçeyle düzeltin (Toplamı Düzelt) ya da eklenecek miktarı + / − ile hemen işleyin."),
                    I("StokPaneliHizliMiktarlar", "Hızlı adet tuşları", "+10 / +20 / +50 / +100: dokundukça Eklenecek Miktar'a eklenir (üst üste basılabilir: +20 +10 = 30); stoğa + ile işlenir, − ile düşülür."),
                    I("HizliMiktarAyarMetni", "Tuş değerleri", "Ekranın altındaki alana virgülle en çok 6 değer yazıp Kaydet'e basın (kalıcı ayar, denetim kaydına yazılır); Varsayılan 10, 20, 50, 100'e döner."))) with
            { Ipucu = "Her stok işlemi gerekçesi ve personeliyle Stok Hareketleri'ne ve Tüm Yapılanlar'a yazılır." },

            B("Mal kabul, yeni tedarikçi ve fatura görünümü", "Tedarikçiden gelen malı fatura / irsaliye bilgisiyle stoğa girin. Tedarikçi listede yoksa ekrandan çıkmadan eklenir; kaydedilen mal kabul Stok Hareketleri'nden fatura düzeninde yeniden açılır.",
                G("wpf-yonetim-mal-kabul", "Mal Kabul: tedarikçiden gelen malı stoğa girme",
                    I("metin:Tedarikçi", "Belge bilgisi", "Tedarikçi, fatura / irsaliye no ve belge tarihi."),
                    I("YeniTedarikciAc", "+ Yeni tedarikçi", "Tedarikçi listede yoksa satır içi formu açar (sonraki görsel)."),
                    I("metin:Ürünlerin alış fiyatını güncelle", "Alış fiyatı", "İşaretliyse ürün kartlarındaki alış fiyatı güncellenir; ortalama maliyet her durumda hesaplanır."),
                    I("metin:Ürün ara (ad ya da barkod)", "Ürün seçimi", "Ürünü bulun, miktar ve birim alış fiyatını girip satır ekleyin."),
                    I("MalKabulSatirSil", "Satırlar", "Eklenen satırlar ve toplam; yanlış satırı silin."),
                    I("metin:Mal Kabulü Kaydet", "Kaydet", "Stok girişi, tedarikçi borcu ve denetim kaydı tek seferde yazılır.")),
                G("wpf-yonetim-yeni-tedarikci", "Mal Kabul: satır içi yeni tedarikçi",
                    I("YeniTedarikciAdi", "Ad / ünvan", "Zorunlu tek alan."),
                    I("YeniTedarikciTelefon", "Telefon", "İsteğe bağlı."),
                    I("YeniTedarikciVergiNo", "VKN / TCKN", "İsteğe bağlı; 10 (VKN) ya da 11 (TCKN) hane."),
                    I("YeniTedarikciKaydet", "Tedarikçiyi Kaydet ve Seç", "Tedarikçi kaydedilir ve mal kabul için seçilir; girdiğiniz satırlar ve belge no korunur."),
                    I("YeniTedarikciVazgec", "Vazgeç", "Formu kaydetmeden kapatır.")),
                G("wpf-yonetim-mal-kabul-belgesi", "Stok Hareketleri → Belgeyi aç: mal kabul belgesi",
                    I("MalKabulBelgeTedarikci", "Tedarikçi", "Ünvan, vergi bilgisi ve iletişim."),
                    I("MalKabulBelgeNo", "Belge bilgisi", "Fatura / irsaliye no, belge tarihi, kayıt zamanı ve teslim alan personel."),
                    I("MalKabulBelgeSatirlari", "Kalemler", "Ürün, barkod, miktar, birim fiyat, KDV oranı, KDV hariç tutar ve KDV tutarı."),
                    I("MalKabulBelgeGenelToplam", "Toplamlar", "Ara toplam (KDV hariç), KDV dökümü ve genel toplam."),
                    I("MalKabulBelgeYazdir", "Yazdır", "Belgeyi yazıcıya gönderir; yanındaki \"PDF Kaydet\" PDF dosyası olarak kaydeder."),
                    I("MalKabulBelgeKapat", "Kapat", "Stok Hareketleri listesine döner."))) with
            {
                Adimlar =
                [
                    "Mal Kabul sekmesinde tedarikçiyi seçin; listede yoksa \"+ Yeni tedarikçi\" ile adını (isteğe bağlı telefon, VKN) yazıp \"Tedarikçiyi Kaydet ve Seç\"e basın.",
                    "Fatura / irsaliye numarasını ve belge tarihini girin.",
                    "Ürünleri arayıp miktar ve KDV hariç birim alış fiyatıyla satır ekleyin; \"Mal Kabulü Kaydet\".",
                    "Sonradan görmek için Stok Hareketleri sekmesinde Listele'ye basın; Alış satırındaki \"Belgeyi aç\" belgeyi fatura düzeninde gösterir, oradan yazdırın ya da PDF kaydedin.",
                ],
                Ipucu = "Aynı tedarikçide aynı belge numarası ikinci kez girilemez; böylece bir fatura iki kez stoğa işlenmez.",
            },

            B("Fire / Düzeltme", "Kırılan, bozulan ya da sayımda eksik çıkan ürünleri gerekçesiyle stoktan düşün.",
                G("wpf-yonetim-fire", "Fire / Düzeltme",
                    I("DuzeltmeArama", "Ürün arama", "Barkod okutun ya da arayın."),
                    I("DuzeltmeUrunListesi", "Ürünler", "Fire ya da düzeltme yapılacak ürünü seçin."),
                    I("metin:Fire (kayıp, stoktan düşer)", "Tür", "Fire (kayıp) ya da sayım düzeltmesi."),
                    I("metin:Stoğa İşle", "Stoğa İşle", "Miktar ve gerekçeyle stok hareketi yazılır; gerekçe denetim kaydına geçer."))),

            B("Kampanyalar ve happy hour", "Kampanyalar satışta kendiliğinden uygulanır; müşteri için en iyi indirim seçilir.",
                G("wpf-yonetim-kampanyalar", "Happy Hour kampanyası",
                    I("KampanyaTablosu", "Kampanyalar", "Kural ve kapsamıyla tüm kampanyalar; Aktif kutusuyla açıp kapatın."),
                    I("YeniKampanya", "Yeni Kampanya", "Boş kampanya formu açar."),
                    I("KampanyaTuru", "Kampanya türü", "Yüzde indirim (happy hour), sabit fiyat, X al Y öde, adet üstü yüzde."),
                    I("KampanyaKapsam", "Kapsam", "Tüm ürünler, bir kategori ya da tek ürün."),
                    I("KampanyaGunleri", "Günler ve saatler", "Hangi günler ve hangi saat aralığında geçerli (ör. hafta içi 15:00–17:00)."))) with
            { Ipucu = "Kampanya indirimi personelin indirim yetkisinden sayılmaz ve fişte kampanya adıyla görünür." },

            B("Müşteriler ve sadakat puanı", "Cari Hesaplar: müşteri kartları, veresiye limiti, ekstre ve sadakat puanı. Tedarikçiler ikinci sekmededir.",
                G("wpf-yonetim-cariler", "Müşteri kartı ve puan",
                    I("metin:Yeni Müşteri", "Arama ve yeni müşteri", "Ad, telefon ya da VKN ile arayın; Yeni Müşteri boş kart açar."),
                    I("metin:Deniz Kaya", "Müşteri listesi", "Bakiye ve veresiye limitiyle müşteriler."),
                    I("MusteriPuan", "Sadakat puanı", "Satışlarda kazanılan puan; satışta \"Puan Kullan\" ile indirime çevrilir. Kartın altında puan geçmişi listelenir."))) with
            { Ipucu = "Sadakat programını Ayarlar → Cari, Veresiye & Ödeme'den açın ve kazanım oranını belirleyin." },
        ]),

        // ---------------- Raporlar ----------------
        new KilavuzKismi("Raporlar", [
            B("Satış özeti", "Seçilen dönemde ürün bazında ve fiş bazında satışlar; canlı izleme açıkken 10 saniyede bir yenilenir.",
                G("wpf-yonetim-satis-ozeti", "Satış özeti (bugün)",
                    I("SatisOzetiDonem", "Dönem", "Bugün, dün, bu hafta, bu ay ya da özel aralık."),
                    I("SatisOzetiCanli", "Canlı izle", "Açıkken rapor kendiliğinden yenilenir."),
                    I("SatisOzetiNetCiro", "Özet kartlar", "Net ciro, satış, iade, fiş sayısı, ürün çeşidi, son satış."),
                    I("SatisOzetiSekmeleri", "Sekmeler", "Ürün bazında, e-Belge kuyruğu ve fiş bazında (sepetler); fişin PDF'i buradan alınır."))),

            B("Kâr / Zarar", "Net satıştan satılan malın maliyeti ve giderler düşülerek kâr hesaplanır.",
                G("wpf-yonetim-kar-zarar", "Kâr / Zarar",
                    I("metin:Başlangıç", "Dönem ve kırılım", "Tarih aralığı ve günlük / haftalık / aylık kırılım; Hesapla."),
                    I("KarZararExcel", "Excel'e Aktar", "Tabloyu Excel'e kaydeder."),
                    I("NetKar", "Net kâr", "Brüt kâr − giderler; zararda kırmızı."),
                    I("KarZararGrafigi", "Grafik", "Dönemlere göre net satış (gri) ve net kâr (yeşil / kırmızı)."))) with
            { Ipucu = "Giderleri (kira, fatura, maaş) Yönetim → Finans → Giderler'e girin; Kâr / Zarar'a yansır." },

            B("Vardiya ve Z raporu", "Gün başında vardiya açılır (F7), gün sonunda kör sayımla kapatılır; X / Z raporu buradan alınır.",
                G("wpf-yonetim-z-raporu", "Vardiya & Raporlar",
                    I("metin:X / Z Raporu", "X / Z Raporu", "Seçili vardiyanın raporunu gösterir (açık vardiyada X, kapalıda Z)."),
                    I("ZRaporuYazdir", "Yazdır / PDF", "Raporu fiş yazıcısına basar ya da PDF olarak kaydeder."),
                    I("metin:Vardiyayı Kapat (Kör Sayım)", "Vardiyayı kapat", "Çekmecedeki parayı küpür küpür sayarsınız; beklenen tutarla fark hesaplanır."),
                    I("metin:Fiş Geçmişi", "Fiş geçmişi", "Geçmiş fişler ve yeniden basım."))) with
            { Ipucu = "Vardiya kapanışında bulut güvenlik yedeği alınır ve gün sonu özeti web paneline gider." },

            B("Kritik stok", "Kritik seviyenin altına düşen ürünler; sipariş listesi hazırlamak için kullanın. Liste kategoriye ve barkoda göre süzülebilir.",
                G("wpf-yonetim-kritik-stok", "Kritik Stok sekmesi",
                    I("metin:Kritik Stok", "Kritik Stok sekmesi", "Stok & Mal Kabul içindedir; gösterge panelindeki kritik stok kartı da buraya yönlendirir."),
                    I("KritikArama", "Arama / barkod", "Barkodu okutun ya da ad, kategori, stok kodu yazın; liste yazarken süzülür."),
                    I("KritikKategoriFiltresi", "Kategori süzgeci", "Yalnız seçilen kategorinin kritik ürünlerini gösterir."),
                    I("metin:Süt 1 L", "Kritik ürünler", "Ürün, kategori, barkod, mevcut stok, kritik seviye ve eksik miktar."))) with
            { Ipucu = "Kritik seviye ürün kartındaki \"Kritik stok\" alanıdır; 0 ise ürün kritik listeye girmez." },

            B("Tüm yapılanlar ve şüpheli işlemler", "Kasada yapılan her işlem (satış, iade, indirim, silme, iptal, fiyat ve stok değişikliği) kimin yaptığıyla birlikte kaydedilir.",
                G("wpf-yonetim-tum-yapilanlar", "Tüm Yapılanlar",
                    I("TumYapilanlarListele", "Listele", "Tarih aralığı, personel ve işlem türüne göre süzüp listeleyin."),
                    I("TumYapilanlarArama", "Arama", "Fiş no, ürün ya da açıklamada arar."),
                    I("TumYapilanlarSadeceSupheli", "Sadece şüpheli", "Yalnız şüpheli / sıkıntılı işlemleri gösterir."),
                    I("TumYapilanlarTablo", "Kayıtlar", "Zaman, kişi, işlem, ayrıntı, eski değer ve tutar; çift tıkla ilgili fiş açılır."),
                    I("TumYapilanlarSupheliSayisi", "Şüpheli sayısı", "0 TL satış, yüksek / sık indirim, yoğun iptal-iade, absürt fiyat…"),
                    I("metin:Eşikler (0 = kural kapalı)", "Eşikler", "Şüpheli sayılma sınırlarını işletmenize göre ayarlayın (0 = kural kapalı)."))) with
            { Ipucu = "Aynı kayıtlar web panelinde Tüm Yapılanlar sayfasında da görünür; gün sonu özetinde şüpheli işlem sayısı yer alır." },
        ]),

        // ---------------- Ayarlar ve destek ----------------
        new KilavuzKismi("Ayarlar ve Destek", [
            B("Yazıcı ve fiş ayarları", "Ayarlar konulara göre sekmelere ayrılmıştır; değişiklikler alttaki \"Değişiklikleri Kaydet\" ile uygulanır.",
                G("wpf-ayarlar-yazici", "Ayarlar → Yazıcı, Fiş & Donanım",
                    I("metin:Yazıcı, Fiş & Donanım", "Ayar sekmeleri", "Hızlı Satış & Favoriler, Kafe Modu, Kategoriler & Ürün, Cari & Ödeme, Yazıcı & Donanım, Dükkan, Genel, Personel, Hesap / Lisans / Sistem, Online Sipariş Platformları, Bildirim Yönlendirme, Sıfırlama."),
                    I("YaziciDili", "Yazıcı dili", "ESC/POS (Epson ve uyumlular), Star ya da etiket yazıcıları için TSPL / ZPL."),
                    I("FisOnizleme", "Canlı fiş önizlemesi", "Fiş tasarımı kaydetmeden önce burada görünür."),
                    I("AyarKaydet", "Değişiklikleri Kaydet", "Parantezde bekleyen değişiklik sayısı; Vazgeç geri alır."))) with
            { Ipucu = "Bağlantı türü (Windows yazıcısı / Ağ IP / Seri COM) seçildikten sonra \"Test Fişi Yazdır\" ile deneyin." },

            B("Kafe ve masa ayarları: garson bildirimi, sebepler", "Kafe Modu Ayarları sekmesi masa satış ve garson ekranıyla ilgili kuralları da içerir.",
                G("wpf-ayarlar-kafe", "Ayarlar → Kafe Modu Ayarları: garson bildirimleri",
                    I("GarsonBildirimAcik", "Garson bildirimi", "Garson telefondan sipariş / ödeme gönderince kasada bildirim gösterilsin mi."),
                    I("metin:Masa satış ekranında göster", "Hangi ekranlarda", "Bildirimin hızlı satış, masa satış, yönetim paneli ve giriş ekranlarında görünüp görünmeyeceği."),
                    I("metin:Bildirimle birlikte kısa ses çal", "Ses", "Bildirim gelince kısa bir ses çalar."),
                    I("metin:Bildirim ekranda kalma süresi", "Süre", "Bildirimin ekranda kalma süresi (0 = siz kapatana kadar).")),
                G("wpf-ayarlar-sebepler", "Ayarlar → Kafe Modu Ayarları: ikram ve iptal sebepleri",
                    I("MasaSebepZorunlu", "Sebep zorunlu", "İkram ve iptalde sebep seçimi zorunlu olsun."),
                    I("MasaIptalSebepleri", "İptal sebepleri", "Virgülle ayrılmış liste (ör. Müşteri vazgeçti, Yanlış sipariş)."),
                    I("MasaIkramSebepleri", "İkram sebepleri", "Virgülle ayrılmış liste (ör. Müşteri memnuniyeti, Sürekli müşteri)."))),

            B("Hazırlık bölümleri ve yedek yazıcılar", "Siparişleri Mutfak / Bar gibi bölümlere ayırıp her bölümü kendi yazıcısına basabilirsiniz.",
                G("wpf-ayarlar-bolumler", "Ayarlar → Kafe Modu Ayarları (bölüm yönlendirme)",
                    I("SiparisBolumYonlendirme", "Bölüm yönlendirme", "Açıkken her ürün, kartındaki hazırlanma bölümünün yazıcısına basılır."),
                    I("SiparisBolumleri", "Bölümler", "Bölüm adları (ör. Mutfak, Bar)."),
                    I("SiparisBolumYazicilari", "Bölüm yazıcıları", "Bölüm=Yazıcı eşleşmesi (ör. Mutfak=Mutfak Yazıcısı).")),
                G("wpf-ayarlar-yedek-yazici", "Ayarlar → Kafe Modu Ayarları (yedek yazıcılar)",
                    I("YedekYazicilar", "Yedek yazıcılar", "Asıl yazıcı yanıt vermezse denenecek yazıcı (ör. Mutfak=192.168.1.51; ana fiş yazıcısı için \"Ana=…\")."))),

            B("Yazdırma kuyruğu: Yazdırılamayanlar", "Basılamayan fişler kaybolmaz: mutfak / bar fişleri birkaç kez otomatik tekrar denenir, müşteri fişleri buradan tekrar basılır.",
                G("wpf-yazdirilamayanlar", "Yazdırılamayanlar / Tekrar Yazdır",
                    I("metin:2 fiş tekrar denenecek", "Durum", "Bekleyen / basılamayan fiş sayısı; üst çubuktaki yazıcı göstergesi de uyarır."),
                    I("YazdirmaIsleri", "Fiş listesi", "Zaman, tür, yazıcı, durum (deneme sayısı) ve son hata."),
                    I("TekrarYazdir", "Seçiliyi Tekrar Yazdır", "Seçili fişi şimdi basmayı dener; \"Tümünü Tekrar Yazdır\" hepsini dener."),
                    I("metin:Basılmayacak (Kaldır)", "Kaldır", "Artık basılmayacak fişi kuyruktan çıkarır."),
                    I("metin:Son 7 günün tüm fişleri", "Geçmiş", "İşaretlenince son 7 günün basılmış fişleri de listelenir."))) with
            { Ipucu = "Yazdırma internete bağlı değildir; bağlantı yokken de fişler basılır." },

            B("Sıfırlama", "Deneme verilerini temizlemek ya da yeni döneme başlamak için. Yalnızca yönetici; önce otomatik yedek alınır.",
                G("wpf-ayarlar-sifirlama", "Ayarlar → Sıfırlama",
                    I("SifirlamaUyarisi", "Uyarı", "İşlem geri alınamaz; yedek alınamazsa hiçbir şey silinmez."),
                    I("SifirlamaKapsami", "Ne sıfırlansın?", "Parasal işlemler, satış / adisyon geçmişi ya da stok / ürün verisi."),
                    I("metin:Silinecekler", "Silinecekler", "Seçilen kapsamda nelerin silineceği ve nelerin korunacağı."),
                    I("SifirlamaKod", "Yönetici kodu ve PIN", "Onay için yönetici kullanıcı kodu ve PIN'i istenir."))) with
            { Ipucu = "Sıfırlama Tüm Yapılanlar günlüğüne yazılır. Buluttaki verinin sıfırlanması yalnızca VelnoZo desteği tarafından yapılır." },

            B("Destek talebi", "Sorununuzu kasadan yazın; VelnoZo desteğinin yanıtı burada, giriş ekranında ve web panelinizde görünür.",
                G("wpf-destek", "Destek Talebi penceresi",
                    I("DestekKonu", "Yeni talep", "Konu, öncelik ve mesaj; ekran / işlem ayrıntısı otomatik doldurulur."),
                    I("DestekOncelik", "Öncelik", "Düşük, Normal, Yüksek ya da Acil."),
                    I("DestekTalepleri", "Taleplerim", "Taleplerin durumu (Açık / Yanıtlandı / Kapandı); yeni yanıt sayısı üstte."),
                    I("DestekMesajlari", "Mesajlar", "Seçili talebin yazışması."),
                    I("DestekYanitla", "Yanıtla", "Talebe ek mesaj yazın."))) with
            { Ipucu = "İnternet yoksa talep kaydedilir ve bağlantı gelince otomatik gönderilir." },
        ]),

        // ---------------- Web paneli ----------------
        new KilavuzKismi("Web Paneli", [
            B("Web paneline giriş", "Web sitesindeki Giriş sayfasından, kayıtta kullandığınız e-posta ve parolayla girin.",
                G("web-giris", "Giriş sayfası",
                    I("#Eposta", "E-posta", "Hesabınızın e-posta adresi."),
                    I("#Parola", "Parola", "Hesap parolanız."),
                    I("form.form button[type=submit]", "Giriş yap", "Panelinize geçer. Çok sayıda hatalı denemede hesap kısa süre kilitlenir."))),

            B("Panel özeti", "Kasalarınızdan gelen veriler dakikada bir senkronlanır; panel her 20 saniyede kendini yeniler.",
                G("web-panel-ozet", "Web paneli ana sayfası",
                    I("nav.menu", "Menü", "Ürün & Fiyat, Stok, Satış Özeti, QR Menü, Garson Ekranı, Cari, Z Raporları, Tüm Yapılanlar, Destek, Faturalar, Ayarlar."),
                    I("metin:+ Ürün ekle", "Hızlı ekle", "Web'den ürün ya da cari ekleyin; en geç 1 dakikada kasalara iner."),
                    I("section.izgara", "Bugün", "Net ciro, fiş sayısı, son 7 gün ve kritik stok."),
                    I(".kart|metin:Lisans", "Lisans", "Paket, bitiş tarihi, kasa sayısı ve cihazlar; aktivasyon kodu gizlidir (parolayla gösterilir)."),
                    I(".kart|metin:Bugün ödeme dağılımı", "Ödeme dağılımı", "Bugünkü tahsilatın ödeme türlerine göre dağılımı."),
                    I("[data-test=\"gun-sonu-ozeti\"]", "Gün sonu özeti", "Son günlerin kasa özetleri (ayrıntısı bir sonraki bölümde)."))),

            B("Gün sonu özeti", "Kasalar her senkronda dün ve bugünün özetini gönderir; birden çok kasa varsa gün başına toplanır.",
                G("web-panel-gun-sonu", "Gün Sonu Özeti tablosu",
                    I("metin:Net ciro", "Net ciro ve fiş", "Günün net cirosu ve fiş sayısı."),
                    I("metin:Kanallar", "Kanallar", "Masa, Hızlı Satış, Gel-Al… kırılımı."),
                    I("metin:İptal / silme", "İptal / silme ve ikram", "Fiş iptali, satır silme ve ikram adet / tutarı."),
                    I("metin:Kasa farkı", "Kasa farkı", "Kör sayım farkı; açık (eksi) kırmızı görünür."),
                    I("metin:Şüpheli", "Şüpheli", "Şüpheli işlem sayısı; tıklayınca Tüm Yapılanlar açılır."))),

            B("Ayarlar ve garson hesapları", "Hesap ve lisans bilgileri, garson ekranı, KVKK onaylarınız ve ticari ileti izni.",
                G("web-panel-ayarlar", "Web paneli → Ayarlar",
                    I(".kart|metin:Hesap", "Hesap", "İşletme, ad soyad ve e-posta; parola değiştirme."),
                    I(".kart|metin:Lisans", "Lisans", "Paket, bitiş, kasa sayısı; lisans anahtarı parolanızla gösterilir."),
                    I(".kart:has([data-test=\"garson-durum\"])", "Garson ekranı", "Garson kodu ve garson hesapları (ayrıntı aşağıda).")),
                G("web-panel-garson-hesaplari", "Garson ekranı ve garson hesapları",
                    I("#garson-kodu", "Garson kodu", "6–8 haneli ortak kod (boş = kapalı); hesapsız hızlı giriş içindir."),
                    I("[data-test=\"garson-hesaplari\"]", "Garson hesapları", "Her garsonun son girişi; \"Ödeme alabilir\" ve \"Aktif\" yetkileri, parola sıfırlama."),
                    I("[data-test=\"garson-hesap-ekle\"]", "Yeni garson", "Ad soyad, e-posta, parola (en az 8, harf + rakam) ve ödeme yetkisiyle hesap açın."))) with
            { Ipucu = "Garson hesabı (e-posta + parola) kişiye özeldir ve işlemler garsonun adıyla kaydedilir; ortak kod yerine hesap kullanmanız önerilir." },

            B("QR Menü Stüdyosu", "Dijital menünüzün görünümü, QR kodu ve menüde gösterilecek ürünler.",
                G("web-panel-qr-studyo", "QR Menü Stüdyosu",
                    I("section.qr-kod-karti", "QR kod", "Menü adresi, bağlantıyı kopyala, yüksek çözünürlüklü PNG indir ve masa kartı yazdır."),
                    I("section.kart|metin:Menü ayarları", "Menü ayarları", "Yayın durumu, başlık, adres, tema rengi, Wi-Fi, duyuru bandı, çalışma saatleri; \"Garson Çağır / Hesap İste\" düğmeleri."),
                    I("form.form button.birincil", "Kaydet", "Ayarlar menüye hemen yansır ve kasalara iner."))),

            B("Faturalar", "VelnoZo'tan aldığınız paket ve yenilemelerin faturaları.",
                G("web-panel-faturalar", "Faturalarım",
                    I("table", "Fatura listesi", "Fatura no, tarih, paket, ödeme ve tutar."),
                    I("metin:Görüntüle", "Görüntüle", "Faturayı açar.")),
                G("web-panel-fatura", "Fatura ayrıntısı",
                    I("metin:Yazdır", "Yazdır", "Faturayı yazıcıya gönderir."),
                    I("metin:PDF indir", "PDF indir", "Faturayı PDF olarak indirir."),
                    I("section.fatura-alici", "Alıcı", "Fatura bilgileriniz (işletme, e-posta, telefon)."))),

            B("Destek", "Kasadan ya da web panelinden açılan tüm destek talepleriniz burada; yeni yanıt gelince menüde rozet çıkar.",
                G("web-panel-destek", "Destek: yeni talep ve taleplerim",
                    I(".kart|metin:Yeni destek talebi", "Yeni talep", "Konu, öncelik, mesaj, ekran ayrıntısı ve iletişim bilgisi."),
                    I("metin:Talebi gönder", "Talebi gönder", "Talebi VelnoZo desteğine iletir."),
                    I(".kart|metin:Taleplerim", "Taleplerim", "Tüm talepler, durumları ve son işlem zamanı.")),
                G("web-panel-destek-detay", "Talep ayrıntısı ve yazışma",
                    I("h1", "Talep", "Talebin konusu."),
                    I(".kart|metin:Ece Tunç", "Yazışma", "Sizin ve VelnoZo desteğinin mesajları sırayla."),
                    I("form.form textarea", "Yanıt yazın", "Ek bilgi yazıp Gönder'e basın; kapanmış talep yeniden açılır."))),
        ]),

        // ---------------- Müşteri ve garson ekranları ----------------
        new KilavuzKismi("Müşteri ve Garson Ekranları", [
            B("QR menü", "Müşteriler masadaki karekodu okutarak menünüzü telefonda açar. Karekod ?masa=5 gibi masa numarası içeriyorsa alttaki çağrı düğmeleri görünür.",
                G("web-qr-menu", "QR menü (…/menu/demo-kafe?masa=5)",
                    I("button.eylem.wifi", "Wi-Fi", "Ağ adı ve şifre; Kopyala ile panoya alınır."),
                    I(".duyuru", "Duyuru bandı", "Stüdyoda yazdığınız kampanya / duyuru metni."),
                    I("input.arama", "Arama", "Ürün ve kategori adlarında Türkçe harf duyarsız arama."),
                    I("metin:☕ Sıcak İçecekler", "Kategoriler", "Kategoriye atlar; seçili kategori çizgiyle gösterilir."),
                    I("button.suzgec", "Diyet süzgeçleri", "Vegan, Vejetaryen, Glutensiz… etiketli ürünleri süzer."),
                    I("section.one-cikanlar", "Öne çıkanlar", "\"Popüler\", \"Şefin önerisi\" etiketli ürünler."),
                    I("metin:Garson Çağır", "Garson Çağır", "Kasaya ve garson ekranına \"Masa 5 garson istiyor\" bildirimi gider."),
                    I("metin:Hesap İste", "Hesap İste", "\"Masa 5 hesap istiyor\" bildirimi gider. Aynı istek 2 dakika içinde tekrarlanmaz.")),
                G("web-qr-urun", "Ürün ayrıntısı: seçenekler, içindekiler ve alerjenler",
                    I(".cekmece *|metin:Popüler", "Etiket ve diyet", "Vitrin etiketi ve diyet rozetleri (Vejetaryen, Vegan…)."),
                    I(".cekmece *|metin:Şurup", "Seçenekler", "Ürünün özellikleri ve ek fiyatları."),
                    I(".cekmece *|metin:İçindekiler", "İçindekiler", "İçerik ve enerji (kcal)."),
                    I(".cekmece *|metin:Alerjen ve içerik", "Alerjenler", "Türk Gıda Kodeksi'ndeki 14 alerjenden içerdikleri, numarasıyla."))) with
            { Ipucu = "Masa karekodlarını QR Menü Stüdyosu'ndan masa numarasıyla yazdırın; çağrıları kapatmak için Stüdyo'daki \"Garson Çağır ve Hesap İste\" kutusunu kaldırın." },

            B("Garson telefon ekranı", "Garsonlar telefonlarından masaları ve açık adisyonları görür, sipariş girer; yetkiliyse ödeme alır. Her şey en geç 1 dakikada kasaya düşer.",
                G("web-garson-giris", "Garson girişi (…/garson/giris)",
                    I("#Eposta", "Garson hesabıyla", "Web panelinde açılan e-posta + parola ile kişisel giriş."),
                    I("#Menu", "Garson koduyla", "Menü adresi, ortak garson kodu ve adınızla hızlı giriş.")),
                G("web-garson-masalar", "Masa çağrıları ve masalar",
                    I("[data-test=\"garson-cagrilar\"]", "Masa çağrıları", "QR menüden gelen \"garson istiyor / hesap istiyor\" çağrıları; Tamam ile kapatın."),
                    I("[data-test=\"garson-alan\"]", "Alanlar", "Masalar kat / alana göre; parantezde dolu / toplam."),
                    I("[data-test=\"garson-masalar\"]", "Masalar", "Dolu masalar tutarıyla renkli; dokununca adisyon açılır."),
                    I("#masa-no", "Sipariş formu", "Masa no, sipariş notu ve kategorilere göre ürünler: adet − / +, özellik ve \"Not ekle\"."),
                    I("metin:Siparişi Gönder", "Siparişi Gönder", "Seçilen ürünleri masanın adisyonuna gönderir; kasada bildirim çıkar.")),
                G("web-garson-masa", "Seçili masa: adisyon ve ödeme",
                    I("[data-test=\"garson-secili-masa\"] table", "Adisyon", "Kalemler, özellikler, notlar, ekleyen kişi ve saat; toplam ve ödenen."),
                    I("[data-test=\"garson-kalan\"]", "Kalan", "Ödenmemiş tutar."),
                    I("[data-test=\"garson-odeme-formu\"]", "Ödeme al", "Yalnız \"Ödeme alabilir\" yetkili garsonda: tutar ve Nakit / Kart seçip ödemeyi kasaya gönderin; kalanı aşamaz."))) with
            { Adimlar =
            [
                "Masayı seçin, ürünlerin adedini + ile artırın; gerekirse özellik ve ürün notu ekleyin.",
                "Siparişi Gönder'e basın: kasada bildirim çıkar, hazırlık fişi ilgili bölüme basılır.",
                "\"Ödeme alabilir\" yetkili garson aynı ekranda tutar ve ödeme türünü (Nakit / Kart) seçip ödemeyi kasaya gönderir.",
            ] },

            B("Sipariş durum ekranı", "Gel-Al siparişlerinin numaraları herkese açık bir ekranda gösterilir (TV ya da tablet). Kişisel veri içermez; 10 saniyede bir yenilenir.",
                G("web-siparis-durumu", "Sipariş durumu (…/siparis-durumu/demo-kafe)",
                    I("section.sutun.hazirlaniyor", "Hazırlanıyor", "Kasada açılmış, hazırlanan siparişlerin numaraları."),
                    I("section.sutun.hazir", "Hazır", "Kasada \"Hazır\" işaretlenen siparişler; müşteri numarasını görünce teslim alır."))) with
            { Ipucu = "Kasada Masa Satış → Gel-Al hazırlık panelindeki Hazır / Teslim Edildi düğmeleri bu ekranı günceller." },
        ]),

        // ---------------- Senaryolar ----------------
        SenaryolarKismi(),

        // ---------------- Sorun giderme ----------------
        SorunGidermeKismi(),
    ];

    /// <summary>Kurucu paneli kılavuzu.</summary>
    public static IReadOnlyList<KilavuzKismi> Kurucu { get; } =
    [
        new KilavuzKismi("Kurucu Paneline Giriş", [
            B("İki adımlı giriş: parola + güvenlik kodu", "Kurucu, işletmelerle aynı Giriş sayfasını kullanır; sayfada kurucudan söz edilmez. Güvenlik kodu tanımlıysa parolanın ardından ikinci adım olarak sorulur.",
                G("web-kurucu-giris", "Giriş: güvenlik kodu adımı",
                    I("#Eposta", "E-posta", "Kurucu hesabının e-postası (üretimde Bulut:KurucuEposta ile verilir)."),
                    I("#Parola", "Parola", "Kurucu parolası; ikinci adımda yeniden istenir."),
                    I("#GuvenlikKodu", "Güvenlik kodu", "Kurucu Ayarları'nda tanımlanan kod; hatalıysa giriş reddedilir ve denemeler sayılır."),
                    I("form.form button[type=submit]", "Giriş yap", "Doğrulanınca Kurucu Paneli açılır."))) with
            { Ipucu = "Güvenlik kodu masaüstü / API girişinde de zorunludur (API kurucu girişi kodu atlayamaz). Çok sayıda hatalı denemede hesap 15 dakika kilitlenir." },
            B("Cloudflare Access ile giriş (üretim)", "Üretimde kurucu paneli (yonetim.ornekpos.example) tamamen Cloudflare Access arkasındadır: Access oturumu olmadan giriş sayfası bile açılmaz. Panel ayarları ve ortam değişkenleri: docs/CLOUDFLARE.md, 3. bölüm.")
            with { Adimlar =
            [
                "Kurucu paneline https://yonetim.ornekpos.example/giris adresinden girin; önce Cloudflare Access oturum sayfası açılır.",
                "Access'te VelnoZo kurucu hesabınızla AYNI e-posta ve iki adımlı doğrulamalı kimlik sağlayıcınızla (ör. Google Workspace, Microsoft Entra ID) oturum açın.",
                "Ardından VelnoZo girişinde parolanızı ve güvenlik kodunuzu girin.",
                "Access oturumu 2 saat sürer; süre dolunca Access yeniden sorar. Access e-postası hesapla uyuşmazsa istek reddedilir ve \"Cloudflare Access reddi\" güvenlik olayı yazılır.",
                "Yetki devrettiğiniz yöneticilerin e-postalarını da Access'teki \"Kurucular\" politikasına ekleyin; kurucu API'si (/api/kurucu) ayrı bir Access uygulaması ve hizmet belirteci ister.",
            ], Ipucu = "Access ayarları verilmeden üretim sunucusu kurucu girişine izin vermez (güvenli tarafta kapanır)." },
        ]),

        new KilavuzKismi("Müşteriler", [
            B("Müşteri listesi", "Tüm işletmeler, lisans durumları, cihazları ve ödemeleri tek ekranda.",
                G("web-kurucu-musteriler", "Kurucu paneli: müşteri listesi",
                    I("nav.menu", "Menü", "Kurucu Paneli, Sürümler, Duyurular, Ticket Merkezi (rozet: okunmamış), Faturalar, Kurucu Ayarları."),
                    I("section.izgara", "Özet", "Müşteri sayısı, aktif lisans, kayıtlı kasa (HWID) ve toplam gelir."),
                    I("input[name=ara]", "Arama", "İşletme, e-posta, aktivasyon kodu ya da HWID ile arayın."),
                    I("select[name=sektor]", "Sektör süzgeci", "Listeyi kayıtta seçilen sektöre (kafe, restoran, market, büfe…) göre daraltır."),
                    I("[data-eposta-durum]", "E-posta durumu", "Hesap sahibinin e-postası doğrulandı mı; doğrulanmamış işletmede satın alma ve kasa etkinleştirme kapalıdır."),
                    I("table", "Müşteriler", "Paket / kod, durum, bitiş, cihazlar, son çevrimiçi ve ödeme; işletme adına tıklayınca müşteri kartı açılır."),
                    I("form.cihaz-satir", "Cihazlar", "Kayıtlı kasa bilgisayarları; ✕ ile cihazı kaldırıp lisans yerini boşaltın."),
                    I("metin:Dondur", "Dondur", "Lisansı dondurur: kasalar salt okunur moda geçer (geçmiş açık, yeni satış yok)."),
                    I("form.uzat-form", "Süre uzat", "7 gün, 30 gün, 90 gün ya da 1 yıl ekler."))),

            B("Müşteri kartı: bilgiler ve hesap sahibi", "Müşterinin firma ve iletişim bilgileri, hesap sahibi, parola sıfırlama ve son girişleri.",
                G("web-kurucu-musteri", "Müşteri kartı (üst bölüm)",
                    I("section.izgara", "Özet", "Paket, lisans durumu, son giriş (zaman + IP) ve toplam ödeme."),
                    I(".kart|metin:Firma ve iletişim bilgileri", "Firma bilgileri", "İşletme adı, telefon, iletişim e-postası, adres, vergi dairesi / no; Bilgileri kaydet."),
                    I(".kart|metin:Hesap sahibi", "Hesap sahibi", "Ad soyad ve giriş e-postası; e-posta değişince müşteri yeni adresle girer."),
                    I("metin:Hesap güvenliği", "Parola", "Müşterinin parolasını değiştirin; yeni parolayı müşteriye güvenli bir kanaldan iletin."))),

            B("Sektör ve e-posta doğrulaması",
                "Kayıtta seçilen sektör ve hesap sahibinin e-posta doğrulama durumu müşteri listesinde ve müşteri kartında görünür.")
            with
            {
                // This section is created without images, so it adds nothing to TumGorseller and
                // Gorsel can never return it. Its content is carried entirely by the ordered steps
                // below and the Ipucu text. The strings follow the same order a reader would take
                // through the customer list and then the customer card, so reordering them changes
                // the sequence shown to the reader.
                Adimlar =
                [
                    "Müşteri listesinde Sektör sütunu ve işletme adının altındaki \"E-posta doğrulandı / doğrulanmadı\" rozeti; sektör süzgeciyle listeyi daraltın.",
                    "Müşteri kartının başlığında sektör yazar; \"Firma ve iletişim bilgileri\"ndeki Sektör alanından değiştirilir.",
                    "Kartın \"Hesap sahibi\" bölümündeki \"E-posta doğrulaması\" durumu gösterir. Doğrulanmamış hesapta paket satın alma ve kasa etkinleştirme kapalıdır.",
                    "\"Doğrulama e-postasını yeniden gönder\": müşteriye yeni bağlantı gider (24 saat geçerli, eskileri geçersiz olur). E-posta gönderimi kapalı kurulumda bu düğme görünmez.",
                    "\"Doğrulanmış olarak işaretle\" (yalnız kurucu): adresin müşteriye ait olduğundan emin olduktan sonra kullanın; işlem kurucu işlem kaydına yazılır.",
                    "Hesap sahibinin giriş e-postasını değiştirirseniz yeni adres yeniden doğrulama ister.",
                ],
                Ipucu = "Yerel denemede doğrulama e-postaları gönderilmez; web sunucusunun App_Data/eposta-test klasörüne .eml dosyası olarak düşer.",
            },

            B("Lisans, cihaz sınırı ve dondurma", "Paket değişikliği, bitiş tarihi, cihaz (kasa) sınırı ve lisans durumu.",
                G("web-kurucu-musteri-lisans", "Müşteri kartı: Paket ve Lisans",
                    I("metin:Müşterinin paketi", "Paket", "Başlangıç / Profesyonel; Paketi uygula ile değişir (modül varsayılanları pakete göre)."),
                    I("[name=bitisTarihi]", "Bitiş tarihi", "Lisansın geçerli olduğu son gün."),
                    I("[name=cihazLimiti]", "Cihaz sınırı", "Aynı anda etkin kasa sayısı; etkin kasa sayısının altına indirilemez."),
                    I("select[name=durum]", "Durum", "Aktif ya da Dondurulmuş (kasalar salt okunur)."),
                    I("metin:Lisansı kaydet", "Lisansı kaydet", "Değişiklikler kasalara en geç 4 saatte (ya da yeniden açılışta) yansır; işlem kaydına yazılır."))),

            B("Modülleri açma / kapama ve demo", "Her modül paketin belirlediği gibi kalabilir, elle açılıp kapatılabilir ya da süreli demo olarak verilebilir.",
                G("web-kurucu-musteri-moduller", "Müşteri kartı: Modüller ve demo yetkisi",
                    I("[data-modul=\"Stok\"]", "Modül satırı", "Modülün adı, pakette olup olmadığı ve şu anki durumu."),
                    I("[data-modul=\"Stok\"] select", "Ayar", "Paket belirlesin / Aç / Kapat."),
                    I("[data-modul=\"Stok\"] form.uzat-form", "Süre ve Uygula", "Süresiz ya da 7 / 14 / 30 gün demo; Uygula ile kaydedilir."))) with
            { Ipucu = "Kapatılan modül web panelinin menüsünden de kalkar ve sayfası \"modül kapalı\" uyarısı verir." },

            B("Veri sıfırlama ve anlık görüntüden geri yükleme", "Müşterinin buluttaki verisini (gerekirse kasasını da) sıfırlayın; sıfırlamadan önce otomatik anlık görüntü alınır ve geri yüklenebilir.",
                G("web-kurucu-musteri-sifirla", "Müşteri kartı: Sıfırlama ve anlık görüntüler",
                    I("#sifirlama h3", "Kasa & Web verilerini sıfırla", "Buluttaki senkron verisi (ürün, satış, stok, cari…) silinir; hesap ve lisans kalır."),
                    I("metin:Kurucu parolanız", "Parola + güvenlik kodu", "Kurucu parolası ve güvenlik kodu zorunludur."),
                    I("#sifirlama label.onay-kutusu", "Kasaya da gönder", "İşaretlenirse kasa önce yerel yedek alır, sonra kendi verisini sıfırlar (imzalı komut)."),
                    I("metin:Verileri sıfırla", "Verileri sıfırla", "Geri alınamaz; önce anlık görüntü alınır."),
                    I("metin:Anlık görüntüler", "Anlık görüntüler", "Sıfırlama öncesi alınan kopyalar; Geri yükle ile (parola + kodla) veriyi geri getirin."))) with
            { Ipucu = "Müşterinin günlük bulut güvenlik yedekleri aynı kartta \"Bulut güvenlik yedekleri\" bölümündedir; yalnız kurucu indirebilir." },
        ]),

        new KilavuzKismi("Destek ve İletişim", [
            B("Ticket Merkezi", "Kasalardan ve web panellerinden açılan tüm destek talepleri. Okunmamış talepler menüde rozetle görünür.",
                G("web-kurucu-destek", "Ticket Merkezi",
                    I("form.filtre", "Süzgeç", "Durum (Açık / Yanıtlandı / Kapandı), öncelik ve arama (konu, gönderen, işletme, talep no)."),
                    I("table", "Talepler", "No, konu, müşteri / gönderen, öncelik, durum, kanal (Kasa / Web) ve son işlem; tıklayınca açılır.")),
                G("web-kurucu-destek-detay", "Talep ayrıntısı",
                    I(".kart|metin:Mesajlar", "Mesajlar", "İşletmenin ve sizin yazışmanız."),
                    I("[name=Yanit]", "Yanıt", "Yanıtınızı yazın; işletme kasada, giriş ekranında ve web panelinde görür."),
                    I("metin:Yanıttan sonra durum", "Yanıttan sonra durum", "Yanıtlandı, Kapandı ya da Açık kalsın."),
                    I(".kart|metin:Gönderen", "Gönderen", "İşletme, kullanıcı, iletişim bilgisi, aktivasyon kodu, uygulama sürümü ve cihaz."),
                    I("metin:Durum değiştir", "Durum değiştir", "Yanıt yazmadan durumu değiştirir."))),

            B("Duyurular ve hediyeler", "Tüm müşterilere ya da tek işletmeye duyuru gönderin; isteğe bağlı ek lisans günü ya da modül denemesi hediye edin.",
                G("web-kurucu-duyurular", "Duyuru ve hediye",
                    I("metin:Kime", "Kime", "Tüm müşteriler ya da listeden bir işletme."),
                    I("metin:Tür", "Tür", "Duyuru, Hediye, Kampanya ya da Sürüm."),
                    I("metin:Başlık", "Başlık ve mesaj", "Kasada açılışta bir kez gösterilen metin (2–2000 karakter)."),
                    I("metin:Hediye ek süre (gün)", "Hediye gün", "Hedef lisans(lar)a eklenecek gün."),
                    I("metin:Modül hediyesi", "Modül hediyesi", "Bir modülü belirtilen gün kadar açar (deneme)."),
                    I(".kart|metin:Gönderilenler", "Gönderilenler", "Geçmiş duyurular, bitiş tarihleri ve kaç kasanın gördüğü."))),
        ]),

        new KilavuzKismi("Sürümler ve Faturalar", [
            B("Sürüm yayınlama", "Yeni masaüstü sürümünü .zip paketi olarak yükleyin. İndirme adresi, SHA-256 özeti ve boyut sunucuda hesaplanır; kasalar özeti tutmayan paketi kurmaz.",
                G("web-kurucu-surumler", "Masaüstü sürümleri",
                    I("label.paket-birak", "Paket yükleme", "Güncelleme .zip dosyasını sürükleyip bırakın ya da tıklayıp seçin; sürüm numarası paketten okunur."),
                    I("metin:Değişiklik notları", "Notlar", "Kasalarda \"yenilikler\" olarak gösterilebilir."),
                    I("metin:Kritik / zorunlu güncelleme (kasalarda otomatik kurulur)", "Zorunlu", "İşaretliyse kasalar sormadan kurar."),
                    I("details.gelismis", "Elle adres + SHA-256", "Paket başka sunucudaysa https adresi, SHA-256 özeti ve boyutu elle girin."),
                    I("metin:Yayınla", "Yayınla", "Sürüm kasalara sunulur (yalnız kurucu; yetki devredilen yönetici yayınlayamaz)."),
                    I(".kart|metin:Yayın geçmişi", "Yayın geçmişi", "Kaldır: sürümü geri çeker; Bu sürüme dön: kasaları önceki sürüme döndürür."),
                    I(".kart|metin:Kim hangi sürümde (canlı)", "Kim hangi sürümde", "Kasaların bildirdiği sürüm; bir müşteriyi belirli sürüme sabitleyebilirsiniz."))) with
            {
                Adimlar =
                [
                    "Kurulum paketini canlı bulut ve web adresleriyle derleyin (araclar/kurulum).",
                    "Güncelleme .zip'ini yükleyin; özeti kendiniz de doğrulamak için: Get-FileHash VelnoZo-x.y.z.zip -Algorithm SHA256.",
                    "Önce bir test kasasında güncellemeyi deneyin, sonra gerekiyorsa \"Zorunlu\" işaretleyin.",
                ],
            },

            B("Faturalar", "Tüm işletmelerin satın alma faturaları; her fatura yazdırılabilir ve PDF olarak indirilebilir.",
                G("web-kurucu-faturalar", "Tüm faturalar",
                    I("table", "Fatura listesi", "Fatura no, tarih, müşteri, paket, ödeme yöntemi ve tutar."),
                    I("metin:Görüntüle", "Görüntüle", "Faturayı açar; Yazdır ve PDF indir düğmeleri oradadır."))),
        ]),

        new KilavuzKismi("Kurucu Ayarları ve Güvenlik", [
            B("Kurucu ayarları", "Kişisel bilgiler, parola, güvenlik kodu, yönetici yetki devri ve acil durum düğmeleri. Bu sayfayı yalnız kurucu açabilir.",
                G("web-kurucu-ayarlar", "Kurucu Ayarları",
                    I(".kart|metin:Bilgilerim", "Bilgilerim ve parola", "Ad, e-posta (mevcut parolayla) ve parola değiştirme; son giriş zamanı ve IP."),
                    I(".kart|metin:Kurucu güvenlik kodu", "Güvenlik kodu", "Girişte ikinci adım; en az 6 karakter. Değiştirmek için mevcut parola ve kod gerekir."),
                    I(".kart|metin:Yöneticiler (yetki devri)", "Yöneticiler", "Güvendiğiniz kişiye kurucu panelini kullanma yetkisi verin; Kurucu Ayarları'na ve sürüm yayınlamaya erişemez."),
                    I(".tehlike-kart|metin:Acil durum", "Bakım modu ve saldırı kalkanı", "Bakım: müşteri sayfaları geçici kapanır (mesajla). Kalkan: kurucu dışındaki tüm oturumlar düşer."))) with
            { Ipucu = "Bakım ve kalkan açma / kapama için de parola + güvenlik kodu istenir; her işlem kurucu işlem kaydına yazılır." },

            B("Güvenlik notları", "2026-11 güvenlik denetiminin (docs/GUVENLIK_DENETIMI.md) kurucuyu ilgilendiren özeti.")
            with { Adimlar =
            [
                "Simülasyon ödemesi yalnız Development / Test ortamında açıktır; üretimde gerçek ödeme sağlayıcısı yapılandırılmadan satın alma yöntemi görünmez.",
                "Kurucu güvenlik kodu web'de ve API'de zorunlu ikinci adımdır. Parola, garson hesabı ve garson kodu girişleri kilitlenir (15 dk); kilit bellek içidir, birden çok sunucuya ölçeklenince dağıtık önbellek gerekir.",
                "Sürüm yayınlamak tüm kasalarda kod çalıştırmak demektir: yalnızca kurucu yayınlayabilir; yetki devredilen yönetici yayınlayamaz ve müşteri yedeğini indiremez.",
                "Kasa sıfırlama komutu imzalıdır; kasa imzasız komutu uygulamaz. Güncelleme paketi SHA-256 ile doğrulanır, sürüm adı ve zip içeriği yol saldırılarına karşı denetlenir.",
                "Kalan risk: paket bütünlüğü HTTPS üzerinden gelen SHA-256'ya dayanır; sunucu ele geçirilirse kötü paket yayınlanabilir. Öneri: çevrimdışı ayrı bir sürüm imza anahtarı.",
                "Parola değişince açık oturumlar en fazla 12 saat geçerli kalır; şüphede Saldırı kalkanı ile tüm oturumları düşürün.",
                "Yönetici; lisans dondurma / uzatma, paket ve modül değişikliği, hediye gönderebilir — bunlar kurucu işlem kaydına yazılır, düzenli kontrol edin.",
                "appsettings.Development.json'daki parolalar ve JWT anahtarı yalnız geliştirme içindir; üretimde ortam değişkenleri zorunludur (JWT anahtarı en az 32 bayt).",
            ] },

            B("Yayına çıkış kontrol listesi", "Canlıya geçmeden önce her maddeyi işaretleyin.", System.Array.Empty<KilavuzGorseli>())
            with { Adimlar =
            [
                "Gerçek ödeme sağlayıcısı: iyzico / PayTR canlı anahtarlarını girin (IOdemeSaglayici); Bulut:SimulasyonOdemesi kapalı olsun ve bir gerçek kartla küçük tutarlı deneme yapın.",
                "Yasal kimlik: web 'Yasal' ayarına şirket unvanı, adres, MERSİS, KEP ve KVKK başvuru e-postasını girin; Kullanıcı Sözleşmesi, KVKK Aydınlatma, Çerez Politikası ve Mesafeli Satış metinlerini bir hukukçuya kontrol ettirin.",
                "HTTPS: web ve API yalnız HTTPS'ten yayınlansın (HSTS açık, oturum çerezleri Secure); VelnoZo.WPF/appsettings.json'da Bulut:Adres ve Bulut:WebSitesi canlı https adresleri olsun.",
                "Anahtarlar: araclar/anahtar/anahtar-uret.ps1 ile depo dışında yeni lisans imza anahtarı ve yedek anahtarı üretin (docs/ANAHTAR_YONETIMI.md); Bulut__LisansOzelAnahtarPem ve Bulut__YedekAnahtari gizli değişkenlerini verin (üretimde ikisi de zorunlu), açık anahtarı LisansGuveni.cs'e ekleyip masaüstünü yeniden derleyin. Gizli dosyaları şifreli ve en az iki ayrı yerde yedekleyin; anahtar kaybolursa tüm lisanslar yeniden etkinleştirilmelidir.",
                "Jwt__Anahtar (≥ 32 bayt), Bulut__KurucuEposta / Bulut__KurucuParola ortam değişkenlerini verin; geliştirme parolalarını kullanmayın.",
                "Kurucu güvenlik kodunu tanımlayın ve kurucu parolasını değiştirin.",
                "Bulut veritabanının günlük yedeğini ve geri yükleme denemesini planlayın.",
                "Kurulum paketini canlı adreslerle oluşturun (araclar/kurulum/kurulum-olustur.ps1); ilk sürümü yükleyip bir test kasasında güncellemeyi deneyin.",
            ] },
        ]),
    ];
}
