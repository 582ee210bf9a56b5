/*
 * Implements the front-counter dialog requests. Each method builds the matching window around the
 * given view model, blocks in ShowDialog until it closes, and then returns an already completed
 * task. Awaiting callers therefore resume only after the dialog has closed.
 */
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using VelnoZo.Sunum.FavoriEkrani;
using VelnoZo.Sunum.HizliSatis;
using VelnoZo.Sunum.OnKasa;

namespace VelnoZo.WPF.Pencereler.OnKasa;

/// <summary>
/// Diyaloglar etkin pencerenin (yoksa ana pencerenin) önüne açılır; yüklenmemiş
/// pencere sahip yapılmaz, o zaman diyalog sahipsiz açılır.
/// </summary>
internal sealed class WpfOnKasaDiyaloglari : IOnKasaDiyaloglari
{
    public Task MusteriSecAsync(MusteriSecimViewModel vm)
    {
        new MusteriSecimPenceresi(vm) { Owner = Sahip() }.ShowDialog();
        return Task.CompletedTask;
    }

    public Task HizliUrunEkleAsync(HizliUrunEkleViewModel vm)
    {
        new HizliUrunEklePenceresi(vm) { Owner = Sahip() }.ShowDialog();
        return Task.CompletedTask;
    }

    public Task FavorileriDuzenleAsync(FavoriEkraniDuzenleyiciViewModel vm)
    {
        // Only the favourites editor opens maximized.
        new FavoriEkraniPenceresi(vm) { Owner = Sahip(), WindowState = WindowState.Maximized }.ShowDialog();
        return Task.CompletedTask;
    }

    public Task MiktarIsteAsync(MiktarGirisViewModel vm)
    {
        new MiktarGirisPenceresi(vm) { Owner = Sahip() }.ShowDialog();
        return Task.CompletedTask;
    }

    public Task BekleyenFislerGosterAsync(BekleyenFislerViewModel vm)
    {
        new BekleyenFislerPenceresi(vm) { Owner = Sahip() }.ShowDialog();
        return Task.CompletedTask;
    }

    public Task OdemePaneliGosterAsync(OdemePaneliViewModel vm)
    {
        new OdemePaneliPenceresi(vm) { Owner = Sahip() }.ShowDialog();
        return Task.CompletedTask;
    }

    private static Window? Sahip()
    {
        var uygulama = Application.Current;
        // Without a current Application there are no windows to search, so the dialog opens
        // without an owner.
        if (uygulama is null)
            return null;

        var pencere = uygulama.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive)
            ?? uygulama.MainWindow;
        // WPF does not allow Owner to be set to a window that has never been shown, so such a
        // window is replaced by null.
        return pencere is { IsLoaded: true } ? pencere : null;
    }
}
