/*
 * Code-behind for a logo user control that also exposes one shared converter which turns a
 * non-empty string into Visible and anything else into Collapsed.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace VelnoZo.WPF.Tema;

/// <summary>
/// Logo ve slogan görünümü.
/// </summary>
public partial class VelnoZoLogo : UserControl
{
    /// <summary>Sloganı yalnız metin boş değilse gösterir.</summary>
    public static readonly IValueConverter BosDegilGorunur = new BosDegilDonusturucu();

    public VelnoZoLogo()
    {
        InitializeComponent();
    }

    private sealed class BosDegilDonusturucu : IValueConverter
    {
        /// <summary>
        /// Null, a non-string value or an empty string gives Collapsed; "a" gives Visible, while a
        /// whitespace-only string also counts as non-empty.
        /// </summary>
        public object Convert(object? value, Type targetType, object parameter, CultureInfo culture)
            => value is string metin && metin.Length > 0 ? Visibility.Visible : Visibility.Collapsed;

        /// <summary>
        /// Only one-way bindings can use this converter.
        /// </summary>
        public object ConvertBack(object? value, Type targetType, object parameter, CultureInfo culture)
            => throw new NotSupportedException();
    }
}
