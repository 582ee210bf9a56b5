using MigraDocCore.DocumentObjectModel.MigraDoc.DocumentObjectModel.Shapes;
using PdfSharpCore.Utils;
using SixLabors.ImageSharp.PixelFormats;

namespace VelnoZo.Sunum.Belgeler;

/// <summary>
/// MigraDocCore takes an image source, not MigraDoc's "path or base64:" string; this turns
/// that string into a source (file path, or the embedded PNG after "base64:").
/// </summary>
internal static class MigraGorsel
{
    public static ImageSource.IImageSource Kaynak(string yolVeyaBase64)
    {
        ImageSource.ImageSourceImpl ??= new ImageSharpImageSource<Rgba32>();
        const string onek = "base64:";
        if (!yolVeyaBase64.StartsWith(onek, StringComparison.Ordinal))
            return ImageSource.FromFile(yolVeyaBase64);
        var baytlar = Convert.FromBase64String(yolVeyaBase64[onek.Length..]);
        return ImageSource.FromBinary("logo" + baytlar.Length, () => baytlar);
    }
}
