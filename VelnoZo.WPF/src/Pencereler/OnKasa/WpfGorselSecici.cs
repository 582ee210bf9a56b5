/*
 * Lets the user pick an image file and turns it into a small byte array. ResimSecAsync shows the
 * dialog and reads the file, Hazirla decodes the first frame and scales it down, and Kodla encodes
 * it. All of this runs synchronously, and the returned tasks are already completed.
 */
using System.IO;
using System.Threading.Tasks;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using VelnoZo.Sunum.OnKasa;
using Microsoft.Win32;

namespace VelnoZo.WPF.Pencereler.OnKasa;

/// <summary>
/// Ürün resmi seçim diyaloğu: PNG/JPEG/BMP seçilir, en boy oranı korunarak
/// <see cref="AzamiKenar"/>'a küçültülür ve PNG olarak kodlanır.
/// PNG, şeffaflık korunsun diye JPEG'e tercih edilir; <see cref="AzamiPngBoyutu"/>'ndan
/// büyük çıkarsa JPEG'e düşülür.
/// </summary>
internal sealed class WpfGorselSecici : IGorselSecici
{
    public const int AzamiKenar = 256;
    public const int AzamiPngBoyutu = 307_200;

    public Task<byte[]?> ResimSecAsync()
    {
        var diyalog = new OpenFileDialog
        {
            Title = "Ürün resmi seçin",
            Filter = "Resim dosyaları (*.png;*.jpg;*.jpeg;*.bmp)|*.png;*.jpg;*.jpeg;*.bmp",
            CheckFileExists = true,
        };
        // A cancelled dialog returns a null result rather than throwing.
        if (diyalog.ShowDialog() != true)
            return Task.FromResult<byte[]?>(null);

        return Task.FromResult(Hazirla(File.ReadAllBytes(diyalog.FileName)));
    }

    internal static byte[]? Hazirla(byte[] kaynak)
    {
        BitmapSource resim;
        using (var akim = new MemoryStream(kaynak))
        {
            var kod = BitmapDecoder.Create(
                akim, BitmapCreateOptions.PreservePixelFormat,
                BitmapCacheOption.OnLoad);
            resim = kod.Frames[0];
        }

        // The scale factor is capped at 1, so images are never enlarged. For example, 1024×512
        // gives 256/1024 = 0.25 and becomes 256×128, while 200×100 keeps a factor of 1.0.
        var oran = System.Math.Min(
            1.0, (double)AzamiKenar / System.Math.Max(resim.PixelWidth, resim.PixelHeight));
        if (oran < 1.0)
            resim = new TransformedBitmap(resim, new ScaleTransform(oran, oran));
        resim.Freeze();

        var png = Kodla(new PngBitmapEncoder(), resim);
        if (png.Length <= AzamiPngBoyutu)
            return png;

        // JPEG şeffaflığı tutmuyor: resim alfa kanalı olmadan Bgr24'e çevrilir.
        var jpeg = new JpegBitmapEncoder { QualityLevel = 85 };
        return Kodla(jpeg, new FormatConvertedBitmap(resim, PixelFormats.Bgr24, null, 0));
    }

    private static byte[] Kodla(BitmapEncoder kodlayici, BitmapSource resim)
    {
        // A BitmapEncoder can be saved only once, so each call needs a new encoder instance
        // holding this single frame.
        kodlayici.Frames.Add(BitmapFrame.Create(resim));
        using var akim = new MemoryStream();
        kodlayici.Save(akim);
        return akim.ToArray();
    }
}
