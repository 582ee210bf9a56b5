/*
 * Holds the string keys under which rows of the settings table are read and written; each is a
 * group prefix, a dot and a name, such as "Terazi.ComPort". Lookups use these constants, so the
 * string value is what reaches stored data. Changing a value leaves rows saved under the old key
 * unread, while renaming a constant does not touch stored data. Being const, each value is
 * compiled into every assembly that uses it, so a changed string also needs those callers rebuilt.
 */
namespace VelnoZo.Data.Ortak;

/// <summary>
/// Ayarlar tablosunun bilinen anahtarları.
/// </summary>
public static class AyarAnahtarlari
{
    /// <summary>
    /// Stok.NegatifStokIzni is a different key from Stok.NegatifStokKurali further down, and each
    /// is stored and read on its own.
    /// </summary>
    public const string NegatifStokIzni = "Stok.NegatifStokIzni";
    /// <summary>
    /// The weight and price prefixes are two separate keys in the Terazi group, declared next to
    /// Terazi.PluHaneSayisi.
    /// </summary>
    public const string TeraziAgirlikOnEkleri = "Terazi.AgirlikOnEkleri";
    public const string TeraziFiyatOnEkleri = "Terazi.FiyatOnEkleri";
    public const string TeraziPluHaneSayisi = "Terazi.PluHaneSayisi";
    public const string TeraziBaglanti = "Terazi.Baglanti";
    public const string TeraziComPort = "Terazi.ComPort";
    public const string TeraziBaudHizi = "Terazi.BaudHizi";
    /// <summary>
    /// The stored key is Terazi.Komut, which is shorter than the constant name, so search for the
    /// string when tracing its use.
    /// </summary>
    public const string TeraziKomutu = "Terazi.Komut";
    /// <summary>
    /// Gorunum group; Gorunum.MenuKullanimSirasi also belongs here but is declared near the Satis
    /// keys.
    /// </summary>
    public const string Tema = "Gorunum.Tema";
    public const string Olcek = "Gorunum.Olcek";
    public const string SatirYuksekligi = "Gorunum.SatirYuksekligi";
    /// <summary>
    /// These Ses.* keys and the Ses.Dosya.* keys below reuse the same event names, such as
    /// BarkodOkundu and SatisTamamlandi, yet they are distinct keys and each pair is set
    /// separately.
    /// </summary>
    public const string SesEtkin = "Ses.Etkin";
    /// <summary>
    /// Stored as Ses.Seviye, which differs from the constant name.
    /// </summary>
    public const string SesSeviyesi = "Ses.Seviye";
    public const string SesBarkodOkundu = "Ses.BarkodOkundu";
    public const string SesBarkodHatasi = "Ses.BarkodHatasi";
    public const string SesSatisTamamlandi = "Ses.SatisTamamlandi";
    public const string SesSiparisGeldi = "Ses.SiparisGeldi";
    public const string SesOdemeOnaylandi = "Ses.OdemeOnaylandi";
    /// <summary>
    /// The Ses.Dosya.* keys list their events in a different order from the Ses.* keys; only the
    /// text after the last dot pairs them.
    /// </summary>
    public const string SesDosyasiSiparisGeldi = "Ses.Dosya.SiparisGeldi";
    public const string SesDosyasiOdemeOnaylandi = "Ses.Dosya.OdemeOnaylandi";
    public const string SesDosyasiBarkodOkundu = "Ses.Dosya.BarkodOkundu";
    public const string SesDosyasiBarkodHatasi = "Ses.Dosya.BarkodHatasi";
    public const string SesDosyasiSatisTamamlandi = "Ses.Dosya.SatisTamamlandi";
    /// <summary>
    /// Acilis group; AcilisEkrani below maps to Acilis.Ekran, and SonEkranaDon and SonEkran are two
    /// separate keys.
    /// </summary>
    public const string KioskTamEkran = "Acilis.KioskTamEkran";
    public const string OtomatikVardiya = "Acilis.OtomatikVardiya";
    public const string SonEkranaDon = "Acilis.SonEkranaDon";
    public const string SonEkran = "Acilis.SonEkran";
    /// <summary>
    /// Although it is declared among the Acilis keys, it is stored under the Guvenlik prefix and is
    /// the only key with that prefix.
    /// </summary>
    public const string OtomatikKilitDakika = "Guvenlik.OtomatikKilitDakika";
    public const string AcilisEkrani = "Acilis.Ekran";
    /// <summary>
    /// Isletme group; WebAdresi below is stored as Isletme.Web, not Isletme.WebAdresi.
    /// </summary>
    public const string TabelaAdi = "Isletme.TabelaAdi";
    public const string Unvan = "Isletme.Unvan";
    public const string VergiDairesi = "Isletme.VergiDairesi";
    public const string VergiNo = "Isletme.VergiNo";
    public const string MersisNo = "Isletme.MersisNo";
    public const string Telefon = "Isletme.Telefon";
    public const string Eposta = "Isletme.Eposta";
    public const string WebAdresi = "Isletme.Web";
    public const string Adres = "Isletme.Adres";
    public const string ParaBirimi = "Isletme.ParaBirimi";
    /// <summary>
    /// The constant name mentions KDV, but the key is Vergi.FiyatModu, the only key under Vergi.
    /// </summary>
    public const string FiyatKdvModu = "Vergi.FiyatModu";
    public const string GunSonuHatirlatmaSaati = "GunSonu.HatirlatmaSaati";
    public const string ZRaporuZorunlu = "GunSonu.ZRaporuZorunlu";
    /// <summary>
    /// Yazici group; the first three keys shorten the constant names to Tur, Dil and Ad.
    /// </summary>
    public const string YaziciTuru = "Yazici.Tur";
    public const string YaziciDili = "Yazici.Dil";
    public const string YaziciAdi = "Yazici.Ad";
    public const string YaziciAdresi = "Yazici.Adres";
    public const string KagitGenisligi = "Yazici.KagitGenisligi";
    public const string OtomatikKesim = "Yazici.OtomatikKesim";
    public const string NakitteCekmeceAc = "Yazici.NakitteCekmeceAc";
    public const string PosEntegre = "Pos.Entegre";
    public const string PosTuru = "Pos.Tur";
    /// <summary>
    /// MusteriEkrani group; MusteriEkrani.QrEtiketi belongs here too but is declared after the
    /// Platform keys.
    /// </summary>
    public const string MusteriEkraniAcik = "MusteriEkrani.Acik";
    public const string MusteriEkraniMonitor = "MusteriEkrani.Monitor";
    public const string MusteriEkraniMedya = "MusteriEkrani.Medya";
    public const string MusteriEkraniMedyaYolu = "MusteriEkrani.MedyaYolu";
    public const string MusteriEkraniKampanya = "MusteriEkrani.Kampanya";
    public const string MusteriEkraniSlaytSaniye = "MusteriEkrani.SlaytSaniye";
    public const string MusteriEkraniQrAdresi = "MusteriEkrani.QrAdresi";
    /// <summary>
    /// It is stored under the Siparis prefix despite where it is declared; the other Siparis keys
    /// sit further down.
    /// </summary>
    public const string YedekYazicilar = "Siparis.YedekYazicilar";
    /// <summary>
    /// EBelge.Tur is the only key under EBelge.
    /// </summary>
    public const string EBelgeTuru = "EBelge.Tur";
    public const string PlatformUyariDakika = "Platform.UyariDakika";
    public const string PlatformTeslimdeKapat = "Platform.TeslimdeKapat";
    public const string PlatformYoklamaSaniye = "Platform.YoklamaSaniye";
    public const string MusteriEkraniQrEtiketi = "MusteriEkrani.QrEtiketi";
    /// <summary>
    /// The header and footer lines are six independent keys numbered 1 to 3, not one list value.
    /// </summary>
    public const string FisUstBilgi1 = "Fis.UstBilgi1";
    public const string FisUstBilgi2 = "Fis.UstBilgi2";
    public const string FisUstBilgi3 = "Fis.UstBilgi3";
    public const string FisAltBilgi1 = "Fis.AltBilgi1";
    public const string FisAltBilgi2 = "Fis.AltBilgi2";
    public const string FisAltBilgi3 = "Fis.AltBilgi3";
    public const string FisKasiyerGoster = "Fis.KasiyerGoster";
    public const string FisKdvDokumu = "Fis.KdvDokumu";
    /// <summary>
    /// FisKodu is stored as Fis.Kod.
    /// </summary>
    public const string FisKodu = "Fis.Kod";
    /// <summary>
    /// Barkod group; its ComPort and BaudHizi keys mirror the Terazi ones under their own prefix.
    /// </summary>
    public const string BarkodOkuyucuTuru = "Barkod.OkuyucuTuru";
    public const string BarkodComPort = "Barkod.ComPort";
    public const string BarkodBaudHizi = "Barkod.BaudHizi";
    public const string BarkodAyniUrunuBirlestir = "Barkod.AyniUrunuBirlestir";
    /// <summary>
    /// Favori group; HizliMenu.EklemeSonrasi and HizliSatis.Duzen sit in the middle of it but carry
    /// their own prefixes.
    /// </summary>
    public const string FavoriIzgara = "Favori.Izgara";
    public const string FavoriDugmeBoyutu = "Favori.DugmeBoyutu";
    public const string FavoriResimGoster = "Favori.ResimGoster";
    public const string FavoriFiyatGoster = "Favori.FiyatGoster";
    public const string HizliMenuEklemeSonrasi = "HizliMenu.EklemeSonrasi";
    public const string HizliSatisDuzeni = "HizliSatis.Duzen";
    public const string FavoriYaziBoyutu = "Favori.YaziBoyutu";
    public const string FavoriFiyatBoyutu = "Favori.FiyatBoyutu";
    public const string FavoriBosluk = "Favori.Bosluk";
    public const string FavoriKoseYuvarlakligi = "Favori.KoseYuvarlakligi";
    /// <summary>
    /// Satis.AcilisModu shares the Satis prefix with FisYazdirma, FisAnahtari and SeriSatis, which
    /// are declared further down.
    /// </summary>
    public const string SatisAcilisModu = "Satis.AcilisModu";
    /// <summary>
    /// The Kafe group holds twelve keys, all declared together.
    /// </summary>
    public const string KafeKategoriKonumu = "Kafe.KategoriKonumu";
    public const string KafeKategoriYuksekligi = "Kafe.KategoriYuksekligi";
    public const string KafeSutun = "Kafe.Sutun";
    public const string KafeYaziBoyutu = "Kafe.YaziBoyutu";
    public const string KafeResimOrani = "Kafe.ResimOrani";
    public const string KafeFiyatStili = "Kafe.FiyatStili";
    public const string KafeUrunSiralama = "Kafe.UrunSiralama";
    public const string KafeCagriNo = "Kafe.CagriNo";
    public const string KafeHazirlikFisi = "Kafe.HazirlikFisi";
    public const string KafeHazirlikBasligi = "Kafe.HazirlikBasligi";
    public const string KafeDokunmaSesi = "Kafe.DokunmaSesi";
    public const string KafeSatisSonrasiIlkKategori = "Kafe.SatisSonrasiIlkKategori";
    /// <summary>
    /// The Garson group holds eight keys, all declared together.
    /// </summary>
    public const string GarsonBildirimAcik = "Garson.BildirimAcik";
    public const string GarsonBildirimHizliSatistaGizle = "Garson.BildirimHizliSatistaGizle";
    public const string GarsonBildirimMasaSatis = "Garson.BildirimMasaSatis";
    public const string GarsonBildirimYonetimPaneli = "Garson.BildirimYonetimPaneli";
    public const string GarsonBildirimDigerEkranlar = "Garson.BildirimDigerEkranlar";
    public const string GarsonBildirimSuresi = "Garson.BildirimSuresi";
    public const string GarsonBildirimSesi = "Garson.BildirimSesi";
    public const string GarsonHizliSenkron = "Garson.HizliSenkron";
    /// <summary>
    /// Masa group; RezervasyonOnSureDakika below is stored as Masa.RezervasyonOnSure, without
    /// Dakika.
    /// </summary>
    public const string MasaIptalSebepleri = "Masa.IptalSebepleri";
    public const string MasaIkramSebepleri = "Masa.IkramSebepleri";
    public const string MasaSebepZorunlu = "Masa.SebepZorunlu";
    public const string RezervasyonOnSureDakika = "Masa.RezervasyonOnSure";
    /// <summary>
    /// Siparis group, which also includes Siparis.YedekYazicilar declared earlier.
    /// </summary>
    public const string SiparisBolumYonlendirme = "Siparis.BolumYonlendirme";
    public const string SiparisBolumleri = "Siparis.Bolumler";
    public const string SiparisBolumYazicilari = "Siparis.BolumYazicilari";
    public const string SiparisBolumCiktiModu = "Siparis.BolumCiktiModu";
    /// <summary>
    /// Mars group; Mars.Kurslar and Mars.HemenGidenler come a few lines later, after the Stok and
    /// Paket keys.
    /// </summary>
    public const string MarsAcik = "Mars.Acik";
    /// <summary>
    /// Stok group; NegatifStokIzni, NegatifStokKurali and AcilistaKritikUyari are further Stok keys
    /// spread through the class.
    /// </summary>
    public const string FireSebepleri = "Stok.FireSebepleri";
    public const string StokHizliMiktarlar = "Stok.HizliMiktarlar";
    /// <summary>
    /// Paket group; its baud key is stored as Paket.CagriBaud, unlike the BaudHizi suffix used by
    /// Terazi and Barkod.
    /// </summary>
    public const string PaketCagriTanima = "Paket.CagriTanima";
    public const string PaketCagriPortu = "Paket.CagriPortu";
    public const string PaketCagriBaudHizi = "Paket.CagriBaud";
    public const string MarsKurslari = "Mars.Kurslar";
    public const string MarsHemenGidenler = "Mars.HemenGidenler";
    /// <summary>
    /// Mutfak group; MutfakEkraniAcik and MutfakEkraniModu are stored as Mutfak.EkranAcik and
    /// Mutfak.EkranModu.
    /// </summary>
    public const string MutfakUyariDakika = "Mutfak.UyariDakika";
    public const string MutfakGecikmeDakika = "Mutfak.GecikmeDakika";
    public const string MutfakEkraniAcik = "Mutfak.EkranAcik";
    public const string MutfakEkraniModu = "Mutfak.EkranModu";
    public const string NegatifStokKurali = "Stok.NegatifStokKurali";
    /// <summary>
    /// Stored as Satis.FisYazdirma; FisYazdirAnahtari on the next line is a separate key,
    /// Satis.FisAnahtari.
    /// </summary>
    public const string SatisSonrasiFis = "Satis.FisYazdirma";
    public const string FisYazdirAnahtari = "Satis.FisAnahtari";
    public const string SeriSatisAnahtari = "Satis.SeriSatis";
    public const string MenuKullanimSirasi = "Gorunum.MenuKullanimSirasi";
    /// <summary>
    /// Odeme group; HizliBanknotlar is stored as Odeme.HizliBanknotlar.
    /// </summary>
    public const string OdemeVarsayilan = "Odeme.Varsayilan";
    public const string OdemeIadeSekli = "Odeme.IadeSekli";
    /// <summary>
    /// Doviz.Otomatik is the only key under Doviz.
    /// </summary>
    public const string DovizOtomatik = "Doviz.Otomatik";
    public const string HizliBanknotlar = "Odeme.HizliBanknotlar";
    /// <summary>
    /// Urun group; the KDV key is stored as Urun.VarsayilanKdv, without Orani.
    /// </summary>
    public const string VarsayilanKdvOrani = "Urun.VarsayilanKdv";
    public const string VarsayilanBirim = "Urun.VarsayilanBirim";
    public const string AsgariKarOrani = "Urun.AsgariKarOrani";
    public const string VarsayilanKritikStok = "Urun.VarsayilanKritikStok";
    /// <summary>
    /// There is one key per payment type, and the part after "Odeme." matches the OdemeTuru member
    /// names Nakit, Kart, Veresiye, YemekKarti and Havale.
    /// </summary>
    public const string OdemeNakit = "Odeme.Nakit";
    public const string OdemeKart = "Odeme.Kart";
    public const string OdemeVeresiye = "Odeme.Veresiye";
    public const string OdemeYemekKarti = "Odeme.YemekKarti";
    public const string OdemeHavale = "Odeme.Havale";
    /// <summary>
    /// Stored as Stok.AcilistaKritikUyari, which is shorter than the constant name.
    /// </summary>
    public const string AcilistaKritikStokUyarisi = "Stok.AcilistaKritikUyari";
    /// <summary>
    /// Veresiye group; LimitAsimi and VadeUyariGunu come after the two Sadakat keys.
    /// </summary>
    public const string VarsayilanVeresiyeLimiti = "Veresiye.VarsayilanLimit";
    public const string SadakatAktif = "Sadakat.Aktif";
    public const string SadakatKazanimOrani = "Sadakat.KazanimOrani";
    public const string VeresiyeLimitAsimi = "Veresiye.LimitAsimi";
    public const string VeresiyeVadeUyariGunu = "Veresiye.VadeUyariGunu";
    /// <summary>
    /// The Denetim group holds five keys, declared together at the end.
    /// </summary>
    public const string DenetimYuksekIndirimYuzdesi = "Denetim.YuksekIndirimYuzdesi";
    public const string DenetimSikIndirimGunluk = "Denetim.SikIndirimGunluk";
    public const string DenetimYogunIptalGunluk = "Denetim.YogunIptalGunluk";
    public const string DenetimFiyatSapmaKati = "Denetim.FiyatSapmaKati";
    public const string DenetimYuksekTutar = "Denetim.YuksekTutar";
}
