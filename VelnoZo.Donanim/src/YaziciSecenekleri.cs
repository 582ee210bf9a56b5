namespace VelnoZo.Donanim;

/// <summary>
/// Fiş yazıcısı ayarları ("Donanim:Yazici"). Kayıt olarak tutulur: <c>with</c> ile türetilir ve
/// değer eşitliğiyle önbellek anahtarı olur.
/// </summary>
public sealed record YaziciSecenekleri
{
    public YaziciBaglantiTuru Tur { get; init; } = YaziciBaglantiTuru.Yok;
    public YaziciDili Dil { get; init; } = YaziciDili.EscPos;

    /// <summary>Windows kuyruk adı (Tur = Windows).</summary>
    public string? YaziciAdi { get; init; }

    /// <summary>Ağ yazıcısının IP adresi (Tur = Ag).</summary>
    public string? Adres { get; init; }

    /// <summary>Ağ yazıcısının ham TCP portu (Tur = Ag).</summary>
    public int Port { get; init; } = 9100;

    /// <summary>Seri port adı, örn. COM3 (Tur = SeriPort).</summary>
    public string SeriPortAdi { get; init; } = string.Empty;

    public KagitGenisligi KagitGenisligi { get; init; } = KagitGenisligi.Mm80;
    public bool KesimYap { get; init; } = true;
}
