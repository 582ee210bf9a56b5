/*
 * Tests receipt printing from the quick-sale screen. They cover saving the last receipt as roll
 * and A4 PDFs through a fake save dialog, keeping a failed print in the print queue until a retry
 * from the list succeeds, and sending a receipt to a backup printer when the main one fails.
 * HizliSatisTests.KurAsync builds the screen, and its yaziciSar hook puts the queue between the
 * screen and the fake printer.
 */
using Microsoft.EntityFrameworkCore;
using UglyToad.PdfPig;
using VelnoZo.Data.Varliklar;
using VelnoZo.Donanim;
using VelnoZo.Sunum.Fisler;
using VelnoZo.Sunum.MasaSatis;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.Yazdirma;
using Xunit;

namespace VelnoZo.Tests.Sunum;

/// <summary>Fiş önizlemesi (PDF) ve basılamayan fiş kuyruğu, hızlı satıştan (007'nin FisOnizlemeAcici ve YazdirmaKayitlari'ndaki gibi).</summary>
public class FisYazdirmaTests
{
    /// <summary>
    /// This fake save dialog keeps each saved file's bytes under the suggested name and returns a
    /// fixed path. Opening a file always returns null.
    /// </summary>
    private sealed class SahteDosya : IDosyaDiyalogu
    {
        public Dictionary<string, byte[]> Kaydedilen { get; } = [];
        public Task<string?> KaydetAsync(string varsayilanAd, string filtre, byte[] icerik)
        { Kaydedilen[varsayilanAd] = icerik; return Task.FromResult<string?>("/tmp/" + varsayilanAd); }
        public Task<string?> AcAsync(string filtre) => Task.FromResult<string?>(null);
    }

    /// <summary>
    /// All page text is joined and spaces are removed, so assertions compare space-free strings
    /// such as "Çikolata80g", whatever spacing the PDF text extraction produces.
    /// </summary>
    private static string Metin(byte[] pdf)
    {
        using var belge = PdfDocument.Open(pdf);
        return string.Concat(belge.GetPages().Select(s => s.Text)).Replace(" ", string.Empty);
    }

    [Fact]
    public async Task Son_fisin_onizlemesi_rulo_ve_A4_PDF_olarak_kaydedilir()
    {
        var k = await HizliSatisTests.KurAsync("900", "9000");
        await using var _ = k.Tv;
        var vm = k.Vm;
        var dosya = new SahteDosya();
        // The preview hook saves the default tab first and then the A4 tab. This order gives the
        // two file names the test expects, receipt first and invoice second.
        vm.FisOnizlemeAc = async satisId =>
        {
            var onizleme = new FisOnizlemeViewModel(k.Tv.Fabrika, satisId, new FisAyarlari { IsletmeAdi = "Güneş Büfe" }, k.Yazici, dosya);
            Assert.True(await onizleme.YukleAsync());
            await onizleme.PdfKaydetAsync();
            onizleme.SeciliSekme = (int)FisOnizlemeSekmesi.A4;
            await onizleme.PdfKaydetAsync();
        };
        await vm.BarkodIsleAsync(await HizliSatisTests.BarkodAsync(k.Tv, "Çikolata 80 g"));
        Assert.True(await vm.KartTamamlaAsync());
        var fisNo = k.Yazici.Fisler.Single().FisNo;

        // The preview is opened for the last completed sale, which runs the hook above.
        await vm.FisOnizleAsync();
        Assert.Equal([$"Fis-{fisNo}.pdf", $"Fatura-{fisNo}.pdf"], dosya.Kaydedilen.Keys);
        foreach (var pdf in dosya.Kaydedilen.Values)
        {
            var metin = Metin(pdf);
            Assert.Contains("GüneşBüfe", metin);
            Assert.Contains("Çikolata80g", metin);
            Assert.Contains(fisNo, metin);
        }
    }

    [Fact]
    public async Task Basilamayan_fis_kuyrukta_kalir_listeden_tekrar_basilir()
    {
        YazdirmaKuyrugu? kuyruk = null;
        // The hook gets the raw fake printer and returns a queued wrapper around it. k.Yazici
        // therefore still records what actually printed, and the queue is captured for the checks
        // below.
        var k = await HizliSatisTests.KurAsync("900", "9000", yaziciSar: (tv, y) =>
        {
            kuyruk = new YazdirmaKuyrugu(tv.Fabrika, new TekYaziciBolumSaglayici(y));
            return new KuyrukluFisYazici(y, kuyruk);
        });
        await using var _ = k.Tv;
        // Every print attempt now fails with this message until it is cleared.
        k.Yazici.Hata = "Yazıcı kapalı";
        await k.Vm.BarkodIsleAsync(await HizliSatisTests.BarkodAsync(k.Tv, "Su 0,5 L"));
        // The sale still completes when printing fails. The error is shown in the screen message,
        // and the job stays in the queue as failed.
        Assert.True(await k.Vm.NakitTamamlaAsync(null));
        Assert.Contains("Yazıcı kapalı", k.Vm.Mesaj);
        Assert.Equal(1, kuyruk!.Durum.Basarisiz);

        var liste = new YazdirilamayanlarViewModel(kuyruk);
        await liste.YukleAsync();
        var is_ = Assert.Single(liste.Isler);
        Assert.Equal(YazdirmaDurumu.Basarisiz, is_.Durum);
        // Retrying while the printer still fails keeps the job, marks the list with an error and
        // prints nothing.
        await liste.TekrarYazdirAsync(is_);
        Assert.True(liste.HataMi);
        Assert.Empty(k.Yazici.Fisler);

        // Once the error is cleared, the retry prints. The job leaves the list, the failed count
        // drops to 0, and the printed receipt number matches the stored sale.
        k.Yazici.Hata = null;
        await liste.TekrarYazdirAsync(liste.Isler.Single());
        Assert.False(liste.HataMi);
        Assert.Empty(liste.Isler);
        Assert.Equal(0, kuyruk.Durum.Basarisiz);
        await using var db = k.Tv.Ac();
        Assert.Equal(await db.Satislar.Select(s => s.FisNo).SingleAsync(), k.Yazici.Fisler.Single().FisNo);
    }

    /// <summary>007'nin WpfBolumYaziciSaglayici'si gibi: bölümsüz (null) iş ana yazıcıya, yedeği "Ana" eşlemesine gider.</summary>
    private sealed class YedekliSaglayici(IFisYazici ana, IFisYazici yedek) : IBolumYaziciSaglayici
    {
        /// <summary>
        /// Every job, whatever its section, is sent to the main printer.
        /// </summary>
        public IFisYazici? YaziciGetir(string? bolum) => ana;
        /// <summary>
        /// A backup printer exists only for jobs with no section (null). Jobs with a section get
        /// none.
        /// </summary>
        public IFisYazici? YedekYaziciGetir(string? bolum) => bolum is null ? yedek : null;
    }

    [Fact]
    public async Task Ana_yazici_basamayinca_satis_fisi_yedek_yaziciya_gider()
    {
        SahteYazici yedek = new();
        // Here the queue uses the backup provider, so a failure on the main printer falls back to
        // the separate fake printer.
        var k = await HizliSatisTests.KurAsync("900", "9000",
            yaziciSar: (tv, y) => new KuyrukluFisYazici(y, new YazdirmaKuyrugu(tv.Fabrika, new YedekliSaglayici(y, yedek))));
        await using var _ = k.Tv;
        k.Yazici.Hata = "Kağıt bitti";
        await k.Vm.BarkodIsleAsync(await HizliSatisTests.BarkodAsync(k.Tv, "Su 0,5 L"));
        Assert.True(await k.Vm.NakitTamamlaAsync(null));
        // The backup printer receives exactly one receipt, and the stored print job is marked as
        // having used the backup.
        Assert.Single(yedek.Fisler);
        await using var db = k.Tv.Ac();
        Assert.True((await db.YazdirmaIsleri.SingleAsync()).YedekKullanildi);
    }
}
