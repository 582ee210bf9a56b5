using VelnoZo.Sunum.FavoriEkrani;
using VelnoZo.Sunum.HizliSatis;

namespace VelnoZo.Sunum.OnKasa;

/// <summary>
/// Ön Kasa'dan açılan diyaloglar (müşteri seçimi, hızlı ürün ekleme, favori kataloğu).
/// </summary>
public interface IOnKasaDiyaloglari
{
    /// <summary>
    /// The dialog fills the given view model; the caller reads the outcome from it after the task
    /// completes.
    /// </summary>
    Task MusteriSecAsync(MusteriSecimViewModel vm);
    Task HizliUrunEkleAsync(HizliUrunEkleViewModel vm);

    /// <summary>Favori kataloğu (düzenleyici).</summary>
    Task FavorileriDuzenleAsync(FavoriEkraniDuzenleyiciViewModel vm);

    /// <summary>
    /// Miktar giriş paneli (adet/kg, ondalık virgül) — sepetteki bir satırı düzenlerken.
    /// </summary>
    Task MiktarIsteAsync(MiktarGirisViewModel vm) => Task.CompletedTask;

    /// <summary>
    /// "Bekleyen fişler" listesi.
    /// </summary>
    Task BekleyenFislerGosterAsync(BekleyenFislerViewModel vm) => Task.CompletedTask;

    /// <summary>
    /// Ödeme paneli (Hızlı Satış / Ön Kasa ortak).
    /// </summary>
    Task OdemePaneliGosterAsync(VelnoZo.Sunum.HizliSatis.OdemePaneliViewModel vm) => Task.CompletedTask;
}
