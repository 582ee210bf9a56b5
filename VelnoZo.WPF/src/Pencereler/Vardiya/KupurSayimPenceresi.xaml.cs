using System.Windows;
using VelnoZo.Sunum.YonetimPaneli;

namespace VelnoZo.WPF.Pencereler.Vardiya;

/// <summary>
/// Küpür sayım penceresi: bir sonuç üretildiyse olumlu, yoksa olumsuz
/// sonuçla kapanır.
/// </summary>
public partial class KupurSayimPenceresi : Window
{
    public KupurSayimPenceresi(KupurSayimViewModel vm)
    {
        InitializeComponent();
        DataContext = vm;
        Title = vm.Baslik;
        // The dialog result is true only when the view model has produced a result; a cancel or an
        // empty count returns false.
        vm.KapatmaIstendi += (_, _) => DialogResult = vm.Sonuc is not null;
    }
}
