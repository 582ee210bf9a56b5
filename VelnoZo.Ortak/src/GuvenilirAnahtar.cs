namespace VelnoZo.Ortak;

/// <summary>
/// Halkadaki bir açık anahtar ve ondan türetilen kimliği.
/// </summary>
public sealed record GuvenilirAnahtar(string Kid, string AcikAnahtarPem);
