/*
 * Shows a text over an ItemsControl while it has no items, with the string supplied through the
 * Metin attached property. Setting Metin hooks Loaded and Unloaded. On load, an adorner is created
 * in the list's adorner layer and remembered in a private attached property. From then on, changes
 * to HasItems and IsVisible recompute its visibility. Unload removes the adorner and every
 * subscription, and the next load builds a fresh one. BosDurumSusleyicisi draws the text as a
 * single TextBlock sized to the list.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;

namespace VelnoZo.WPF.Altyapi;

/// <summary>
/// Bir liste boşken listenin üstünde uyarı yazısı gösterir (dolunca gizlenir); yazı AdornerLayer süsleyicisiyle çizilir.
/// </summary>
public static class BosDurum
{
    public static readonly DependencyProperty MetinProperty = DependencyProperty.RegisterAttached(
        "Metin", typeof(string), typeof(BosDurum), new PropertyMetadata(null, MetinDegisti));

    public static string? GetMetin(DependencyObject d) => (string?)d.GetValue(MetinProperty);

    public static void SetMetin(DependencyObject d, string? deger) => d.SetValue(MetinProperty, deger);

    private static readonly DependencyProperty SusleyiciProperty = DependencyProperty.RegisterAttached(
        "Susleyici", typeof(BosDurumSusleyicisi), typeof(BosDurum));

    private static readonly DependencyPropertyDescriptor OgeVarTanimi =
        DependencyPropertyDescriptor.FromProperty(ItemsControl.HasItemsProperty, typeof(ItemsControl));

    private static void MetinDegisti(DependencyObject d, DependencyPropertyChangedEventArgs e)
    {
        // Metin set on anything other than an ItemsControl is stored but has no visible effect.
        if (d is not ItemsControl liste)
            return;
        // Removing before adding keeps exactly one subscription per event even when Metin is set
        // repeatedly.
        liste.Loaded -= Yuklendi;
        liste.Unloaded -= Kaldirildi;
        liste.Loaded += Yuklendi;
        liste.Unloaded += Kaldirildi;
        // If an adorner already exists, only its text changes, and null becomes an empty string.
        // If the list is already loaded, Loaded will not fire again, so it is attached at once.
        if (liste.GetValue(SusleyiciProperty) is BosDurumSusleyicisi susleyici)
            susleyici.Metin = e.NewValue as string ?? string.Empty;
        else if (liste.IsLoaded)
            Bagla(liste);
    }

    private static void Yuklendi(object sender, RoutedEventArgs e) => Bagla((ItemsControl)sender);

    private static void Kaldirildi(object sender, RoutedEventArgs e)
    {
        var liste = (ItemsControl)sender;
        if (liste.GetValue(SusleyiciProperty) is not BosDurumSusleyicisi susleyici)
            return;
        // Unhooks exactly what Bagla hooked. Clearing the stored adorner lets the next Loaded
        // build a new one.
        OgeVarTanimi.RemoveValueChanged(liste, DurumDegisti);
        liste.IsVisibleChanged -= GorunurlukDegisti;
        AdornerLayer.GetAdornerLayer(liste)?.Remove(susleyici);
        liste.ClearValue(SusleyiciProperty);
    }

    private static void Bagla(ItemsControl liste)
    {
        // Prevents a second adorner when both MetinDegisti and Loaded reach this method.
        if (liste.GetValue(SusleyiciProperty) is BosDurumSusleyicisi)
            return;
        // The layer is null when no adorner decorator sits above the list. Nothing is attached
        // then, and the next Loaded tries again.
        var katman = AdornerLayer.GetAdornerLayer(liste);
        if (katman is null)
            return;
        var susleyici = new BosDurumSusleyicisi(liste) { Metin = GetMetin(liste) ?? string.Empty };
        katman.Add(susleyici);
        liste.SetValue(SusleyiciProperty, susleyici);
        OgeVarTanimi.AddValueChanged(liste, DurumDegisti);
        liste.IsVisibleChanged += GorunurlukDegisti;
        // Sets the starting visibility, because no change event has fired yet.
        Guncelle(liste);
    }

    private static void DurumDegisti(object? sender, EventArgs e)
    {
        if (sender is ItemsControl liste)
            Guncelle(liste);
    }

    private static void GorunurlukDegisti(object sender, DependencyPropertyChangedEventArgs e)
        => Guncelle((ItemsControl)sender);

    private static void Guncelle(ItemsControl liste)
    {
        // For example, a visible list with zero items shows the text, while a hidden list, or one
        // with a single item, collapses it.
        if (liste.GetValue(SusleyiciProperty) is BosDurumSusleyicisi susleyici)
            susleyici.Visibility = liste.IsVisible && !liste.HasItems ? Visibility.Visible : Visibility.Collapsed;
    }
}

/// <summary>Listenin üstüne binen boş-durum yazısı.</summary>
internal sealed class BosDurumSusleyicisi : Adorner
{
    private readonly TextBlock _yazi;

    public BosDurumSusleyicisi(UIElement susle) : base(susle)
    {
        // Clicks pass through the text to the list beneath.
        IsHitTestVisible = false;
        _yazi = new TextBlock();
        // The style is optional; without a BosDurumYazisi resource, the TextBlock keeps its
        // default look.
        if (Application.Current?.TryFindResource("BosDurumYazisi") is Style stil)
            _yazi.Style = stil;
        // Registering the TextBlock as a visual child, together with the two overrides below, is
        // what lets WPF measure and render it.
        AddVisualChild(_yazi);
    }

    public string Metin
    {
        get => _yazi.Text;
        set => _yazi.Text = value;
    }

    protected override int VisualChildrenCount => 1;

    protected override Visual GetVisualChild(int index) => _yazi;

    /// <summary>
    /// Uses the adorned list's rendered size instead of the constraint, so the text area matches
    /// the list exactly.
    /// </summary>
    protected override Size MeasureOverride(Size constraint)
    {
        var boyut = AdornedElement.RenderSize;
        _yazi.Measure(boyut);
        return boyut;
    }

    protected override Size ArrangeOverride(Size finalSize)
    {
        _yazi.Arrange(new Rect(AdornedElement.RenderSize));
        return finalSize;
    }
}
