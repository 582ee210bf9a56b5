namespace VelnoZo.Ortak;

public static partial class CepTelefonu
{
    /// <summary>
    /// Türkiye cep numarasını "05XXXXXXXXX" biçimine getirir: rakam dışı karakterler atılır, baştaki
    /// "90" ya da "0" düşülür; kalan 5 ile başlayan 10 rakam değilse <c>null</c> döner.
    /// </summary>
    public static string? Bicimle(string? girdi)
    {
        if (string.IsNullOrWhiteSpace(girdi)) return null;
        var rakamlar = new string(girdi.Where(char.IsAsciiDigit).ToArray());
        if (rakamlar.Length == 12 && rakamlar.StartsWith("90", StringComparison.Ordinal)) rakamlar = rakamlar[2..];
        else if (rakamlar.Length == 11 && rakamlar[0] == '0') rakamlar = rakamlar[1..];
        return rakamlar.Length == 10 && rakamlar[0] == '5' ? "0" + rakamlar : null;
    }
}
