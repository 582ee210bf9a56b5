/*
 * Exports products as PDF or Excel bytes and imports products from a file in two phases. The
 * import first reads and previews the file in one database context, then applies that preview in a
 * new context inside a permission-checked callback.
 */
using System.Runtime.CompilerServices;
using VelnoZo.Data;
using VelnoZo.Data.Varliklar;
using VelnoZo.Ortak.Aktarim;
using VelnoZo.Servisler.KatalogVeCari;

namespace VelnoZo.Sunum.YonetimPaneli;

public sealed partial class UrunYonetimiViewModel : YonetimBolumu
{
    /// <summary>
    /// Returns the file bytes together with the number of exported rows; when pdf is false the
    /// output is Excel.
    /// </summary>
    public async Task<(byte[]? Icerik, int Sayi)> CatalogExportAsync(IReadOnlyList<Guid> idler, bool pdf)
    {
        await using var db = await Baglam.Fabrika.CreateDbContextAsync();
        // One or more ids narrow the export; an empty list passes null and
        // exports every product.
        var rows = await new UrunAktarimServisi(db, Baglam.Zaman).SatirlariGetirAsync(idler.Count > 0 ? idler : null);
        var icerik = pdf
            ? UrunAktarimServisi.PdfOlustur(rows, Baglam.FisAyarlari.IsletmeAdi, TimeZoneInfo.ConvertTime(Baglam.Zaman.GetUtcNow(), TimeZoneInfo.Local).DateTime)
            : UrunAktarimServisi.ExcelOlustur(rows);
        return (icerik, rows.Count);
    }

    public async Task<AktarimUygulamaSonucu> AktarAsync(string yol, Guid personel)
    {
        AktarimOnizlemesi onizleme;
        // The stream is closed before the apply phase begins.
        await using (var stream = File.OpenRead(yol))
        {
            // Any file ending in ".csv", in any letter case, is read as CSV.
            var (girdiler, uyarilar) = AkilliUrunAktarimi.Oku(stream, yol.EndsWith(".csv", StringComparison.OrdinalIgnoreCase));
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            onizleme = await new AkilliUrunAktarimi(db, Baglam.Zaman).OnizleAsync(girdiler, uyarilar);
        }
        // The apply step runs through YetkiyleCalistirAsync under Yetki.UrunYonetimi, which
        // supplies the approver.
        return await YetkiyleCalistirAsync(async onaylayan =>
        {
            await using var db = await Baglam.Fabrika.CreateDbContextAsync();
            return await new AkilliUrunAktarimi(db, Baglam.Zaman).UygulaAsync(onizleme, personel, onaylayan);
        }, Yetki.UrunYonetimi);
    }
}
