namespace VelnoZo.Donanim;

/// <summary>
/// POS işlem sonucu.
/// </summary>
/// <param name="Onaylandi">İşlem onaylandıysa true.</param>
/// <param name="Referans">İşlem referans kodu (başarısızsa null).</param>
/// <param name="Mesaj">Kullanıcıya gösterilecek mesaj (örn. "Onaylandı").</param>
public sealed record PosSonucu(
    bool Onaylandi,
    string? Referans,
    string Mesaj);
