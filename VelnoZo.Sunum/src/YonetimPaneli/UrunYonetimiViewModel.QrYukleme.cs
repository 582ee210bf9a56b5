/*
 * Fills the product form's QR menu fields from the stored QR settings of one product, or resets
 * them to empty defaults when no product is given or nothing is stored.
 */
using VelnoZo.Servisler.KatalogVeCari;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.YonetimPaneli;

public sealed partial class UrunYonetimiViewModel : YonetimBolumu
{
    private async System.Threading.Tasks.Task QrAlanlariYukleAsync(System.Guid? urunId)
    {
        // The flag stays true while the fields are written and is cleared in finally, even if
        // loading fails.
        _qrYukleniyor = true;
        try
        {
            VelnoZo.Servisler.KatalogVeCari.UrunQrAyari? ayar = null;
            // With no id, ayar stays null and every field below falls back to false, an empty
            // string or a zero mask.
            if (urunId is { } id)
            {
                await using var baglam = await Baglam.Fabrika.CreateDbContextAsync();
                ayar = await new QrMenuUrunServisi(baglam).UrunGetirAsync(id);
            }
            FormQrGoster = ayar?.QrMenudeGoster ?? false;
            FormQrAciklama = ayar?.QrAciklama ?? string.Empty;
            FormQrEtiketler = ayar?.AlerjenEtiketleri ?? string.Empty;
            FormTukendi = ayar?.TukendiMi ?? false;
            // Each option is ticked when its bit is in the stored mask, so a mask of 5 ticks the
            // options with values 1 and 4.
            foreach (var secenek in AlerjenSecenekleri) secenek.Secili = ((ayar?.Alerjenler ?? 0) & secenek.Deger) != 0;
            foreach (var secenek in DiyetSecenekleri) secenek.Secili = ((ayar?.Diyetler ?? 0) & secenek.Deger) != 0;
            FormIcindekiler = ayar?.Icindekiler ?? string.Empty;
            FormKaloriMetni = ayar?.Kalori?.ToString(Bicim.Tr) ?? string.Empty;
            // Cleared last, so the freshly loaded values count as unchanged.
            QrDegisti = false;
        }
        catch (System.Exception ex)
        {
            // A failure is shown as a warning instead of being thrown, and fields written before
            // the error keep their new values.
            Bildir("QR menü alanları okunamadı: " + ex.Message, MesajTuru.Uyari);
        }
        finally { _qrYukleniyor = false; }
    }
}
