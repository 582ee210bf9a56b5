/*
 * Drives the update dialog for one package. GuncelleCommand downloads and prepares the package
 * through AutoUpdaterServisi, shows progress as a percentage, and raises Hazir with the prepared
 * path on success. Mesgul disables the command while a run is active. The listed download, I/O and
 * data errors become a Hata message instead of propagating.
 */
using System.IO;
using VelnoZo.BulutIstemci;
using VelnoZo.Ortak.Sozlesmeler;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.Bulut;

public sealed partial class GuncellemeViewModel : ObservableObject
{
    private readonly AutoUpdaterServisi _servis;

    public GuncellemeViewModel(AutoUpdaterServisi servis, GuncellemePaketiDto paket)
    {
        _servis = servis;
        Paket = paket;
    }

    public GuncellemePaketiDto Paket { get; }
    public bool Zorunlu => Paket.Zorunlu;
    public string Baslik => Zorunlu ? $"Kritik güncelleme yükleniyor: VelnoZo {Paket.Surum}" : $"Yeni sürüm hazır: VelnoZo {Paket.Surum}";
    /// <summary>
    /// Example: a BoyutBayt of 5242880 gives 5242880 / 1024 / 1024 = 5, shown as "5.0 MB".
    /// </summary>
    public string SurumBilgisi => $"Kurulu sürüm {_servis.MevcutSurum} → {Paket.Surum}  •  {Paket.BoyutBayt / 1024d / 1024d:0.0} MB";

    /// <summary>
    /// Changing Mesgul re-evaluates GuncellenebilirMi, so the command cannot start a second run.
    /// </summary>
    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(GuncelleCommand))]
    private bool _mesgul;

    [ObservableProperty]
    private double _ilerleme;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HataVar))]
    private string? _hata;

    public event EventHandler<string>? Hazir;

    public bool HataVar => !string.IsNullOrEmpty(Hata);

    private bool GuncellenebilirMi() => !Mesgul;

    [RelayCommand(CanExecute = nameof(GuncellenebilirMi))]
    private async Task GuncelleAsync()
    {
        Mesgul = true;
        // Clears the previous error so that a retry starts without an old message.
        Hata = null;
        try
        {
            // Reported values are scaled by 100, so 0.42 becomes 42 in Ilerleme.
            var progress = new Progress<double>(p => Ilerleme = p * 100);
            var paketYolu = await _servis.IndirVeHazirlaAsync(Paket, progress);
            Hazir?.Invoke(this, paketYolu);
        }
        catch (Exception ex) when (
            ex is GuncellemeHatasi ||
            ex is BulutErisimHatasi ||
            ex is IOException ||
            ex is InvalidDataException ||
            ex is UnauthorizedAccessException)
        {
            Hata = ex.Message + " Program mevcut sürümle çalışmaya devam edecek.";
        }
        finally
        {
            // Runs on both success and failure, so the command is always enabled again.
            Mesgul = false;
        }
    }
}
