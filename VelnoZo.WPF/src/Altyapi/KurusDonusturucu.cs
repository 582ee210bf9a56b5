/*
 * WPF binding converter that shows a long amount held in kuruş as text through Bicim.Para, and
 * works one-way only.
 */
using VelnoZo.Sunum.Ortak;

using System.Globalization;
using System.Windows.Data;

namespace VelnoZo.WPF.Altyapi;

/// <summary>Kuruş olarak tutulan tutarı para biçiminde gösterir (gösterim sınırı).</summary>
public sealed class KurusDonusturucu : IValueConverter
{
    public static KurusDonusturucu Ornek { get; } = new();

    public object Convert(object? value, Type targetType, object? parameter, CultureInfo culture)
    {
        // Any value that is not a long, including null, shows as an empty string.
        if (value is not long kurus)
        {
            return string.Empty;
        }

        return Bicim.Para(kurus);
    }

    /// <summary>
    /// Edits in the target are never written back to the source.
    /// </summary>
    public object ConvertBack(object? value, Type targetType, object? parameter, CultureInfo culture) => Binding.DoNothing;
}
