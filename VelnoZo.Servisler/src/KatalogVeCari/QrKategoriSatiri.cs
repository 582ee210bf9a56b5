/*
 * Immutable row carrying a category's menu visibility, order number and item count.
 */
namespace VelnoZo.Servisler.KatalogVeCari;

public sealed record QrKategoriSatiri(Guid KategoriId, string Ad, string Ikon, bool QrMenudeGoster, int QrSiraNo, int UrunSayisi);
