namespace VelnoZo.Donanim;

/// <summary>
/// Barkod okuyucu donanımı başlatılamadığında fırlatılır.
/// </summary>
public sealed class BarkodOkuyucuException(string mesaj, Exception? ic = null) : Exception(mesaj, ic);
