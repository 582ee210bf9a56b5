/*
 * Asks for a user code and PIN in a loop until an entry is approved for the required permission or
 * the dialog is dismissed. It returns the approving staff id, or null on dismissal, and each
 * failed attempt reopens the dialog with the previous error shown as a hint.
 */
using VelnoZo.Data.Varliklar;
using VelnoZo.Servisler.Oturum;
using VelnoZo.Sunum.Oturum;

namespace VelnoZo.Sunum.Ortak;

/// <summary>Yönetici onayını kullanıcı kodu ve PIN girişiyle alır.</summary>
public sealed class KullaniciKoduIleYoneticiOnayi(IKimlikDogrulama kimlik, IPinGirisDiyalogu pinDiyalogu) : IYoneticiOnayiSaglayici
{
    private const string Baslik = "Yönetici Onayı";

    private readonly IKimlikDogrulama _kimlik = kimlik ?? throw new ArgumentNullException(nameof(kimlik));
    private readonly IPinGirisDiyalogu _pinDiyalogu = pinDiyalogu ?? throw new ArgumentNullException(nameof(pinDiyalogu));

    public async Task<Guid?> OnayIsteAsync(string neden, Yetki gerekenYetki, CancellationToken ct = default)
    {
        // Null on the first round, so the first dialog shows no hint; after that it holds the last
        // failure message.
        string? ipucu = null;
        while (true)
        {
            // Cancellation is checked only at the start of each round, because the dialog call is
            // not given the token.
            ct.ThrowIfCancellationRequested();
            var giris = await _pinDiyalogu.PinIsteAsync(Baslik, neden, ipucu);
            if (giris is null) return null;                                  // iptal

            var sonuc = await _kimlik.YoneticiOnayiDogrulaAsync(giris.KullaniciKodu, giris.Pin, gerekenYetki, ct);
            // A successful result is expected to carry Kullanici; its PersonelId identifies the
            // approver.
            if (sonuc.Basarili) return sonuc.Kullanici!.PersonelId;
            // Falls back to a generic message when the service gives no error text, so every retry
            // shows a hint.
            ipucu = sonuc.Hata ?? "Onay verilemedi.";
        }
    }
}
