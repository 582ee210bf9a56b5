/*
 * Weighing window that starts the view model after loading, moves focus to the manual entry box
 * whenever manual entry is on, closes on the view model's request, and disposes the view model
 * once closed.
 */
using System.Windows;
using VelnoZo.Sunum.Terazi;

namespace VelnoZo.WPF.Pencereler;

public partial class TartimPenceresi : Window
{
    public TartimPenceresi(TartimViewModel vm)
    {
        InitializeComponent();
        DataContext = vm;
        vm.KapatIstendi += (_, _) =>
        {
            if (IsLoaded) Close();
        };
        Loaded += (_, _) =>
        {
            vm.Baslat();
            if (vm.ElleGiris)
                ElleKutusu.Focus();
        };
        vm.PropertyChanged += (_, e) =>
        {
            if (e.PropertyName == nameof(TartimViewModel.ElleGiris)
                && vm.ElleGiris)
                Dispatcher.BeginInvoke(() => ElleKutusu.Focus());
        };
        Closed += (_, _) => vm.Dispose();
    }
}
