using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace VelnoZo.WPF.Altyapi;

/// <summary>
/// ItemsControl için ek özellik: kaynağın varsayılan görünümüne, verilen alana göre bir
/// <see cref="ICollectionView.GroupDescriptions"/> tanımı ekler.
/// <para>
/// <c>Etkin</c> false iken gruplama kaldırılır; <c>ItemsSource</c> değişince gruplama yeni kaynağa
/// yeniden uygulanır.
/// </para>
/// </summary>
public static class Gruplama
{
    public static readonly DependencyProperty AlanProperty =
        DependencyProperty.RegisterAttached("Alan", typeof(string), typeof(Gruplama),
            new PropertyMetadata(null, Degisti));

    public static readonly DependencyProperty EtkinProperty =
        DependencyProperty.RegisterAttached("Etkin", typeof(bool), typeof(Gruplama),
            new PropertyMetadata(true, Degisti));

    // ItemsSource değişimini izlemek için; yeni kaynağın görünümüne grup yeniden uygulanır.
    private static readonly DependencyPropertyDescriptor KaynakTanimi =
        DependencyPropertyDescriptor.FromProperty(ItemsControl.ItemsSourceProperty, typeof(ItemsControl));

    // Tek ortak işleyici; gönderen liste üzerinden çalışır, böylece kaldırılabilir.
    private static readonly EventHandler KaynakDegisti = (s, _) =>
    {
        if (s is ItemsControl l) Uygula(l);
    };

    public static string? GetAlan(DependencyObject d) => (string?)d.GetValue(AlanProperty);
    public static void SetAlan(DependencyObject d, string? deger) => d.SetValue(AlanProperty, deger);

    public static bool GetEtkin(DependencyObject d) => (bool)d.GetValue(EtkinProperty);
    public static void SetEtkin(DependencyObject d, bool deger) => d.SetValue(EtkinProperty, deger);

    private static void Degisti(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not ItemsControl liste) return;

        // The ItemsSource watcher is added only when Alan goes from null to a value, so it is not
        // stacked on later changes.
        if (e.Property == AlanProperty && e.OldValue == null)
        {
            KaynakTanimi.AddValueChanged(liste, KaynakDegisti);
            liste.Loaded -= Yuklendi;
            liste.Loaded += Yuklendi;
            liste.Unloaded -= Kaldirildi;
            liste.Unloaded += Kaldirildi;
        }

        Uygula(liste);
    }

    private static void Yuklendi(object sender, RoutedEventArgs e)
    {
        if (sender is not ItemsControl liste) return;
        KaynakTanimi.RemoveValueChanged(liste, KaynakDegisti);
        KaynakTanimi.AddValueChanged(liste, KaynakDegisti);
        Uygula(liste);
    }

    private static void Kaldirildi(object sender, RoutedEventArgs e)
    {
        if (sender is ItemsControl liste)
            KaynakTanimi.RemoveValueChanged(liste, KaynakDegisti);
    }

    private static void Uygula(ItemsControl liste)
    {
        // Kaynak yoksa ya da görünüm gruplamayı desteklemiyorsa yapılacak bir şey yok.
        if (liste.ItemsSource == null) return;
        var view = CollectionViewSource.GetDefaultView(liste.ItemsSource);
        if (view?.GroupDescriptions == null) return;

        // Clearing first avoids duplicate groups on re-apply and also removes grouping set
        // elsewhere on this view.
        view.GroupDescriptions.Clear();
        // Grouping needs both Etkin true and a non-empty Alan; otherwise the view ends up
        // ungrouped.
        if (GetEtkin(liste) && GetAlan(liste) is { Length: > 0 } alan)
            view.GroupDescriptions.Add(new PropertyGroupDescription(alan));
    }
}
