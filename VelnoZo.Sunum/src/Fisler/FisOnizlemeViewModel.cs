/*
 * Loads one sale's receipt detail and turns it into three text previews: an 80 mm roll, a
 * 90-column A4, and an exchange slip. The print, PDF, PNG and share commands then work from that
 * same loaded detail. YukleAsync must run first, because every command checks the cached detail
 * and does nothing or warns while it is null. SeciliSekme chooses which of the three forms
 * printing, PDF and PNG use. Results and the caught exception types are shown through Mesaj and
 * MesajTuru.
 */
using System;
using System.Threading.Tasks;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using VelnoZo.Data;
using Microsoft.EntityFrameworkCore;
using VelnoZo.Donanim;
using VelnoZo.Servisler.Raporlar;
using VelnoZo.Sunum.Ayarlar;
using VelnoZo.Sunum.Ortak;

namespace VelnoZo.Sunum.Fisler;

/// <summary>
/// Satış fişini rulo, A4 ve değişim fişi olarak gösteren, seçilen sekmeyi yazıcıya veya
/// <c>.pdf</c> olarak veren görünüm durumu. Veri tek
/// kaynaktan: <see cref="SatisOzetiServisi.FisDetayiGetirAsync"/>.
/// </summary>
public sealed partial class FisOnizlemeViewModel : ObservableObject
{
    /// <summary>
    /// A factory is held instead of a context, so loading and roll printing each open their own
    /// short-lived context and dispose it afterwards.
    /// </summary>
    private readonly IDbContextFactory<PosDbContext> _fabrika;
    private readonly Guid _satisId;
    private readonly FisAyarlari _fisAyarlari;
    private readonly IFisYazici? _yazici;
    private readonly IDosyaDiyalogu? _dosya;
    private readonly VelnoZo.BulutIstemci.IFisPaylasici? _paylasici;
    private readonly ISistemHizmetleri? _sistem;
    private readonly TimeProvider _zaman;
    /// <summary>
    /// Stays null until YukleAsync finds the sale, and is replaced on each successful load.
    /// </summary>
    private SatisFisiDetayi? _detay;

    /// <summary>Kapat komutuyla görünüme bildirilir.</summary>
    public event EventHandler? KapatIstendi;

    public FisOnizlemeViewModel(
        IDbContextFactory<PosDbContext> fabrika, Guid satisId, FisAyarlari fisAyarlari,
        IFisYazici? yazici = null, IDosyaDiyalogu? dosya = null,
        VelnoZo.BulutIstemci.IFisPaylasici? paylasici = null, ISistemHizmetleri? sistem = null,
        TimeProvider? zaman = null)
    {
        // The factory and settings are required, while a null printer, dialog, sharer or system
        // service makes the matching command skip, warn or fall back to PDF.
        _fabrika = fabrika ?? throw new ArgumentNullException(nameof(fabrika));
        _satisId = satisId;
        _fisAyarlari = fisAyarlari ?? throw new ArgumentNullException(nameof(fisAyarlari));
        _yazici = yazici;
        _dosya = dosya;
        _paylasici = paylasici;
        _sistem = sistem;
        // Every local time shown on receipts and the share expiry text is converted using this
        // provider's LocalTimeZone.
        _zaman = zaman ?? TimeProvider.System;
    }

    [ObservableProperty] private string _baslik = "Fiş Önizleme";

    /// <summary>Fiş ayarlarındaki işletme adı ile üst/alt bilgi satırlarından oluşan başlık.</summary>
    private FisBasligi FisBasligi => new(_fisAyarlari.IsletmeAdi, _fisAyarlari.UstBilgiSatirlari, _fisAyarlari.AltBilgiSatirlari);

    [ObservableProperty] private IReadOnlyList<string> _ruloSatirlari = Array.Empty<string>();
    [ObservableProperty] private IReadOnlyList<string> _a4Satirlari = Array.Empty<string>();
    [ObservableProperty] private IReadOnlyList<string> _degisimSatirlari = Array.Empty<string>();
    [ObservableProperty] private string _mesaj = string.Empty;

    /// <summary>0 = Rulo 80 mm, 1 = A4, 2 = Değişim Fişi.</summary>
    [ObservableProperty] private int _seciliSekme;

    [ObservableProperty] private MesajTuru _mesajTuru = MesajTuru.Bilgi;

    /// <summary>
    /// Setting the address also raises a change for PaylasildiMi, so bindings on it refresh
    /// together.
    /// </summary>
    [ObservableProperty, NotifyPropertyChangedFor(nameof(PaylasildiMi))] private string? _paylasimAdresi;
    [ObservableProperty] private byte[]? _paylasimKarekodu;
    [ObservableProperty] private string? _paylasimBitisMetni;

    /// <summary>Paylaşım adresi alındıysa <c>true</c>.</summary>
    public bool PaylasildiMi => PaylasimAdresi is not null;

    /// <summary>
    /// Out-of-range values are clamped rather than rejected, so SeciliSekme 5 acts as the exchange
    /// slip and -1 as the roll.
    /// </summary>
    private FisOnizlemeSekmesi Sekme => (FisOnizlemeSekmesi)Math.Clamp(SeciliSekme, 0, 2);

    /// <summary>Seçili sekmenin önizleme karesini PNG olarak üreten, görünümün sağladığı işlev.</summary>
    public Func<Task<byte[]?>>? PngUretici { get; set; }

    /// <summary>Fiş paylaşım hizmeti tanımlıysa <c>true</c>.</summary>
    public bool PaylasimAcik => _paylasici is not null;

    /// <summary>
    /// SpecifyKind only relabels the value as UTC without shifting it, so stored times of any Kind
    /// are read as UTC before conversion.
    /// </summary>
    private DateTime Yerel(DateTime utc) =>
        TimeZoneInfo.ConvertTimeFromUtc(DateTime.SpecifyKind(utc, DateTimeKind.Utc), _zaman.LocalTimeZone);

    /// <summary>Satış detayını yükler; fiş yoksa <c>false</c>.</summary>
    public async Task<bool> YukleAsync()
    {
        // The context is disposed when the method ends, so the loaded detail must not depend on it
        // afterwards.
        await using var db = await _fabrika.CreateDbContextAsync();
        _detay = await new SatisOzetiServisi(db).FisDetayiGetirAsync(_satisId);
        if (_detay is null)
        {
            Bildir("Fiş bulunamadı.", MesajTuru.Hata);
            return false;
        }
        Baslik = $"Fiş {_detay.Ozet.FisNo} · Önizleme";
        // The roll and exchange previews use the roll width, while the A4 preview reuses the roll
        // line builder with 90 columns.
        RuloSatirlari = FisBelgeleri.RuloSatirlari(_detay, FisBasligi, Yerel, FisBelgeleri.RuloGenisligi);
        A4Satirlari = FisBelgeleri.RuloSatirlari(_detay, FisBasligi, Yerel, 90);
        DegisimSatirlari = FisBelgeleri.DegisimFisiSatirlari(_detay, FisBasligi, Yerel, FisBelgeleri.RuloGenisligi);

        return true;
    }

    /// <summary>
    /// Sets the text and severity together, so a binding never shows a new message with the
    /// previous severity.
    /// </summary>
    private void Bildir(string m, MesajTuru t = MesajTuru.Bilgi) { Mesaj = m; MesajTuru = t; }

    /// <summary>Seçili sekmenin PDF'i; fiş detayı yüklenmemişse <c>null</c>.</summary>
    public (string DosyaAdi, byte[] Veri)? PdfUret()
    {
        // Copied to a local variable so the null check and the switch see the same instance.
        var detay = _detay;
        if (detay is null) return null;
        // The file-name prefix follows the tab, so receipt number 42 on the A4 tab gives
        // "Fatura-42.pdf". The exchange PDF is built from the already-prepared text lines.
        return Sekme switch
        {
            FisOnizlemeSekmesi.A4 =>
                ($"Fatura-{detay.Ozet.FisNo}.pdf", FisBelgeleri.A4Pdf(detay, FisBasligi, Yerel)),
            FisOnizlemeSekmesi.DegisimFisi =>
                ($"Degisim-{detay.Ozet.FisNo}.pdf", MetinRaporPdfUretici.Olustur("Değişim Fişi", DegisimSatirlari)),
            _ => ($"Fis-{detay.Ozet.FisNo}.pdf", FisPdfUretici.Olustur(
                detay, FisBasligi.IsletmeAdi, FisBasligi.UstBilgi, FisBasligi.AltBilgi, Yerel)),
        };
    }

    /// <summary>Termal yazıcıda fiş/değişim fişi yazdırılır; A4'te veya yazıcı yoksa PDF belge görüntüleyicide açılır.</summary>
    [RelayCommand]
    public async Task YazdirAsync()
    {
        // Returns silently, without a message, when nothing has been loaded.
        if (_detay is null) return;
        try
        {
            switch (Sekme)
            {
                // With a printer, the roll tab reloads receipt data from the database through
                // FisVerisiOlusturucu instead of printing the preview lines.
                case FisOnizlemeSekmesi.Rulo80mm when _yazici is not null:
                    await using (var db = await _fabrika.CreateDbContextAsync())
                        await _yazici.YazdirAsync(
                            await new FisVerisiOlusturucu(_fisAyarlari).OlusturAsync(db, _satisId));
                    Bildir("Fiş yazdırıldı.", MesajTuru.Basari);
                    return;
                // The exchange slip prints the already-built preview lines as a titled report.
                case FisOnizlemeSekmesi.DegisimFisi when _yazici is not null:
                    await _yazici.RaporYazdirAsync("DEĞİŞİM FİŞİ", DegisimSatirlari);
                    Bildir("Değişim fişi yazdırıldı.", MesajTuru.Basari);
                    return;
            }

            // A4 ve term. yazıcı yoksa: PDF geçici bir dosyaya yazılıp belge görüntüleyicide açılır.
            var pdf = PdfUret();
            // Reached for the A4 tab, or for the roll or exchange tab when no printer exists.
            // Without a system service the PDF cannot be opened, so the user is asked to save it.
            if (pdf is null || _sistem is null)
            {
                Bildir("Bu kurulumda yazdırılamıyor; PDF kaydedin.", MesajTuru.Uyari);
                return;
            }
            // Files go under the user's temp folder, and CreateDirectory does nothing if the
            // folder already exists.
            var klasor = Path.Combine(Path.GetTempPath(), "VelnoZo", "Fisler");
            Directory.CreateDirectory(klasor);
            var yol = Path.Combine(klasor, pdf.Value.DosyaAdi);
            // A file with the same receipt name is overwritten, so reprinting replaces the earlier
            // copy.
            await File.WriteAllBytesAsync(yol, pdf.Value.Veri);
            _sistem.DosyaAc(yol);
            Bildir("A4 belge görüntüleyicide açıldı; oradan yazdırın.", MesajTuru.Basari);
        }
        catch (Exception ex) when (ex is not OperationCanceledException)
        { Bildir("Yazdırılamadı: " + ex.Message, MesajTuru.Hata); }
    }

    [RelayCommand]
    public async Task PdfKaydetAsync()
    {
        // Returns without a message when there is no dialog or no loaded detail.
        if (_dosya is null || PdfUret() is not { } pdf) return;
        try
        {
            var yol = await _dosya.KaydetAsync(pdf.DosyaAdi, "PDF belgesi (*.pdf)|*.pdf", pdf.Veri);
            // A null path is treated as a cancelled dialog and leaves the current message
            // unchanged.
            if (yol is not null) Bildir("PDF kaydedildi: " + yol, MesajTuru.Basari);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or InvalidOperationException)
        { Bildir("PDF kaydedilemedi: " + ex.Message, MesajTuru.Hata); }
    }

    /// <summary>Seçili sekmenin sadece dijital görünümünü PNG olarak kaydeder; baskı/PDF biçimi etkilenmez.</summary>
    [RelayCommand]
    public async Task PngKaydetAsync()
    {
        // The PNG comes from the view-supplied function, so without it or a loaded detail nothing
        // happens.
        if (_dosya is null || PngUretici is null || _detay is null) return;
        try
        {
            var veri = await PngUretici();
            if (veri is null) { Bildir("Görüntü oluşturulamadı.", MesajTuru.Uyari); return; }
            // Uses the same prefixes as the PDF names, so the PNG and PDF for one tab share a base
            // name.
            var on = Sekme switch { FisOnizlemeSekmesi.A4 => "Fatura", FisOnizlemeSekmesi.DegisimFisi => "Degisim", _ => "Fis" };
            var yol = await _dosya.KaydetAsync($"{on}-{_detay.Ozet.FisNo}.png", "PNG resmi (*.png)|*.png", veri);
            if (yol is not null) Bildir("PNG kaydedildi: " + yol, MesajTuru.Basari);
        }
        catch (Exception ex) when (ex is IOException or UnauthorizedAccessException or InvalidOperationException)
        { Bildir("PNG kaydedilemedi: " + ex.Message, MesajTuru.Hata); }
    }

    /// <summary>Fiş bulutta paylaşılır; alınan bağlantı karekoduyla ve geçerlilik tarihiyle gösterilir.</summary>
    [RelayCommand]
    public async Task PaylasAsync()
    {
        // Unlike the other commands, a missing sharer or detail produces a visible warning.
        if (_paylasici is null || _detay is null)
        {
            Bildir("Fiş paylaşımı bu kurulumda kullanılamıyor.", MesajTuru.Uyari);
            return;
        }
        try
        {
            // Sends only the sale id and the share payload built from the detail and header, not
            // the preview lines.
            var sonuc = await _paylasici.PaylasAsync(_satisId, FisBelgeleri.Paylasim(_detay, FisBasligi));
            PaylasimAdresi = sonuc.Adres;
            // The QR image encodes the returned address, so scanning it opens the same link that
            // is shown.
            PaylasimKarekodu = Karekod(sonuc.Adres);
            // Shows the expiry in the local zone, formatted as day, month and four-digit year.
            PaylasimBitisMetni = $"Bağlantı {Yerel(sonuc.BitisUtc):dd.MM.yyyy} tarihine kadar geçerli.";
            Bildir("Paylaşım bağlantısı hazır; müşteri karekodu okutabilir.", MesajTuru.Basari);
        }
        catch (VelnoZo.BulutIstemci.BulutIstekHatasi ex)
        { Bildir(ex.Message, MesajTuru.Hata); }
        catch (Exception ex) when (ex is HttpRequestException or TaskCanceledException or InvalidOperationException)
        { Bildir("Paylaşılamadı: " + ex.Message, MesajTuru.Hata); }
    }

    /// <summary>Verilen metnin karekodunu yerel olarak PNG'ye çevirir; hiçbir şey ağdan geçmez.</summary>
    public static byte[] Karekod(string metin)
    {
        // Both the generator and the QR data are disposable and are released before returning.
        using var uretici = new QRCoder.QRCodeGenerator();
        // Uses error-correction level M.
        using var veri = uretici.CreateQrCode(metin, QRCoder.QRCodeGenerator.ECCLevel.M);
        // Each QR module becomes an 8-pixel square in the PNG.
        return new QRCoder.PngByteQRCode(veri).GetGraphic(8);
    }

    /// <summary>
    /// Only raises the event; the subscribing view decides how to close.
    /// </summary>
    [RelayCommand]
    public void Kapat() => KapatIstendi?.Invoke(this, EventArgs.Empty);
}

/// <summary>Fiş önizleme sekmeleri (SeciliSekme sırası).</summary>
public enum FisOnizlemeSekmesi { Rulo80mm = 0, A4 = 1, DegisimFisi = 2 }
