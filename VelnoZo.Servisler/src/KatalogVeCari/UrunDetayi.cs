/*
 * Immutable record holding one product's full detail: version, names, unit, VAT, prices, stock
 * levels, scale data and barcodes.
 */
using VelnoZo.Servisler.KatalogVeCari;

namespace VelnoZo.Servisler.KatalogVeCari
{
/// <summary>
/// KategoriId and HizliTusSirasi are nullable.
/// </summary>
public sealed record UrunDetayi(
System.Guid UrunId,long Surum,
string Ad,
string KisaAd,
System.Guid? KategoriId,
System.Guid BirimId,
string BirimAdi,
bool OndalikliMi,
System.Guid KdvOraniId,long SatisFiyati,long AlisFiyati,long MevcutStok,long KritikStok,
bool TeraziliMi,
string TeraziUrunKodu,bool Aktif,
int? HizliTusSirasi,System.Collections.Generic.IReadOnlyList<BarkodDetayi> Barkodlar){
}
}
