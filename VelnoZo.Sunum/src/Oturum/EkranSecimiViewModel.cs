/*
 * Backs the start screen after sign-in. It shows a greeting and the role of the current session
 * user and turns each command into a navigation call. Quick sale opens cafe mode instead when the
 * setting "Satis.AcilisModu" is exactly "Kafe". Values are read from the session on each get and
 * raise no change notifications.
 */
using System.Threading.Tasks;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.Ortak;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.Oturum;

public sealed partial class EkranSecimiViewModel : ObservableObject
{
    private readonly IOturumServisi _oturum;
    private readonly IGezinmeServisi _gezinme;
    private readonly AyarYayini? _ayarlar;

    public EkranSecimiViewModel(IOturumServisi oturum, IGezinmeServisi gezinme, AyarYayini? ayarlar = null)
    {
        _oturum = oturum;
        _gezinme = gezinme;
        _ayarlar = ayarlar;
    }

    /// <summary>
    /// Without a settings source this is false, and the comparison is case-sensitive.
    /// </summary>
    public bool KafeAcilisModu => _ayarlar?.Guncel.Metin("Satis.AcilisModu") == "Kafe";

    public string KarsilamaMetni
    {
        get
        {
            AktifKullanici? aktif = _oturum.Aktif;
            return aktif is null ? "Hoş geldiniz" : $"Hoş geldiniz, {aktif.AdSoyad}";
        }
    }

    public string RolMetni => _oturum.Aktif?.RolAdi ?? string.Empty;

    /// <summary>
    /// With no active user this is false, which also disables YonetimPaneliCommand.
    /// </summary>
    public bool YonetimPaneliGorebilir => _oturum.Aktif?.YonetimPaneliGorebilir ?? false;

    [RelayCommand]
    public Task HizliSatisAsync() => _gezinme.GitAsync(KafeAcilisModu ? Ekran.KafeModu : Ekran.HizliSatis);

    [RelayCommand]
    public Task KafeModuAsync() => _gezinme.GitAsync(Ekran.KafeModu);

    [RelayCommand]
    public Task MarketModuAsync() => _gezinme.GitAsync(Ekran.HizliSatis);

    [RelayCommand]
    public Task MasaSatisAsync() => _gezinme.GitAsync(Ekran.MasaSatis);

    /// <summary>Mutfak ekranı; yönetim paneli değil, tüm personel erişebilir.</summary>
    [RelayCommand]
    public Task MutfakEkraniAsync() => _gezinme.GitAsync(Ekran.MutfakEkrani);

    [RelayCommand(CanExecute = nameof(YonetimPaneliGorebilir))]
    public Task YonetimPaneliAsync() => _gezinme.GitAsync(Ekran.YonetimPaneli);

    /// <summary>
    /// Sign-out is handed entirely to the navigation service.
    /// </summary>
    [RelayCommand]
    public Task CikisAsync() => _gezinme.CikisYapAsync();
}
