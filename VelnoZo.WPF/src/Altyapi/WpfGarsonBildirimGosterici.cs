using System.Windows;
using VelnoZo.Sunum.Garson;
using VelnoZo.WPF.Pencereler.Garson;
using MediaColor = System.Windows.Media.Color;

namespace VelnoZo.WPF.Altyapi;

/// <summary>Garson bildirimlerini çalışma alanının sağ altında, alttan yukarı dizilen pencerelerle gösterir.</summary>
internal sealed class WpfGarsonBildirimGosterici : IGarsonBildirimGosterici
{
    private const double Bosluk = 10;

    private readonly List<GarsonBildirimPenceresi> _acik = [];

    public void Goster(GarsonBildirimViewModel bildirim, int sureSaniye)
    {
        if (Application.Current == null) return;   // Uygulama yoksa bildirim sessizce atlanır.

        var pencere = new GarsonBildirimPenceresi(bildirim, sureSaniye) { WindowStartupLocation = WindowStartupLocation.Manual };
        // A closed window leaves the list and the rest close up the gap.
        pencere.Closed += (_, _) => { _acik.Remove(pencere); Diz(); };
        pencere.SizeChanged += (_, _) => Diz();   // Yükseklik değişince yeniden dizilir.
        _acik.Add(pencere);

        while (_acik.Count > 5) _acik[0].Close();   // En fazla beş bildirim açık kalır; en eskisi kapanır.

        // Önce ekran dışında gösterilir; gerçek yerini Diz belirler.
        pencere.Left = -10000;
        pencere.Show();
        Diz();
    }

    /// <summary>Açık bildirimleri alttan yukarı, yüksekliklerine göre dizer.</summary>
    private void Diz()
    {
        var alan = SystemParameters.WorkArea;   // Görev çubuğu dışındaki çalışma alanı.

        var alt = alan.Bottom - Bosluk;
        for (var i = _acik.Count - 1; i >= 0; i--)   // En yeni bildirim en altta durur.
        {
            var p = _acik[i];
            // Before the first layout ActualHeight is 0, so 200 is assumed until SizeChanged
            // triggers a re-stack.
            var yukseklik = p.ActualHeight > 0 ? p.ActualHeight : 200;

            p.Left = alan.Right - p.ActualWidth - Bosluk;
            // Example: bottom 1040, gap 10, heights 200 and 150 put tops at 830 and 670.
            p.Top = Math.Max(alan.Top, alt - yukseklik);   // Çalışma alanının üstünü aşmaz.
            alt = p.Top - Bosluk;
        }
    }
}
