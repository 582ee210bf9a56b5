/*
 * Runs brand, settings and category writes, each under a required permission. Each call goes
 * through YetkiyleCalistirAsync, which hands the lambda the id of the staff member who approved
 * it. Each lambda opens and disposes its own database context from the factory, so no context is
 * shared between calls. Services receive both the session staff id and the approver id, except the
 * brand write, which passes neither.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;


using VelnoZo.Servisler.Ayarlar;
using VelnoZo.Servisler.KatalogVeCari;

namespace VelnoZo.Sunum.YonetimPaneli;

/// <summary>
/// Ayarlar Merkezi.
/// Her kayıt onaylı akıştan geçer; yazan olarak oturumdaki personel atanır.
/// </summary>
public sealed partial class AyarlarMerkeziViewModel : YonetimBolumu
{
    /// <summary>Ürün markalarından ad güncelle / yeni marka ekle.</summary>
    public async Task MarkaYazAsync(Guid? id, string ad) => await YetkiyleCalistirAsync<object>(async onaylayan =>
    {
        // The same context is reused by MarkalariYenileAsync below, so the brand list is reloaded
        // inside this scope, before the context is disposed.
        await using var db = await Baglam.Fabrika.CreateDbContextAsync();
        await new VelnoZo.Servisler.KatalogVeCari.UrunKartiServisi(db).MarkaKaydetAsync(id, ad, MarkaAktif);
        await MarkalariYenileAsync(db);
        // The wrapper needs a result type; a throwaway object satisfies object, and the outer Task
        // discards it.
        return new object();
    }, Yetki.UrunYonetimi);

    private async Task<AyarKaydetSonucu> AyarlariKaydetAsync(IReadOnlyDictionary<string, string> degisenler) => await YetkiyleCalistirAsync(async onaylayan =>
    {
        await using var db = await Baglam.Fabrika.CreateDbContextAsync();
        // The session staff id, the approver id and the register id all go into the request, so
        // the service receives all three identities for the change.
        return await Baglam.Ayarlar.Servis(db).KaydetAsync(new AyarKaydetIstegi
        {
            PersonelId = Baglam.PersonelId,
            OnaylayanPersonelId = onaylayan,
            KasaId = Baglam.KasaId,
            Degerler = degisenler
        });
    }, Yetki.AyarYonetimi);

    private async Task<AyarKaydetSonucu> VarsayilanlaraDonAsync(AyarGrubu grup) => await YetkiyleCalistirAsync(async onaylayan =>
    {
        await using var db = await Baglam.Fabrika.CreateDbContextAsync();
        // Only the given group is reset, with the same three identities that a normal save passes.
        return await Baglam.Ayarlar.Servis(db).VarsayilanlaraDonAsync(grup, Baglam.PersonelId, onaylayan, Baglam.KasaId);
    }, Yetki.AyarYonetimi);

    // Category service calls (bodies from AyarlarMerkeziViewModel.Kategoriler.cs), each under the
    // category permission and in its own context.
    private Task<KategoriKarti> KategoriyiKaydetAsync(Guid? duzenlenen, string ad, string renk, string ikon) => YetkiyleCalistirAsync(async onaylayan =>
    {
        await using var baglam = await Baglam.Fabrika.CreateDbContextAsync();
        return await new KategoriServisi(baglam).KaydetAsync(new KategoriKaydetIstegi
        {
            IstekId = _kategoriIstekId,
            KategoriId = duzenlenen,
            Ad = ad,
            Renk = renk,
            Ikon = ikon,
            PersonelId = Baglam.PersonelId,
            OnaylayanPersonelId = onaylayan,
        });
    }, Yetki.UrunYonetimi);

    private Task<IReadOnlyList<KategoriKarti>> KategoriyiTasiAsync(Guid id, int yon) => YetkiyleCalistirAsync(async onaylayan =>
    {
        await using var baglam = await Baglam.Fabrika.CreateDbContextAsync();
        // yon is passed through unchanged, and the result is the list of category cards that the
        // service returns.
        return await new KategoriServisi(baglam).TasiAsync(id, yon, Baglam.PersonelId, onaylayan);
    }, Yetki.UrunYonetimi);

    private Task<IReadOnlyList<KategoriKarti>> KategoriyiSilAsync(Guid id) => YetkiyleCalistirAsync(async onaylayan =>
    {
        await using var baglam = await Baglam.Fabrika.CreateDbContextAsync();
        return await new KategoriServisi(baglam).SilAsync(id, Baglam.PersonelId, onaylayan);
    }, Yetki.UrunYonetimi);
}
