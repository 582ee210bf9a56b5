using System.Globalization;
using System.Windows.Data;

namespace VelnoZo.WPF.Altyapi;

/// <summary>
/// Favori ürün satırının sütun sayısını alan genişliğinden türetir; yan olaylar yoktur.
/// </summary>
public sealed class FavoriSutunDonusturucu : IMultiValueConverter
{
    public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
    {
        // A missing, non-int or non-positive requested column count falls back to one column.
        if (values.Length == 0 || values[0] is not int sutun || sutun <= 0) sutun = 1;

        // Without a positive width and positive item width, the requested count is returned
        // unchanged.
        if (values.Length < 3 || values[1] is not double genislik || values[2] is not double ogeGenisligi || genislik <= 0d || ogeGenisligi <= 0d)
            return sutun;

        // Her sütun için verilen genişliğin dörtte üçü kadar yer ayrılır; istenen sütun sayısı aşılmaz.
        var sigan = (int)Math.Floor(genislik / (ogeGenisligi * 0.75));
        // Example: width 600, item 200, gives floor(600 / 150) = 4 fitting, so a request of 6
        // yields 4; the result is never below 1.
        return Math.Max(1, Math.Min(sutun, sigan));
    }

    public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
