namespace VelnoZo.Ortak.Platform;

/// <summary>
/// Test menüsündeki örnek ürün.
/// </summary>
public sealed record TestMenuOgesi(string Kod, string Ad, long Fiyat, IReadOnlyList<PlatformSecenekDto> Secenekler);
