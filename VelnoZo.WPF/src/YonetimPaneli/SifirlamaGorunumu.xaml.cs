/*
 * Connects the reset view's PIN PasswordBox to SifirlamaViewModel: every password change is copied
 * into vm.Pin, and the view model's Tamamlandi event clears the box. The Tamamlandi subscription
 * follows DataContext, moving from the old view model to the new one.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using VelnoZo.Sunum.YonetimPaneli;

namespace VelnoZo.WPF.YonetimPaneli;

public partial class SifirlamaGorunumu : UserControl
{
    public SifirlamaGorunumu()
    {
        InitializeComponent();

        // ViewModel Tamamlandi olayını verdiğinde PIN kutusunu da temizliyoruz.
        DataContextChanged += (_, e) =>
        {
            if (e.OldValue is SifirlamaViewModel eski)
            {
                eski.Tamamlandi -= Temizle;
            }

            if (e.NewValue is SifirlamaViewModel yeni)
            {
                yeni.Tamamlandi += Temizle;
            }
        };
    }

    private void Temizle(object? sender, EventArgs e)
        => Dispatcher.Invoke(() => PinKutusu.Clear());

    private void PinKutusu_PasswordChanged(object sender, RoutedEventArgs e)
    {
        if (DataContext is SifirlamaViewModel vm)
        {
            vm.Pin = PinKutusu.Password;
        }
    }
}
