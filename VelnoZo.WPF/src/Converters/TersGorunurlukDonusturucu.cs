/*
 * Converts a bound bool to Visibility inversely: only a boxed true collapses the element, while
 * false, null or any other value leaves it visible; converting back always throws.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace VelnoZo.WPF.Converters;

/// <summary>
/// bool -&gt; Visibility (true: Collapsed, false: Visible).
/// </summary>
public sealed class TersGorunurlukDonusturucu : IValueConverter
{
    public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        => value is true ? Visibility.Collapsed : Visibility.Visible;

    public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
