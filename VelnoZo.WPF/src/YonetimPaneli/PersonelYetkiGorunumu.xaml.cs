using System.Windows;
using System.Windows.Controls;
using VelnoZo.Sunum.YonetimPaneli;

namespace VelnoZo.WPF.YonetimPaneli;

/// <summary>
/// Personel & Yetki sekmesi — kod-behind yalnız PasswordBox köprüsü için.
/// PasswordBox.Password bağlanabilir bir özellik olmadığından kutu içerikleri
/// ViewModel'in YeniPin/YeniPinTekrar alanlarına elle aktarılır; ViewModel
/// YeniPin'i boşalttığında (kayıt/seçim sonrası) kutular da temizlenir.
/// </summary>
public partial class PersonelYetkiGorunumu : UserControl
{
    private PersonelYetkiViewModel? _vm;
    private bool _aktariliyor;

    public PersonelYetkiGorunumu()
    {
        InitializeComponent();

        // Switching DataContext moves the PropertyChanged subscription to the new ViewModel and
        // empties both boxes, so a PIN typed for one ViewModel never carries over.
        DataContextChanged += (_, e) => BagliVmDegisti(e.NewValue as PersonelYetkiViewModel);
        // Unloading detaches from the ViewModel so it no longer holds a handler into this view.
        Unloaded += (_, _) => BagliVmDegisti(null);
        // Loading again reattaches to the current ViewModel, since DataContextChanged does not fire then.
        Loaded += (_, _) => { if (_vm is null) BagliVmDegisti(DataContext as PersonelYetkiViewModel); };
    }

    private void BagliVmDegisti(PersonelYetkiViewModel? yeni)
    {
        if (_vm is not null)
        {
            _vm.PropertyChanged -= Vm_PropertyChanged;
        }

        _vm = yeni;

        if (_vm is not null)
        {
            _vm.PropertyChanged += Vm_PropertyChanged;
        }

        KutulariTemizle();
    }

    private void Vm_PropertyChanged(object? sender, System.ComponentModel.PropertyChangedEventArgs e)
    {
        // Kendi kutucuğumuzdan gelen yansıtmadayken sonsuz döngüyü önle.
        if (_vm is null || _aktariliyor)
        {
            return;
        }

        // Clearing only when YeniPin is empty while the box still has text means a ViewModel reset
        // wipes both boxes, but a normal keystroke echo does nothing.
        if (e.PropertyName == nameof(PersonelYetkiViewModel.YeniPin)
            && _vm.YeniPin.Length == 0
            && PinKutusu.Password.Length > 0)
        {
            KutulariTemizle();
        }
    }

    private void KutulariTemizle()
    {
        // The flag suppresses the PasswordChanged handlers during Clear, so the ViewModel is not
        // written with empty strings as a side effect.
        _aktariliyor = true;
        PinKutusu.Clear();
        PinTekrarKutusu.Clear();
        _aktariliyor = false;
    }

    private void PinKutusu_PasswordChanged(object sender, RoutedEventArgs e)
    {
        if (_vm is null || _aktariliyor)
        {
            return;
        }

        // The flag stops the PropertyChanged raised by this write from coming back into
        // Vm_PropertyChanged.
        _aktariliyor = true;
        _vm.YeniPin = PinKutusu.Password;
        _aktariliyor = false;
    }

    private void PinTekrarKutusu_PasswordChanged(object sender, RoutedEventArgs e)
    {
        if (_vm is null || _aktariliyor)
        {
            return;
        }

        _aktariliyor = true;
        _vm.YeniPinTekrar = PinTekrarKutusu.Password;
        _aktariliyor = false;
    }
}
