using VelnoZo.Servisler.Oturum;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Personel listesindeki bir satır.</summary>
public sealed record PersonelSatiri(PersonelKarti Kart)
{
    /// <summary>Personel Id.</summary>
    public Guid PersonelId => Kart.PersonelId;
    /// <summary>Kullanıcı Kodu.</summary>
    public string KullaniciKodu => Kart.KullaniciKodu;
    /// <summary>Ad Soyad.</summary>
    public string AdSoyad => Kart.AdSoyad;
    /// <summary>Rol Ad.</summary>
    public string RolAdi => Kart.RolAdi;
    /// <summary>Durum metin.</summary>
    public string DurumMetni => Kart.Aktif ? "Aktif" : "Pasif";
    /// <summary>Pasif.</summary>
    public bool Pasif => !Kart.Aktif;
    /// <summary>Son giriş metin.</summary>
    public string SonGirisMetni => YonetimBicim.Tarih(Kart.SonGirisZamani);
    /// <summary>Pin metni.</summary>
    public string PinMetni => Kart.PinTanimli ? "Tanımlı" : "YOK";
}
