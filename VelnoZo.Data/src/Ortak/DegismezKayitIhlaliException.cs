namespace VelnoZo.Data.Ortak;

/// <summary>
/// Kapanmış, faturalaşmış veya vergisel olarak defterleştirilmiş bir kaydın değiştirilmeye
/// çalışılmasını bildirir.
/// </summary>
public sealed class DegismezKayitIhlaliException(string mesaj) : InvalidOperationException(mesaj);
