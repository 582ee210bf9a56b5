using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Media;

namespace VelnoZo.WPF.Altyapi;

/// <summary>
/// Element genişliğini <b>üst panele göre</b> ayarlar: genişlik en fazla <c>EnFazla</c> olur,
/// ama üst panelin genişliğinden (elementin kenar boşlukları düşülerek) fazla olmaz.
/// Panel daralırsa element de daralır, genişlerse yeniden sınıra kadar büyür.
/// </summary>
public static class EsnekGenislik
{
    public static readonly DependencyProperty EnFazlaProperty =
        DependencyProperty.RegisterAttached("EnFazla", typeof(double), typeof(EsnekGenislik),
            new PropertyMetadata(double.NaN, EnFazlaDegisti));

    private static readonly DependencyProperty UstProperty =
        DependencyProperty.RegisterAttached("Ust", typeof(FrameworkElement), typeof(EsnekGenislik), new PropertyMetadata(null));

    // Üst boyutu değişince yeniden boyutla; <c>ConditionalWeakTable</c> element öldüğünde işleyiciyi de bırakır.
    private static readonly ConditionalWeakTable<FrameworkElement, SizeChangedEventHandler> _isleyiciler = new();

    public static double GetEnFazla(DependencyObject o) => (double)o.GetValue(EnFazlaProperty);
    public static void SetEnFazla(DependencyObject o, double deger) => o.SetValue(EnFazlaProperty, deger);

    private static void EnFazlaDegisti(DependencyObject o, DependencyPropertyChangedEventArgs e)
    {
        if (o is not FrameworkElement fe) return;

        // Removing before adding keeps one subscription each, however often EnFazla changes on the
        // same element.
        fe.Loaded -= Yuklendi;
        fe.Unloaded -= Kaldirildi;
        fe.Loaded += Yuklendi;
        fe.Unloaded += Kaldirildi;

        Guncelle(fe);
        // If the element is already loaded, Loaded will not fire again, so the parent is bound
        // here.
        if (fe.IsLoaded) Bagla(fe);
    }

    private static void Yuklendi(object sender, RoutedEventArgs e) => Bagla((FrameworkElement)sender);

    private static void Kaldirildi(object sender, RoutedEventArgs e)
    {
        var fe = (FrameworkElement)sender;
        // The table returns the same delegate instance for this element, so removal matches the
        // handler that was added.
        if (fe.GetValue(UstProperty) is FrameworkElement ust) ust.SizeChanged -= UstBoyutDegisti(fe);
        fe.ClearValue(UstProperty);
    }

    /// <summary>
    /// One handler per element, created on first use; reusing it is what lets SizeChanged -= find
    /// it.
    /// </summary>
    private static SizeChangedEventHandler UstBoyutDegisti(FrameworkElement fe)
        => _isleyiciler.GetValue(fe, f => (_, _) => Guncelle(f));

    private static void Bagla(FrameworkElement fe)
    {
        // Daha önce bağlanmış üst panel varsa önce ondan ayrılır.
        if (fe.GetValue(UstProperty) is FrameworkElement eski) eski.SizeChanged -= UstBoyutDegisti(fe);

        // Without a FrameworkElement parent only the EnFazla limit applies, because UstProperty
        // stays unset.
        if (VisualTreeHelper.GetParent(fe) is not FrameworkElement ust) return;

        fe.SetValue(UstProperty, ust);
        ust.SizeChanged += UstBoyutDegisti(fe);
        Guncelle(fe);
    }

    private static void Guncelle(FrameworkElement fe)
    {
        var en = GetEnFazla(fe);
        if (double.IsNaN(en)) return;

        var ust = fe.GetValue(UstProperty) as FrameworkElement;

        // Üst henüz ölçülmemişse yalnızca üst sınır geçerlidir.
        var mevcut = ust == null || ust.ActualWidth <= 0
            ? double.PositiveInfinity
            : ust.ActualWidth - fe.Margin.Left - fe.Margin.Right;
        // Example: EnFazla 400, parent 300 wide, margins 10 and 10, gives 280; a negative
        // remaining width is clamped to 0.
        var yeni = Math.Max(0, Math.Min(en, mevcut));
        // Setting Width only when it differs avoids a needless layout pass on every parent resize.
        if (!fe.Width.Equals(yeni)) fe.Width = yeni;
    }
}
