namespace VelnoZo.Donanim;

/// <summary>KDV oran başına toplu: matrah + vergi (kuruş).</summary>
public sealed record FisKdvSatiri(int Oran, long Matrah, long Kdv);
