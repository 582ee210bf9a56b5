namespace VelnoZo.BulutIstemci;

/// <summary>Buluttan lisans yenilemenin sonucu.</summary>
public sealed record LisansYenilemeSonucu(LisansYenilemeDurumu Durum, string? Mesaj = null);
