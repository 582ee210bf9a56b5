/*
 * Runs product transfers and cafe-setting writes for the product management panel, each through
 * YetkiyleCalistirAsync with the UrunYonetimi permission. Each call opens its own DbContext from
 * Baglam.Fabrika, builds a service over it with Baglam.Zaman, and forwards the approving staff id
 * that the permission wrapper supplies.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.YonetimPaneli
{
    public sealed partial class UrunYonetimiViewModel : YonetimBolumu
    {
        /// <summary>
        /// The caller passes the transfer operation as a delegate, so this one wrapper serves any
        /// UrunAktarimServisi method with this signature; its int result is returned boxed as
        /// object.
        /// </summary>
        private async Task<object> UrunAktarimiCalistirAsync(
            Func<UrunAktarimServisi, List<Guid>, Guid, Guid?, Task<int>> islem,
            List<Guid> idler,
            Guid personel)
        {
            return await YetkiyleCalistirAsync<object>(async onaylayan =>
            {
                // await using disposes the context once the service call completes, so the service
                // must not hold on to it.
                await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                return await islem(new UrunAktarimServisi(db, Baglam.Zaman), idler, personel, onaylayan);
            }, Yetki.UrunYonetimi);
        }

        private async Task<KafeUrunAyari> KafeUrunAyariKaydetAsync(Guid urunId, int? sira, Guid personel)
        {
            return await YetkiyleCalistirAsync<KafeUrunAyari>(async onaylayan =>
            {
                await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                // Cafe fields come from the current form state rather than from arguments; a blank
                // or whitespace-only colour is sent as null.
                return await new KafeServisi(db, Baglam.Zaman).UrunAyariKaydetAsync(new KafeUrunAyariIstegi
                {
                    UrunId = urunId,
                    KafeModundaGoster = FormKafeGoster,
                    KafeKategoriId = FormKafeKategori?.Id,
                    KafeKartRengi = string.IsNullOrWhiteSpace(FormKafeRengi) ? null : FormKafeRengi,
                    KafeSiraNo = sira,
                    PersonelId = personel,
                    OnaylayanPersonelId = onaylayan
                }, CancellationToken.None);
            }, Yetki.UrunYonetimi);
        }

        private async Task<object> KafeyeTopluAktarAsync(List<Guid> idler, Guid personel)
        {
            return await YetkiyleCalistirAsync<object>(async onaylayan =>
            {
                await using var db = await Baglam.Fabrika.CreateDbContextAsync();
                // CancellationToken.None means nothing from this side can cancel the bulk write
                // once it has started.
                return await new KafeServisi(db, Baglam.Zaman).TopluAktarAsync(idler, true, personel, onaylayan, CancellationToken.None);
            }, Yetki.UrunYonetimi);
        }
    }
}
