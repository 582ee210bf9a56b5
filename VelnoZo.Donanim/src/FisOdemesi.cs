namespace VelnoZo.Donanim;

/// <summary>Ödeme satırı. TurAdi "{kod}-{ad}" formatında veya doğrudan ad. Tutar kuruş.</summary>
public sealed record FisOdemesi(string TurAdi, long Tutar);
