/*
 * Turns stored setting keys into readable Turkish labels for the settings screens, and wraps
 * invoices as list rows with display text. A key with no matching arm, such as an unknown value,
 * is returned unchanged, and null comes back as null through the final discard arm. Any
 * three-character key with 'x' in the middle becomes a button-grid label built from the digit
 * characters. For example, "4x3" gives "4 × 3 (12 düğme)", because ('4' - '0') * ('3' - '0') = 12.
 * Keys "80" and "58" have two characters, so they are never caught by that arm.
 */
using VelnoZo.Ortak.Sozlesmeler;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.YonetimPaneli;

public sealed partial class AyarlarMerkeziViewModel : YonetimBolumu
{
    /// <summary>Ayar değeri anahtarı → ekranda anlaşılır metin.</summary>
    internal static string? AyarDegeriMetni(string? deger) => deger switch
    {
        // Tema
        "Koyu" => "Koyu",
        "Acik" => "Aydınlık",
        // Dokunmatik yazı boyutu
        "Normal" => "Normal",
        "Buyuk" => "Büyük",
        "EkstraBuyuk" => "Ekstra büyük",
        // Ürün yoğunluğu
        "Sik" => "Sık",
        "Genis" => "Geniş",
        "Kucuk" => "Küçük",
        // Fiyat modu / stok politikası / fiş yazdırma
        "KdvDahil" => "Fiyatlar KDV dahil girilir",
        "KdvHaric" => "Fiyatlar KDV hariç girilir (KDV eklenir)",
        "Izin" => "Sat (uyarı yok)",
        "Uyar" => "Sat ve uyar",
        "Engelle" => "Satışı engelle",
        "Otomatik" => "Otomatik yazdır",
        "Sor" => "Her satışta sor",
        "Yazdirma" => "Yazdırma",
        "Yok" => "Yok",
        // Kod türü / okuyucu / yazıcı bağlantısı / müşteri ekranı içeriği
        "Barkod" => "Barkod (CODE128)",
        "QR" => "QR kod",
        "Klavye" => "USB / klavye emülasyonu",
        "COM" => "Seri port (COM)",
        "Windows" => "Windows yazıcısı (USB)",
        "Ag" => "Ağ yazıcısı (IP)",
        "SeriPort" => "Seri port",
        "Simulasyon" => "Simülasyon (test / demo)",            "Video" => "Tanıtım videosu",
            "Slayt" => "Slayt resimleri",
            "Kampanya" => "Kampanya / bilgilendirme metni",

        // Termal kâğıt eni (ESC/POS sütun sayısı)
        "80" => "80 mm (48 sütun)",
        "58" => "58 mm (32 sütun)",
        // Satış ekranı (Hızlı Satış) görünüm düzeni
        "KategorideKal" => "Sekmede kal (seri satış)",
        "AnaMenuyeDon" => "İlk sekmeye otomatik dön",
        "Klasik" => "Klasik (sepet solda, favoriler altında)",
        "YanYana" => "Sepet sağda (favoriler solda · sepet · toplam)",
        "GenisFavori" => "Sepet sağda, kompakt (toplam sepetin altında)",
        "SepetSolda" => "Favoriler sağda — Sepet solda — Toplam altta",
        // İşletme profili / kategori şeridi / etiket yeri / sıralama / mutfak bildirimi / düğme ızgarası
        "Market" => "Standart market / barkod",
        "Kafe" => "Kafe / dokunmatik",
        "Ust" => "Üstte yatay",
        "Sol" => "Solda dikey",
        "Rozet" => "Köşede rozet",
        "Alt" => "Kart altında",
        "Gizli" => "Gösterme",
        "Alfabetik" => "Alfabetik",
        "OzelSira" => "Özel sıra (Kafe Sıra No)",
        "EnCokSatan" => "En çok satılanlar önce",
        "Yazici" => "Sadece Mutfak Yazıcısı",
        "Ekran" => "Sadece Mutfak Ekranı",
        "Ikisi" => "Her İkisi (ekran + yazıcı)",
        { Length: 3 } s when s[1] == 'x' => $"{s[0]} × {s[2]} ({(s[0] - '0') * (s[2] - '0')} düğme)",
        // Para birimi
        "TRY" => "Türk lirası (₺)",
        // Yazıcı dili / belge türü
        "EscPos" => "ESC/POS (Epson ve uyumlu fiş yazıcıları)",
        "Star" => "Star (Star Line Mode)",
        "Tspl" => "TSPL (TSC etiket yazıcısı)",
        "Zpl" => "ZPL (Zebra etiket yazıcısı)",
        "EArsiv" => "e-Arşiv (simülasyon)",
        "EAdisyon" => "e-Adisyon (simülasyon)",
        "Okc" => "ÖKC / yazar kasa POS (simülasyon)",
        // Varsayılan ekran
        "Isletme" => "İşletme türüne göre (masa varsa Masa Satış)",
        "Secim" => "Ekran seçimi",
        "HizliSatis" => "Hızlı Satış",
        "MasaSatis" => "Masa Satış",
        "SonEkran" => "Son kullanılan ekran",
        _ => deger,
    };

    /// <summary>
    /// Fatura listesinde bir satır: numara, tarih, paket ve tutar metinleri.
    /// </summary>
    public sealed record FaturaSatiri(FaturaDto Fatura)
    {
        /// <summary>
        /// Each row property is expression-bodied, so it is read again from the wrapped invoice on
        /// every access rather than stored. Row equality follows the record's value equality on
        /// that single invoice field.
        /// </summary>
        public string No => Fatura.FaturaNo;
        /// <summary>
        /// Formatting of the UTC timestamp is left entirely to YonetimBicim.Tarih, so any change to
        /// date display belongs there, not in this row.
        /// </summary>
        public string TarihMetni => YonetimBicim.Tarih(Fatura.ZamanUtc);
        public string PaketMetni => Fatura.PaketAdi;
        /// <summary>
        /// The total is handed over in kuruş to Bicim.Para, which produces the currency text.
        /// </summary>
        public string TutarMetni => Bicim.Para(Fatura.ToplamKurus);
    }
}
