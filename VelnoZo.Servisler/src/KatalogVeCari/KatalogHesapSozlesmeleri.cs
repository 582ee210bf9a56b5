/*
 * Immutable records for catalog choices: one KatalogSecenegi shape serves units, VAT rates and
 * categories, which KatalogSecenekleri bundles as three lists.
 */
namespace VelnoZo.Servisler.KatalogVeCari
{
/// <summary>
/// Katalog ekraninin ihtiyac duydugu birim, KDV ve kategori secenegi.
/// </summary>
public sealed record KatalogSecenegi(
System.Guid Id,
string Ad,
int Oran = 0,
bool OndalikliMi = false
){
/// <summary>
/// Display text is Ad, so lists and text conversions show the name.
/// </summary>
public override string ToString() => Ad;
}

public sealed record KatalogSecenekleri(
System.Collections.Generic.IReadOnlyList<KatalogSecenegi> Birimler,System.Collections.Generic.IReadOnlyList<KatalogSecenegi> KdvOranlari,System.Collections.Generic.IReadOnlyList<KatalogSecenegi> Kategoriler);

    public sealed record KategoriKarti(
    System.Guid KategoriId,
    string Ad,
    int SiraNo,
    string Renk,
    string Ikon,
    int UrunSayisi);
}
