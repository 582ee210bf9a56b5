using System.Windows;
using System.Windows.Automation;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace VelnoZo.WPF.Altyapi;

/// <summary>
/// Metin kutusunun içinde, yazı yokken soluk ve italik bir ipucu yazısı gösterir (filigran).
/// <para>
/// Filigran, kutunun <c>AdornerLayer</c>'ına çizilir ve <c>IsHitTestVisible = false</c> ile
/// tıklamaları kutuya geçirir; böylece fareyle düzenleme engellenmez.
/// </para>
/// <para>
/// Kutunun otomasyon adı boşsa filigran metninden (sondaki üç nokta, nokta ve boşluklar atılarak)
/// türetilir.
/// </para>
/// </summary>
public static class Filigran
{
    public static readonly DependencyProperty MetinProperty =
        DependencyProperty.RegisterAttached("Metin", typeof(string), typeof(Filigran),
            new PropertyMetadata(null, MetinDegisti));

    private static readonly DependencyProperty SusleyiciProperty =
        DependencyProperty.RegisterAttached("Susleyici", typeof(FiligranSusleyicisi), typeof(Filigran));

    public static string? GetMetin(DependencyObject d) => (string?)d.GetValue(MetinProperty);
    public static void SetMetin(DependencyObject d, string? deger) => d.SetValue(MetinProperty, deger);

    private static void MetinDegisti(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        if (d is not TextBox kutu) return;

        // Otomasyon adı verilmemişse filigran metninden türetilir.
        if (string.IsNullOrEmpty(AutomationProperties.GetName(kutu)) && e.NewValue is string etiket)
            AutomationProperties.SetName(kutu, etiket.TrimEnd('…', '.', ' '));

        // Detaching first keeps exactly one handler of each kind when Metin is set more than once.
        kutu.Loaded -= Yuklendi;
        kutu.Unloaded -= Kaldirildi;
        kutu.TextChanged -= MetinYazildi;
        kutu.IsVisibleChanged -= GorunurlukDegisti;
        kutu.Loaded += Yuklendi;
        kutu.Unloaded += Kaldirildi;
        kutu.TextChanged += MetinYazildi;
        kutu.IsVisibleChanged += GorunurlukDegisti;

        // An existing adorner only has its text replaced; a new one is created only once the box
        // is loaded.
        if (kutu.GetValue(SusleyiciProperty) is FiligranSusleyicisi mevcut)
            mevcut.Metin = e.NewValue as string ?? string.Empty;
        else if (kutu.IsLoaded)
            Bagla(kutu);
    }

    private static void Yuklendi(object sender, RoutedEventArgs e) => Bagla((TextBox)sender);

    private static void Kaldirildi(object sender, RoutedEventArgs e)
    {
        var kutu = (TextBox)sender;
        if (kutu.GetValue(SusleyiciProperty) is not FiligranSusleyicisi susleyici) return;
        // The layer can be gone at unload; the attached value is cleared regardless, so the next
        // Loaded builds a fresh adorner.
        AdornerLayer.GetAdornerLayer(kutu)?.Remove(susleyici);
        kutu.ClearValue(SusleyiciProperty);
    }

    /// <summary>Her yüklemede güncel <c>AdornerLayer</c>'a yeni bir süsleyici kurulur.</summary>
    private static void Bagla(TextBox kutu)
    {
        // At most one adorner per box; a second Bagla call while attached does nothing.
        if (kutu.GetValue(SusleyiciProperty) is FiligranSusleyicisi) return;

        // Kutu görsel ağaca henüz bağlanmamışsa katman yoktur; Loaded'da yeniden denenir.
        var katman = AdornerLayer.GetAdornerLayer(kutu);
        if (katman == null) return;

        var susleyici = new FiligranSusleyicisi(kutu) { Metin = GetMetin(kutu) ?? string.Empty };
        katman.Add(susleyici);
        kutu.SetValue(SusleyiciProperty, susleyici);
        Guncelle(kutu);
    }

    private static void MetinYazildi(object sender, TextChangedEventArgs e) => Guncelle((TextBox)sender);
    private static void GorunurlukDegisti(object sender, DependencyPropertyChangedEventArgs e) => Guncelle((TextBox)sender);

    private static void Guncelle(TextBox kutu)
    {
        // The hint shows only while the box is visible and empty; a hidden box also hides its
        // adorner.
        if (kutu.GetValue(SusleyiciProperty) is FiligranSusleyicisi susleyici)
            susleyici.Visibility = kutu.IsVisible && string.IsNullOrEmpty(kutu.Text)
                ? Visibility.Visible : Visibility.Collapsed;
    }
}

/// <summary>Kutunun adorner katmanında, kutunun üstüne çizilen bir <see cref="TextBlock"/>.</summary>
internal sealed class FiligranSusleyicisi : Adorner
{
    private readonly TextBlock _yazi;

    public FiligranSusleyicisi(TextBox kutu) : base(kutu)
    {
        // Clicks pass through to the box underneath, so the hint never blocks editing.
        IsHitTestVisible = false;

        _yazi = new TextBlock
        {
            VerticalAlignment = VerticalAlignment.Center,
            TextTrimming = TextTrimming.CharacterEllipsis,
            FontSize = kutu.FontSize,
            FontStyle = FontStyles.Italic
        };
        // A resource reference follows theme changes to IkincilYaziFircasi at runtime.
        _yazi.SetResourceReference(TextBlock.ForegroundProperty, "IkincilYaziFircasi");
        // Yazı bu süsleyicinin tek görsel çocuğudur; yerleşimini ArrangeOverride belirler.
        AddVisualChild(_yazi);
    }

    public string Metin { get => _yazi.Text; set => _yazi.Text = value; }

    /// <summary>
    /// Exactly one visual child, so the index is ignored.
    /// </summary>
    protected override int VisualChildrenCount => 1;
    protected override Visual GetVisualChild(int index) => _yazi;

    protected override Size MeasureOverride(Size constraint)
    {
        // Süslenen kutunun boyutu kullanılır.
        var kapsanan = AdornedElement.RenderSize;
        _yazi.Measure(kapsanan);
        return kapsanan;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        // Yazı, kutunun iç dolgusu ve kenarlığı kadar içeriden başlar ve biter.
        var kutu = (TextBox)AdornedElement;
        // The two extra units on the left line the hint up with the typed text.
        var sol = kutu.Padding.Left + kutu.BorderThickness.Left + 2;
        var sag = kutu.Padding.Right + kutu.BorderThickness.Right;
        var yatay = Math.Max(0, kutu.RenderSize.Width - sol - sag);

        _yazi.Arrange(new Rect(sol, 0, yatay, kutu.RenderSize.Height));
        return finalSize;
    }
}
