namespace VelnoZo.Ortak;

/// <summary>
/// Cep telefonu numaralarının biçimlenmesi ve denetimi.
/// </summary>
public static partial class CepTelefonu
{
    /// <summary>
    /// Girdi <see cref="Bicimle"/> ile biçimlenebiliyorsa geçerlidir.
    /// </summary>
    public static bool GecerliMi(string? girdi) => Bicimle(girdi) is not null;
}
