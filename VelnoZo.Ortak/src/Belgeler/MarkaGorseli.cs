namespace VelnoZo.Ortak.Belgeler;

/// <summary>
/// Belgelere gidecek yalın logo. PNG baytları derlemeye gömülür; böylece belge üretici
/// ayrı bir kaynak dosyasına bağlı kalmaz.
/// </summary>
public static class MarkaGorseli
{
    /// <summary>
    /// Lazy reads the resource once, thread-safely, on first access; a missing resource throws
    /// then, and Lazy caches that exception for later calls.
    /// </summary>
    private static readonly Lazy<byte[]> Png = new(() =>
    {
        using var akim = typeof(MarkaGorseli).Assembly
            .GetManifestResourceStream("VelnoZo.Ortak.logo-yatay.png")
            ?? throw new InvalidOperationException("Logo kaynağı derlemede yok.");
        using var cikti = new MemoryStream();
        akim.CopyTo(cikti);
        // The same array is returned to every caller, so writing into it changes the logo
        // everywhere.
        return cikti.ToArray();
    });

    /// <summary>Yatay logonun PNG baytları.</summary>
    public static byte[] YatayLogoPng => Png.Value;

    /// <summary>MigraDoc'un <c>Image.Source</c> değerine konulan PNG kaynağı.</summary>
    public static string MigraDocKaynagi => "base64:" + Convert.ToBase64String(Png.Value);
}
