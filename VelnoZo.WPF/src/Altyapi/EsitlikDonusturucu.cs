using System.Globalization;
using System.Windows.Data;

namespace VelnoZo.WPF.Altyapi;

/// <summary>
/// İki değer eşitse true döner (ör. seçili sekme butonu).
/// </summary>
public sealed class EsitlikDonusturucu : IMultiValueConverter
{
    /// <summary>
    /// True only when exactly two values arrive, the first is non-null and both are equal; a null
    /// first value never counts as a match, even against another null.
    /// </summary>
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        => values.Length == 2 && values[0] != null && Equals(values[0], values[1]);

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
