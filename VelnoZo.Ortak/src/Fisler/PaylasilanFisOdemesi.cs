namespace VelnoZo.Ortak.Fisler;

/// <summary>Fişteki ödeme kalemi.</summary>
public sealed record PaylasilanFisOdemesi(string Ad, long Tutar);
