/*
 * Adds and removes product barcodes and imports products from an Excel file for the management
 * panel. Each action takes the manager's identity and runs its work inside YetkiyleCalistirAsync
 * under the UrunYonetimi permission, which passes the delegate the approving staff id. Every
 * delegate opens its own database context, disposed when the delegate ends, and calls a product or
 * import service with that context and the shared clock.
 */
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;

namespace VelnoZo.Sunum.YonetimPaneli;

public sealed partial class UrunYonetimiViewModel : YonetimBolumu
{

    public async Task BarkodEkleAsync(Guid urunId, string barkod, decimal? carpan, decimal? ozel)
    {
        var personel = YoneticiKimligi();
        // The id is created once outside the delegate, so every run of the delegate sends the same
        // request id.
        var istekId = Guid.NewGuid();
        await YetkiyleCalistirAsync(
                async onaylayan =>
                {
                    await using var veri = await Baglam.Fabrika.CreateDbContextAsync();
                    // When the caller gives no multiplier, 1000 is sent in its place; the special
                    // price stays null if absent.
                    return await new UrunServisi(veri, Baglam.Zaman).BarkodEkleAsync(new BarkodEkleIstegi
                    {
                        IstekId = istekId,
                        UrunId = urunId,
                        PersonelId = personel,
                        OnaylayanPersonelId = onaylayan,
                        Barkod = new BarkodGirdisi
                        {
                            Barkod = barkod,
                            Carpan = carpan ?? 1000,
                            OzelFiyat = ozel
                        }
                    });
                },
                Yetki.UrunYonetimi)
            ;
    }


    public async Task BarkodSilAsync(Guid barkodId)
    {
        var personel = YoneticiKimligi();
        var istekId = Guid.NewGuid();
        // The null-forgiving start value is replaced by whatever YetkiyleCalistirAsync returns,
        // which can still be null.
        BarkodKaldirmaSonucu sonuc = null!;
        sonuc = await YetkiyleCalistirAsync(
                async onaylayan =>
                {
                    await using var veri = await Baglam.Fabrika.CreateDbContextAsync();
                    return await new UrunServisi(veri, Baglam.Zaman).BarkodKaldirAsync(new BarkodKaldirIstegi
                    {
                        IstekId = istekId,
                        BarkodId = barkodId,
                        PersonelId = personel,
                        OnaylayanPersonelId = onaylayan
                    });
                },
                Yetki.UrunYonetimi)
            ;
        // A null result or product name means nothing was removed, so the panel is not refreshed.
        if (sonuc?.UrunAdi is null)
            return;
        // Even after a successful removal, panel operations are refreshed with the removal event
        // only when this role check holds.
        if (!YoneticiOnayiVerenRolMu())
            return;
        await Baglam.PanelIslemleriniYenileAsync(sonuc.Olay);
    }


    public async Task<int> ExceldenAktarAsync(string yol, IReadOnlyList<UrunAktarimSatiri>? satirlar = null, IReadOnlyList<string>? hatalar = null)
    {
        var personel = YoneticiKimligi();
        IceAktarimSonucu? sonuc = null;
        // If the caller supplies rows, the file at yol is never opened and the caller's error list
        // is kept; otherwise both come from parsing that file.
        if (satirlar is null)
        {
            await using var akis = File.OpenRead(yol);
            (satirlar, hatalar) = UrunAktarimServisi.ExcelOku(akis);
        }

        sonuc = await YetkiyleCalistirAsync(
                async onaylayan =>
                {
                    await using var veri = await Baglam.Fabrika.CreateDbContextAsync();
                    return await new UrunAktarimServisi(veri, Baglam.Zaman).IceAktarAsync(satirlar, personel, onaylayan);
                },
                Yetki.UrunYonetimi)
            ;
        // A null result is reported as zero imported rows.
        if (sonuc is null)
            return 0;
        // The rows and errors are attached to the result, as empty lists when absent, before its
        // count is returned.
        sonuc!.Satirlar = satirlar ?? [];
        sonuc.Hatalar = hatalar ?? [];
        return sonuc.Sayi;
    }
}
