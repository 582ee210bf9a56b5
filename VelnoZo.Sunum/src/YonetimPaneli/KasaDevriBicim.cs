/*
 * Turns KasaHareketTuru and DenetimIslemi values into fixed Turkish labels through two independent
 * switch expressions, with no shared state and no required call order.
 */
using VelnoZo.Data.Varliklar;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Kasa hareket ve denetim kayıt tipleri yazıldığı hâliyle (enum adlarıyla)
/// gösterilmesin diye kullanılan ortak Türkçe etiketler.
/// </summary>
public static class KasaDevriBicim
{
    /// <summary>
    /// Six kinds get fixed labels. Any other value falls through to ToString instead of throwing,
    /// including an integer cast outside the enum. That shows the member name, or the bare number
    /// when no member matches.
    /// </summary>
    public static string KasaHareketAdi(KasaHareketTuru tur) => tur switch
    {
        KasaHareketTuru.ParaGirisi => "Para girişi",
        KasaHareketTuru.Masraf => "Masraf",
        KasaHareketTuru.BankayaYatirma => "Bankaya yatırma",
        KasaHareketTuru.Avans => "Avans",
        KasaHareketTuru.DigerCikis => "Diğer çıkış",
        KasaHareketTuru.TedarikciOdemesi => "Tedarikçi ödemesi",
        _ => tur.ToString()
    };

    /// <summary>
    /// Uses the same ToString fallback as KasaHareketAdi. Some labels are shortened, so
    /// NegatifStokUyarisi shows only "Negatif stok". TedarikciOdemesi gets the same label as the
    /// cash movement of that name.
    /// </summary>
    public static string DenetimAdi(DenetimIslemi islem) => islem switch
    {
        DenetimIslemi.SatirSilme => "Satır silme",
        DenetimIslemi.FisIptali => "Fiş iptali",
        DenetimIslemi.Indirim => "İndirim",
        DenetimIslemi.Iade => "İade",
        DenetimIslemi.FiyatDegisikligi => "Fiyat değişikliği",
        DenetimIslemi.CekmeceAcma => "Çekmece açma",
        DenetimIslemi.VardiyaAcilis => "Vardiya açılış",
        DenetimIslemi.VardiyaKapanis => "Vardiya kapanış",
        DenetimIslemi.YoneticiOnayi => "Yönetici onayı",
        DenetimIslemi.NegatifStokUyarisi => "Negatif stok",
        DenetimIslemi.PersonelGirisi => "Personel girişi",
        DenetimIslemi.AyarDegisikligi => "Ayar değişikliği",
        DenetimIslemi.UrunGuncelleme => "Ürün güncelleme",
        DenetimIslemi.BarkodSilme => "Barkod silme",
        DenetimIslemi.StokDuzeltme => "Stok düzeltme",
        DenetimIslemi.VeresiyeLimitiDegisikligi => "Veresiye limiti",
        DenetimIslemi.CariKartGuncelleme => "Cari kart",
        DenetimIslemi.TedarikciOdemesi => "Tedarikçi ödemesi",
        _ => islem.ToString()
    };
}
