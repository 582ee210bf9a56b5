/*
 * Preview window shown before a product import. It closes when the view model raises KapatIstendi
 * and detaches that handler on close, so the view model holds no reference to it.
 */
using System.Windows;
using VelnoZo.Sunum.YonetimPaneli;

namespace VelnoZo.WPF.Pencereler.Diyaloglar;

/// <summary>Ürün aktarımından ÖNCE çıkan özet — ne yüklenecek, ne işlenmeyecek, iptal edilebilir.</summary>
public partial class UrunAktarimOnizlemePenceresi : Window
{
    public UrunAktarimOnizlemePenceresi(UrunAktarimOnizlemeViewModel vm)
    {
        InitializeComponent();
        DataContext = vm ?? throw new ArgumentNullException(nameof(vm));

        vm.KapatIstendi += Kapat;
        Closed += (_, _) => vm.KapatIstendi -= Kapat;
    }

    private void Kapat(object? sender, EventArgs e)
    {
        if (IsLoaded) Close();
    }
}
