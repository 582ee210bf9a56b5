namespace VelnoZo.Donanim;

/// <summary>Fiş veya çekmece komutu gönderilemediğinde fırlatılır.</summary>
public sealed class FisYazdirmaException(string mesaj, Exception? ic = null) : Exception(mesaj, ic);
