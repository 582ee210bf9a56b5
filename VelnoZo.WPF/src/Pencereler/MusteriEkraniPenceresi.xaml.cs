using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using VelnoZo.Sunum.HizliSatis;

namespace VelnoZo.WPF.Pencereler;

/// <summary>
/// İkinci ekrandaki müşteri penceresi: sepeti ve toplamı gösterir; yanda ayara göre video, slayt
/// ya da kampanya metni ve karekod adresi. Yalnızca bilgilendiricidir.
/// </summary>
public partial class MusteriEkraniPenceresi : Window
{
    private const int SmCmonitors = 80;

    [DllImport("user32.dll")]
    private static extern int GetSystemMetrics(int indeks);

    private readonly DispatcherTimer? _slaytZamanlayici;

    public MusteriEkraniPenceresi(HizliSatisViewModel vm, MusteriEkraniAyarlari ayar)
    {
        InitializeComponent();
        DataContext = vm;
        // The window is placed on the primary screen's right, i.e. on the second monitor, and
        // maximized there once shown.
        Left = SystemParameters.PrimaryScreenWidth * (ayar.Monitor > 1 ? ayar.Monitor - 1 : 1);
        Top = 0;
        Loaded += (_, _) => WindowState = WindowState.Maximized;

        if (!ayar.YanAlanVar)
        {
            YanAlan.Visibility = Visibility.Collapsed;
            YanSutun.Width = new GridLength(0);
        }
        if (ayar.VideoMu)
        {
            Video.Source = new Uri(ayar.MedyaYolu, UriKind.Absolute);
            Video.Visibility = Visibility.Visible;
            Video.MediaEnded += (_, _) => { Video.Position = TimeSpan.Zero; Video.Play(); };
            Loaded += (_, _) => Video.Play();
        }
        else if (ayar.SlaytMi && MusteriEkraniAyarlari.SlaytResimleri(ayar.MedyaYolu) is { Count: > 0 } resimler)
        {
            var sira = 0;
            Slayt.Visibility = Visibility.Visible;
            Slayt.Source = new BitmapImage(new Uri(resimler[0]));
            _slaytZamanlayici = new DispatcherTimer { Interval = TimeSpan.FromSeconds(ayar.SlaytSaniye) };
            _slaytZamanlayici.Tick += (_, _) =>
            {
                sira = (sira + 1) % resimler.Count;
                Slayt.Source = new BitmapImage(new Uri(resimler[sira]));
            };
            _slaytZamanlayici.Start();
        }
        else if (ayar.KampanyaMi)
        {
            KampanyaMetni.Text = ayar.Kampanya;
            KampanyaMetni.Visibility = Visibility.Visible;
        }
        if (ayar.QrVar)
        {
            QrMetni.Text = ayar.QrEtiketi.Length > 0 ? $"{ayar.QrEtiketi}\n{ayar.QrAdresi}" : ayar.QrAdresi;
            QrMetni.Visibility = Visibility.Visible;
        }
        Closed += (_, _) =>
        {
            _slaytZamanlayici?.Stop();
            Video.Close();
        };
    }

    /// <summary>Müşteri ekranı ayarda açıksa ve ikinci bir monitör varsa açılabilir.</summary>
    public static bool Acilabilir(MusteriEkraniAyarlari ayar)
        => ayar.Acik && GetSystemMetrics(SmCmonitors) >= 2;
}
