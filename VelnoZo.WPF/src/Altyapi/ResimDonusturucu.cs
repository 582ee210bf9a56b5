using System.Globalization;
using System.IO;
using System.Windows.Data;
using System.Windows.Media.Imaging;

namespace VelnoZo.WPF.Altyapi;

/// <summary>Menü resmi byte[] → WPF BitmapImage. Değer yoksa null → kartta resim gösterilmez.
/// <see cref="CozumGenisligi"/> ile resim kart boyutuna küçültülerek çözülür.</summary>
public sealed class ResimDonusturucu : IValueConverter
{
    /// <summary>
    /// Target decode width in pixels; height follows the aspect ratio, so a 1600-pixel image
    /// decodes at 160 wide and costs far less memory.
    /// </summary>
    public int CozumGenisligi { get; set; } = 160;

    public object? Convert(object value, Type targetType, object? parameter, CultureInfo culture)
    {
        if (value is not byte[] bytes || bytes.Length == 0) return null;
        try
        {
            using MemoryStream akis = new(bytes);
            BitmapImage kare = new();
            kare.BeginInit();
            // OnLoad reads the whole stream during EndInit, so the stream can be disposed when the
            // method returns.
            kare.CacheOption = BitmapCacheOption.OnLoad;
            kare.DecodePixelWidth = CozumGenisligi;
            kare.StreamSource = akis;
            kare.EndInit();
            // Frozen so the image can be used from other threads.
            kare.Freeze();
            return kare;
        }
        catch
        {
            return null; // bozuk resim verisi → boş kart (uygulama çökmez)
        }
    }

    public object ConvertBack(object value, Type targetType, object? parameter, CultureInfo culture)
        => throw new NotSupportedException();
}
