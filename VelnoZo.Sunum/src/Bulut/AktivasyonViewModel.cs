/*
 * Drives the license activation window: the user enters an e-mail, a password and an activation
 * code, and the activate command sends them through LisansKapisi. The outcome shows either in Hata
 * or in BasariMesaji. Mesgul blocks a second call while one runs, and Tamamlandi is raised only
 * after a valid result.
 */
using VelnoZo.BulutIstemci;
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;

namespace VelnoZo.Sunum.Bulut;

/// <summary>
/// Lisans aktivasyon penceresinin modeli: e-posta + parola + aktivasyon kodu.
/// </summary>
public sealed partial class AktivasyonViewModel : ObservableObject
{
    private readonly LisansKapisi _kapi;

    public AktivasyonViewModel(LisansKapisi kapi, string webSitesi, string? acilisMesaji = null)
    {
        _kapi = kapi;
        WebSitesi = webSitesi;
        // Starts with a message already showing, so the window opens in the error state unless the
        // caller passes its own text.
        Hata = acilisMesaji ?? "Lisansınız aktif değil. Web sitemizden paket satın alıp aktivasyon kodunuzu giriniz.";
    }

    /// <summary>Paketin satın alınabileceği web sitesi.</summary>
    public string WebSitesi { get; }

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(AktiflestirCommand))]
    public partial string Eposta { get; set; } = string.Empty;

    [ObservableProperty]
    public partial string AktivasyonKodu { get; set; } = string.Empty;

    [ObservableProperty]
    [NotifyPropertyChangedFor(nameof(HataVar))]
    public partial string? Hata { get; set; }

    /// <summary>
    /// Recomputed whenever Hata changes, through NotifyPropertyChangedFor; an empty string counts
    /// as no error.
    /// </summary>
    public bool HataVar => !string.IsNullOrEmpty(Hata);

    [ObservableProperty]
    [NotifyCanExecuteChangedFor(nameof(AktiflestirCommand))]
    public partial bool Mesgul { get; set; }

    /// <summary>Aktivasyon başarılı olunca gösterilen mesaj.</summary>
    [ObservableProperty]
    public partial string? BasariMesaji { get; set; }

    /// <summary>
    /// Aktivasyon bitince lisans kapısının sonucu bildirilir.
    /// </summary>
    public event EventHandler<LisansKapiSonucu>? Tamamlandi;

    /// <summary>
    /// Only the e-mail and the busy flag decide whether the button is enabled; the password
    /// argument is ignored here and checked inside the command instead.
    /// </summary>
    private bool AktiflestirilebilirMi(string? parola)
        => !Mesgul && !string.IsNullOrWhiteSpace(Eposta);

    [RelayCommand(CanExecute = nameof(AktiflestirilebilirMi))]
    private async Task AktiflestirAsync(string? parola)
    {
        // The password comes in as the command parameter rather than as a bound property, so a
        // missing one is reported without starting the call.
        if (string.IsNullOrEmpty(parola))
        {
            Hata = "Parolanızı girin.";
            return;
        }

        // Setting Mesgul disables the command until the finally block clears it. Clearing Hata
        // also sets HataVar to false.
        Mesgul = true;
        Hata = null;
        try
        {
            var sonuc = await _kapi.AktiflestirAsync(Eposta, parola, AktivasyonKodu);
            // An invalid result keeps the window open with the server's message. Neither
            // BasariMesaji nor Tamamlandi is touched.
            if (!sonuc.Gecerli)
            {
                Hata = sonuc.Mesaj;
                return;
            }
            // Yerel saatle gösterilir.
            BasariMesaji = $"Lisans etkin: {sonuc.Icerik.IsletmeAdi} — " +
                           $"{sonuc.Icerik.PaketKodu} (bitiş {sonuc.Icerik.LisansBitisUtc.ToLocalTime():dd.MM.yyyy})";
            // Listeners get the full result only on success. An exception from the call skips this
            // line and propagates after finally.
            Tamamlandi?.Invoke(this, sonuc);
        }
        finally
        {
            Mesgul = false;
        }
    }
}
