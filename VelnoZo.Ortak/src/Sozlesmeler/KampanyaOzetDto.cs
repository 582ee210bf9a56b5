namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Aktif kampanyanin ince DTO ozeti.
/// </summary>
public sealed record KampanyaOzetDto(
    Guid Id,
    string Ad,
    int Tur,
    int Gunler,
    int? BaslangicDakika,
    int? BitisDakika,
    DateTime? GecerlilikBaslangic,
    DateTime? GecerlilikBitis,
    Guid? UrunId,
    string? KategoriAdi,
    long Deger,
    int AlAdet,
    int OdeAdet,
    int EsikAdet,
    int Oncelik,
    bool Aktif);
