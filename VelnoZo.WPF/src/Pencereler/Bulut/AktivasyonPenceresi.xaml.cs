/*
 * Activation dialog code-behind: the view model runs activation, and the window passes it the
 * password and closes itself with DialogResult true shortly after the view model raises
 * Tamamlandi.
 */
using System.Windows;
using VelnoZo.Sunum.Bulut;

namespace VelnoZo.WPF.Pencereler.Bulut;

/// <summary>Aktivasyon ekranı — e-posta ve parola ile etkinleştirme.</summary>
public partial class AktivasyonPenceresi : Window
{
    private readonly AktivasyonViewModel _vm;

    public AktivasyonPenceresi(AktivasyonViewModel vm)
    {
        InitializeComponent();
        DataContext = _vm = vm;

        _vm.Tamamlandi += async (_, _) =>
        {
            // Başarı mesajını görmeye fırsat ver, sonra kapan.
            await Task.Delay(900);
            DialogResult = true;
        };

        Loaded += (_, _) => EpostaKutusu.Focus();
    }

    private void Aktiflestir_Click(object sender, RoutedEventArgs e)
    {
        // PasswordBox.Password is not a bindable property, so the password is read here and passed
        // as the command parameter.
        var parola = ParolaKutusu.Password;
        if (_vm.AktiflestirCommand.CanExecute(parola))
        {
            _vm.AktiflestirCommand.Execute(parola);
            // The box is cleared only when the command was allowed to run.
            ParolaKutusu.Clear();
        }
    }

    private void Cikis_Click(object sender, RoutedEventArgs e) => DialogResult = false;

    private void WebSitesi_Click(object sender, RoutedEventArgs e)
    {
        try
        {
            // UseShellExecute opens the address in its registered default handler, and start
            // failures are swallowed.
            System.Diagnostics.Process.Start(new System.Diagnostics.ProcessStartInfo(_vm.WebSitesi)
            {
                UseShellExecute = true
            });
        }
        catch (Exception ex) when (ex is System.ComponentModel.Win32Exception or InvalidOperationException)
        {
            // Sayfa açılamazsa sessizce geçilir.
        }
    }
}
