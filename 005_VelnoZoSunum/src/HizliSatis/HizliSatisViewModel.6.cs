using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VelnoZo.Data.Entities;
using VelnoZo.Servisler.Vardiyalar;
using VelnoZo.Sunum.Ortak.Messages;
using VelnoZo.Donanim;
using VelnoZo.Servisler.Personeller;
using VelnoZo.Servisler.Yonlendirme;
using VelnoZo.Servisler.Ayarlar;
using Microsoft.EntityFrameworkCore;
using CommunityToolkit.Mvvm.Messaging;

namespace VelnoZo.Sunum.HizliSatis;

public sealed partial class HizliSatisViewModel : ObservableObject, IDisposable
{
    [ObservableProperty]
    private MesajTuru mesajTuru;

    /// <summary>
    /// Register and staff names show "Bilinmiyor" until real values are assigned.
    /// </summary>
    [ObservableProperty]
    public partial string KasaAdi { get; set; } = "Bilinmiyor";

    [ObservableProperty]
    public partial string PersonelAdi { get; set; } = "Bilinmiyor";

    /// <summary>
    /// Opening or closing the shift raises a change for VardiyaRozetMetni, as does
    /// VardiyaAcilisZamani below, so the shift badge reflects both the open flag and the opening
    /// time.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(VardiyaRozetMetni))]
    public partial bool VardiyaAcik { get; set; }

    [ObservableProperty]
    public partial Guid? AcikVardiyaId { get; set; }

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(VardiyaRozetMetni))]
    public partial DateTime? VardiyaAcilisZamani { get; set; }

    [ObservableProperty]
    public partial string KullaniciAdi { get; set; } = "Kullanıcı";

    [ObservableProperty]
    public partial string RolAdi { get; set; } = "Kullanıcı";

    [ObservableProperty]
    public partial bool YonetimPaneliGorebilir { get; set; }

    [ObservableProperty]
    public partial bool Mesgul { get; set; }

    [ObservableProperty]
    public partial string? SonFisNo { get; set; }

    /// <summary>
    /// Money is held as a whole-number long, and setting it also raises a change for
    /// SonParaUstuMetni so the change-due text shown on screen follows the value.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SonParaUstuMetni))]
    public partial long SonParaUstu { get; set; }

    [ObservableProperty]
    public partial bool FisBasilamadi { get; set; }

    [ObservableProperty]
    public partial FisVerisi? SonFis { get; set; }

    [ObservableProperty]
    public partial ZRaporu? SonRapor { get; set; }

    [ObservableProperty]
    public partial bool FavoriVar { get; set; }

    /// <summary>
    /// Toggling receipt printing raises a change for FisYazdirMetni so the button label follows the
    /// flag.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(FisYazdirMetni))]
    public partial bool FisYazdirAcik { get; set; }

    /// <summary>
    /// The café menu starts on Yemekler; each switch also raises a change for KafeBaslik so the
    /// heading tracks the selected tab.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(KafeBaslik))]
    public partial KafeMenuSekmesi SeciliKafeMenusu { get; set; } = KafeMenuSekmesi.Yemekler;

    [ObservableProperty]
    public partial bool KafeBos { get; set; }

    [ObservableProperty]
    public partial int? SonCagriNo { get; set; }

    [ObservableProperty]
    public partial bool KafeKategoriSolda { get; set; } = true;

    [ObservableProperty]
    public partial double KafeKategoriYuksekligi { get; set; } = 110;

    [ObservableProperty]
    public partial int KafeSutun { get; set; } = 4;

    [ObservableProperty]
    public partial double KafeYaziBoyutu { get; set; } = 16;

    [ObservableProperty]
    public partial double KafeKartYuksekligi { get; set; } = 86;

    [ObservableProperty]
    public partial double KafeResimYuksekligi { get; set; } = 96;

    [ObservableProperty]
    public partial bool KafeResimGoster { get; set; } = true;

    [ObservableProperty]
    public partial bool KafeFiyatRozet { get; set; } = true;

    [ObservableProperty]
    public partial bool KafeFiyatAlt { get; set; }

    [ObservableProperty]
    public partial long KuponIndirimi { get; set; }

    [ObservableProperty]
    public partial long DamgaIndirimi { get; set; }

    /// <summary>
    /// Changing the main tab raises a change for KonumMetni.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(KonumMetni))]
    public partial MenuSekmesi SeciliSekme { get; set; }

    /// <summary>
    /// Changing the page also re-queries OncekiSayfaCommand and SonrakiSayfaCommand, so the
    /// previous and next page buttons enable or disable without a separate refresh call.
    /// </summary>
    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(SayfaMetni))]
    [NotifyCanExecuteChangedFor(nameof(OncekiSayfaCommand))]
    [NotifyCanExecuteChangedFor(nameof(SonrakiSayfaCommand))]
    public partial int Sayfa { get; set; }
}
