/*
 * Four panel enums, each starting at 1, so a default zero has no name.
 */
using VelnoZo.Data.Varliklar;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.YonetimPaneli
{
    /// <summary>
    /// Ozel comes after five auto-incremented preset periods, so its value is 6.
    /// </summary>
    public enum SatisDonemi { Bugun = 1, Dun, Son7Gun, BuAy, Son30Gun, Ozel }
    public enum UrunSiralamasi { KategoriVeAd = 1, Ad, FiyatArtan, FiyatAzalan, StokAzdanCoga, StokCoktanAza }
    public enum StokPaneliIslemi { Ekle = 1, Cikar, ToplamiDuzelt }
    public enum TopluStokIslemi { Artir = 1, Azalt, Ayarla }
}
