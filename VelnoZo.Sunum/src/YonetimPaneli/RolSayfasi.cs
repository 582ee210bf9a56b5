using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Oturum;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>Rol listesindeki bir satır.</summary>
public sealed record RolSatiri(RolOzeti Ozet)
{
    /// <summary>Rol bilgisinin kimliği.</summary>
    public Guid RolId => Ozet.RolId;
    /// <summary>Rol bilgisinin adı.</summary>
    public string Ad => Ozet.Ad;
    /// <summary>Rol bilgisinin açıklaması.</summary>
    public string Aciklama => Ozet.Aciklama ?? string.Empty;
    /// <summary>En yüksek indirim oranı, %15 gibi.</summary>
    public string IndirimMetni => "%" + (Ozet.MaksIndirimOrani / 100d).ToString("0.##", Bicim.Tr);
    /// <summary>Rol bilgisinin yetki metni.</summary>
    public string YetkiMetni => $"{Ozet.Yetkiler.Count} / {YetkiKatalogu.Tumu.Count}";
    /// <summary>Rol bilgisinin personel sayısı.</summary>
    public int PersonelSayisi => Ozet.PersonelSayisi;
    /// <summary>Yönetici.</summary>
    public bool YoneticiMi => Ozet.Yetkiler.Contains(Yetki.PersonelYonetimi);

    /// <summary>Rolün adını döndürür.</summary>
    public override string ToString() => Ad;
}

/// <summary>Bir yetki satırının seçim durumu.</summary>
public sealed partial class YetkiSecimi : ObservableObject
{
    /// <summary>Yetki bilgisiyle oluşturur.</summary>
    /// <param name="bilgi">Yetki Bilgi.</param>
    public YetkiSecimi(YetkiBilgisi bilgi) => Bilgi = bilgi;

    /// <summary>Bilgi.</summary>
    public YetkiBilgisi Bilgi { get; }
    /// <summary>Yetki.</summary>
    public Yetki Yetki => Bilgi.Yetki;
    /// <summary>Ad.</summary>
    public string Ad => Bilgi.Ad;
    /// <summary>Açıklama.</summary>
    public string Aciklama => Bilgi.Aciklama;
    /// <summary>
    /// Tick state of this permission. The toolkit generates a public Secili property that raises
    /// change notification, which is why the class is partial. It starts false whatever the role
    /// holds, so callers must set it from the role's permissions. The count in RolSatiri.YetkiMetni
    /// and the YoneticiMi flag read Ozet.Yetkiler, not these selections, so ticking here does not
    /// change a role row's text.
    /// </summary>
    [ObservableProperty] private bool _secili;
}

/// <summary>Bir başlık altında toplanan yetki seçimleri.</summary>
public sealed record YetkiGrubu(string Ad, IReadOnlyList<YetkiSecimi> Ogeler);
