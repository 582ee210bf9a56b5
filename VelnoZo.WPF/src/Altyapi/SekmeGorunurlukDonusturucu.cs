/*
 * Two one-way XAML converters map a bound value to a view value: a tab name to panel visibility,
 * and a message type to a resource brush. Neither writes back to its source.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Data;

namespace VelnoZo.WPF.Altyapi;

/// <summary>Sekme paneli görünürlüğü: <c>ConverterParameter</c> '|' ile ayrılmış sekme adları,
/// <c>value</c> aktif sekme. Dil-bağımsız karşılaştırma (InvariantCulture).</summary>
public sealed class SekmeGorunurlukDonusturucu : IValueConverter
{
    public object Convert(object value, Type targetType, object? parameter, CultureInfo culture)
    {
        // A null value gives a null aktif. Split never yields null, so a null aktif never matches
        // and the panel collapses. With parameter "Genel|Yazici", "Yazici" is Visible but "yazici"
        // is Collapsed, because matching is case-sensitive. An empty parameter splits to one empty
        // name, so an empty tab name is Visible.
        string? aktif = System.Convert.ToString(value, CultureInfo.InvariantCulture);
        string? izinlenenler = System.Convert.ToString(parameter, CultureInfo.InvariantCulture);
        return (izinlenenler ?? string.Empty)
                .Split('|', StringSplitOptions.None)
                .Contains(aktif)
            ? Visibility.Visible
            : Visibility.Collapsed;
    }

    public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
        => Binding.DoNothing;
}

/// <summary>Mesaj türü → uygulama kaynaklarındaki fırça: Basari, Uyari, Hata kendi fırçasını,
/// diğer her şey Bilgi fırçasını alır.</summary>
public sealed class MesajTuruFircaDonusturucu : IValueConverter
{
    public object? Convert(object value, Type targetType, object? parameter, CultureInfo culture)
    {
        // Matching is case-sensitive, and a null value falls to BilgiFircasi.
        string anahtar = value?.ToString() switch
        {
            "Basari" => "BasariFircasi",
            "Uyari" => "UyariFircasi",
            "Hata" => "HataFircasi",
            _ => "BilgiFircasi"
        };
        // Returns null when there is no running Application or the key is not found.
        return Application.Current?.TryFindResource(anahtar);
    }

    public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
        => Binding.DoNothing;
}
