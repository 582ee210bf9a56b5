/*
 * Window listing items that could not be printed; its view model reloads the list asynchronously
 * every time the Loaded event fires.
 */
using System.Windows;
using VelnoZo.Sunum.Yazdirma;

namespace VelnoZo.WPF.Pencereler;

public partial class YazdirilamayanlarPenceresi : Window
{
    public YazdirilamayanlarPenceresi(YazdirilamayanlarViewModel vm)
    {
        InitializeComponent();
        DataContext = vm;
        // Pencere yüklenince listeyi tazele.
        Loaded += async (_, _) => await vm.YukleAsync();
    }
}
