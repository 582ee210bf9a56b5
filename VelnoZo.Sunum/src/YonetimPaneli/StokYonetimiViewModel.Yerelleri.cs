/*
 * Tells whether a request's target stock equals the product's current stock, which means no
 * change.
 */
using VelnoZo.Servisler.Stok;

namespace VelnoZo.Sunum.YonetimPaneli;

public sealed partial class StokYonetimiViewModel
{
    private static bool HedefStokDegismedi((StokGuncelleSatiri Satir, StokDuzeltmeIstegi Istek) kayit) =>
        kayit.Istek.HedefStok == kayit.Satir.Urun.MevcutStok;
}
