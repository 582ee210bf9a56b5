/*
 * Hosts the feature-selection view model in a window that closes when the view model asks, and
 * adapts it to the dialog interface by opening it modally over the main window.
 */
using System.Windows;
using VelnoZo.Sunum.Ozellikler;
using VelnoZo.WPF.Altyapi;

namespace VelnoZo.WPF.Pencereler;

public partial class OzellikSecimPenceresi : Window
{
    public OzellikSecimPenceresi(OzellikSecimViewModel vm)
    {
        InitializeComponent();
        DataContext = vm;
        vm.KapatIstendi += (_, _) =>
        {
            if (IsLoaded) Close();
        };
    }
}

// Sunum.Ozellikler.IOzellikSecimDiyalogu'nun WPF uygulaması: seçim penceresini
// ana pencereye bağlı, modal olarak açar.
internal sealed class WpfOzellikSecimDiyalogu : IOzellikSecimDiyalogu
{
    public Task GosterAsync(OzellikSecimViewModel vm)
    {
        var pencere = new OzellikSecimPenceresi(vm) { Owner = MasaSatisKayitlari.Sahip() };
        // ShowDialog blocks until the window closes, so the returned task is already complete.
        pencere.ShowDialog();
        return Task.CompletedTask;
    }
}
