namespace VelnoZo.Servisler.Kampanyalar;

/// <summary>Kupon kayıt/yönetim yüzeyinden fırlayabilen hatalar.</summary>
public sealed class KuponIslemException : Exception
{
    /// <summary>
    /// The message is meant to be shown to the user as is.
    /// </summary>
    public KuponIslemException(string mesaj) : base(mesaj) { }
}
