using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using VelnoZo.Sunum.Oturum;

namespace VelnoZo.WPF.Pencereler.Oturum;

/// <summary>
/// Cihazın kendi PIN'iyle açılan tam ekran kilit. Kapatılamaz: yalnızca kilit
/// açıldığında veya ZorlaKapat ile kapanır; Alt+F4 pencere içinde bastırılır.
/// </summary>
public partial class EkranKilidiPenceresi : Window
{
    private readonly EkranKilidiViewModel _vm;
    private readonly DispatcherTimer _saat = new()
    {
        Interval = TimeSpan.FromSeconds(1),
    };
    private bool _zorla;

    public EkranKilidiPenceresi(EkranKilidiViewModel vm)
    {
        InitializeComponent();
        _vm = vm;
        DataContext = vm;

        // Closing after unlock passes OnClosing because the view model then reports Acildi.
        vm.KilitAcildi += (_, _) => Close();
        _saat.Tick += (_, _) => vm.SaatiGuncelle();
        Loaded += (_, _) =>
        {
            _saat.Start();
            // Focus is set on the window itself, since PIN digits and Enter are handled at window
            // level and not in a text box.
            Keyboard.Focus(this); // Rakamlar ve Enter pencere düzeyinde yakalanır.
        };
        Closed += (_, _) => _saat.Stop();

        PreviewKeyDown += TusBasildi;
        // Rakamlar TextBox olmayan pencereye gelir: PreviewTextInput klavyeyi
        // ve sayısal tuş takımını tek yoldan karşılar.
        PreviewTextInput += (_, e) =>
        {
            // Only a single ASCII digit is passed on; other characters and multi-character input
            // fall through unhandled.
            if (e.Text.Length == 1 && char.IsAsciiDigit(e.Text[0]))
            {
                _vm.RakamCommand.Execute(e.Text);
                e.Handled = true;
            }
        };
    }

    /// <summary>
    /// Pencereyi sahibinin bulunduğu ekrana taşıyıp ekranı kaplayacak şekilde
    /// büyütür.
    /// </summary>
    public void SahibinEkraniniKapla()
    {
        WindowStartupLocation = WindowStartupLocation.Manual;
        var sahip = Owner;
        if (sahip is not null)
        {
            // The 20-unit offset places the window inside the owner's screen before maximizing, so
            // it maximizes on that monitor.
            Left = sahip.Left + 20;
            Top = sahip.Top + 20;
        }
        WindowState = WindowState.Maximized;
    }

    internal void ZorlaKapat()
    {
        // The flag must be set before Close, or OnClosing cancels the close while the lock is
        // still on.
        _zorla = true;
        Close();
    }

    protected override void OnClosing(CancelEventArgs e)
    {
        // Any close request, including one from the system, is cancelled until the PIN unlocks or
        // a forced close is requested.
        if (!_vm.Acildi && !_zorla)
            e.Cancel = true;
        base.OnClosing(e);
    }

    private void TusBasildi(object sender, KeyEventArgs e)
    {
        switch (e.Key)
        {
            case Key.Enter:
                if (_vm.AcCommand.CanExecute(null)) _vm.AcCommand.Execute(null);
                e.Handled = true;
                break;
            case Key.Back:
                _vm.GeriSilCommand.Execute(null);
                e.Handled = true;
                break;
            case Key.Escape:
                _vm.TemizleCommand.Execute(null);
                e.Handled = true;
                break;
            // Alt+F4 ile kilit penceresi kapatılamasın.
            case Key.System:
                // Alt+F4 arrives as Key.System with the real key in SystemKey, so it must be
                // checked there.
                if (e.SystemKey == Key.F4)
                    e.Handled = true;
                break;
        }
    }
}
