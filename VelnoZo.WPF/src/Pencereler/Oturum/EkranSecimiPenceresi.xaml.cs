/*
 * Gives the screen-selection view model a window; the close button simply closes it without
 * setting any dialog result.
 */
using System.Windows;
using VelnoZo.Sunum.Oturum;

namespace VelnoZo.WPF.Pencereler.Oturum;

public partial class EkranSecimiPenceresi : Window
{
    public EkranSecimiPenceresi(EkranSecimiViewModel vm)
    {
        InitializeComponent();
        DataContext = vm;
    }

    private void Kapat_Click(object sender, RoutedEventArgs e) => Close();
}
