/*
 * Builds a delegate that adds an option to one product. Each call saves through the option service
 * with the current staff id. If the service reports that approval is needed, a manager is asked
 * for approval and the save is retried once with the returned approver. The delegate yields null
 * if no approver is returned.
 */
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ortak;
using Microsoft.EntityFrameworkCore;

namespace VelnoZo.Sunum.Ozellikler;

public static class HizliOzellikKaydi {
  public static Func<string, string, long, Task<OzellikKarti?>> Olustur(
    IDbContextFactory<PosDbContext> fabrika,
    Guid urunId,
    Func<Guid> personelId,
    IYoneticiOnayiSaglayici onay)
    => async (grup, ad, ekFiyat) => {
      async Task<OzellikKarti?> Kaydet(Guid? onaylayan) {
        // Each attempt opens its own context, so the approved retry starts clean rather than
        // reusing the failed attempt's context; the staff id is also read again.
        await using PosDbContext db = await fabrika.CreateDbContextAsync();
        return await new OzellikServisi(db).OzellikEkleAsync(urunId, grup, ad, ekFiyat, personelId(), onaylayan);
      }

      // Saving is tried first with no approver; only an approval-needed error asks a manager, and
      // other errors propagate unchanged.
      try {
        return await Kaydet(null);
      } catch (KatalogIslemException ex) when (ex.Kod == KatalogHataKodu.OnayGerekli) {
        Guid? onaylayan = await onay.OnayIsteAsync(ex.Message, Yetki.UrunYonetimi);
        return onaylayan is null ? null : await Kaydet(onaylayan);
      }
    };
}
