namespace VelnoZo.Ortak.Sozlesmeler;

/// <summary>
/// Giriş ekranı "panel" kartı verisi: sürüm notları, kurucu duyuruları ve yeni destek yanıtı sayısı.
/// </summary>
public sealed record GirisPaneliDto(
    IReadOnlyList<SurumNotuDto> GuncellemeNotlari,
    IReadOnlyList<DuyuruDto> KurucuMesajlari,
    int DestekYeniYanit,
    DateTime ZamanUtc);
