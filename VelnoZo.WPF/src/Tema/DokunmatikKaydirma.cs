using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace VelnoZo.WPF.Tema;

/// <summary>
/// Dokunmatik kaydırmayı tüm ScrollViewer'lar için tek noktadan etkinleştirir.
/// Boyutu değişen her ScrollViewer'a, kaydırma modu açıkça ayarlanmamışsa kaydırma
/// çubuklarına göre bir mod ve yavaşlama atanır; pencerelerde sınır geri bildirimi
/// bastırılır.
/// </summary>
public static class DokunmatikKaydirma
{
    // Parmak kalktıktan sonraki kaymanın yavaşlama oranı.
    public const double Yavaslama = 0.0006;

    /// <summary>
    /// Class handlers are global and cannot be removed, so they must be registered only once per
    /// process.
    /// </summary>
    private static bool _etkin;

    public static void Etkinlestir()
    {
        if (_etkin) return;
        _etkin = true;

        // SizeChanged is used because it fires whenever templates, including nested ones, are
        // sized.
        EventManager.RegisterClassHandler(typeof(ScrollViewer),
            FrameworkElement.SizeChangedEvent,
            new SizeChangedEventHandler(BoyutDegisti));

        // Pencerelerde kaydırma sınırına varıldığında oluşan geri bildirim bastırılır.
        EventManager.RegisterClassHandler(typeof(Window),
            UIElement.ManipulationBoundaryFeedbackEvent,
            new EventHandler<ManipulationBoundaryFeedbackEventArgs>((_, e) => e.Handled = true));
    }

    private static void BoyutDegisti(object sender, SizeChangedEventArgs e)
    {
        if (sender is ScrollViewer sv) Uygula(sv);
    }

    public static void Uygula(ScrollViewer sv)
    {
        // Any mode set beforehand, in markup or by an earlier call, is kept; this also makes
        // repeated size changes no-ops.
        if (sv.PanningMode != PanningMode.None) return;

        // Metin kutularının iç ScrollViewer'larına dokunulmaz.
        if (sv.TemplatedParent is TextBoxBase or PasswordBox) return;

        // Nested viewers inside another viewer's template are skipped so only the outer one pans.
        if (sv.TemplatedParent is ScrollViewer) return;

        // Şablon sahibinde yerel bir kaydırma modu varsa o kullanılır.
        if (sv.TemplatedParent is DependencyObject kok
            && kok.ReadLocalValue(ScrollViewer.PanningModeProperty) is PanningMode yerel)
        {
            sv.PanningMode = yerel;
            return;
        }

        sv.PanningMode = Mod(sv.VerticalScrollBarVisibility, sv.HorizontalScrollBarVisibility);
        // Deceleration is set only on this computed path, not when the owner's local mode is
        // copied.
        sv.PanningDeceleration = Yavaslama;
    }

    /// <summary>
    /// Disabled counts as no scrolling; Auto and Hidden still allow it. For example, vertical Auto
    /// with horizontal Disabled gives VerticalOnly.
    /// </summary>
    public static PanningMode Mod(ScrollBarVisibility dikey, ScrollBarVisibility yatay)
        => (dikey != ScrollBarVisibility.Disabled, yatay != ScrollBarVisibility.Disabled) switch
        {
            (false, false) => PanningMode.None,
            (true, false) => PanningMode.VerticalOnly,
            (false, true) => PanningMode.HorizontalOnly,
            _ => PanningMode.Both,
        };
}
