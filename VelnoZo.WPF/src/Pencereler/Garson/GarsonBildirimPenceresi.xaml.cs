/*
 * Small popup for a waiter's kitchen or bill status notice. Its colour strip follows the message
 * type, an optional timer closes it, and clicking anywhere except a button runs the view model's
 * go-to-table command.
 */
using System.Windows;
using System.Windows.Controls;
using VelnoZo.Sunum.Garson;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.WPF.Pencereler.Garson;

/// <summary>Garson mutfak/hesap son-durum bildirimi; sağ altta küçük popup.</summary>
public partial class GarsonBildirimPenceresi : Window
{
    private readonly System.Windows.Threading.DispatcherTimer? _zamanlayici;

    public GarsonBildirimPenceresi(GarsonBildirimViewModel vm, int sureSaniye)
    {
        InitializeComponent();
        DataContext = vm;
        vm.KapatIstendi += (_, _) => Close();

        // This is a resource reference rather than a one-time lookup, so the strip follows brush
        // changes; unlisted types use VurguFircasi.
        TurSeridi.SetResourceReference(Control.BackgroundProperty, vm.Tur switch
        {
            MesajTuru.Basari => "BasariFircasi",
            MesajTuru.Uyari => "UyariFircasi",
            MesajTuru.Hata => "HataFircasi",
            _ => "VurguFircasi"
        });

        // A duration of zero or less creates no timer, so the popup stays open until it is closed
        // some other way.
        if (sureSaniye > 0)
        {
            _zamanlayici = new System.Windows.Threading.DispatcherTimer
            {
                Interval = TimeSpan.FromSeconds(sureSaniye)
            };
            _zamanlayici.Tick += (_, _) => Close();
            Closed += (_, _) => _zamanlayici.Stop();
        }
        // Starting on Loaded makes the countdown begin when the popup appears, not when it is
        // constructed.
        Loaded += (_, _) => _zamanlayici?.Start();

        // Düğmelere basmak pencereyi açmasın: yalnız başlık/gövde tıklanınca masaya git.
        MouseLeftButtonUp += (_, e) =>
        {
            if (e.OriginalSource is DependencyObject d && YukaridaDugmeVar(d)) return;
            if (vm.MasayaGitCommand.CanExecute(null)) vm.MasayaGitCommand.Execute(null);
        };
        if (vm.MasayaGidilebilir) Cursor = System.Windows.Input.Cursors.Hand;
    }

    private static bool YukaridaDugmeVar(DependencyObject d)
    {
        // Walks up through visual parents for Visual and Visual3D nodes and through logical
        // parents for everything else, such as text elements clicked inside a button.
        for (DependencyObject? o = d; o != null;
             o = o is System.Windows.Media.Visual or System.Windows.Media.Media3D.Visual3D
                 ? System.Windows.Media.VisualTreeHelper.GetParent(o)
                 : System.Windows.LogicalTreeHelper.GetParent(o))
        {
            if (o is System.Windows.Controls.Primitives.ButtonBase) return true;
        }
        return false;
    }

    public GarsonBildirimViewModel Bildirim => (GarsonBildirimViewModel)DataContext;
}
