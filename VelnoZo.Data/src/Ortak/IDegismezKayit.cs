namespace VelnoZo.Data.Ortak;

/// <summary>
/// Yalnızca eklenebilen kayıt: yazıldıktan sonra değiştirilemez ve silinemez. PosDbContext her
/// değişiklik ve silme girişiminde <see cref="DegismezKayitIhlaliException"/> fırlatır; düzeltme ters kayıtla yapılır.
/// </summary>
public interface IDegismezKayit;
