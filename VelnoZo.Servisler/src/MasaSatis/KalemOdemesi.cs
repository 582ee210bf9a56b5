namespace VelnoZo.Servisler.MasaSatis;

/// <summary>Bir adisyon kaleminden işlenecek miktar.</summary>
public sealed record KalemOdemesi(Guid KalemId, long Miktar);
