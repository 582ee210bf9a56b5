/*
 * Shows each dialog synchronously with ShowDialog on the calling thread and returns an already
 * completed Task, so an awaiting caller resumes only after the window closes. Every window gets
 * its owner from Sahip. Confirmation yields true only when the dialog result is true; the text and
 * choice requests yield null on any other result.
 */
using System.Media;
using System.Windows;
using VelnoZo.Sunum.Iadeler;
using VelnoZo.Sunum.Ortak;
using VelnoZo.Sunum.UrunArama;
using VelnoZo.WPF.Pencereler;
using VelnoZo.WPF.Pencereler.Diyaloglar;

namespace VelnoZo.WPF.Sunum;

/// <summary>IDiyalogServisi'nin WPF gerçeklemesi — her çağrı kendi modal Window'unu açar.</summary>
internal sealed class WpfDiyalogServisi : IDiyalogServisi
{
    public Task BilgiGosterAsync(string baslik, string mesaj)
    {
        MesajPenceresi.Goster(Sahip(), baslik, mesaj, MesajTuru.Bilgi);
        return Task.CompletedTask;
    }

    public Task HataGosterAsync(string baslik, string mesaj)
    {
        // The system error sound plays before the message window opens.
        SystemSounds.Hand.Play();
        MesajPenceresi.Goster(Sahip(), baslik, mesaj, MesajTuru.Hata);
        return Task.CompletedTask;
    }

    public Task<bool> OnaylaAsync(string baslik, string soru)
    {
        var p = new OnayPenceresi(baslik, soru) { Owner = Sahip() };
        return Task.FromResult(p.ShowDialog() == true);
    }

    public Task<string?> MetinIsteAsync(string baslik, string etiket, string? varsayilan = null)
    {
        var p = new MetinGirisPenceresi(baslik, etiket, varsayilan) { Owner = Sahip() };
        return Task.FromResult(p.ShowDialog() == true ? p.Metin : null);
    }

    public Task<string?> SecimIsteAsync(string baslik, string etiket, IReadOnlyList<string> secenekler, bool serbestMetin = true)
    {
        var p = new SecimPenceresi(baslik, etiket, secenekler, serbestMetin) { Owner = Sahip() };
        return Task.FromResult<string?>(p.ShowDialog() == true ? p.Secim : null);
    }

    public Task UrunAramaGosterAsync(UrunAramaViewModel vm)
    {
        new UrunAramaPenceresi(vm) { Owner = Sahip() }.ShowDialog();
        return Task.CompletedTask;
    }

    public Task IadeEkraniGosterAsync(IadeViewModel vm)
    {
        new IadePenceresi(vm) { Owner = Sahip() }.ShowDialog();
        return Task.CompletedTask;
    }

    public Task RaporGosterAsync(string baslik, IReadOnlyList<string> satirlar)
    {
        new RaporPenceresi(baslik, satirlar) { Owner = Sahip() }.ShowDialog();
        return Task.CompletedTask;
    }

    /// <summary>Hangi pencere diyaloğun sahibi olacak? Önce etkin pencere, yoksa ana pencere.</summary>
    private static Window? Sahip()
    {
        var app = Application.Current;
        if (app is null) return null;
        // The active window is preferred, then the main window; a candidate that is not yet loaded
        // yields a null owner, so the dialog opens unowned.
        var aday = app.Windows.OfType<Window>().FirstOrDefault(w => w.IsActive) ?? app.MainWindow;
        return aday is not null && aday.IsLoaded ? aday : null;
    }
}
