/*
 * Presents the favourites-screen editor as one section of the management panel. The constructor
 * builds a FavoriEkraniDuzenleyiciViewModel from the context's factory, staff id and image picker,
 * and hands it two callbacks: one for permission approval and one for a yes/no dialog. Loading is
 * run through the base class's CalistirAsync.
 */
using VelnoZo.Sunum.FavoriEkrani;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Favori ekranı yönetimi. Düzenleme işleri
/// <c>FavoriEkraniDuzenleyiciViewModel</c> üzerinden yürütülür.
/// </summary>
public sealed class FavoriEkraniViewModel : YonetimBolumu
{
    public FavoriEkraniViewModel(YonetimBaglami baglam)
        : base(baglam)
    {
        // Approval requests are checked against the UrunYonetimi permission, and onaylayanId is
        // passed as null.
        Duzenleyici = new FavoriEkraniDuzenleyiciViewModel(
            baglam.Fabrika, baglam.PersonelId, onaylayanId: null, baglam.GorselSecici,
            baslik => baglam.Onay.OnayIsteAsync(baslik, VelnoZo.Data.Varliklar.Yetki.UrunYonetimi),
            (baslik, soru) => baglam.Diyalog.OnaylaAsync(baslik, soru));
    }

    public override string Baslik => "Favori Ekranı";

    public FavoriEkraniDuzenleyiciViewModel Duzenleyici { get; }

    public override async Task YukleAsync()
    {
        // Kaydedilmemiş değişiklik varken yenileme yapılmaz.
        if (Duzenleyici.Degisti)
            return;
        await CalistirAsync(Duzenleyici.YukleAsync);
    }
}
