using VelnoZo.Data.Varliklar;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Kasa hareket ve denetim kayıt tipleri yazıldığı hâliyle (enum adlarıyla)
/// gösterilmesin diye kullanılan ortak Türkçe etiketler.
/// </summary>
public static class KasaDevriBicim
{
    /// <summary>
    /// Any movement type without a label here falls through to its enum name, so a newly added
    /// member shows up raw until a case is written for it. Names returned here are what screens and
    /// exports display.
    /// </summary>
    public static string KasaHareketAdi(KasaHareketTuru tur) => tur switch
    {
        KasaHareketTuru.GirisNakit => "Para girişi",
        KasaHareketTuru.CikisMasraf => "Masraf",
        KasaHareketTuru.CikisBankaya => "Bankaya yatırma",
        KasaHareketTuru.CikisAvans => "Avans",
        KasaHareketTuru.CikisDiger => "Diğer çıkış",
        KasaHareketTuru.CikisTedarikci => "Tedarikçi ödemesi",
        _ => tur.ToString()
    };

    /// <summary>
    /// Unlisted audit actions also fall back to ToString(). Labels are not unique across methods: a
    /// supplier payment reads "Tedarikçi ödemesi" both as a cash movement and as an audit action.
    /// </summary>
    public static string DenetimAdi(DenetimIslemi islem) => islem switch
    {
        DenetimIslemi.KalemSilindi => "Satır silme",
        DenetimIslemi.FisIptal => "Fiş iptali",
        DenetimIslemi.IskontoUygulandi => "İndirim",
        DenetimIslemi.IadeYapildi => "İade",
        DenetimIslemi.FiyatManuel => "Fiyat değişikliği",
        DenetimIslemi.CekmeceAcildi => "Çekmece açma",
        DenetimIslemi.VardiyaAcildi => "Vardiya açılış",
        DenetimIslemi.VardiyaKapandi => "Vardiya kapanış",
        DenetimIslemi.YoneticiOnayi => "Yönetici onayı",
        DenetimIslemi.NegatifStok => "Negatif stok",
        DenetimIslemi.CalisanGirisi => "Personel girişi",
        DenetimIslemi.AyarDegisti => "Ayar değişikliği",
        DenetimIslemi.StokGuncellendi => "Ürün güncelleme",
        DenetimIslemi.BarkodSilindi => "Barkod silme",
        DenetimIslemi.StokManuelDegisti => "Stok düzeltme",
        DenetimIslemi.VeresiyeLimitiDegisti => "Veresiye limiti",
        DenetimIslemi.CariKartGuncellendi => "Cari kart",
        DenetimIslemi.TedarikciOdemesi => "Tedarikçi ödemesi",
        _ => islem.ToString()
    };
}
